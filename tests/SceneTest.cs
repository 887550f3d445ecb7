using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene that the start builds, with its own empty PlayerPrefs file.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const string Menu = "Game/SudokuPanel/Menu/";

    protected SceneTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        GameController.gameNum = 0;
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>Runs command lines as the start reads them; a line that prints fails the test.</summary>
    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Shell.Run(line));
        }
    }

    protected static SudokuGrid Grid => Shell.Grid();

    protected static NumButton Cell(int r, int c) => Grid.numBtn[r, c];

    protected static T At<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    protected static int[,] Givens => SaveLoad.LoadSudoku("Sudoku");

    protected static int[,] Answer => SaveLoad.LoadSudoku("AnswerSudoku");

    protected static List<(int r, int c)> EmptyCells()
    {
        int[,] givens = Givens;
        return Enumerable.Range(0, 81).Select(i => (i / 9, i % 9)).Where(p => givens[p.Item1, p.Item2] == 0).ToList();
    }

    /// <summary>What the board shows in a cell: the given or entered digit, or 0.</summary>
    protected static int Shown(int r, int c)
    {
        NumButton cell = Cell(r, c);
        string text = cell.defaultText.enabled ? cell.defaultText.text : cell.numText.enabled ? cell.numText.text : ".";
        return text == "." ? 0 : int.Parse(text);
    }

    protected static void Enter(int r, int c, int num)
    {
        Run($"down {r} {c}", $"up {r} {c}", $"click {Menu}NumMenu/NumBtn{num}");
    }

    /// <summary>Enters the answer in every empty cell, the last one with the given digit.</summary>
    protected static void Fill(int last)
    {
        List<(int r, int c)> empty = EmptyCells();
        int[,] answer = Answer;
        foreach ((int r, int c) in empty.Take(empty.Count - 1))
        {
            Enter(r, c, answer[r, c]);
        }
        Enter(empty[^1].r, empty[^1].c, last);
    }

    protected static AudioSource Audio => At<AudioSource>("AudioMaster");

    protected static Color PanelColor => At<Image>("Game/SudokuPanel").color;
}
