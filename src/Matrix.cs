/*
 * A row-major jagged int grid used for both Sudoku boards and exact cover matrices. length is the
 * row count, and the column count is read from row 0.
 */
using System;

/**
* creat a two-dimensional array
* to storage exact cover matrix
* 行数length可以在初始化时指定  列数可以指定也可以通过行数组初始化传生成
*/

public class Matrix
{
    public int length;
    private int[][] array;

    /// <summary>
    /// Rows stay null until they are filled with set(row, array).
    /// </summary>
    public Matrix(int row)
    {
        length = row;
        array = new int[row][];
    }

    public Matrix(int row, int col)
    {
        length = row;
        array = new int[row][];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new int[col];
        }
    }

    /// <summary>
    /// Copies the input. Every row is sized to the first row's width, so no later row may be
    /// longer.
    /// </summary>
    public Matrix(int[][] array)
    {
        length = array.Length;
        this.array = new int[length][];
        for (int i = 0; i < this.array.Length; i++)
        {
            this.array[i] = new int[array[0].Length];
        }
        for (int i = 0; i < length; i++)
        {
            Array.Copy(array[i], this.array[i], array[i].Length);
        }
    }

    public void put(int row, int col, int value)
    {
        set(row, col, value);
    }

    public void set(int row, int[] array)
    {
        this.array[row] = new int[array.Length];
        Array.Copy(array, this.array[row], array.Length);
    }

    public void set(int row, int col, int value)
    {
        array[row][col] = value;
    }

    /// <summary>
    /// get(row) and toArray hand out the stored arrays, not copies, so writes through them change
    /// this matrix.
    /// </summary>
    public int[] get(int row)
    {
        return array[row];
    }

    public int get(int row, int col)
    {
        return array[row][col];
    }

    public int[][] toArray()
    {
        return array;
    }

    public void print()
    {
        print(" ");
    }

    /// <summary>
    /// Logs each element as its own entry, followed by an empty entry for each row.
    /// </summary>
    public void print(string seprator)
    {
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < array[0].Length; j++)
            {
                UnityEngine.Debug.Log(array[i][j] + seprator);
            }
            UnityEngine.Debug.Log("");
        }
    }
}
