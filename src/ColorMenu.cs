/*
 * Edits one stored colour as hue, saturation and value through three sliders and a random button,
 * and sends every change to the StyleManager at once. OnEnable finds its child widgets, restores
 * the saved HSV for the current ColorType and only then registers listeners; OnDisable removes
 * them. Each slider change becomes a 0–1 value with two decimals, is shown in its label, and is
 * converted to RGB for the matching StyleManager setter. The colour is written back to SaveLoad
 * only when the back button is pressed, under a key spelled like the ColorTypeEnum member.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ColorMenu : MonoBehaviour
{
    /// <summary>
    /// Chooses which colour is loaded, previewed and saved. Menu sets it through ColorType before
    /// activating the object, so OnEnable already sees the right type.
    /// </summary>
    public ColorTypeEnum colorType;
    private Menu menu;
    private StyleManager styleManager;
    private Button backBtn;
    private Button randomBtn;
    private Slider HSlider;
    private Slider SSlider;
    private Slider VSlider;

    //显示数值
    private Text HTxt;
    private Text STxt;
    private Text VTxt;
    //数值控制
    private float hValue;
    private float sValue;
    private float vValue;

    public ColorTypeEnum ColorType { get => colorType; set => colorType = value; }

    /// <summary>
    /// Setting this also rewrites HTxt, so HTxt must already be found. For example, 0.4 is shown as
    /// 0.40.
    /// </summary>
    private float HValue
    {
        get => hValue;
        set
        {
            hValue = value;
            HTxt.text = value.ToString("f2");
        }
    }

    private float SValue
    {
        get => sValue;
        set
        {
            sValue = value;
            STxt.text = value.ToString("f2");
        }
    }

    private float VValue
    {
        get => vValue;
        set
        {
            vValue = value;
            VTxt.text = value.ToString("f2");
        }
    }

    void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        styleManager = GameObject.Find("StyleMaster").GetComponent<StyleManager>();

        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        randomBtn = transform.Find("RandomBtn").GetComponent<Button>();

        HSlider = transform.Find("HSlider").GetComponent<Slider>();
        SSlider = transform.Find("SSlider").GetComponent<Slider>();
        VSlider = transform.Find("VSlider").GetComponent<Slider>();

        HTxt = transform.Find("HSlider/HText").GetComponent<Text>();
        STxt = transform.Find("SSlider/SText").GetComponent<Text>();
        VTxt = transform.Find("VSlider/VText").GetComponent<Text>();

        // Loading runs before the listeners are attached. Moving the sliders to their stored
        // positions therefore does not fire the change handlers or resend the colour.
        LoadColorData();
        AddLisener();
    }

    void OnDisable()
    {
        RemoveLisener();
        menu = null;
        styleManager = null;

        backBtn = null;
        randomBtn = null;

        HSlider = null;
        SSlider = null;
        VSlider = null;

        HTxt = null;
        STxt = null;
        VTxt = null;
    }

    void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        randomBtn.onClick.AddListener(RandomOnclick);
        HSlider.onValueChanged.AddListener(HValueChange);
        SSlider.onValueChanged.AddListener(SValueChange);
        VSlider.onValueChanged.AddListener(VValueChange);
    }

    void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        randomBtn.onClick.RemoveListener(RandomOnclick);
        HSlider.onValueChanged.RemoveListener(HValueChange);
        SSlider.onValueChanged.RemoveListener(SValueChange);
        VSlider.onValueChanged.RemoveListener(VValueChange);
    }
    void Back()
    {
        SaveColorData();
        menu.PopMenu(gameObject);
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so each value is 0 to 100. Each
    /// assignment that changes a slider fires its handler, so the colour can be sent up to three
    /// times.
    /// </summary>
    void RandomOnclick()
    {
        HSlider.value = UnityEngine.Random.Range(0, 101);
        SSlider.value = UnityEngine.Random.Range(0, 101);
        VSlider.value = UnityEngine.Random.Range(0, 101);
    }

    /// <summary>
    /// Truncates the slider value before scaling. A slider at 37.8 gives (int)37.8 = 37, then 0.37.
    /// </summary>
    void HValueChange(float value)
    {
        HValue = (int)value / 100f;
        SendColor();
    }
    void SValueChange(float value)
    {
        SValue = (int)value / 100f;
        SendColor();
    }
    void VValueChange(float value)
    {
        VValue = (int)value / 100f;
        SendColor();
    }

    /// <summary>
    /// An unmatched type leaves h, s and v at 0, so the labels read 0.00 and the sliders go to 0.
    /// </summary>
    void LoadColorData()
    {
        float h = 0, s = 0, v = 0;
        switch (ColorType)
        {
            case ColorTypeEnum.DefaultNumColor:
                SaveLoad.LoadColor("DefaultNumColor", out h, out s, out v);
                break;
            case ColorTypeEnum.NumColor:
                SaveLoad.LoadColor("NumColor", out h, out s, out v);
                break;
            case ColorTypeEnum.PanelColor:
                SaveLoad.LoadColor("PanelColor", out h, out s, out v);
                break;
            case ColorTypeEnum.HighLightColor:
                SaveLoad.LoadColor("HighLightColor", out h, out s, out v);
                break;
            case ColorTypeEnum.ZoneColor:
                SaveLoad.LoadColor("ZoneColor", out h, out s, out v);
                break;
            case ColorTypeEnum.MenuColor:
                SaveLoad.LoadColor("MenuColor", out h, out s, out v);
                break;
            case ColorTypeEnum.UITextColor:
                SaveLoad.LoadColor("UITextColor", out h, out s, out v);
                break;
            default:
                break;
        }

        HValue = h;
        SValue = s;
        VValue = v;
        Debug.Log("读取的值" + h + " " + s + " " + v + " ");
        // Sliders use a 0–100 scale, the inverse of the /100f in the change handlers. A stored
        // 0.37 puts the slider at 37.
        HSlider.value = HValue * 100;
        SSlider.value = SValue * 100;
        VSlider.value = VValue * 100;
    }
    void SendColor()
    {
        Debug.Log(HValue);
        Debug.Log(SValue);
        Debug.Log(VValue);
        // HSVToRGB takes all three components in 0–1, which the /100f scaling provides.
        Color color = Color.HSVToRGB(HValue, SValue, VValue);
        // This uses the same type-to-key mapping as LoadColorData and SaveColorData. A new
        // ColorTypeEnum member needs a case in all three.
        switch (colorType)
        {
            case ColorTypeEnum.DefaultNumColor:
                styleManager.SetDefaultNumColor(color);
                break;
            case ColorTypeEnum.NumColor:
                styleManager.SetNumColor(color);
                break;
            case ColorTypeEnum.PanelColor:
                styleManager.SetPanelColor(color);
                break;
            case ColorTypeEnum.HighLightColor:
                styleManager.SetHighLightColor(color);
                break;
            case ColorTypeEnum.ZoneColor:
                styleManager.SetZoneColor(color);
                break;
            case ColorTypeEnum.MenuColor:
                styleManager.SetMenuColor(color);
                break;
            case ColorTypeEnum.UITextColor:
                styleManager.SetUITextColor(color);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called only from Back. Leaving this menu any other way keeps the preview in StyleManager
    /// without storing it.
    /// </summary>
    void SaveColorData()
    {
        switch (ColorType)
        {
            case ColorTypeEnum.DefaultNumColor:
                SaveLoad.SaveColor("DefaultNumColor", HValue, SValue, VValue);
                break;
            case ColorTypeEnum.NumColor:
                SaveLoad.SaveColor("NumColor", HValue, SValue, VValue);
                break;
            case ColorTypeEnum.PanelColor:
                SaveLoad.SaveColor("PanelColor", HValue, SValue, VValue);
                break;
            case ColorTypeEnum.HighLightColor:
                SaveLoad.SaveColor("HighLightColor", HValue, SValue, VValue);
                break;
            case ColorTypeEnum.ZoneColor:
                SaveLoad.SaveColor("ZoneColor", HValue, SValue, VValue);
                break;
            case ColorTypeEnum.MenuColor:
                SaveLoad.SaveColor("MenuColor", HValue, SValue, VValue);
                break;
            case ColorTypeEnum.UITextColor:
                SaveLoad.SaveColor("UITextColor", HValue, SValue, VValue);
                break;
            default:
                break;
        }
    }
}
