/*
 * Drags a UI piece over "node_cells" and drops it onto a matching cell. Starting a drag saves the
 * piece's parent and position, reparents it to node_cells on top of its siblings and keeps its
 * measured size. While dragging it stops blocking raycasts so the pointer raycast finds the cell
 * underneath. On release the piece snaps to an "ImgCell" whose name number matches its Chip index
 * and calls SetChip; any other drop puts it back where it started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    private Transform originalSlot;
    private Vector3 originalPos;
    private GameObject parent;
    private GameObject item;
    private float x_item,y_item;
    private Vector2 itemSize;
    private bool isDragging, isGuideIndex3Move;
    private CanvasGroup itemCanvasGroup;

    public string otherTag;
    // Start is called before the first frame update
    void Start()
    {
        itemCanvasGroup = GetComponent<CanvasGroup>();
        item = transform.gameObject;
        // 获取当前图片的宽高
        x_item = item.GetComponent<Image>().GetPixelAdjustedRect().width;
        y_item = item.GetComponent<Image>().GetPixelAdjustedRect().height;
        parent = GameObject.Find("node_cells");
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // A hit at depth 0 during a drag counts as an invalid drop.
        if (eventData.pointerCurrentRaycast.depth == 0 && isDragging )
        {
            SetOriginalPos(gameObject);
            Debug.Log("返回");
            isDragging = false;
        }
        else
        {
            otherTag = eventData.pointerCurrentRaycast.gameObject.tag;
            GameObject other = eventData.pointerCurrentRaycast.gameObject;
            if (otherTag != null && isDragging )
            {
                if (otherTag == "ImgCell")
                {
                    // The cell index is the name after its first five characters, so "cell_3"
                    // gives 3; int.Parse throws if that part is not numeric.
                    int index = int.Parse(other.name.Substring(5));
                    if (index == gameObject.GetComponent<Chip>().index)
                    {
                        transform.localPosition = other.transform.localPosition;
                        transform.GetComponent<Chip>().SetChip();
                    }
                    else
                    {
                        SetOriginalPos(gameObject);
                    }
                }
                else
                {
                    SetOriginalPos(gameObject);
                }
            }
        }
    }
    /// <summary>
    /// 重置到原位
    /// </summary>
    public void SetOriginalPos(GameObject gameobject)
    {
        // The parent is restored first because the saved position is local to it.
        gameobject.transform.SetParent(originalSlot);
        gameobject.GetComponent<RectTransform>().localPosition = originalPos;
        itemCanvasGroup.blocksRaycasts = true;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        originalSlot = GetComponent<Transform>().parent;
        originalPos = transform.localPosition;
        isDragging = true;
        itemCanvasGroup.blocksRaycasts = true;       
        // worldPositionStays false keeps local values under the new parent; the size is then set
        // again.
        item.transform.SetParent(parent.transform,false);
        item.transform.SetAsLastSibling();
        item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, x_item);
        item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y_item);
    }

    public void OnDrag(PointerEventData eventData)
    {

        // With raycasts passing through the piece, the drop test in OnEndDrag sees the cell below
        // it.
        itemCanvasGroup.blocksRaycasts = false;
        DragPos(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // The drop test reuses OnPointerEnter while isDragging is still true, so isDragging must
        // be cleared only after this call.
        OnPointerEnter(eventData);
        itemCanvasGroup.blocksRaycasts = true;
        isDragging = false;
    }
    private void DragPos(PointerEventData eventData)
    {
        RectTransform rectTransform = item.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // If the screen point cannot be mapped onto the piece's plane, the piece stays where it
        // is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(item.transform as RectTransform, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rectTransform.position = globalMousePos;
        }
    }

}
