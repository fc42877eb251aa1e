/*
 * Shows a short floating text message and destroys itself once its timing routine ends. Awake
 * caches four child components by path. Either showTip overload then fills both texts, places the
 * tip and schedules one of three timing routines after delayTime. The root needs a CanvasGroup,
 * since every routine drives its alpha.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelTip : MonoBehaviour
{
    public Sprite[] iconList;

    private Text text_par;
    private Text text_desc;
    private Image img_bg;
    private Image img_icon;

    private void Awake()
    {
        text_par = transform.Find("par").GetComponent<Text>();
        text_desc = transform.Find("par/desc").GetComponent<Text>();
        img_bg = transform.Find("par/bg").GetComponent<Image>();
        img_icon = transform.Find("par/desc/icon").GetComponent<Image>();

        // Resets placement so a freshly instantiated tip starts at its parent's origin at unit
        // scale.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void showTip(string desc, int fontsize = 40, float delayTime = 0f, Vector3 startPos = default(Vector3), bool showAnim = true, bool showbg = true)
    {
        // par and par/desc always receive the same size and text.
        text_desc.fontSize = text_par.fontSize = fontsize;
        text_desc.text = text_par.text = desc;

        transform.localPosition = startPos;

        img_bg.gameObject.SetActive(showbg);

        if (showAnim)
            Invoke("Anim1", delayTime);
        else
            Invoke("NoAnim", delayTime);

    }


    public void showTip(string desc, int imageIndex = 0, Vector3 startPos = default(Vector3), int fontsize = 40, string fontColor = "#FFFFFF", bool showAnim = true, float delayTime = 0, bool showbg = true)
    {
        text_desc.fontSize = text_par.fontSize = fontsize;
        text_desc.text = text_par.text = desc;

        img_bg.gameObject.SetActive(showbg);
        // Integer Random.Range excludes its upper bound, so x shifts by 0 to 14 and y by -5 to 4;
        // z becomes 0.
        transform.localPosition = new Vector3(startPos.x + UnityEngine.Random.Range(0, 15), startPos.y + UnityEngine.Random.Range(-5, 5));
        Color color;
        ColorUtility.TryParseHtmlString(fontColor, out color);
        text_desc.color = color;

        img_icon.gameObject.SetActive(imageIndex != 0);
        if (imageIndex != 0)
        {
            // imageIndex is 1-based: 2 picks iconList[1], and 0 hides the icon.
            img_icon.overrideSprite = iconList[imageIndex - 1];
        }

        if (showAnim)
            Invoke("Anim2", delayTime);
        else
            Invoke("NoAnim", delayTime);
    }

    //淡出动画
    void Anim1()
    {
        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(GetComponent<CanvasGroup>().DOFade(1f, 0.3f));
        // Fade-out starts at 2 s and lasts 0.3 s, so the callback appended after it destroys the
        // tip at 2.3 s.
        mySequence.Insert(2, GetComponent<CanvasGroup>().DOFade(0, 0.3f));
        mySequence.AppendCallback(() =>
        {
            Destroy(gameObject);
        });
    }
    //上浮动画
    void Anim2()
    {
        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(GetComponent<CanvasGroup>().DOFade(1f, 0.2f));
        mySequence.Insert(0f, transform.DOLocalMoveY(transform.localPosition.y + 30, 0.3f));

        // The 0.2 s fade starting at 1.4 s ends the sequence at 1.6 s, when the callback destroys
        // the tip.
        mySequence.Insert(1.4f, GetComponent<CanvasGroup>().DOFade(0, 0.2f));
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
