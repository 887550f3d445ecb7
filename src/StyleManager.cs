using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies the chosen theme, or under index -1 the custom colours saved by CustomMenu and
/// ColorMenu, to the board, the menus, the wallpaper and the music.
/// </summary>
public class StyleManager : MonoBehaviour
{
    public ColorData[] colorDatas;

    /// <summary>
    /// The chosen theme, saved; -1 means the custom colours.
    /// </summary>
    public static int Index;
    public static Color DefaultNumColor;
    public static Color NumColor;
    public static Color ZoneColor;

    // The parts that get painted, handed in by the scene.
    public SudokuGrid sudokuGrid;
    public Image panel;
    public Image[] menuPanels;
    public Text[] uiTexts;
    public Image wallpaper;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        Index = SaveLoad.LoadInt("StyleIndex", 0);
        ColorData data = Index == -1 ? CustomData() : colorDatas[Index];

        SetDefaultNumColor(data.defaultNumColor);
        SetNumColor(data.numColor);
        SetPanelColor(data.panelColor);
        SetHighLightColor(data.highLightColor);
        SetZoneColor(data.zoneColor);
        SetMenuColor(data.menuColor);
        SetUITextColor(data.UITextColor);

        wallpaper.gameObject.SetActive(data.hasWallpaper);
        if (data.hasWallpaper)
        {
            wallpaper.sprite = data.wallpaper;
        }
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().IsJungle = data.isJungle;
    }

    /// <summary>
    /// Saves the index and applies it at once.
    /// </summary>
    public void SetStyle(int index)
    {
        SaveLoad.SaveInt("StyleIndex", index);
        Init();
    }

    /// <summary>
    /// The seven colours saved under the keys ColorMenu uses; no wallpaper, no jungle.
    /// </summary>
    ColorData CustomData()
    {
        ColorData data = new ColorData();
        data.defaultNumColor = LoadColor("DefaultNumColor");
        data.numColor = LoadColor("NumColor");
        data.panelColor = LoadColor("PanelColor");
        data.highLightColor = LoadColor("HighLightColor");
        data.zoneColor = LoadColor("ZoneColor");
        data.menuColor = LoadColor("MenuColor");
        data.UITextColor = LoadColor("UITextColor");
        return data;
    }

    Color LoadColor(string key)
    {
        float h, s, v;
        SaveLoad.LoadColor(key, out h, out s, out v);
        return Color.HSVToRGB(h, s, v);
    }

    public void SetDefaultNumColor(Color color)
    {
        DefaultNumColor = color;
        foreach (Text text in sudokuGrid.DefaultText)
        {
            text.color = color;
        }
    }

    public void SetNumColor(Color color)
    {
        NumColor = color;
        foreach (Text text in sudokuGrid.NumText)
        {
            text.color = color;
        }
    }

    /// <summary>
    /// Each highlight keeps its alpha, which NumButton fades.
    /// </summary>
    public void SetHighLightColor(Color color)
    {
        foreach (Image image in sudokuGrid.HighLight)
        {
            image.color = new Color(color.r, color.g, color.b, image.color.a);
        }
    }

    public void SetZoneColor(Color color)
    {
        ZoneColor = color;
        foreach (Transform zone in sudokuGrid.zones)
        {
            zone.GetComponent<Image>().color = color;
        }
    }

    public void SetPanelColor(Color color)
    {
        panel.color = color;
    }

    public void SetMenuColor(Color color)
    {
        foreach (Image image in menuPanels)
        {
            image.color = color;
        }
    }

    public void SetUITextColor(Color color)
    {
        foreach (Text text in uiTexts)
        {
            text.color = color;
        }
    }
}
