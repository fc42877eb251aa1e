/*
 * Snaps a horizontal ScrollRect to one of five pages at normalized positions 0, 0.25, 0.5, 0.75
 * and 1. Toggles, ToNextPage, ToLastPage and drags only change pageIndex and targetHzPos; Update
 * eases the scroll toward that target whenever no drag is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectPageCtrl : MonoBehaviour, IBeginDragHandler,IEndDragHandler
{
    private ScrollRect scrollRect;
    private float[] pageArray = new float[] { 0, 0.25f, 0.5f, 0.75f, 1.0f };
    private float targetHzPos;

    private bool isDragging;
    private int pageIndex;
    private float startPosx;

    void Awake()
    {
        scrollRect = this.GetComponent<ScrollRect>();
    }

    void Update()
    {
        if (!isDragging)
        {
            // Each frame closes deltaTime×12 of the remaining gap, which at 60 fps is a fifth of
            // it per frame.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetHzPos, Time.deltaTime * 12);
        }
    }
    public void moveToPage1(bool isOn)
    {
        if (isOn)
        {
            refreshTargetPos(1);
        }
    }
    public void moveToPage2(bool isOn)
    {
        if (isOn)
        {
            refreshTargetPos(2);
        }
    }
    public void moveToPage3(bool isOn)
    {
        if (isOn)
        {
            refreshTargetPos(3);
        }
    }
    public void moveToPage4(bool isOn)
    {


        if (isOn)
        {
            refreshTargetPos(4);
        }
    }
    public void moveToPage5(bool isOn)
    {


        if (isOn)
        {
            refreshTargetPos(5);
        }
    }

    public int ToNextPage()
    {
        if (pageIndex < 4)
        {
            pageIndex++;
            targetHzPos = pageArray[pageIndex];
        }

        return pageIndex;
    }
    public int ToLastPage()
    {
        if (pageIndex > 0)
        {
            pageIndex--;
            targetHzPos = pageArray[pageIndex];
        }

        return pageIndex;
    }

    public void refreshTargetPos(int page)
    {
        // Takes a 1-based page, so refreshTargetPos(3) sets index 2 and target 0.5; values outside
        // 1 to 5 throw IndexOutOfRangeException.
        targetHzPos = pageArray[page - 1];
        pageIndex = page - 1;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
        startPosx = scrollRect.horizontalNormalizedPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
        // A drag moves at most one page whatever its length. For example, from page index 1 at
        // 0.25, ending at 0.4 moves to index 2 and targets 0.5. A change under 0.01 snaps back.
        float endPosx = scrollRect.horizontalNormalizedPosition;

        //滑动翻页
        if ((endPosx - startPosx) > 0.01)
        {
            if (pageIndex < 4)
            {
                pageIndex++;
            }
        }
        else if ((endPosx - startPosx) < -0.01)
        {
            if (pageIndex > 0)
                pageIndex--;
        }

        // The Panelwanfa parent is told on every drag end, even when the page did not change.
        GetComponentInParent<Panelwanfa>().SetPage(pageIndex);
        targetHzPos = pageArray[pageIndex];

    }

}
