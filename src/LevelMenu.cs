/*
 * Starts a new game at one of four difficulty levels, from 1 for easy to 4 for master, or returns
 * to the previous menu. StartNew plays the push slide and shows the creating overlay before
 * handing the level to GameController. It leaves the menu stack unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class LevelMenu : MonoBehaviour
{
    private Menu menu;
    private Button easyBtn;
    private Button normalBtn;
    private Button hardBtn;
    private Button masterBtn;
    private Button backBtn;

    private GameController game;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        game = GameObject.Find("Game").GetComponent<GameController>();
        
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        easyBtn = transform.Find("EasyBtn").GetComponent<Button>();
        normalBtn = transform.Find("NormalBtn").GetComponent<Button>();
        hardBtn = transform.Find("HardBtn").GetComponent<Button>();
        masterBtn = transform.Find("MasterBtn").GetComponent<Button>();

        AddLisener();
    }

    public void OnDisable()
    {
        RemoveLisener();
        menu = null;

        game = null;

        backBtn = null;
        easyBtn = null;
        normalBtn = null;
        hardBtn = null;
        masterBtn = null;
    }

    void AddLisener()
    {
        // The lambdas bind the level number. RemoveLisener clears them with RemoveAllListeners
        // because they cannot be removed by reference.
        easyBtn.onClick.AddListener(() => { StartNew(1); });
        normalBtn.onClick.AddListener(() => { StartNew(2); });
        hardBtn.onClick.AddListener(() => { StartNew(3); });
        masterBtn.onClick.AddListener(() => { StartNew(4); });
        backBtn.onClick.AddListener(Back);
    }

    void RemoveLisener()
    {
        easyBtn.onClick.RemoveAllListeners();
        normalBtn.onClick.RemoveAllListeners();
        hardBtn.onClick.RemoveAllListeners();
        masterBtn.onClick.RemoveAllListeners();
        backBtn.onClick.RemoveListener(Back);
    }


    void StartNew(int level)
    {
        menu.PushAnim();
        // The overlay is shown before StartNewGame runs. Nothing in this class hides it again.
        menu.Creating(true);
        game.StartNewGame(level);
    }

    void Back()
    {
        menu.PopMenu(gameObject);
    }
}
