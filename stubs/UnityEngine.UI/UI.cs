// Stand-in for Unity UI (UnityEngine.UI): components that hold their state; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public Rect GetPixelAdjustedRect() => new Rect(((RectTransform)transform).sizeDelta.x, ((RectTransform)transform).sizeDelta.y);
        /// <summary>
        /// Empty and not overridden by Image, so nothing is resized; Unity's Image sizes its
        /// RectTransform to the sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Button : MonoBehaviour { }

    public class Toggle : MonoBehaviour
    {
        /// <summary>A tap flips the toggle.</summary>
        public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;

        bool on;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public float horizontalNormalizedPosition { get; set; }
        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) { }
        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Found as a child named Placeholder here; in Unity it is a field set in the editor.
        /// </summary>
        public Graphic placeholder => transform.Find("Placeholder")?.GetComponent<Text>();
    }

    public class Dropdown : MonoBehaviour
    {
        public int value { get; set; }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}
