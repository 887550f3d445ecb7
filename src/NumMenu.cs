using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The number pad at the bottom of the menu stack. A digit goes into the selected cell, or as a
/// note in note mode; with no cell selected it lights every cell that holds it.
/// </summary>
public class NumMenu : MonoBehaviour
{
    /// <summary>
    /// Handed in once by SudokuGrid.Awake, so OnDisable keeps it.
    /// </summary>
    public SudokuGrid sudokuGrid;

    private Menu menu;
    private Button[] numBtns;
    private Button eraseBtn;
    private Button noteBtn;
    private Button menuBtn;

    private bool isNote;
    /// <summary>
    /// The pad's own selected digit, 0 for none.
    /// </summary>
    private int selectNum;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();

        numBtns = new Button[9];
        for (int i = 0; i < 9; i++)
        {
            numBtns[i] = transform.Find("NumBtn" + (i + 1)).GetComponent<Button>();
        }
        eraseBtn = transform.Find("EraseBtn").GetComponent<Button>();
        noteBtn = transform.Find("NoteBtn").GetComponent<Button>();
        menuBtn = transform.Find("MenuBtn").GetComponent<Button>();

        AddLisener();
    }

    public void OnDisable()
    {
        RemoveLisener();

        menu = null;
        numBtns = null;
        eraseBtn = null;
        noteBtn = null;
        menuBtn = null;
    }

    void AddLisener()
    {
        // Lambdas cannot be removed one by one, so RemoveLisener clears the digits with
        // RemoveAllListeners.
        for (int i = 0; i < 9; i++)
        {
            int num = i + 1;
            numBtns[i].onClick.AddListener(() => { NumClick(num); });
        }
        eraseBtn.onClick.AddListener(Erase);
        noteBtn.onClick.AddListener(Note);
        menuBtn.onClick.AddListener(OpenMenu);
    }

    void RemoveLisener()
    {
        foreach (Button btn in numBtns)
        {
            btn.onClick.RemoveAllListeners();
        }
        eraseBtn.onClick.RemoveListener(Erase);
        noteBtn.onClick.RemoveListener(Note);
        menuBtn.onClick.RemoveListener(OpenMenu);
    }

    void NumClick(int num)
    {
        if (sudokuGrid.TheSelectNum != null)
        {
            SendNum(num);
            return;
        }

        // The same digit again only clears the pad's selection and the highlights.
        bool isSame = num == selectNum;
        sudokuGrid.ClearSelect();
        if (isSame)
        {
            return;
        }
        selectNum = num;
        transform.Find("NumBtn" + num + "/SelectTag").gameObject.SetActive(true);
        sudokuGrid.HighLights(num);
    }

    void Erase()
    {
        if (sudokuGrid.TheSelectNum != null)
        {
            SendNum(0);
        }
    }

    void SendNum(int num)
    {
        if (isNote)
        {
            sudokuGrid.TheSelectNum.SetTag(num);
        }
        else
        {
            sudokuGrid.TheSelectNum.SetNum(num);
        }
    }

    void Note()
    {
        isNote = !isNote;
        transform.Find("NoteBtn/SelectTag").gameObject.SetActive(isNote);
    }

    void OpenMenu()
    {
        menu.PushMenu(menu.MainMenu);
    }

    /// <summary>
    /// Looks the tag up by path, so it works while the panel is inactive.
    /// </summary>
    public void ClearSelect()
    {
        if (selectNum == 0)
        {
            return;
        }
        transform.Find("NumBtn" + selectNum + "/SelectTag").gameObject.SetActive(false);
        selectNum = 0;
    }
}
