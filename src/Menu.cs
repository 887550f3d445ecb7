/*
 * Keeps a stack of menu panels in which only the top one is active, with NumMenu as the base
 * pushed in Awake. Pushing hides the current top and shows the new panel. Popping hides the top
 * and reactivates the one beneath. Each push or pop plays a short DOTween slide of the whole menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Menu : MonoBehaviour
{
    private float AnimTime = .5f;
    private float AnimDistance = 15.0f;
    private Stack<GameObject> menuStack;
    public GameObject NumMenu;
    public GameObject MainMenu;
    public GameObject LevelMenu;
    public GameObject StyleMenu;
    public GameObject CustomMenu;
    public GameObject ColorMenu;
    public GameObject WinMenu;
    public GameObject AboutMenu;
    public GameObject creatingField;
    private Vector3 startPos;
    public Ease ease;

    void Awake()
    {
        // Resting position that every slide animation starts from.
        startPos = transform.localPosition;
        //init menu
        menuStack = new Stack<GameObject>();
        menuStack.Push(NumMenu);
    }

    public void PushMenu(GameObject obj)
    {
        PushAnim();
        menuStack.Peek().SetActive(false);
        menuStack.Push(obj);
        obj.SetActive(true);
    }

    public void PushMenu(GameObject obj, ColorTypeEnum colorType)
    {
        PushAnim();
        menuStack.Peek().SetActive(false);
        menuStack.Push(obj);
        // ColorType is set before SetActive(true) so that ColorMenu.OnEnable loads the right
        // colour.
        obj.GetComponent<ColorMenu>().ColorType = colorType;
        obj.SetActive(true);
    }

    public void PopMenu(GameObject _menu)
    {
        PopAnim();
        //确保关闭后的menu是栈顶menu
        if (_menu != menuStack.Peek())
        {
            Debug.LogError("此menu非栈顶menu");
            // A panel that is not on top is only hidden, and the stack stays unchanged.
            _menu.SetActive(false);
            return;
        }
        menuStack.Pop().SetActive(false);
        //activate the new menu
        if (menuStack.Peek() != null)
        {
            menuStack.Peek().SetActive(true);
        }
    }

    public void PushAnim()
    {
        transform.localPosition = startPos;
        // From() tweens from the given target back to the current position. The menu therefore
        // slides up into place from 15 units below over 0.5 seconds.
        transform.DOMoveY(transform.position.y - AnimDistance, AnimTime).From();
    }

    public void PopAnim()
    {
        transform.localPosition = startPos;
        transform.DOMoveX(transform.position.x - AnimDistance, AnimTime).From();
    }

    public void Creating(bool isCreat)
    {
        if (isCreat)
        {
            creatingField.SetActive(true);
        }
        else
        {
            creatingField.SetActive(false);
        }
    }

    public void Win()
    {
        PushMenu(WinMenu);
    }
}
