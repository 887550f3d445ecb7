/*
 * Generates and solves 9×9 Sudoku by exact cover. init builds a full grid from a shuffled first
 * row. It then keeps drawing random subsets of that grid's cells as clues until a subset spreads
 * its blanks within the level's limits and has only one solution. getPuz and getAns then return
 * the puzzle and its answer. Grids move to and from the 324-column cover matrix through
 * createSparseMatrix and coverMatrixToSudoku, and DLX does the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SudokuCore
{
    /// <summary>
    /// Both are replaced by each init or solve call and returned as the same objects, not copies.
    /// </summary>
    private Matrix puzzle;
    private Matrix ans;

    //依据难度定下提示数
    const int Level1 = 42;
    const int Level2 = 36;
    const int Level3 = 30;
    const int Level4 = 26;

    /// <summary>
    /// Fisher–Yates shuffle in place; each call seeds a new System.Random.
    /// </summary>
    public static void Shuffle<T>(List<T> list)
    {
        System.Random random = new System.Random();
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = random.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }


    public List<Matrix> init()
    {
        return init(2);
    }
    public List<Matrix> init(int level)
    {
        if (level < 1 || level > 4)
        {
            // Any level outside 1 to 4 falls back to 2, so getClue never sees an unknown level
            // here.
            level = 2;
        }
        int clue = getClue(level);

        puzzle = new Matrix(9, 9);
        //随机产生第一行
        List<int> list = new List<int>();
        for (int i = 1; i < 10; i++)
        {
            list.Add(i);
        }
        Shuffle(list);
        for (int i = 0; i < 9; i++)
        {
            puzzle.set(0, i, list[i]);
        }

        //遍历解
        List<int[]> matrixArr = createSparseMatrix(puzzle).toArray().ToList();
        Shuffle(matrixArr);
        DLX dlx = new DLX(new Matrix(matrixArr.ToArray()));
        dlx.solve();
        // The first answer has 81 rows, one per cell, each naming that cell's digit.
        Matrix cover = dlx.getAns()[0];
        ans = coverMatrixToSudoku(cover);
        //以随机产生的解作为题，扣除部分，遍历检查是否为唯一解
        List<int[]> clueMatrix = cover.toArray().ToList();
        do
        {
            Shuffle(clueMatrix);
            // Taking the first clue rows of the shuffled answer keeps exactly clue cells, for
            // example 36 at level 2, and leaves the rest as 0.
            Matrix tmp = new Matrix(clueMatrix.GetRange(0, clue).ToArray());
            puzzle = coverMatrixToSudoku(tmp);
        }
        while (!testPuzzle(puzzle, level));
        List<Matrix> retArr = new List<Matrix>();
        retArr.Add(puzzle);
        retArr.Add(ans);
        return retArr;

    }

    /**
     * 求解题目
     *
     * @param puzzle

     * @return 所有解
     */
    public List<Matrix> solve(Matrix puzzle)
    {
        this.puzzle = puzzle;
        List<Matrix> retArr = new List<Matrix>();

        // A new DLX keeps maxAnsNumber at 2, so at most two solutions come back.
        DLX dlx = new DLX(createSparseMatrix(puzzle));
        dlx.solve();
        foreach (Matrix tmp in dlx.getAns())
        {
            retArr.Add(coverMatrixToSudoku(tmp));
        }
        // An unsolvable puzzle gives an empty list and no answer.
        ans = retArr.Count > 0 ? retArr[0] : null;
        return retArr;
    }

    /**
     * 数独转换为矩阵
     *
     * @param puzzle
     *
     * @return
     */
    public Matrix createSparseMatrix(Matrix puzzle)
    {
        List<int[]> arrList = new List<int[]>();
        for (int row = 0; row < 9; row++)
        {
            for (int col = 0; col < 9; col++)
            {
                if (puzzle.get(row, col) != 0)
                {
                    // Columns 0–80 mark the cell, 81–161 the digit in the row, 162–242 the digit
                    // in the column and 243–323 the digit in the block. Example: 5 at row 1,
                    // column 2 sets columns 11, 94, 184 and 247.
                    int[] arr = new int[324];
                    arr[9 * row + col] = 1; //单元格约束
                    arr[9 * row + puzzle.get(row, col) - 1 + 81] = 1; //行方向数字约束
                    arr[9 * col + puzzle.get(row, col) - 1 + 162] = 1; //列方向数字约束
                    arr[9 * getBlock(row, col) + puzzle.get(row, col) - 1 + 243] = 1; //块约束
                    arrList.Add(arr);
                }
                else
                {
                    // An empty cell yields nine candidate rows, one per digit, and its cell column
                    // lets the solver pick exactly one of them.
                    for (int num = 1; num <= 9; num++)
                    { //处理未知的位置，对每一个数字1-9存储情况 
                        int[] arr = new int[324];
                        arr[9 * row + col] = 1; //单元格约束
                        arr[9 * row + num - 1 + 81] = 1; //行方向数字约束
                        arr[9 * col + num - 1 + 162] = 1; //列方向数字约束
                        arr[9 * getBlock(row, col) + num - 1 + 243] = 1; //块约束
                        arrList.Add(arr);
                    }
                }
            }
        }
        return new Matrix(arrList.ToArray());
    }

    /**
     * 覆盖矩阵还原出数独
     *
     * @param coverMatrix
     *
     * @return
     */
    public Matrix coverMatrixToSudoku(Matrix coverMatrix)
    {
        Matrix ret = new Matrix(9, 9);

        for (int row = 0; row < coverMatrix.length; row++)
        {
            // Each cover row gives its row and digit from its 81–161 column and its column from
            // its 162–242 column. For example, columns 94 and 184 give row 1, digit 94 % 9 + 1 = 5
            // and column 2. Cells with no cover row stay 0.
            int i = 0, j = 0, num = 0;
            for (int col = 0; col < coverMatrix.get(0).Length; col++)
            {
                if (coverMatrix.get(row, col) == 1)
                {
                    if (col >= 81 && col < 162)
                    {
                        i = (col - 81) / 9;
                        num = col % 9 + 1;
                    }
                    else if (col >= 162 && col < 243)
                    {
                        j = (col - 162) / 9;
                    }
                }
            }
            ret.set(i, j, num);
        }
        return ret;
    }

    /**
     * 检查谜题是否符合难度且有唯一解
     *
     * @param level 难度
     *
     * @return
     */
    private bool testPuzzle(Matrix puzzle, int level)
    {
        if (!testBlankNumber(puzzle, level))
        {
            return false;
        }
        if (!testOnlyAns(puzzle))
        {
            return false;
        }
        return true;
    }

    /**
     * 检查空数(特殊情况)
     *
     * @param puzzle

     * @return
     */
    private bool testBlankNumber(Matrix puzzle, int level)
    {
        // Every row, column and block must have a blank count within min and max, for example 3 to
        // 7 blanks each at level 1.
        int min = 0;
        int max = 9;

        if (level == 1)
        {
            min = 3;
            max = 7;
        }
        else if (level == 2)
        {
            min = 4;
            max = 8;
        }
        else if (level == 3)
        {
            min = 4;
            max = 9;
        }
        else if (level == 4)
        {
            min = 5;
            max = 9;
        }

        foreach (int[] arr in puzzle.toArray())
        {
            int count = 0;
            foreach (int i in arr)
            {
                if (i == 0)
                {
                    count++;
                }
            }
            if (count < min || count > max)
            {
                return false;
            }
        }

        // colArr and blockArr count blanks per column and per block in one pass over the grid.
        int[] colArr = new int[9];
        int[] blockArr = new int[9];
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (puzzle.get(i, j) == 0)
                {
                    colArr[j]++;
                    blockArr[getBlock(i, j)]++;
                }
            }
        }
        for (int i = 0; i < 9; i++)
        {
            if (colArr[i] < min || colArr[i] > max)
            {
                return false;
            }
            if (blockArr[i] < min || blockArr[i] > max)
            {
                return false;
            }
        }
        return true;
    }

    /**
     * 检查唯一解
     *
     * @param puzzle

     * @return
     */
    private bool testOnlyAns(Matrix puzzle)
    {
        // Search stops at two answers, which is enough to reject a puzzle; clues taken from a full
        // grid always allow at least one.
        DLX dlx = new DLX(createSparseMatrix(puzzle));
        dlx.solve(2);
        if (dlx.getAns().Count > 1)
        {
            return false;
        }
        return true;
    }

    private int getClue(int level)
    {
        if (level == 1)
        {
            return Level1;
        }
        else if (level == 2)
        {
            return Level2;
        }
        else if (level == 3)
        {
            return Level3;
        }
        else if (level == 4)
        {
            return Level4;
        }
        // Reached only for levels outside 1 to 4.
        return 0;
    }

    /**
     * 获取索引对应的块(按顺序)
     *
     * @param i
     * @param j
     *
     * @return
     */
    public int getBlock(int i, int j)
    {
        // Blocks are numbered 0 to 8 left to right, then top to bottom; for example, cell (4, 7)
        // is in block 5.
        if (i < 3)
        {
            if (j < 3)
            {
                return 0;
            }
            else if (j < 6)
            {
                return 1;
            }
            return 2;
        }
        else if (i < 6)
        {
            if (j < 3)
            {
                return 3;
            }
            else if (j < 6)
            {
                return 4;
            }
            return 5;
        }
        else
        {
            if (j < 3)
            {
                return 6;
            }
            else if (j < 6)
            {
                return 7;
            }
            return 8;
        }
    }
    public Matrix getAns()
    {
        return ans;
    }

    public Matrix getPuz()
    {
        return puzzle;
    }
}
