/*
 * Passes begin-drag, drag and end-drag events to the nearest ScrollRect on this object or its
 * parents, so the list still scrolls when the drag starts on this child.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 将拖拽事件转交给父级ScrollRect
/// </summary>
public class SCCtrl : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {
	private Button img_btn;

	public void OnBeginDrag(PointerEventData data) {
		transform.GetComponentInParent<ScrollRect>().OnBeginDrag(data);
	}

	public void OnDrag(PointerEventData data) {
		transform.GetComponentInParent<ScrollRect>().OnDrag(data);
	}

	public void OnEndDrag(PointerEventData data) {
		transform.GetComponentInParent<ScrollRect>().OnEndDrag(data);
	}
}
