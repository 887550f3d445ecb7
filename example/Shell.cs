// The start's part of Unity: loads the scene, runs frames, hands typed input to the game the way
// Unity's event system would (only to active, enabled components) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each entry counts the words after the command itself. Run rejects a line whose count differs, so
/// "show" must stand alone and "tilt" needs exactly three numbers.
/// </summary>
public static class Shell
{
    private static readonly Dictionary<string, int> argCounts = new Dictionary<string, int>
    {
        { "click", 1 }, { "down", 2 }, { "up", 2 }, { "enter", 1 }, { "exit", 1 }, { "slide", 2 },
        { "tilt", 3 }, { "wait", 1 }, { "show", 0 }, { "look", 1 }
    };

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Start()
    {
        Engine.SetScriptOrder(typeof(SudokuGrid), typeof(GameController), typeof(AudioManager), typeof(StyleManager));
        Engine.RegisterScene(SudokuScene.Name, SudokuScene.Build);
        Engine.LoadScene(SudokuScene.Name);
        Engine.Frame();
    }

    /// <summary>Runs one command line and returns what it prints; a mistyped one is said and skipped.</summary>
    public static string Run(string line)
    {
        // Runs of spaces collapse, so "click  X" still has two words. The price is that a path
        // with a space in it can never be given.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return "";
        }
        if (!argCounts.TryGetValue(w[0], out int count))
        {
            return "unknown command: " + w[0];
        }
        if (w.Length - 1 != count)
        {
            return w[0] + " takes " + count + " argument(s)";
        }
        // Every argument is a number but the paths, which come first.
        bool hasPath = w[0] == "click" || w[0] == "enter" || w[0] == "exit" || w[0] == "look" || w[0] == "slide";
        // n is indexed like w, so n[i] is the number typed as w[i]. The slot of a path stays 0 and
        // is never read.
        float[] n = new float[w.Length];
        // For commands with a path, parsing starts past it. For "slide
        // Game/SudokuPanel/Menu/ColorMenu/HSlider 40", n[2] becomes 40.
        for (int i = hasPath ? 2 : 1; i < w.Length; i++)
        {
            if (!float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
            {
                return "not a number: " + w[i];
            }
        }
        switch (w[0])
        {
            case "click":
                // The button's listeners run inside this call. Anything they leave for Update
                // shows only after a later "wait", since no other command runs a frame.
                Button button = GameObject.Find(w[1])?.GetComponent<Button>();
                if (button == null || !button.enabled)
                {
                    return "no active button at " + w[1];
                }
                button.onClick.Invoke();
                return "";
            case "down":
            case "up":
                // Fractions inside the range pass and are truncated by the int cast. "down 3.5 2"
                // presses cell [3, 2], while -0.5 and 8.5 are refused.
                if (n[1] < 0 || n[1] > 8 || n[2] < 0 || n[2] > 8)
                {
                    return "no cell " + w[1] + " " + w[2];
                }
                return Pointer(Grid().numBtn[(int)n[1], (int)n[2]].gameObject, w[0], w[1] + " " + w[2]);
            case "enter":
            case "exit":
                GameObject target = GameObject.Find(w[1]);
                return target == null ? "no active object at " + w[1] : Pointer(target, w[0], w[1]);
            case "slide":
                Slider slider = GameObject.Find(w[1])?.GetComponent<Slider>();
                if (slider == null || !slider.enabled)
                {
                    return "no active slider at " + w[1];
                }
                // The number is assigned as typed. The H, S and V sliders built by SudokuScene
                // have a maxValue of 100.
                slider.value = n[2];
                return "";
            case "tilt":
                // The three numbers are Euler angles in degrees, passed in x, y, z order.
                Input.gyro.attitude = Quaternion.Euler(n[1], n[2], n[3]);
                return "";
            case "wait":
                // This is the only command that advances the engine. Effects queued by clicks,
                // such as tweens, progress only here.
                Engine.Run(n[1]);
                return "";
            case "show":
                return Show();
            // Only "look" can reach this point, because argCounts has already turned away every
            // other word.
            default:
                return Look(w[1]);
        }
    }

    /// <summary>
    /// The path matches the objects that SudokuScene.Build creates under the Game root.
    /// </summary>
    public static SudokuGrid Grid()
    {
        return GameObject.Find("Game/SudokuPanel/SudokuGrid").GetComponent<SudokuGrid>();
    }

    /// <summary>
    /// Like the event system, this refuses an EventTrigger that is disabled or sits on an inactive
    /// object. Each call gets a fresh PointerEventData that carries no position.
    /// </summary>
    private static string Pointer(GameObject target, string kind, string where)
    {
        EventTrigger trigger = target.GetComponent<EventTrigger>();
        if (trigger == null || !trigger.enabled || !target.activeInHierarchy)
        {
            return "nothing at " + where + " takes the pointer";
        }
        PointerEventData data = new PointerEventData();
        switch (kind)
        {
            case "down":
                trigger.OnPointerDown(data);
                break;
            case "up":
                trigger.OnPointerUp(data);
                break;
            case "enter":
                trigger.OnPointerEnter(data);
                break;
            // Only "exit" reaches here.
            default:
                trigger.OnPointerExit(data);
                break;
        }
        return "";
    }

    /// <summary>The board: a given digit as it is, an entered one as +5, notes as n17, an empty cell
    /// as "."; ">" marks the selected cell and "*" a highlighted one.</summary>
    private static string Show()
    {
        StringBuilder sb = new StringBuilder();
        SudokuGrid grid = Grid();
        for (int r = 0; r < 9; r++)
        {
            // A dashed line goes before rows 3 and 6, and a "| " before columns 3 and 6, to mark
            // the 3×3 boxes.
            if (r > 0 && r % 3 == 0)
            {
                sb.AppendLine(new string('-', 60));
            }
            for (int c = 0; c < 9; c++)
            {
                if (c > 0 && c % 3 == 0)
                {
                    sb.Append("| ");
                }
                // Padding to 6 keeps columns aligned for short cells only. A cell such as
                // ">n1257*" has 7 characters and shifts the rest of its row.
                sb.Append(Cell(grid.numBtn[r, c]).PadRight(6));
            }
            sb.AppendLine();
        }
        Transform panel = grid.transform.parent;
        sb.AppendLine("ShowText: " + panel.Find("ShowText").GetComponent<Text>().text);
        // This lists only the Menu children that are themselves active, in child order, for
        // example "NumMenu, MainMenu" after the menu button.
        IEnumerable<string> menus = panel.Find("Menu").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name);
        sb.AppendLine("Menu: " + string.Join(", ", menus));
        sb.Append("WinMask: " + (panel.Find("WinMask").gameObject.activeSelf ? "shown" : "hidden"));
        return sb.ToString();
    }

    private static string Cell(NumButton cell)
    {
        string s;
        // The order matters: a given digit wins over notes, and notes win over an entered digit.
        if (cell.defaultText.enabled)
        {
            s = cell.defaultText.text;
        }
        else if (cell.IsTag)
        {
            s = "n" + string.Concat(cell.transform.Find("Tags").Cast<Transform>().Where(t => t.GetComponent<Text>().enabled).Select(t => t.name));
        }
        else
        {
            // A numText of "." means the cell is empty. Any other text is shown as an entry, so 5
            // prints as "+5".
            s = cell.numText.text == "." ? "." : "+" + cell.numText.text;
        }
        // A selected, highlighted cell holding an entered 5 prints as ">+5*".
        return (cell.SelectTag.gameObject.activeSelf ? ">" : "") + s + (cell.IsHighLight ? "*" : "");
    }

    /// <summary>An object at a path from a root, inactive ones too, with its parts' values.</summary>
    private static string Look(string path)
    {
        // Only the first slash splits. The head names a scene root, and the tail goes to
        // Transform.Find, so objects built inactive, such as "Wallpaper" or
        // "Game/SudokuPanel/WinMask", are still found.
        string[] parts = path.Split('/', 2);
        GameObject root = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(g => g.name == parts[0]);
        Transform t = parts.Length == 1 ? root?.transform : root?.transform.Find(parts[1]);
        if (t == null)
        {
            return "no object at " + path;
        }
        StringBuilder sb = new StringBuilder();
        // The position printed is the world position, not the local one.
        sb.Append(path + ": " + (t.gameObject.activeInHierarchy ? "active" : "inactive") + ", position " + t.position);
        Text text = t.GetComponent<Text>();
        if (text != null)
        {
            sb.Append("\n  Text \"" + text.text + "\" " + text.color + (text.enabled ? "" : " (disabled)"));
        }
        Image image = t.GetComponent<Image>();
        if (image != null)
        {
            sb.Append("\n  Image " + image.color + ", sprite " + (image.sprite == null ? "none" : image.sprite.name));
        }
        Slider slider = t.GetComponent<Slider>();
        if (slider != null)
        {
            sb.Append("\n  Slider " + slider.value.ToString(CultureInfo.InvariantCulture));
        }
        AudioSource audio = t.GetComponent<AudioSource>();
        if (audio != null)
        {
            sb.Append("\n  AudioSource " + (audio.clip == null ? "no clip" : audio.clip.name) + (audio.isPlaying ? ", playing" : ", stopped")
                + (audio.loop ? ", loop" : "") + (audio.mute ? ", muted" : "") + ", volume " + audio.volume.ToString(CultureInfo.InvariantCulture));
        }
        return sb.ToString();
    }
}
