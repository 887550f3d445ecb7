/*
 * Wires the about panel's back and link buttons each time it is enabled and unwires them on
 * disable; back asks the parent Menu to pop this panel, and link opens an external page.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutMenu : MonoBehaviour
{
    private Menu menu;
    private Button backBtn;
    private Button linkBtn;

    public void OnEnable()
    {
        menu= GetComponentInParent<Menu>();
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        linkBtn = transform.Find("LinkBtn").GetComponent<Button>();
        AddLisener();
    }
    /// <summary>
    /// Removing the listeners here keeps each later OnEnable from stacking a second copy of the
    /// same handlers on the buttons.
    /// </summary>
    public void OnDisable()
    {
        RemoveLisener();
        menu = null;
        backBtn = null;
        linkBtn = null;
    }

    private void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        linkBtn.onClick.AddListener(Link);
    }

    private void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        linkBtn.onClick.RemoveListener(Link);
    }

    private void Back()
    {
        menu.PopMenu(gameObject);
    }

    private void Link()
    {
        Application.OpenURL("https://weibo.com/u/1000000000");
    }
}
