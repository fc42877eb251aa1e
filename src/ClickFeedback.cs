/*
 * Plays a one-shot click effect on this object's Image with DOTween: it shrinks and half-fades,
 * then grows back while fading out, and the object is destroyed when the sequence ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ClickFeedback : MonoBehaviour
{
    private Image img;
    private void Awake()
    {
        img = GetComponent<Image>();
    }
    void Start()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(img.transform.DOScale(0.7f,0.25f));
        sequence.Insert(0, img.DOFade(0.35f, 0.25f));
        sequence.Append(img.transform.DOScale(1f, 0.4f));
        // Inserted at 0.25 s, where the first scale ends, so the fade-out runs alongside the grow
        // back to full size.
        sequence.Insert(0.25f, img.DOFade(0f, 0.4f));
        sequence.OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
