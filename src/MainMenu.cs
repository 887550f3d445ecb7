/*
 * Opens the level, about and style screens through Menu, toggles mute, and asks for confirmation
 * before restarting. The mute flag is stored in SaveLoad under IsMute, defaults to false, and the
 * icon is refreshed from it on every enable. The restart confirmation panel has its yes and no
 * buttons wired only while it is open. NoRestart unwires them and hides the panel, whether it is
 * called directly or through YesRestart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour
{
    private Menu menu;
    private StyleManager styleManager;
    public Sprite onMuteImg;
    public Sprite disMuteImg;

    private Button backBtn;
    private Button newGameBtn;
    private Button muteBtn;
    private Button aboutBtn;
    private Button styleBtn;
    private Button restartBtn;
    private GameObject restartConfirmBtn;

    private Image muteImg;

    private Button yesBtn;
    private Button noBtn;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        styleManager = GameObject.Find("StyleMaster").GetComponent<StyleManager>();

        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        newGameBtn = transform.Find("NewGameBtn").GetComponent<Button>();
        muteBtn = transform.Find("IconBtn/MuteBtn").GetComponent<Button>();
        aboutBtn = transform.Find("IconBtn/AboutBtn").GetComponent<Button>();
        styleBtn = transform.Find("StyleBtn").GetComponent<Button>();
        restartBtn = transform.Find("RestartBtn").GetComponent<Button>();
        restartConfirmBtn = transform.Find("RestartConfirmBtn").gameObject;
        muteImg = muteBtn.transform.GetChild(0).GetComponent<Image>();

        // The sprite follows the stored flag: onMuteImg when muted, disMuteImg otherwise.
        muteImg.sprite = SaveLoad.LoadBool("IsMute", false) ? onMuteImg : disMuteImg;

        AddLisener();
    }

    public void OnDisable()
    {
        RemoveLisener();

        menu = null;
        styleManager = null;

        backBtn = null;
        newGameBtn = null;
        muteBtn = null;
        aboutBtn = null;
        styleBtn = null;
        restartBtn = null;
        restartConfirmBtn = null;

        muteImg = null;
    }

    void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        newGameBtn.onClick.AddListener(NewGame);
        muteBtn.onClick.AddListener(Mute);
        aboutBtn.onClick.AddListener(About);
        styleBtn.onClick.AddListener(Style);
        restartBtn.onClick.AddListener(Restart);
    }

    void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        newGameBtn.onClick.RemoveListener(NewGame);
        muteBtn.onClick.RemoveListener(Mute);
        aboutBtn.onClick.RemoveListener(About);
        styleBtn.onClick.RemoveListener(Style);
        restartBtn.onClick.RemoveListener(Restart);
    }

    void Back()
    {
        menu.PopMenu(gameObject);
    }

    void NewGame()
    {
        menu.PushMenu(menu.LevelMenu);
    }

    void Mute()
    {
        // The new state comes from the stored flag rather than a field. It is then saved, shown on
        // the icon and passed to AudioManager, in that order.
        bool set = !SaveLoad.LoadBool("IsMute", false);
        SaveLoad.SaveBool("IsMute", set);
        muteImg.sprite = set ? onMuteImg : disMuteImg;
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().Mute = set;
    }

    void About()
    {
        menu.PushMenu(menu.AboutMenu);
    }

    void Style()
    {
        // StyleManager.Init runs before the style screen is pushed and shown.
        styleManager.Init();
        menu.PushMenu(menu.StyleMenu);
    }

    void Restart()
    {
        restartConfirmBtn.SetActive(true);
        // The buttons are found and bound each time the panel opens. NoRestart removes these same
        // listeners.
        yesBtn = restartConfirmBtn.transform.Find("YesBtn").GetComponent<Button>();
        noBtn = restartConfirmBtn.transform.Find("NoBtn").GetComponent<Button>();
        yesBtn.onClick.AddListener(YesRestart);
        noBtn.onClick.AddListener(NoRestart);
    }
    void YesRestart()
    {
        // NoRestart runs after the restart call to unbind and hide the panel, and then the push
        // slide plays.
        GameObject.Find("Game").GetComponent<GameController>().RestartGame();
        NoRestart();
        menu.PushAnim();
    }
    void NoRestart()
    {
        yesBtn.onClick.RemoveListener(YesRestart);
        noBtn.onClick.RemoveListener(NoRestart);
        yesBtn = null;
        noBtn = null;
        restartConfirmBtn.SetActive(false);
    }
}
