/*
 * A pop-up number picker that grows in from zero and remembers the digit last hovered by its child
 * buttons. On SetDestroy it hands that digit to the owning NumButton, then shrinks and destroys
 * itself. Digits can only be delivered after the grow-in tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LPGrid : EventTrigger
{
    private bool canSendNum;
    private float scaleTime = 0.2f;
    private Ease scaleEase = Ease.OutBack;
    /// <summary>
    /// -1 means no digit is hovered, and SendNum ignores negative values.
    /// </summary>
    private int number = -1;

    public Vector3 startPos, targetPos;
    public bool isEdge;
    public NumButton numBtn;

    public Image baseImg;

    private void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        transform.localScale = Vector3.zero;

        if (StyleManager.Index != 0)
        {
            transform.Find("Base").GetComponent<Image>().color = StyleManager.NumColor;
        }
        
        // canSendNum turns true only when this scale-in finishes, so a release during the first
        // 0.2 s sends nothing.
        transform.DOScale(1f, scaleTime).SetEase(scaleEase).SetId("LPGridScaleIn").OnComplete(delegate { canSendNum = true; });
        if (isEdge)
        {
            transform.DOMove(targetPos, scaleTime).SetEase(scaleEase).SetId("LPGridMoveIn");
        }
    }

    public void SetNum(int num)
    {
        number = num;
    }

    public void SendNum()
    {
        if (!canSendNum)
        {
            return;
        }

        if (number < 0)
        {
            return;
        }
        numBtn.SetNum(number);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the picker clears the choice, so releasing outside it sends no digit.
        SetNum(-1);
    }

    public void SetDestroy()
    {
        SendNum();

        canSendNum = false;
        DOTween.Kill("LPGridScaleIn");
        if (isEdge)
        {
            DOTween.Kill("LPGridMoveIn");
            transform.DOMove(startPos, scaleTime).SetId("LPGridMoveOut");
        }
        transform.DOScale(0, scaleTime).SetId("LPGridScaleOut").OnComplete(delegate { Destroy(gameObject); });
    }
}
