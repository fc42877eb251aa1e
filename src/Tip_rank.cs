/*
 * Shows a TextMeshPro rank message, floats it upward and destroys it when its tween sequence ends.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tip_rank : MonoBehaviour
{
    private TextMeshProUGUI text_desc;
    private Image img_coin;

    private void Awake()
    {
        // Uses TextMeshProUGUI instead of Text, so the desc child must carry that component.
        text_desc = transform.Find("desc").GetComponent<TextMeshProUGUI>();
        img_coin = transform.Find("desc/coin").GetComponent<Image>();

        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Offers no font size or colour options; only the text and start point vary.
    /// </summary>
    public void ShowTip(string desc, Vector3 startPos = default(Vector3))
    {
        text_desc.text = desc;
        // Position jitters by 0 to 14 on x and -5 to 4 on y; z is 0.
        transform.localPosition = new Vector3(startPos.x + UnityEngine.Random.Range(0, 15), startPos.y + UnityEngine.Random.Range(-5, 5));
        Anim2();
    }

    //上浮动画
    void Anim2()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(GetComponent<CanvasGroup>().DOFade(1f, 0.2f));

        // Rises 30 over 0.3 s. The fade-out runs from 0.8 to 1.0 s, so the object is destroyed at
        // 1.0 s.
        mySequence.Insert(0f, transform.DOBlendableLocalMoveBy(new Vector3(0, 30), 0.3f, false));
        mySequence.Insert(0.8f, GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        mySequence.AppendCallback(() =>
        {
            Destroy(gameObject);
        });
    }

    void NoAnim()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        Invoke("DestroySelf", 1.5f);
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }

}
