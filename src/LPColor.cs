/*
 * Tints every listed Text with StyleManager.ZoneColor once at startup, but only when
 * StyleManager.Index is zero or below.
 */
using UnityEngine;

public class LPColor : MonoBehaviour
{
    public UnityEngine.UI.Text[] texts;
    private void Start()
    {
        if (StyleManager.Index > 0)
        {
            return;
        }
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = StyleManager.ZoneColor;
        }
    }
}
