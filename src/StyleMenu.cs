/*
 * Binds the theme picker's buttons each time the panel is enabled and unbinds them on disable, so
 * enabling it again does not add a second set of handlers. The child at position i under Styles
 * applies theme i through StyleManager.SetStyle, which saves the index and repaints at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Theme picker: the buttons under Styles choose the theme of their index, CustomBtn the custom
/// colours and their editor.
/// </summary>
public class StyleMenu : MonoBehaviour
{
    private Menu menu;
    private StyleManager styleManager;
    private Button backBtn;
    private Button customBtn;
    private Button[] styleBtns;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        styleManager = GameObject.Find("StyleMaster").GetComponent<StyleManager>();

        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        customBtn = transform.Find("CustomBtn").GetComponent<Button>();
        Transform styles = transform.Find("Styles");
        // StyleManager reads colorDatas[i] for button i, so each child under Styles needs a
        // matching theme entry.
        styleBtns = new Button[styles.childCount];
        for (int i = 0; i < styleBtns.Length; i++)
        {
            styleBtns[i] = styles.GetChild(i).GetComponent<Button>();
        }

        AddLisener();
    }

    public void OnDisable()
    {
        RemoveLisener();
        menu = null;
        styleManager = null;

        backBtn = null;
        customBtn = null;
        styleBtns = null;
    }

    void AddLisener()
    {
        // Lambdas cannot be removed one by one, so RemoveLisener clears the theme buttons with
        // RemoveAllListeners.
        for (int i = 0; i < styleBtns.Length; i++)
        {
            // Each lambda captures its own copy; capturing i would give every button the loop's
            // final value.
            int index = i;
            styleBtns[i].onClick.AddListener(() => { styleManager.SetStyle(index); });
        }
        customBtn.onClick.AddListener(Custom);
        backBtn.onClick.AddListener(Back);
    }

    void RemoveLisener()
    {
        foreach (Button btn in styleBtns)
        {
            btn.onClick.RemoveAllListeners();
        }
        customBtn.onClick.RemoveListener(Custom);
        backBtn.onClick.RemoveListener(Back);
    }

    void Custom()
    {
        // Saving -1 first repaints with the saved custom colours before their editor opens.
        styleManager.SetStyle(-1);
        menu.PushMenu(menu.CustomMenu);
    }

    void Back()
    {
        menu.PopMenu(gameObject);
    }
}
