// The start's part of Unity: the scene that Unity would load, built in code with the objects, names
// and inspector values that the scripts look up. Sprites and clips are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SudokuScene
{
    /// <summary>
    /// Shell uses this one name both to register the builder and to load the scene.
    /// </summary>
    public const string Name = "Sudoku";
    /// <summary>
    /// menuPanels and uiTexts are filled by Panel and the HSV loop while Build runs, then copied
    /// into StyleManager at the end.
    /// </summary>
    private static List<Image> menuPanels;
    private static List<Text> uiTexts;

    public static void Build()
    {
        // Both lists are reset on every build, so reloading the scene does not stack up parts from
        // an earlier build.
        menuPanels = new List<Image>();
        uiTexts = new List<Text>();

        // The wallpaper starts inactive. StyleManager.Init activates it only for a theme with
        // hasWallpaper, which here is only Jungle.
        GameObject wallpaper = Obj("Wallpaper", null, false);
        wallpaper.AddComponent<GyroscopeManager>();

        GameObject game = Obj("Game", null);
        GameController gameController = game.AddComponent<GameController>();
        GameObject panel = Obj("SudokuPanel", game.transform);

        SudokuGrid grid = Obj("SudokuGrid", panel.transform).AddComponent<SudokuGrid>();
        grid.sudokuGridShadow = Obj("Shadow", grid.transform).AddComponent<Image>();
        grid.zones = new Transform[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject zone = Obj("Zone" + i, grid.transform);
            zone.AddComponent<Image>();
            // i % 3 - 1 gives the column, -1 to 1, and 1 - i / 3 gives the row, 1 to -1. For Zone5
            // that is x = (2 - 1) * 300 = 300 and y = (1 - 1) * 300 = 0, the middle-right box.
            zone.transform.localPosition = new Vector3((i % 3 - 1) * 300, (1 - i / 3) * 300, 0);
            grid.zones[i] = zone.transform;
        }
        grid.numBtnPrefab = CellPrefab();
        grid.lgGridPrefab = PickerPrefab();

        // Shell.Show finds ShowText and WinMask by these names under the panel. WinMask starts
        // hidden.
        Obj("ShowText", panel.transform).AddComponent<Text>();
        Obj("WinMask", panel.transform, false).AddComponent<Image>();

        Menu menu = Obj("Menu", panel.transform).AddComponent<Menu>();
        // NumMenu.OnEnable looks up these exact names: NumBtn1 to NumBtn9, EraseBtn, NoteBtn and
        // MenuBtn.
        menu.NumMenu = Panel<NumMenu>(menu, "NumMenu", "NumBtn1", "NumBtn2", "NumBtn3", "NumBtn4", "NumBtn5", "NumBtn6",
            "NumBtn7", "NumBtn8", "NumBtn9", "EraseBtn", "NoteBtn", "MenuBtn");
        // Of the menu panels, only NumMenu starts active. The others stay hidden until a menu push
        // shows them.
        menu.NumMenu.SetActive(true);
        // Each of the twelve pad buttons gets a hidden SelectTag. NumMenu switches these by paths
        // such as "NumBtn4/SelectTag" and "NoteBtn/SelectTag".
        foreach (Transform button in menu.NumMenu.transform)
        {
            Obj("SelectTag", button, false).AddComponent<Image>();
        }
        // A path with a slash builds a plain container first. IconBtn holds MuteBtn and AboutBtn
        // but gets no Button itself.
        menu.MainMenu = Panel<MainMenu>(menu, "MainMenu", "BackBtn", "NewGameBtn", "IconBtn/MuteBtn", "IconBtn/AboutBtn",
            "StyleBtn", "RestartBtn", "RestartConfirmBtn/YesBtn", "RestartConfirmBtn/NoBtn");
        MainMenu mainMenu = menu.MainMenu.GetComponent<MainMenu>();
        mainMenu.onMuteImg = new Sprite("MuteOn");
        mainMenu.disMuteImg = new Sprite("MuteOff");
        Obj("Icon", menu.MainMenu.transform.Find("IconBtn/MuteBtn"), true).AddComponent<Image>();
        // The Yes/No confirmation starts hidden inside the main menu.
        menu.MainMenu.transform.Find("RestartConfirmBtn").gameObject.SetActive(false);
        menu.LevelMenu = Panel<LevelMenu>(menu, "LevelMenu", "BackBtn", "EasyBtn", "NormalBtn", "HardBtn", "MasterBtn");
        menu.StyleMenu = Panel<StyleMenu>(menu, "StyleMenu", "BackBtn", "CustomBtn", "Styles/Classic", "Styles/Night", "Styles/Jungle");
        menu.CustomMenu = Panel<CustomMenu>(menu, "CustomMenu", "BackBtn", "PanelColorBtn", "NumColorBtn", "ZoneColorBtn",
            "DefaultNumColorBtn", "MenuColorBtn", "HighLightColorBtn", "UITextColorBtn", "RandomAllBtn");
        menu.ColorMenu = Panel<ColorMenu>(menu, "ColorMenu", "BackBtn", "RandomBtn");
        // Each HSV slider runs 0 to 100. Its text joins uiTexts, so it takes the UI text colour,
        // but it gets no Button.
        foreach (string hsv in new[] { "H", "S", "V" })
        {
            GameObject slider = Obj(hsv + "Slider", menu.ColorMenu.transform);
            slider.AddComponent<Slider>().maxValue = 100;
            uiTexts.Add(Obj(hsv + "Text", slider.transform).AddComponent<Text>());
        }
        menu.WinMenu = Panel<WinMenu>(menu, "WinMenu", "NewGameBtn");
        menu.AboutMenu = Panel<AboutMenu>(menu, "AboutMenu", "BackBtn", "LinkBtn");
        // The "Creating..." field starts hidden under Menu. When shown, it appears in Shell's Menu
        // list.
        menu.creatingField = Obj("Creating", menu.transform, false);
        menu.creatingField.AddComponent<Text>().text = "Creating...";

        gameController.mask = Obj("Mask", game.transform).AddComponent<Image>();
        gameController.sudokuGrid = grid;

        Obj("LGParent", null);

        StyleManager style = Obj("StyleMaster", null).AddComponent<StyleManager>();
        // The order of the array is the saved StyleIndex. The default 0 is Classic, and Theme
        // takes its colours in the order defaultNum, num, panel, highLight, zone, menu, uiText.
        style.colorDatas = new[]
        {
            Theme("Classic", new Color(0.1f, 0.1f, 0.1f), new Color(0.2f, 0.4f, 0.8f), Color.white, new Color(0.8f, 0.9f, 1f),
                new Color(0.95f, 0.95f, 0.95f), new Color(0.9f, 0.9f, 0.9f), new Color(0.2f, 0.2f, 0.2f)),
            Theme("Night", new Color(0.9f, 0.9f, 0.9f), new Color(1f, 0.8f, 0.3f), new Color(0.1f, 0.1f, 0.15f), new Color(0.3f, 0.3f, 0.5f),
                new Color(0.2f, 0.2f, 0.25f), new Color(0.15f, 0.15f, 0.2f), new Color(0.9f, 0.9f, 0.9f)),
            Theme("Jungle", new Color(0.1f, 0.25f, 0.1f), new Color(0.9f, 0.6f, 0.1f), new Color(0.2f, 0.5f, 0.2f), new Color(0.6f, 0.9f, 0.5f),
                new Color(0.85f, 0.95f, 0.8f), new Color(0.3f, 0.6f, 0.3f), Color.white),
        };
        // Only index 2, Jungle, gets a wallpaper sprite and the jungle flag. StyleManager passes
        // that flag to AudioManager.IsJungle.
        style.colorDatas[2].hasWallpaper = true;
        style.colorDatas[2].wallpaper = new Sprite("JungleWallpaper");
        style.colorDatas[2].isJungle = true;
        style.sudokuGrid = grid;
        // The SudokuPanel Image is added here, after its children already exist.
        style.panel = panel.AddComponent<Image>();
        // Both arrays are taken after every Panel call and the HSV loop, so they hold all menu
        // panels and labels. Parts created later would not be painted.
        style.menuPanels = menuPanels.ToArray();
        style.uiTexts = uiTexts.ToArray();
        style.wallpaper = wallpaper.AddComponent<Image>();

        GameObject audio = Obj("AudioMaster", null);
        audio.AddComponent<AudioSource>();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.audioGroup = new[] { new AudioClip("Song1", 30), new AudioClip("Song2", 40), new AudioClip("Song3", 50) };
        audioManager.jungleClip = new AudioClip("Jungle", 60);
        audioManager.winClip = new AudioClip("Win", 4);
    }

    /// <summary>The board cell that SudokuGrid copies 81 times.</summary>
    private static GameObject CellPrefab()
    {
        // Children are added after the Prefab call, onto the object it returns, so every copy
        // carries them.
        GameObject cell = Engine.Prefab(Obj("NumButton", null));
        cell.AddComponent<NumButton>();
        // The highlight starts fully transparent. StyleManager.SetHighLightColor keeps this alpha
        // and changes only the RGB.
        Obj("HighLight", cell.transform).AddComponent<Image>().color = new Color(1, 1, 1, 0);
        // The SelectTag starts hidden. Shell prints ">" for a cell whose tag is active.
        Obj("SelectTag", cell.transform, false).AddComponent<Image>();
        Obj("NumTxt", cell.transform).AddComponent<Text>();
        Obj("DefaultTxt", cell.transform).AddComponent<Text>();
        GameObject tags = Obj("Tags", cell.transform);
        for (int n = 1; n <= 9; n++)
        {
            // Tags are named "1" to "9" and start disabled. Shell joins the names of the enabled
            // ones, so notes 1 and 7 print as "n17".
            Text tag = Obj(n.ToString(), tags.transform).AddComponent<Text>();
            tag.text = n.ToString();
            tag.enabled = false;
        }
        return cell;
    }

    /// <summary>The long-press picker, inactive until SudokuGrid shows a copy.</summary>
    private static GameObject PickerPrefab()
    {
        // The picker template is inactive, so copies start hidden as well.
        GameObject picker = Engine.Prefab(Obj("LPGrid", null, false));
        LPGrid grid = picker.AddComponent<LPGrid>();
        grid.baseImg = Obj("Base", picker.transform).AddComponent<Image>();
        LPColor color = picker.AddComponent<LPColor>();
        color.texts = new Text[9];
        for (int n = 1; n <= 9; n++)
        {
            GameObject digit = Obj(n.ToString(), picker.transform);
            digit.AddComponent<LPNumButton>();
            // texts[n - 1] holds digit n, so texts[0] is "1".
            color.texts[n - 1] = digit.AddComponent<Text>();
            color.texts[n - 1].text = n.ToString();
        }
        return picker;
    }

    /// <summary>An inactive menu panel with a labelled button at each path.</summary>
    private static GameObject Panel<T>(Menu menu, string name, params string[] buttons) where T : MonoBehaviour
    {
        // Every panel starts inactive. Its Image goes into menuPanels so that SetMenuColor reaches
        // it.
        GameObject panel = Obj(name, menu.transform, false);
        panel.AddComponent<T>();
        menuPanels.Add(panel.AddComponent<Image>());
        foreach (string path in buttons)
        {
            Transform button = panel.transform;
            foreach (string part in path.Split('/'))
            {
                // Reusing a child that already exists lets "RestartConfirmBtn/YesBtn" and
                // "RestartConfirmBtn/NoBtn" share one RestartConfirmBtn.
                button = button.Find(part) ?? Obj(part, button).transform;
            }
            button.gameObject.AddComponent<Button>();
            Text label = button.gameObject.AddComponent<Text>();
            // The label is the last part of the path, for example "MuteBtn". It joins uiTexts.
            label.text = button.name;
            uiTexts.Add(label);
        }
        return panel;
    }

    private static ColorData Theme(string name, Color defaultNum, Color num, Color panel, Color highLight, Color zone, Color menu, Color uiText)
    {
        return new ColorData
        {
            styleName = name, defaultNumColor = defaultNum, numColor = num, panelColor = panel, highLightColor = highLight,
            zoneColor = zone, menuColor = menu, UITextColor = uiText
        };
    }

    private static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        // Activation is set after parenting, and objects start active unless false is passed.
        go.SetActive(active);
        return go;
    }
}
