/*
 * xUnit facts that play the sudoku board through text commands on the simulated engine and check
 * both what the cells show and what was saved. Each test starts the game with Shell.Start and
 * reads the board back through the SceneTest helpers. A second Shell.Start in the same test stands
 * for a new launch that reads the saved PlayerPrefs file. Timed steps such as "wait 0.5" advance
 * simulated frames, so fades and hold delays run without real waiting.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests : SceneTest
{
    [Fact]
    public void FirstLaunchShowsAUniqueNormalPuzzleAndFadesTheMask()
    {
        Shell.Start();
        int[,] givens = Givens;
        // At the first-launch level the puzzle has exactly 36 givens, and every given is shown in
        // its cell.
        Assert.Equal(36, givens.Cast<int>().Count(n => n > 0));
        for (int i = 0; i < 81; i++)
        {
            Assert.Equal(givens[i / 9, i % 9], Shown(i / 9, i % 9));
        }
        // The givens are rebuilt as nine rows for Matrix, and a single solution from solve shows
        // the puzzle is unique.
        Matrix puzzle = new Matrix(Enumerable.Range(0, 9).Select(r => Enumerable.Range(0, 9).Select(c => givens[r, c]).ToArray()).ToArray());
        Assert.Single(new SudokuCore().solve(puzzle));
        Image mask = GameObject.Find("Game").GetComponent<GameController>().mask;
        Assert.True(mask.gameObject.activeSelf);
        Run("wait 0.5");
        Assert.False(mask.gameObject.activeSelf);
    }

    [Fact]
    public void FirstLaunchAtMasterLevelMakesAHardPuzzle()
    {
        // Level 4 is saved before the launch; the test expects a 30-given puzzle and the stored
        // level read back as 3.
        SaveLoad.SaveInt("Level", 4);
        Shell.Start();
        Assert.Equal(30, Givens.Cast<int>().Count(n => n > 0));
        Assert.Equal(3, SaveLoad.LoadInt("Level", 0));
    }

    [Fact]
    public void ASecondRunResumesThePuzzleAndItsEntries()
    {
        Shell.Start();
        int[,] givens = Givens;
        (int r, int c) = EmptyCells()[0];
        Enter(r, c, 7);

        // The second launch must bring back the same givens plus the entered 7.
        Shell.Start();
        Assert.Equal(givens, Givens);
        for (int i = 0; i < 81; i++)
        {
            Assert.Equal((i / 9, i % 9) == (r, c) ? 7 : givens[i / 9, i % 9], Shown(i / 9, i % 9));
        }
    }

    [Fact]
    public void SelectingACellLightsItsRowColumnAndBox()
    {
        Shell.Start();
        (int r, int c) = EmptyCells()[40];
        Run($"down {r} {c}", $"up {r} {c}");
        Assert.Same(Cell(r, c), Grid.TheSelectNum);
        Assert.True(Cell(r, c).SelectTag.gameObject.activeSelf);
        for (int i = 0; i < 81; i++)
        {
            // A cell is lit if it shares the row, the column or the 3×3 box. Here i / 27 is the
            // band of three rows and i % 9 / 3 is the column box. For r 4, c 7, i 30 (row 3,
            // column 3) has band 1, matching 4 / 3, but column box 1, not 7 / 3 = 2, so it stays
            // dark.
            bool lit = i / 9 == r || i % 9 == c || (i / 27 == r / 3 && i % 9 / 3 == c / 3);
            Assert.Equal(lit, Cell(i / 9, i % 9).IsHighLight);
        }
        Run("wait 0.3");
        // After 0.3 s the selected cell's highlight fade has reached full alpha.
        Assert.Equal(1f, Cell(r, c).HighLight.color.a);

        int given = Enumerable.Range(0, 81).First(i => Givens[i / 9, i % 9] > 0);
        // A given cell refuses the pointer, and the earlier selection stays.
        Assert.Equal($"nothing at {given / 9} {given % 9} takes the pointer", Shell.Run($"down {given / 9} {given % 9}"));
        Assert.Same(Cell(r, c), Grid.TheSelectNum);
    }

    [Fact]
    public void HoldingACellOpensThePickerAndReleasingOnADigitEntersIt()
    {
        Shell.Start();
        (int r, int c) = EmptyCells()[0];
        // A release while the picker is still opening sends nothing.
        Run($"down {r} {c}", "wait 0.14", $"enter LGParent/LPGrid(Clone)/3", $"up {r} {c}", "wait 0.5");
        Assert.Equal(0, Shown(r, c));
        Assert.Null(GameObject.Find("LGParent/LPGrid(Clone)"));

        // Held for 0.4 s, the picker is open before the pointer moves onto digit 3, so the release
        // enters it and saves it.
        Run($"down {r} {c}", "wait 0.4", $"enter LGParent/LPGrid(Clone)/3", $"up {r} {c}", "wait 0.5");
        Assert.Equal(3, Shown(r, c));
        Assert.Equal(3, SaveLoad.LoadSudoku("DrawSudoku")[r, c]);
        Assert.Null(GameObject.Find("LGParent/LPGrid(Clone)"));
    }

    [Fact]
    public void TheNumberPadEntersErasesAndLightsADigit()
    {
        Shell.Start();
        (int r, int c) = EmptyCells()[0];
        Enter(r, c, 5);
        Assert.Equal(5, Shown(r, c));
        Assert.Null(Grid.TheSelectNum);
        Run($"down {r} {c}", $"up {r} {c}", $"click {Menu}NumMenu/EraseBtn");
        Assert.Equal(0, Shown(r, c));
        Assert.Equal(0, SaveLoad.LoadSudoku("DrawSudoku")[r, c]);

        Run($"down {r} {c}", $"up {r} {c}", $"click {Menu}NumMenu/NumBtn6");
        // The first click entered 6, and this second one lights every cell that shows 6.
        Run($"click {Menu}NumMenu/NumBtn6");
        GameObject tag = GameObject.Find($"{Menu}NumMenu/NumBtn6/SelectTag");
        Assert.NotNull(tag);
        for (int i = 0; i < 81; i++)
        {
            Assert.Equal(Shown(i / 9, i % 9) == 6, Cell(i / 9, i % 9).IsHighLight);
        }
        // A third click on the same digit turns the light and its tag off again.
        Run($"click {Menu}NumMenu/NumBtn6");
        Assert.False(tag.activeSelf);
        Assert.DoesNotContain(Enumerable.Range(0, 81), i => Cell(i / 9, i % 9).IsHighLight);
    }

    [Fact]
    public void NotesToggleAndAnEnteredDigitHidesThem()
    {
        Shell.Start();
        (int r, int c) = EmptyCells()[0];
        Text[] tags = Enumerable.Range(1, 9).Select(n => Cell(r, c).transform.Find("Tags/" + n).GetComponent<Text>()).ToArray();
        Run($"click {Menu}NumMenu/NoteBtn", $"down {r} {c}", $"up {r} {c}");
        // Note 2 is toggled on and then off, so only note 4 remains, and the digit text is hidden.
        Run($"click {Menu}NumMenu/NumBtn2", $"click {Menu}NumMenu/NumBtn4", $"click {Menu}NumMenu/NumBtn2");
        Assert.Equal(new[] { 4 }, Enumerable.Range(1, 9).Where(n => tags[n - 1].enabled));
        Assert.False(Cell(r, c).numText.enabled);

        // Once note mode is off, a digit replaces the notes in the cell.
        Run($"click {Menu}NumMenu/NoteBtn", $"click {Menu}NumMenu/NumBtn8");
        Assert.Equal(8, Shown(r, c));
        Assert.DoesNotContain(tags, t => t.enabled);
    }

    [Fact]
    public void AWrongFullGridShowsTheErrorAndTheRightOneWins()
    {
        Shell.Start();
        (int r, int c) = EmptyCells()[^1];
        int right = Answer[r, c];
        // right % 9 + 1 is always a different digit from 1 to 9: 9 gives 1 and 3 gives 4. The full
        // grid is therefore wrong in exactly this cell.
        Fill(right % 9 + 1);
        Assert.Equal("存在错误", At<Text>("Game/SudokuPanel/ShowText").text);
        Assert.Null(GameObject.Find(Menu + "WinMenu"));

        Enter(r, c, right);
        Assert.Equal("", At<Text>("Game/SudokuPanel/ShowText").text);
        Assert.NotNull(GameObject.Find(Menu + "WinMenu"));
        Assert.Null(GameObject.Find(Menu + "NumMenu"));
        Assert.NotNull(GameObject.Find("Game/SudokuPanel/WinMask"));
        // Winning removes the saved in-progress board.
        Assert.False(PlayerPrefs.HasKey("DrawSudoku"));
        Assert.Equal("Win", Audio.clip.name);
        Assert.True(Audio.isPlaying);
        // Nothing follows the win clip.
        Run("wait 12");
        Assert.False(Audio.isPlaying);
    }

    [Fact]
    public void RestartClearsTheEntriesOnYesAndOnlyClosesOnNo()
    {
        Shell.Start();
        (int r, int c) = EmptyCells()[0];
        Enter(r, c, 9);
        // No closes the confirm box and leaves the entries.
        Run($"click {Menu}NumMenu/MenuBtn", $"click {Menu}MainMenu/RestartBtn", $"click {Menu}MainMenu/RestartConfirmBtn/NoBtn");
        Assert.Null(GameObject.Find(Menu + "MainMenu/RestartConfirmBtn"));
        Assert.Equal(9, Shown(r, c));

        Run($"click {Menu}MainMenu/RestartBtn", $"click {Menu}MainMenu/RestartConfirmBtn/YesBtn");
        Assert.Null(GameObject.Find(Menu + "MainMenu/RestartConfirmBtn"));
        Assert.Equal(0, Shown(r, c));
        // After Yes, the saved board equals the givens again, and only the givens are shown.
        Assert.Equal(Givens, SaveLoad.LoadSudoku("DrawSudoku"));
        for (int i = 0; i < 81; i++)
        {
            Assert.Equal(Givens[i / 9, i % 9], Shown(i / 9, i % 9));
        }
    }
}
