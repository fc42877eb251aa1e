/*
 * Each Show*Anim call stores its amount, callback and start transform, resets its step counter and
 * starts a loop that calls itself through Invoke. Every call of the loop takes a "fly" object from
 * ObjectPoolSingleton, leaves only the matching icon child active, and tweens it to the target
 * counter along a three-point curve. On the loop's last scheduling step it shows a "+amount" tip,
 * runs the callback and schedules JoinPool for 0.5 s later. The three loops share the pos1, pos2,
 * pos3 and posList fields.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Overlay that flies a burst of pooled "fly" sprites from a source point to the coin, gem or star
/// counter and credits coins or gems once the burst is fully scheduled (stars are credited by the
/// caller).
/// </summary>
public class PanelGemAnim : MonoBehaviour
{
    public Transform[] transforms;

    public Sprite[] typeSprites;

    /// <summary>
    /// Targets of the three bursts: each loop reads its counter's localPosition as the path end,
    /// and that burst's tip is parented there.
    /// </summary>
    public Transform gemPar, coinPar, starPar;

    private int animtype = 0;

    private int gemCount;
    private BigInt coinCount;
    private int starCount;

    System.Action coinCallback = null;
    System.Action gemCallback = null;
    System.Action starCallback = null;
    /// <summary>
    /// Start points for the bursts; when one is null, sprites start at the overlay's local origin.
    /// Only the gem loop reads startTrs2.
    /// </summary>
    private Transform startTrs1=null, startTrs2=null;

    public Sprite[] iconList;
    public Image icon;

    void Awake()
    {
        // Sizes the panel to the design width and scales its height by the screen aspect; a
        // 1080x2400 screen gives 750x1666.
        this.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, Screen.height * GlobalConst.DesignWidth / Screen.width);
    }
    public void ShowGemAnim(int gemCount, System.Action callback = null, Transform startTrs = null)
    {
        this.gemCount = gemCount;
        gemCallback = callback;
        startTrs2 = startTrs;
        // Set before the burst starts; nothing reads this value.
        animtype = 1;
        gemStep = 0;
        showAnim_gem();
    }
    public void ShowCoinAnim(BigInt coinCount, System.Action callback = null, Transform startTrs = null)
    {
        this.coinCount = coinCount;
        coinCallback = callback;
        startTrs1 = startTrs;
        animtype = 0;
        // Coin and star bursts both reset coinStep here, but the coin loop is the only one that reads
        // it.
        coinStep = 0;
        showAnim_coin();
    }
    public void ShowStarAnim(int starCount, System.Action callback = null, Transform startTrs = null)
    {
        this.starCount =starCount;
        starCallback = callback;
        // Stars reuse startTrs1, the coin source slot, so a star burst started while a coin burst
        // runs moves the coin sprites' start point too.
        startTrs1 = startTrs;
        animtype = 5;
        coinStep = 0;
        starStep = 0;
        showAnim_star();
    }

    /// <summary>
    /// A zero or negative amount shows nothing and credits nothing. Otherwise a Tip prefab is
    /// loaded from Resources under coinPar with the formatted amount, and UserDataMgr.onCoinChange
    /// adds the coins.
    /// </summary>
    void showCoinTip(BigInt count)
    {
        if (count > 0)
        {
            GameObject tip = Instantiate(Resources.Load("ui/prefab/common/Tip")) as GameObject;
            tip.transform.SetParent(coinPar);
            tip.transform.position = new Vector3(50, -20);
            tip.transform.localScale = Vector3.one;
            tip.transform.localRotation = Quaternion.Euler(0, 0, 0);

            tip.GetComponent<Tip>().ShowTip("+" + BigIntExpand.getStr2(count), 1, new Vector3(50, -20), 28, "#FFFFFF");
            UserDataMgr.getInstance().onCoinChange(count, true);

        }
    }
    /// <summary>
    /// Same as showCoinTip, but under gemPar with style 3 and crediting through onGemChange; the
    /// gem loop turns its int amount into a BigInt first.
    /// </summary>
    void showGemTip(BigInt count)
    {
        if (count > 0)
        {
            GameObject tip = Instantiate(Resources.Load("ui/prefab/common/Tip")) as GameObject;
            tip.transform.SetParent(gemPar);
            tip.transform.position = new Vector3(50, -20);
            tip.transform.localScale = Vector3.one;
            tip.transform.localRotation = Quaternion.Euler(0, 0, 0);

            tip.GetComponent<Tip>().ShowTip("+" + BigIntExpand.getStr2(count), 3, new Vector3(50, -20), 28, "#FFFFFF");
            UserDataMgr.getInstance().onGemChange(count, true);

        }
    }
    /// <summary>
    /// Shows the tip under starPar only; nothing is credited here.
    /// </summary>
    void showStarTip(int count)
    {
        if (count > 0)
        {
            GameObject tip = Instantiate(Resources.Load("ui/prefab/common/Tip")) as GameObject;
            tip.transform.SetParent(starPar);
            tip.transform.position = new Vector3(50, -20);
            tip.transform.localScale = Vector3.one;
            tip.transform.localRotation = Quaternion.Euler(0, 0, 0);

            tip.GetComponent<Tip>().ShowTip("+" + count, 5, new Vector3(50, -20), 28, "#FFFFFF");

        }
    }

    private Vector3 pos1, pos2, pos3;
    private Vector3[] posList;
    private int coinStep, gemStep, starStep;
    /// <summary>
    /// Each call launches one sprite. Calls with coinStep 0 to 19 schedule another call after
    /// 0.0001 s, so one burst launches 21 sprites in quick succession. The call at step 19 shows
    /// the tip, credits the coins and fires the callback before the 21st sprite flies.
    /// </summary>
    void showAnim_coin()
    {
        pos3 = coinPar.localPosition;
        float offset = Random.Range(0f, 0.3f);
        GameObject go = ObjectPoolSingleton.Instance.OutPool("fly", this.transform);
        go.transform.localPosition = Vector3.zero;
        if (startTrs1 != null)
        {
            go.transform.position = startTrs1.position;
        }
        // All three icons sit on one pooled "fly" object shared by every burst type, so each call
        // sets all three explicitly.
        go.transform.Find("coin").gameObject.SetActive(true);
        go.transform.Find("gem").gameObject.SetActive(false);
        go.transform.Find("star").gameObject.SetActive(false);
        go.transform.localScale = Vector3.one;

        // x and y are deliberately crossed: the control point's y is built from the x-span and its
        // x from the y-span.
        float controlY = (pos3.x - pos1.x) * offset + pos1.y + (pos3.y - pos1.y) * 0.2f;
        float controlX = pos1.x + (pos3.x - pos1.x) * 0.2f - (pos3.y - pos1.y) * offset;

        pos1 = go.transform.localPosition;
        // Worked example with pos1 at zero, pos3 at (200, 800) and offset 0.1: controlY = 200*0.1
        // + 0 + 800*0.2 = 180 and controlX = 0 + 200*0.2 - 800*0.1 = -40. The control point (-40,
        // 180) is the point 20% along the line (40, 160), pushed by 0.1 times the perpendicular
        // (-800, 200), so random offsets fan the sprites out.
        pos2 = new Vector3(controlX, controlY, 0f);
        posList = new Vector3[] { pos1, pos2, pos3 };

        if (coinStep < 20)
        {
            if (coinStep==19)
            {
                // The 0.5 s delay outlasts the 0.3 s flights of the sprites launched around this
                // step.
                Invoke("JoinPool", 0.5f);
                showCoinTip(coinCount);

                if (coinCallback != null)
                    coinCallback();
            }

            Invoke("showAnim_coin", 0.0001f);
            coinStep++;
        }

        // Each sprite flies for 0.3 s along a Catmull-Rom curve through the three points with an
        // ease-in. When it lands, it goes back to the pool under this overlay.
        go.transform.DOLocalPath(posList, 0.3f, PathType.CatmullRom, PathMode.Sidescroller2D).SetEase(Ease.InSine).OnComplete(() =>
        { ObjectPoolSingleton.Instance.JoinPool(go, transform); });
    }
    /// <summary>
    /// Same scheme as the coin loop with a limit of 10: calls at gemStep 0 to 9 reschedule, so a
    /// gem burst launches 11 sprites. The step-9 call credits the gems before JoinPool is
    /// scheduled.
    /// </summary>
    void showAnim_gem()
    {
        pos3 = gemPar.localPosition;
        float offset = Random.Range(0f, 0.3f);
        GameObject go = ObjectPoolSingleton.Instance.OutPool("fly", this.transform);
        go.transform.localPosition = Vector3.zero;
        if (startTrs2 != null)
        {
            go.transform.position = startTrs2.position;
        }
        go.transform.Find("coin").gameObject.SetActive(false);
        go.transform.Find("star").gameObject.SetActive(false);
        go.transform.Find("gem").gameObject.SetActive(true);
        go.transform.localScale = Vector3.one;

        float controlY = (pos3.x - pos1.x) * offset + pos1.y + (pos3.y - pos1.y) * 0.2f;
        float controlX = pos1.x + (pos3.x - pos1.x) * 0.2f - (pos3.y - pos1.y) * offset;

        pos1 = go.transform.localPosition;
        pos2 = new Vector3(controlX, controlY, 0f);
        posList = new Vector3[] { pos1, pos2, pos3 };

        if (gemStep < 10)
        {
            if (gemStep == 9)
            {
                showGemTip(new BigInt(gemCount));

                Invoke("JoinPool", 0.5f);

                if (gemCallback != null)
                    gemCallback();
            }

            Invoke("showAnim_gem", 0.0001f);
            gemStep++;
        }

        go.transform.DOLocalPath(posList, 0.3f, PathType.CatmullRom, PathMode.Sidescroller2D).SetEase(Ease.InSine).OnComplete(() =>
        { ObjectPoolSingleton.Instance.JoinPool(go, transform); });
    }
    /// <summary>
    /// Star version of the loop with the coin loop's limit of 20, so it launches 21 sprites; it
    /// starts at startTrs1 and flies to starPar.
    /// </summary>
    void showAnim_star()
    {
        pos3 = starPar.localPosition;
        float offset = Random.Range(0f, 0.3f);
        GameObject go = ObjectPoolSingleton.Instance.OutPool("fly", this.transform);
        go.transform.localPosition = Vector3.zero;
        if (startTrs1 != null)
        {
            go.transform.position = startTrs1.position;
        }
        go.transform.Find("coin").gameObject.SetActive(false);
        go.transform.Find("gem").gameObject.SetActive(false);
        go.transform.Find("star").gameObject.SetActive(true);
        go.transform.localScale = Vector3.one;

        float controlY = (pos3.x - pos1.x) * offset + pos1.y + (pos3.y - pos1.y) * 0.2f;
        float controlX = pos1.x + (pos3.x - pos1.x) * 0.2f - (pos3.y - pos1.y) * offset;

        pos1 = go.transform.localPosition;
        pos2 = new Vector3(controlX, controlY, 0f);
        posList = new Vector3[] { pos1, pos2, pos3 };

        if (starStep < 20)
        {
            if (starStep == 19)
            {
                Invoke("JoinPool", 0.5f);
                showStarTip(starCount);

                if (starCallback != null)
                    starCallback();
            }

            Invoke("showAnim_star", 0.0001f);
            starStep++;
        }

        go.transform.DOLocalPath(posList, 0.3f, PathType.CatmullRom, PathMode.Sidescroller2D).SetEase(Ease.InSine).OnComplete(() =>
        { ObjectPoolSingleton.Instance.JoinPool(go, transform); });
    }

    void destroySelf()
    {
        Debug.Log("销毁");
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Runs 0.5 s after a burst's last step and parks the whole overlay in the pool under UIMgr's
    /// panelMask.
    /// </summary>
    void JoinPool()
    {
        ObjectPoolSingleton.Instance.JoinPool(gameObject, UIMgr.getInstance().panelMask);
    }
}
