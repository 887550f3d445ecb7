/*
 * Lists the colour slots that can be customised and opens the colour editor for whichever one is
 * pressed, or randomises all of them at once. Each slot button is bound to a lambda that calls
 * ColorBtnOnclick with a fixed ColorTypeEnum, which asks Menu to push the ColorMenu object preset
 * to that type. The randomise button gives every slot its own random HSV colour, applies it
 * through StyleManager and saves it at once under the same keys ColorMenu uses. Listeners are
 * added in OnEnable and removed in OnDisable, and widget references are looked up again each time
 * the menu is shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class CustomMenu : MonoBehaviour
{
    private Menu menu;
    private StyleManager styleManager;
    private Button backBtn;
    //颜色
    private Button panelColorBtn;
    private Button numColorBtn;
    private Button zoneColorBtn;
    private Button defaultNumColorBtn;
    private Button menuColorBtn;
    private Button highLightBtn;
    private Button UITextBtn;

    //随机
    private Button randomAllBtn;

    void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        styleManager = GameObject.Find("StyleMaster").GetComponent<StyleManager>();

        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        panelColorBtn = transform.Find("PanelColorBtn").GetComponent<Button>();
        numColorBtn = transform.Find("NumColorBtn").GetComponent<Button>();
        zoneColorBtn = transform.Find("ZoneColorBtn").GetComponent<Button>();
        defaultNumColorBtn = transform.Find("DefaultNumColorBtn").GetComponent<Button>();
        menuColorBtn = transform.Find("MenuColorBtn").GetComponent<Button>();
        highLightBtn = transform.Find("HighLightColorBtn").GetComponent<Button>();
        UITextBtn = transform.Find("UITextColorBtn").GetComponent<Button>();
        randomAllBtn = transform.Find("RandomAllBtn").GetComponent<Button>();

        AddListener();
    }

    void OnDisable()
    {
        RemoveListener();

        menu = null;
        styleManager = null;

        backBtn = null;
        panelColorBtn = null;
        numColorBtn = null;
        zoneColorBtn = null;
        defaultNumColorBtn = null;
        menuColorBtn = null;
        highLightBtn = null;
        UITextBtn = null;
        randomAllBtn = null;
    }

    void AddListener()
    {
        backBtn.onClick.AddListener(Back);
        // Each lambda captures its slot type and is a distinct delegate instance. Passing a new
        // lambda to RemoveListener later would not match it.
        panelColorBtn.onClick.AddListener(() => { ColorBtnOnclick(ColorTypeEnum.PanelColor); });
        numColorBtn.onClick.AddListener(() => { ColorBtnOnclick(ColorTypeEnum.NumColor); });
        zoneColorBtn.onClick.AddListener(() => { ColorBtnOnclick(ColorTypeEnum.ZoneColor); });
        defaultNumColorBtn.onClick.AddListener(() => { ColorBtnOnclick(ColorTypeEnum.DefaultNumColor); });
        menuColorBtn.onClick.AddListener(() => { ColorBtnOnclick(ColorTypeEnum.MenuColor); });
        highLightBtn.onClick.AddListener(() => { ColorBtnOnclick(ColorTypeEnum.HighLightColor); });
        UITextBtn.onClick.AddListener(() => { ColorBtnOnclick(ColorTypeEnum.UITextColor); });
        randomAllBtn.onClick.AddListener(RandomAllColor);
    }

    void RemoveListener()
    {
		backBtn.onClick.RemoveListener(Back);
        // RemoveAllListeners is used for the lambda-bound buttons because no reference to those
        // delegates was kept.
        panelColorBtn.onClick.RemoveAllListeners();
        numColorBtn.onClick.RemoveAllListeners();
        zoneColorBtn.onClick.RemoveAllListeners();
        defaultNumColorBtn.onClick.RemoveAllListeners();
        menuColorBtn.onClick.RemoveAllListeners();
        highLightBtn.onClick.RemoveAllListeners();
        UITextBtn.onClick.RemoveAllListeners();
        randomAllBtn.onClick.RemoveListener(RandomAllColor);
    }

    void Back()
    {
        menu.PopMenu(gameObject);
    }

    /// <summary>
    /// Seven blocks, one per colour slot, each draw fresh values. Random.Range(0, 101) yields an
    /// integer from 0 to 100, so /100f gives two-decimal values from 0.00 to 1.00, the same grid
    /// the ColorMenu sliders produce.
    /// </summary>
    void RandomAllColor()
    {
        float h = UnityEngine.Random.Range(0, 101) / 100f, s = UnityEngine.Random.Range(0, 101) / 100f, v = UnityEngine.Random.Range(0, 101) / 100f;

        Color color = Color.HSVToRGB(h, s, v);
        // The colour is applied and saved together, so a later ColorMenu for this slot loads
        // exactly what is now shown.
        styleManager.SetDefaultNumColor(color);
        SaveLoad.SaveColor("DefaultNumColor", h, s, v);

        h = UnityEngine.Random.Range(0, 101) / 100f;
        s = UnityEngine.Random.Range(0, 101) / 100f;
        v = UnityEngine.Random.Range(0, 101) / 100f;
        color = Color.HSVToRGB(h, s, v);
        styleManager.SetNumColor(color);
        SaveLoad.SaveColor("NumColor", h, s, v);

        h = UnityEngine.Random.Range(0, 101) / 100f;
        s = UnityEngine.Random.Range(0, 101) / 100f;
        v = UnityEngine.Random.Range(0, 101) / 100f;
        color = Color.HSVToRGB(h, s, v);
        styleManager.SetPanelColor(color);
        SaveLoad.SaveColor("PanelColor", h, s, v);

        h = UnityEngine.Random.Range(0, 101) / 100f;
        s = UnityEngine.Random.Range(0, 101) / 100f;
        v = UnityEngine.Random.Range(0, 101) / 100f;
        color = Color.HSVToRGB(h, s, v);
        styleManager.SetHighLightColor(color);
        SaveLoad.SaveColor("HighLightColor", h, s, v);

        h = UnityEngine.Random.Range(0, 101) / 100f;
        s = UnityEngine.Random.Range(0, 101) / 100f;
        v = UnityEngine.Random.Range(0, 101) / 100f;
        color = Color.HSVToRGB(h, s, v);
        styleManager.SetZoneColor(color);
        SaveLoad.SaveColor("ZoneColor", h, s, v);

        h = UnityEngine.Random.Range(0, 101) / 100f;
        s = UnityEngine.Random.Range(0, 101) / 100f;
        v = UnityEngine.Random.Range(0, 101) / 100f;
        color = Color.HSVToRGB(h, s, v);
        styleManager.SetMenuColor(color);
        SaveLoad.SaveColor("MenuColor", h, s, v);

        h = UnityEngine.Random.Range(0, 101) / 100f;
        s = UnityEngine.Random.Range(0, 101) / 100f;
        v = UnityEngine.Random.Range(0, 101) / 100f;
        color = Color.HSVToRGB(h, s, v);
        styleManager.SetUITextColor(color);
        SaveLoad.SaveColor("UITextColor", h, s, v);
    }

    /// <summary>
    /// Uses the Menu overload that sets ColorMenu.ColorType before activating it, so the editor's
    /// OnEnable loads the chosen slot.
    /// </summary>
    void ColorBtnOnclick(ColorTypeEnum type)
    {
        Debug.Log(type);
        menu.PushMenu(menu.ColorMenu, type);
    }
}
