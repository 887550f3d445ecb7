/*
 * Represents one editable or given cell of the 9x9 board. A press selects the cell through its
 * SudokuGrid; holding it past intervalTime asks the grid for an LPGrid picker. Releasing destroys
 * that picker, which feeds the hovered digit back through SetNum. SetNum reports each real change
 * to SudokuGrid.SendNum, while DrawNum, LoadNum and RestartNum only change the display. SetTag
 * switches the cell into pencil-mark mode, where NumTxt is hidden and the children of Tags are
 * toggled one digit at a time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NumButton : EventTrigger
{
    private int number;
    public int Row;
    public int Column;

    public SudokuGrid sudokugrid;

    private LPGrid LG;

    //长按
    private float pressTime;
    /// <summary>
    /// Hold time in seconds before a press becomes a long press.
    /// </summary>
    private float intervalTime = 0.1f;

    private bool isDown;
    private bool isLongPress;

    //高亮
    private Image highLight;
    public Image HighLight { get {
            if(highLight == null)
            {
                highLight = transform.Find("HighLight").GetComponent<Image>();
            }
            return highLight; } }

    //选中标志
    private Transform selectTag;
    public Transform SelectTag {
        get {
            if (selectTag == null)
            {
                selectTag = transform.Find("SelectTag");
            }
            return selectTag;
        } }

    private bool isHighLight;
    public bool IsHighLight { 
        get 
        {
            return isHighLight;
        }
        set
        {
            isHighLight = value;
            if (value)
            {
                OnHighLight();

            }
            else
            {
                DisHighLight();
            }
        } 
    }

    //普通数
    public Text numText;
    //初始数
    public Text defaultText;


    private int sizeTxt = 50;
    private int sizeTxtPoint = 60;

    //有Tags时，说明 为小点
    private Transform tags;
    private Transform Tags { get {
            if (tags == null)
            {
                tags = transform.Find("Tags");
            }
            return tags;
        } }
    private bool isTag;
    public bool IsTag {
        get {
            return isTag;
        }
        set
        {
            isTag = value;//初始isTag为false
            if (isTag)
            {
                numText.enabled = false;//关掉数显示
            }
            else
            {
                //关掉小数
                foreach (Transform item in Tags)
                {
                    item.GetComponent<Text>().enabled = false;
                }
                //打开数显示
                numText.enabled = true;
            }
        }
    }

    private void Awake()
    {
        numText = transform.Find("NumTxt").GetComponent<Text>();
        defaultText = transform.Find("DefaultTxt").GetComponent<Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
            
    }

    // Update is called once per frame
    void Update()
    {
        // The check runs before deltaTime is added, so the long press fires on the first frame
        // after at least 0.1 s has accumulated. LongPressDown clears isDown, so it fires once per
        // press.
        if (isDown)
        {
            if (pressTime >= intervalTime)
            {
                LongPressDown();
            }
            pressTime += Time.deltaTime;
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        // pressTime restarts at zero for each press, and the cell is then selected right away,
        // before any long press is known.
        pressTime = 0f;
        //置顶数字
        sudokugrid.TheSelectNum = this;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // After a long press isDown is already false, so only LongPressUp needs to run.
        if (isLongPress)
        {
            LongPressUp();
            return;
        }
        isDown = false;
    }

    private void LongPressDown()
    {
        isDown = false;
        isLongPress = true;

        LG = sudokugrid.LongPress(this, Row, Column);
    }

    private void LongPressUp()
    {
        isLongPress = false;

        if (LG != null)
        {
            // SetDestroy may call back into SetNum with the hovered digit before the picker
            // shrinks.
            LG.SetDestroy();
        }

        // Restores the zone that SudokuGrid.PressZone scaled down to 0.955.
        sudokugrid.UpZone(transform.parent);
    }

    public void SetNum(int num)
    {
        if (num < 0)
        {
            return;
        }

        if (IsTag)
        {
            IsTag = false;
        }

        // Writing the same nonzero digit again is ignored; 0 always goes through, so clearing an
        // empty cell still reports 0.
        if(num == number && num != 0)//刷新相同的不可取
        {
            return;
        }

        number = num;

        SetNumTxt(number);

        SendNum(num, Row, Column);
    }

    /// <summary>
    /// 显示表示数字的小数字
    /// </summary>
    /// <param name="num"></param>
    public void SetTag(int num)
    {
        // In pencil-mark mode, 0 hides every mark and leaves the stored number untouched.
        if (isTag && num == 0)
        {
            IsTag = false;
            return;
        }

        if(num == 0)//不可显示小数字0
        {
            SetNum(0);//发送空数
            return;
        }

        //设为空数，有小数 但显示数不为0，则清空
        if (number != 0)
        {
            // A cell holding a digit is cleared first, reporting 0 to the grid, before any marks
            // are shown.
            SetNum(0);
        }

        if (!IsTag)
        {
            IsTag = true;//关掉数显示
        }

        //显示对应的数
        Text tag = Tags.Find(num.ToString()).GetComponent<Text>();
        // Each call toggles one mark: SetTag(5) twice shows and then hides the child named "5".
        tag.enabled = !tag.enabled;
        tag.color = StyleManager.DefaultNumColor;
    }

    private void SendNum(int num, int r, int c)
    {
        sudokugrid.SendNum(num,r,c);
    }

    public void DrawNum(int num)
    {
        number = num;

        isDown = false;
        isLongPress = false;

        if (number == 0)
        {
            numText.text = ".";
            defaultText.enabled = false;
        }
        else
        {
            numText.enabled = false;
            defaultText.text = num.ToString();
            Tags.gameObject.SetActive(false);
            // Given cells disable this component, which stops Update and runs OnDisable, dropping
            // the grid, picker and Tags references.
            enabled = false;
        }
    }

    public void LoadNum(int num)
    {
        // Restores a saved digit on screen without calling SendNum, so the game is not told of a
        // change.
        number = num;

        isDown = false;
        isLongPress = false;

        SetNumTxt(number);
    }

    //变高亮
    public void OnHighLight()
    {
        HighLight.DOFade(1f, 0.2f);
    }
    //变透明
    public void DisHighLight()
    {
        HighLight.DOFade(0, 0.2f);
    }

    /// <summary>
    /// 选中时 显示选中标志
    /// </summary>
    public void Select()
    {
        SelectTag.gameObject.SetActive(true);
        SelectTag.localScale = Vector3.one;
    }
    public void DisSelect()
    {
        SelectTag.gameObject.SetActive(false);
    }

    /// <summary>
    /// 重开重制0
    /// </summary>
    public void RestartNum()
    {
        if (IsTag)
        {
            IsTag = false;
        }
        // Unlike SetNum(0), this reset is not reported to the grid.
        number = 0;
        SetNumTxt(number);
    }

    //设置显示
    private void SetNumTxt(int value)
    {
        // Empty cells show a dot at 60 points, and digits show at 50.
        if(value == 0)
        {
            numText.text = ".";
            numText.fontSize = sizeTxtPoint;
        }
        else
        {
            numText.text = value.ToString();
            numText.fontSize = sizeTxt;
        }
    }

    private void OnDisable()
    {
        sudokugrid = null;
        LG = null;
        // Clearing tags makes the Tags property look up the child again on next use.
        tags = null;
    }
}

public enum ColorTypeEnum
{ 
    DefaultNumColor,
    NumColor,
    PanelColor,
    HighLightColor,
    ZoneColor,
    MenuColor,
    UITextColor
}
