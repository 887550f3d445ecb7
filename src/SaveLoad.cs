using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Saves and loads the game's values through PlayerPrefs.
/// </summary>
public static class SaveLoad
{
    public static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int LoadInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SaveBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool LoadBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    /// <summary>
    /// Hue, saturation and value go under the key with H, S and V appended.
    /// </summary>
    public static void SaveColor(string key, float h, float s, float v)
    {
        PlayerPrefs.SetFloat(key + "H", h);
        PlayerPrefs.SetFloat(key + "S", s);
        PlayerPrefs.SetFloat(key + "V", v);
    }

    /// <summary>
    /// A colour that was never saved reads as 0, 0, 0.
    /// </summary>
    public static void LoadColor(string key, out float h, out float s, out float v)
    {
        h = PlayerPrefs.GetFloat(key + "H", 0);
        s = PlayerPrefs.GetFloat(key + "S", 0);
        v = PlayerPrefs.GetFloat(key + "V", 0);
    }

    /// <summary>
    /// The 81 digits row by row, in one string under the key itself.
    /// </summary>
    public static void SaveSudoku(string key, int[,] sudoku)
    {
        string s = "";
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                s += sudoku[i, j].ToString();
            }
        }
        PlayerPrefs.SetString(key, s);
    }

    public static int[,] LoadSudoku(string key)
    {
        string s = PlayerPrefs.GetString(key, "");
        int[,] sudoku = new int[9, 9];
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                sudoku[i, j] = s[i * 9 + j] - '0';
            }
        }
        return sudoku;
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Reloads the running scene.
    /// </summary>
    public static void LoadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
