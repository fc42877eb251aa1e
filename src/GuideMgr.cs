/*
 * Drives a guide overlay: a hole image is placed and sized at a given UI position while a large
 * companion image, holeImage, is moved by the negated position. ShowHoleInPos can also show a
 * bobbing tip sprite above the hole, and ShowHand places a looping tapping-hand animation just
 * below it. Start builds that hand loop once and sizes holeImage to the screen, and close or
 * OnClick hide the overlay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideMgr : MonoBehaviour
{
    public Image hole;
    public Image holeImage;

    public Transform node_tip;

    public Sprite[] list_sp;

    public Text text_oldman;
    public Transform hand;
    public Transform point;
    public Transform node_hand;
    Sequence seq1;
    void Start()
    {
        InitHandAnim();
        holeImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(GlobalConst.DesignWidth, GlobalConst.DesignWidth * ((float)Screen.height / Screen.width));
        // On a pad holeImage uses the fixed design size; otherwise its height follows the screen
        // aspect, e.g. at 1080x2340 the height is DesignWidth*2340/1080, about 2.17 times
        // DesignWidth.
        if (Tools.IsPad())
        {
            holeImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, GlobalConst.DesignHeight );
        }
        else
        {
            holeImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, Screen.height * GlobalConst.DesignWidth / Screen.width);
        }
    }
    public void ShowHoleInPos(Vector3 pos, Vector2 size,int type =-1)
    {
        hole.transform.localPosition = pos;
        hole.GetComponent<RectTransform>().sizeDelta = size;
		holeImage.transform.localPosition = Vector3.zero - pos;
        // A negative type hides the tip; any other value indexes list_sp and must be in range.
        if (type < 0)
        {
            node_tip.gameObject.SetActive(false);
        }
        else {
            node_tip.transform.localPosition = pos + new Vector3(0, size.y);
            node_tip.gameObject.SetActive(true);
            node_tip.GetComponent<Image>().overrideSprite = list_sp[type];
            // Killing the old tween keeps repeated calls from stacking bob loops on the tip.
            node_tip.DOKill();
            node_tip.DOBlendableLocalMoveBy(new Vector3(0, -10), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
    }
    public void ShowHand() {
        node_hand.gameObject.SetActive(true);
        // The hand sits 35 units below the hole's center.
        node_hand.transform.localPosition = hole.transform.localPosition+ new Vector3(0,-35);
    }
    /// <summary>
    /// Each cycle lasts 0.8s and loops forever: move to local y -7, show the point for 0.2s, hide
    /// it, then move to -23.
    /// </summary>
    void InitHandAnim() {
        seq1 = DOTween.Sequence();
        seq1.Append(hand.DOLocalMoveY(-7, 0.3f));
        seq1.AppendCallback(() => {
            point.gameObject.SetActive(true);
		});
		seq1.AppendInterval(0.2f);
        seq1.AppendCallback(() => {
            point.gameObject.SetActive(false);
        });
        seq1.Append(hand.DOLocalMoveY(-23, 0.3f));
	    seq1.SetLoops(-1, LoopType.Restart);
	}
    /// <summary>
    /// Unlike OnClick, this also hides the tip and hand.
    /// </summary>
    public void close()
    {
        gameObject.SetActive(false);
        node_tip.gameObject.SetActive(false);
        node_hand.gameObject.SetActive(false);
    }
    public void OnClick()
    {
        gameObject.SetActive(false);
        
    }
}
