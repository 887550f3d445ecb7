using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a win; leads to the level menu for the next game.
/// </summary>
public class WinMenu : MonoBehaviour
{
    private Menu menu;
    private Button newGameBtn;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        newGameBtn = transform.Find("NewGameBtn").GetComponent<Button>();
        AddLisener();
    }

    public void OnDisable()
    {
        RemoveLisener();
        menu = null;
        newGameBtn = null;
    }

    private void AddLisener()
    {
        newGameBtn.onClick.AddListener(NewGame);
    }

    private void RemoveLisener()
    {
        newGameBtn.onClick.RemoveListener(NewGame);
    }

    private void NewGame()
    {
        menu.PushMenu(menu.LevelMenu);
    }
}
