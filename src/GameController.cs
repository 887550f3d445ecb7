/*
 * Runs one Sudoku round. Awake either restores three saved grids (answer, puzzle and the player's
 * entries) or generates a new puzzle at the saved level, then hands them to sudokuGrid. NumChange
 * saves each entry and, once every cell is filled, compares the entries with the answer to show a
 * win or an error. The static gameNum survives scene reloads and decides whether the black mask
 * fades in and whether level 4 is allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Raised only by StartNewGame, so it is 0 on the first scene load of the session.
    /// </summary>
    public static int gameNum = 0;
    public Image mask;
    public SudokuGrid sudokuGrid;

    private Text showText;

    private SudokuCore sudokuCore;
    private int[,] AnswerArr;
    private int[,] SudokuArr;
    private int[,] DrawArr;
    public Text testText;
    public int[,] GetDrawArr
    {
        get { return DrawArr; }
    }

    #region 重写函数模块
    private void Awake()
    {
        sudokuGrid.game = this;
        if (gameNum == 0)
        {
            mask.color = Color.black;
        }
        else {
            mask.gameObject.SetActive(false);
        }

        sudokuCore = new SudokuCore();
        AnswerArr = new int[9, 9];
        SudokuArr = new int[9, 9];
        DrawArr = new int[9, 9];
        LoadData();
    }

    void Start()
    {
        Init();
    }
    #endregion

    #region 游戏初始化 载入存档
    /// <summary>
    /// Logs a grid as one string, each row's nine digits followed by "--", so a row 1 to 9 gives
    /// "123456789--"; starting from null works because string concatenation treats null as empty.
    /// </summary>
    string DebugTest(int[,] arr, string txt)
    {
        string s = null;
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                s += arr[i, j].ToString();
            }
            s += "--";
        }
        Debug.Log(txt + ":" + s);

        return s;
    }
    public void Init()
    {
        if (gameNum==0)
        {
            mask.DOFade(0, 0.3f).OnComplete(() =>
            {
                mask.gameObject.SetActive(false);
            });
        }
        else
        {
            mask.gameObject.SetActive(false);
        }
    }
    /*
     * 第一步 载入本地存档
     * 
     * 存档步骤
     * 点开菜单存储一次
     * 进入新游戏/选关/继续游戏 前会存储一次
     * Win 体验成功两种情况下会存储 （1.退回游戏主菜单 2.进入新游戏）
     */
    private void LoadData()
    {
        //首先载入本地保存的数据
        //如果已经有存档
        if (PlayerPrefs.HasKey("DrawSudoku"))
        {
            AnswerArr = SaveLoad.LoadSudoku("AnswerSudoku");
            SudokuArr = SaveLoad.LoadSudoku("Sudoku");
            DrawArr = SaveLoad.LoadSudoku("DrawSudoku");
            sudokuGrid.InitUI();
            ShowDrawSudoku();
        }
        //如果没有存档
        else
        {
            // With no saved entries a fresh puzzle is made. The level defaults to 2, and on the
            // first game a saved level 4 is lowered to 3 and saved back. Only the answer and the
            // puzzle are saved here, so the entry grid is first written by NumChange.
            int difficulty = SaveLoad.LoadInt("Level", 2);
            if (difficulty == 4 && gameNum == 0)
            {
                difficulty = 3;
                SaveLoad.SaveInt("Level", 3);
            }
            CreateSudoku(difficulty);
            SaveLoad.SaveSudoku("AnswerSudoku", AnswerArr);
            SaveLoad.SaveSudoku("Sudoku", SudokuArr);
            sudokuGrid.InitUI();
            ShowSudoku();
        }
    }
    #endregion

    #region 数字修改
    public void NumChange(int num, int r, int c)//r c 已有行下标从0开始
    {
        // Given cells are those nonzero in the puzzle; edits to them are ignored.
        if (SudokuArr[r, c] > 0)  //要保护默认数字，不能被改动
        {
            Debug.Log("修改了默认数字");
            return;
        }
        DrawArr[r, c] = num;
        SaveLoad.SaveSudoku("DrawSudoku", DrawArr);
        // The win check runs only once no cell is 0; a filled grid that differs from the stored
        // answer anywhere counts as an error.
        if (DetermineEnd())
        {
            if (isWin())
            {
                Win();
            }
            else
            {
                Fail();
            }
        }
        else{
            SetShowText("");
        }
    }
    #endregion

    #region 生成数独
    public void CreateSudoku(int difficulty)//传入等级 ，根据不同的等级生成数独
    {
        sudokuCore.init(difficulty);

        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                SudokuArr[i, j] = sudokuCore.getPuz().toArray()[i][j];
            }
        }

        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                AnswerArr[i, j] = sudokuCore.getAns().toArray()[i][j];
            }
        }
        // The entry grid, where 0 means empty, starts as a copy of the puzzle, so given cells are
        // already filled.
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                DrawArr[i, j] = SudokuArr[i, j];
            }
        }
    }

    void ShowSudoku()
    {
        sudokuGrid.ShowSudoku(SudokuArr);
    }

    void ShowDrawSudoku()
    {
        sudokuGrid.ShowDrawSudoku(SudokuArr, DrawArr);
    }
    #endregion

    #region 游戏结束
    public bool DetermineEnd()//判断是否已全部填满
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (DrawArr[i, j] == 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    bool isWin()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (DrawArr[i, j] != AnswerArr[i, j])
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void Win()
    {
        Debug.Log("Cool");
        SetShowText("");
        // Deleting the entry save makes the next scene load generate a new puzzle instead of
        // restoring this one.
        SaveLoad.DeleteKey("DrawSudoku");
        //菜单栏出现分享按钮
        transform.Find("SudokuPanel/Menu").GetComponent<Menu>().Win();
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().WinAudio();
        transform.Find("SudokuPanel/WinMask").gameObject.SetActive(true);
    }

    void Fail()
    {
        Debug.Log("Error");
        SetShowText("存在错误");
    }
    #endregion

    #region 游戏重置
    public void StartNewGame(int level)
    {
        // Levels outside 1 to 4 are ignored, and nothing is reset.
        if (level < 1 || level > 4)
        {
            return;
        }
        //停止存档
        SaveLoad.DeleteKey("DrawSudoku");

        mask.color = new Color(0, 0, 0, 0);
        mask.gameObject.SetActive(true);
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().StopAudio();
        // Raising gameNum makes the next Awake hide the mask at once and skip the level-4
        // downgrade.
        gameNum++;


        SaveLoad.SaveInt("Level", level);
        sudokuGrid.ExitScene();
        // ReloadScene is invoked by name after 1.51 seconds, so renaming that method breaks the
        // reload.
        Invoke("ReloadScene",1.51f);
    }

    public void RestartGame()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                DrawArr[i, j] = SudokuArr[i, j];
            }
        }
        SaveLoad.SaveSudoku("DrawSudoku", DrawArr);
        sudokuGrid.RestartGrid(DrawArr);
        SetShowText("");
    }
    #endregion

    #region 其他函数
    private void ReloadScene()
    {
        SaveLoad.LoadScene();
    }

    /// <summary>
    /// The text component is looked up on first use and cached.
    /// </summary>
    void SetShowText(string txt)
    {
        if (showText == null)
        {
            showText = transform.Find("SudokuPanel/ShowText").GetComponent<Text>();
        }
        showText.text = txt;
    }
    #endregion
}
