/*
 * Drives the played scene through command lines from SceneTest (click, wait, slide, tilt) and
 * checks menus, saved PlayerPrefs and what the board shows. Each test begins with Shell.Start. A
 * second Shell.Start inside a test rebuilds the scene over the same prefs file, so any check after
 * it shows what was kept across a restart. Waits step timed effects, such as the shrinking zones
 * and the Creating overlay.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void ALevelStartsANewPuzzleWithItsClueCount()
    {
        Shell.Start();
        // Puts a digit in the first empty cell so that a game is under way before a new one is
        // chosen.
        Enter(EmptyCells()[0].r, EmptyCells()[0].c, 1);
        Run("wait 2", $"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/NewGameBtn", $"click {Menu}LevelMenu/HardBtn");
        // Right after the level is picked the Creating overlay is shown and no DrawSudoku key is
        // saved.
        Assert.NotNull(GameObject.Find(Menu + "Creating"));
        Assert.False(PlayerPrefs.HasKey("DrawSudoku"));
        // At 1.4 s every zone is scaled almost to nothing; by 1.6 s the overlay is gone.
        Run("wait 1.4");
        Assert.All(Grid.zones, z => Assert.True(z.localScale.x < 0.05f));
        Run("wait 0.2");
        Assert.Null(GameObject.Find(Menu + "Creating"));
        // The test expects the Hard button to save Level 3 and 30 givens, and the board to show
        // exactly those 30 digits.
        Assert.Equal(30, Givens.Cast<int>().Count(n => n > 0));
        Assert.Equal(3, SaveLoad.LoadInt("Level", 0));
        Assert.Equal(30, Enumerable.Range(0, 81).Count(i => Shown(i / 9, i % 9) > 0));
        Assert.Null(GameObject.Find("Game/Mask"));
    }

    [Fact]
    public void TheWinMenuLeadsToANewGame()
    {
        Shell.Start();
        // Completes the board with the right digit in the last empty cell, which brings up the
        // WinMenu.
        Fill(Answer[EmptyCells()[^1].r, EmptyCells()[^1].c]);
        Run($"click {Menu}WinMenu/NewGameBtn", $"click {Menu}LevelMenu/EasyBtn", "wait 1.6");
        // The Easy button gives 42 shown digits, the same count SudokuCoreTests expects for level
        // 1.
        Assert.Equal(42, Enumerable.Range(0, 81).Count(i => Shown(i / 9, i % 9) > 0));
        Assert.NotNull(GameObject.Find(Menu + "NumMenu"));
        Assert.Null(GameObject.Find("Game/SudokuPanel/WinMask"));
    }

    [Fact]
    public void MuteTogglesSoundAndIconAndIsKeptOverARestart()
    {
        Shell.Start();
        Run($"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/IconBtn/MuteBtn");
        Assert.True(Audio.mute);
        Assert.Equal("MuteOn", At<Image>(Menu + "MainMenu/IconBtn/MuteBtn/Icon").sprite.name);

        // The restart reuses this test's prefs file, so the mute flag and icon must come back from
        // saved prefs.
        Shell.Start();
        Run("wait 0.1", $"click {Menu}NumMenu/MenuBtn");
        Assert.True(Audio.mute);
        Assert.Equal("MuteOn", At<Image>(Menu + "MainMenu/IconBtn/MuteBtn/Icon").sprite.name);
        Run($"click {Menu}MainMenu/IconBtn/MuteBtn");
        Assert.False(Audio.mute);
        Assert.Equal("MuteOff", At<Image>(Menu + "MainMenu/IconBtn/MuteBtn/Icon").sprite.name);
    }

    [Fact]
    public void AboutOpensTheLinkAndBackReturns()
    {
        Shell.Start();
        // Console output is captured around the link click and restored in finally, so a failing
        // click cannot leave the console redirected.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run($"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/IconBtn/AboutBtn", $"click {Menu}AboutMenu/LinkBtn");
        }
        finally
        {
            Console.SetOut(console);
        }
        // The link click is expected to print an OpenURL line.
        Assert.Contains("OpenURL: https://weibo.com/u/1000000000", output.ToString());
        Run($"click {Menu}AboutMenu/BackBtn");
        Assert.Null(GameObject.Find(Menu + "AboutMenu"));
        Assert.NotNull(GameObject.Find(Menu + "MainMenu"));
    }

    [Fact]
    public void AThemePaintsBoardAndMenusAndIsKept()
    {
        Shell.Start();
        // Night is expected to match entry 1 of the StyleManager colour table.
        ColorData[] themes = At<StyleManager>("StyleMaster").colorDatas;
        Run($"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/StyleBtn", $"click {Menu}StyleMenu/Styles/Night");
        Assert.Equal(themes[1].panelColor, PanelColor);
        Assert.Equal(themes[1].menuColor, At<Image>(Menu + "StyleMenu").color);
        Assert.Equal(themes[1].UITextColor, At<Text>(Menu + "StyleMenu/BackBtn").color);
        Assert.Equal(themes[1].zoneColor, Grid.zones[4].GetComponent<Image>().color);

        // After the restart the panel still has the Night colour, and a newly entered digit takes
        // that theme's numColor.
        Shell.Start();
        Run("wait 0.1");
        Assert.Equal(themes[1].panelColor, PanelColor);
        (int r, int c) = EmptyCells()[0];
        Enter(r, c, 2);
        Assert.Equal(themes[1].numColor, Cell(r, c).numText.color);
        Assert.Null(GameObject.Find("Wallpaper"));

        // Jungle brings a looping clip and a wallpaper, which Night lacks.
        Run($"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/StyleBtn", $"click {Menu}StyleMenu/Styles/Jungle", "wait 0.1");
        Assert.Equal("Jungle", Audio.clip.name);
        Assert.True(Audio.loop && Audio.isPlaying);
        Assert.Equal("JungleWallpaper", At<Image>("Wallpaper").sprite.name);
    }

    [Fact]
    public void CustomColoursApplyLiveAndAreSavedOnBackAndByRandomAll()
    {
        Shell.Start();
        Run($"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/StyleBtn", $"click {Menu}StyleMenu/CustomBtn");
        // Choosing Custom sets StyleManager.Index to -1.
        Assert.Equal(-1, StyleManager.Index);
        // Slider values run from 0 to 100: H 50 is saved as 0.5, and HSV (0.5, 1, 1) converts to
        // cyan (0, 1, 1).
        Run($"click {Menu}CustomMenu/PanelColorBtn", $"slide {Menu}ColorMenu/VSlider 100", $"slide {Menu}ColorMenu/SSlider 100",
            $"slide {Menu}ColorMenu/HSlider 50");
        Assert.Equal(new Color(0, 1, 1), PanelColor);
        // Sliding changes the colour at once but saves nothing until Back.
        Assert.False(PlayerPrefs.HasKey("PanelColorH"));
        Run($"click {Menu}ColorMenu/BackBtn");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("PanelColorH"));

        // RandomAll saves all seven colour keys, each with its H, S and V parts, the V part
        // checked here.
        Run($"click {Menu}CustomMenu/RandomAllBtn");
        string[] keys = { "DefaultNumColor", "NumColor", "PanelColor", "HighLightColor", "ZoneColor", "MenuColor", "UITextColor" };
        Assert.All(keys, k => Assert.True(PlayerPrefs.HasKey(k + "V")));
        SaveLoad.LoadColor("MenuColor", out float h, out float s, out float v);
        // The CustomMenu colour must equal the saved MenuColor HSV converted to RGB.
        Assert.Equal(Color.HSVToRGB(h, s, v), At<Image>(Menu + "CustomMenu").color);

        Shell.Start();
        Run("wait 0.1");
        SaveLoad.LoadColor("PanelColor", out h, out s, out v);
        Assert.Equal(Color.HSVToRGB(h, s, v), PanelColor);
    }

    [Fact]
    public void MusicPlaysAClipAndAnotherWhenItEnds()
    {
        Shell.Start();
        AudioManager audio = At<AudioManager>("AudioMaster");
        AudioClip first = Audio.clip;
        Assert.Contains(first, audio.audioGroup);
        Assert.True(Audio.isPlaying);
        // Waiting past the clip's length plus 5.1 s shows that music is still playing afterwards,
        // with a clip from the same group.
        Run($"wait {first.length + 5.1f}");
        Assert.True(Audio.isPlaying);
        Assert.Contains(Audio.clip, audio.audioGroup);
    }

    [Fact]
    public void TiltingMovesTheWallpaperAgainstItClamped()
    {
        Shell.Start();
        Run($"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/StyleBtn", $"click {Menu}StyleMenu/Styles/Jungle");
        // Tilting by 30, 340, 0 is expected to move the wallpaper to (-9, 12).
        Run("tilt 30 340 0", "wait 0.1");
        Vector3 p = GameObject.Find("Wallpaper").transform.localPosition;
        Assert.Equal(-9f, p.x, 3);
        Assert.Equal(12f, p.y, 3);
        // At 170 the x offset stops at -50 instead of growing with the tilt.
        Run("tilt 170 0 0", "wait 0.1");
        Assert.Equal(-50f, GameObject.Find("Wallpaper").transform.localPosition.x, 3);
    }
}
