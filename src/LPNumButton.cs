/*
 * One digit button inside the picker: hovering it records its digit, parsed from the GameObject
 * name, in the parent LPGrid.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LPNumButton : EventTrigger
{
    private int number;
    private LPGrid lpGrid;

    private void Awake()
    {
        lpGrid = GetComponentInParent<LPGrid>();

        // int.Parse throws unless the object name is an integer such as "7".
        number = int.Parse(gameObject.name);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        lpGrid.SetNum(number);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
    }
}
