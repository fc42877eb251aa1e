/*
 * On Start, applies order either to a Canvas on this object, adding one if needed and enabling
 * sorting override, or to the sortingOrder of every Renderer in its children.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int order;
    public bool isUI = true;
    void Start()
    {
        if (isUI)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas==null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            // Without overrideSorting, a nested canvas ignores its own sortingOrder and keeps its
            // parent's order.
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {
            var renderers = GetComponentsInChildren<Renderer>();
            foreach (var item in renderers)
            {
                item.sortingOrder = order;
            }
        }
        
    }
}
