/*
 * Builds and drives the 9x9 board of NumButton cells, stored in numBtn by [row, column]. InitUI
 * spawns nine cells into each of the nine zone transforms and plays the entry animation, and
 * ShowSudoku or ShowDrawSudoku then fill them. Cells report presses and digit changes back here.
 * TheSelectNum manages selection marks and row, column and box highlighting, LongPress spawns the
 * LPGrid picker, and SendNum forwards each change to game.NumChange. NumMenu and this grid get
 * references to each other in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
using System;

public class SudokuGrid : MonoBehaviour
{

    public NumButton[,] numBtn;

    private Transform LGParent;
    public GameObject lgGridPrefab;
    public GameObject numBtnPrefab;

    public Image sudokuGridShadow;

    public Transform[] zones;//自大9宫格的节点

    [HideInInspector]
    public GameController game;

    private NumMenu numMenu;

    private float scaleTime = 1f;

    private NumButton theSelectNum;
    public NumButton TheSelectNum
    {
        get
        {
            return theSelectNum;
        }
        set
        {
            // The menu selection is cleared on every assignment, even when the same cell is set
            // again.
            numMenu.ClearSelect();

            if(value == null)
            {
                // Clearing the selection removes all highlights and the old cell's selection mark.
                DisHighLights();

                if (theSelectNum != null)
                {
                    SelectExpress(theSelectNum, false);
                }
                theSelectNum = value;
                return;
            }

            //因为 选中本身的值还会刷新所以 要验证先是否是在本身
            if (theSelectNum == value)
            {
                // Pressing the selected cell again leaves highlighting unchanged.
                return;
            }

            //上一个选中的数字 要取消高亮
            if (theSelectNum != null)
            {
                SelectExpress(theSelectNum, false);
            }

            theSelectNum = value;

            HighLights(theSelectNum.Row, theSelectNum.Column);//该数字 要高亮

            SelectExpress(theSelectNum, true);//选中时 显示选中标志
        }
    }

    public Image[] HighLight
    {
        get {
            // Each of these properties builds a fresh row-major array on every call, so cell (r,
            // c) lands at index r * 9 + c.
            Image[] list = new Image[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    list[index] = numBtn[i, j].HighLight;
                    index++;
                }
            }
            return list; } }
    public Image[] SelectTag {
        get {
            Image[] list = new Image[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    list[index] = numBtn[i, j].SelectTag.GetComponent<Image>();
                    index++;
                }
            }
            return list;
        } }
    public Text[] NumText {
        get {
            Text[] list = new Text[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    list[index] = numBtn[i, j].numText;
                    index++;
                }
            }
            return list;
        } }
    public Text[] DefaultText {
        get {
            Text[] list = new Text[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    list[index] = numBtn[i, j].defaultText;
                    index++;
                }
            }
            return list;
        } }

    private void Awake()
    {
        // GameObject.Find returns null when the object is absent, so LGParent and the NumMenu path
        // must exist when Awake runs.
        LGParent = GameObject.Find("LGParent").transform;
        numBtn = new NumButton[9, 9];

        numMenu = GameObject.Find("Game/SudokuPanel/Menu/NumMenu").GetComponent<NumMenu>();
        numMenu.sudokuGrid = this;
    }

    private void Start()
    {

    }

    /// <summary>
    /// 生成UI的
    /// </summary>
    public void InitUI()
    {
        for (int i = 0; i < 9; i++)//0到8
        {
            //生成一个 小宫 里的数字按钮
            for (int j = 0; j < 9; j++)
            {
                NumButton tempNum = Instantiate(numBtnPrefab, zones[i]).GetComponent<NumButton>();

                // Zone i is a 3x3 box and j is a cell inside it, both counted row by row. For i =
                // 5 and j = 7, the row is 7 / 3 + 5 / 3 * 3 = 5 and the column is 7 % 3 + 5 % 3 *
                // 3 = 7.
                numBtn[j / 3 + i / 3 * 3, j % 3 + i % 3 * 3] = tempNum;

                //赋值行 列
                tempNum.Row = j / 3 + i / 3 * 3;
                tempNum.Column = j % 3 + i % 3 * 3;

                //赋值脚本
                tempNum.sudokugrid = this;
            }
        }

        EnterScene();
    }

    public void EnterScene()
    {
        float delayTime = 0f;

        foreach (Transform zone in zones)
        {
            // From() tweens each zone from scale 0 up to its current scale, and Random.Range with
            // float bounds gives a delay between 0 and 0.5 s.
            zone.DOScale(0f, scaleTime).SetEase(Ease.OutExpo).From().SetDelay(Random.Range(0 + delayTime, 10 + delayTime) / 20);
        }
        sudokuGridShadow.DOFade(0f, 1f).From().SetDelay(delayTime + 0.3f);
        sudokuGridShadow.transform.DOScale(0.8f, 0.8f).SetEase(Ease.OutExpo).SetDelay(delayTime + 0.2f).From();

    }

    public void ExitScene()
    {
        sudokuGridShadow.DOFade(0, 0.5f);
        foreach (Transform zone in zones)
        {
            // The int overload of Random.Range excludes 10, so delays run from 0 to 0.45 s.
            zone.DOScale(0f, scaleTime).SetEase(Ease.OutExpo).SetDelay(UnityEngine.Random.Range(0, 10) / 20f);
        }
        sudokuGridShadow.transform.DOScale(0f, 0.5f).SetEase(Ease.OutExpo).SetDelay(0.5f);
    }

    /// <summary>
    /// 打开长按面板
    /// </summary>
    public LPGrid LongPress(NumButton nbt, int r, int c)
    {
        // The cell's zone shrinks to 0.955 until NumButton.LongPressUp calls UpZone.
        PressZone(nbt.transform.parent);

        GameObject tempGO = Instantiate(lgGridPrefab, LGParent);
        tempGO.transform.position = this.numBtn[r, c].transform.position;
        tempGO.SetActive(true);

        LPGrid lg = tempGO.GetComponent<LPGrid>();
        lg.numBtn = nbt;
        // In the first and last columns the picker starts on the cell and moves one column inward
        // to targetPos; elsewhere it stays on the cell.
        if (c == 0)
        {
            lg.startPos = this.numBtn[r, c].transform.position;
            lg.targetPos = this.numBtn[r, c + 1].transform.position;
            lg.isEdge = true;
        }
        else if (c == 8)
        {
            lg.startPos = this.numBtn[r, c].transform.position;
            lg.targetPos = this.numBtn[r, c - 1].transform.position;
            lg.isEdge = true;
        }
        return lg;
    }


    public void ShowSudoku(int[,] sudoku)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                // Nonzero values become fixed given cells, and zeros become editable empty cells.
                numBtn[i, j].DrawNum(sudoku[i, j]);
            }
        }
    }

    /// <summary>
    /// 加载存档时 显示制定题目
    /// </summary>
    /// <param name="sudoku">将要被制定的盘面</param>
    /// <param name="drawSudoku">做过的答案存档</param>
    public void ShowDrawSudoku(int[,] sudoku,int[,] drawSudoku)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j< 9; j++)
            {
                numBtn[i, j].DrawNum(sudoku[i, j]);

                // Only cells where the save differs from the puzzle are overwritten, through
                // LoadNum, so nothing is reported to the game. A saved 0 over a given digit is
                // logged as an error.
                if (drawSudoku[i, j] != sudoku[i, j])
                {
                    numBtn[i, j].LoadNum(drawSudoku[i, j]);

                    if (drawSudoku[i, j] == 0)//读档出错
                    {
                        Debug.LogError("存档错误");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 透明化重开的按钮
    /// </summary>
    /// <param name="arr"></param>
    public void RestartGrid(int[,] arr)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                // Only cells that are empty in arr are reset, and given cells keep their digits.
                if (arr[i, j] == 0)
                {
                    numBtn[i, j].RestartNum();
                }
            }
        }
    }

    public void SendNum(int num, int r, int c)
    {
        game.NumChange(num, r, c);

        // Entering a digit drops the selection and its highlights, while entering 0 keeps the cell
        // selected.
        if(num != 0)
        {
            TheSelectNum = null;
        }
    }


    /// <summary>
    /// 变高亮
    /// 行 列 的数字都变高亮
    /// 并 小宫 里的数字变高亮
    /// </summary>
    /// <param name="r"></param>
    /// <param name="c"></param>
    private void HighLights(int r, int c)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (i == r || j == c)
                {
                    // Setting the flag only when its state changes avoids restarting the 0.2 s
                    // fade on cells that are already in that state.
                    if (!numBtn[i, j].IsHighLight)
                    {
                        numBtn[i, j].IsHighLight = true;
                    }
                }
                else if (i >= (r / 3) * 3 && i < (r / 3 + 1) * 3 && j >= (c / 3) * 3 && j < (c / 3 + 1) * 3)
                {
                    // This branch handles cells in the 3x3 box: for r = 4 and c = 7, that box
                    // covers rows 3 to 5 and columns 6 to 8.
                    if (!numBtn[i, j].IsHighLight)
                    {
                        numBtn[i, j].IsHighLight = true;
                    }
                }
                else
                {
                    if (numBtn[i, j].IsHighLight)
                    {
                        numBtn[i, j].IsHighLight = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 所有变透明
    /// </summary>
    private void DisHighLights()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (numBtn[i, j].IsHighLight)
                {
                    numBtn[i, j].IsHighLight = false;
                }
            }
        }
    }

    public void ClearSelect()
    {
        TheSelectNum = null;
    }

    public void UpZone(Transform zone)
    {
        zone.DOScale(1, 0.2f);
    }

    public void PressZone(Transform zone)
    {
        // Pairs with UpZone, which scales the zone back to 1.
        zone.DOScale(0.955f, 0.2f);
    }

    public void HighLights(int num)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                // Every cell is set on each call, so matching cells restart their fade even if
                // they are already highlighted.
                if (game.GetDrawArr[i, j] == num)
                {
                    numBtn[i, j].IsHighLight = true;
                }
                else
                {
                    numBtn[i, j].IsHighLight = false;
                }
            }
        }
    }

    private void SelectExpress(NumButton nbt, bool isSelect)
    {
        //选中时 要被显示
        if (isSelect)
        {
            nbt.Select();
        }
        else
        {
            nbt.DisSelect();
        }
    }
}
