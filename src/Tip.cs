/*
 * Pops up a reward message with at most one icon, drifts it upward and destroys it when its tween
 * sequence completes. ShowTip sets the text, colour and a jittered position, then starts the
 * animation immediately.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward pop-up. imageIndex 1 shows the coin, 2 the egg (the gold egg when doubleEggSpeed &gt;
/// 1), 3 the gem and 5 the star. Any other value shows no icon.
/// </summary>
public class Tip : MonoBehaviour
{
    private Text text_desc;
    private Image img_coin;
    private Image img_egg;
    private Image img_gem;
    private Image img_star;
    private Image img_egg_gold;

    private void Awake()
    {
        // Child paths are fixed; Awake throws a NullReferenceException if any of the six lookups
        // finds nothing.
        text_desc = transform.Find("desc").GetComponent<Text>();
        img_coin = transform.Find("desc/coin").GetComponent<Image>();
        img_egg = transform.Find("desc/egg").GetComponent<Image>();
        img_gem = transform.Find("desc/gem").GetComponent<Image>();
        img_star = transform.Find("desc/star").GetComponent<Image>();
        img_egg_gold = transform.Find("desc/egg_gold").GetComponent<Image>();

        transform.localScale = Vector3.one;
    }

    public void ShowTip(string desc, int imageIndex = 0, Vector3 startPos = default(Vector3), int fontsize = 28, string fontColor = "#FFFFFF")
    {
        text_desc.fontSize = fontsize;
        text_desc.text = desc;
        // Adds 0 to 14 on x and -5 to 4 on y, because integer Random.Range excludes the maximum.
        transform.localPosition = new Vector3(startPos.x + UnityEngine.Random.Range(0, 15), startPos.y + UnityEngine.Random.Range(-5, 5));
        Color color;
        ColorUtility.TryParseHtmlString(fontColor, out color);
        text_desc.color = color;
        img_coin.gameObject.SetActive(imageIndex == 1);
        // The two egg icons never show together: a doubleEggSpeed of 1 or less shows the plain
        // egg, and 2 shows the gold one.
        img_egg.gameObject.SetActive(imageIndex == 2 && UserDataMgr.getInstance().doubleEggSpeed <= 1);
        img_egg_gold.gameObject.SetActive(imageIndex == 2 && UserDataMgr.getInstance().doubleEggSpeed > 1);
        img_gem.gameObject.SetActive(imageIndex == 3);
        img_star.gameObject.SetActive(imageIndex == 5);
        Anim2();
    }

    //上浮动画
    void Anim2()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(GetComponent<CanvasGroup>().DOFade(1f, 0.2f));

        // The move is relative: the tip drifts up by 30 from wherever it starts.
        mySequence.Insert(0f, transform.DOBlendableLocalMoveBy(new Vector3(0, 30), 4, false));
        // The 4 s move sets the sequence length, so the tip has fully faded by 1.0 s but is
        // destroyed only at 4 s.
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
