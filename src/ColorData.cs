using UnityEngine;

/// <summary>
/// One colour theme; isJungle drives AudioManager.IsJungle, and wallpaper is used only
/// when hasWallpaper is set.
/// </summary>
[System.Serializable]
public class ColorData
{
    public string styleName;

    public Color defaultNumColor;
    public Color numColor;
    public Color panelColor;
    public Color highLightColor;
    public Color zoneColor;
    public Color menuColor;
    public Color UITextColor;

    public bool hasWallpaper;
    public Sprite wallpaper;
    public bool isJungle;
}
