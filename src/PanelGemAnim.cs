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

    public Transform gemPar, coinPar, starPar;

    private int animtype = 0;

    private int gemCount;
    private BigInt coinCount;
    private int starCount;

    System.Action callback1 = null;
    System.Action callback2 = null;
    System.Action callback5 = null;
    private Transform starTrs1=null, starTrs2=null;

    public Sprite[] iconList;
    public Image icon;

    void Awake()
    {
        // Sizes the panel to the design width and scales its height by the screen aspect; a
        // 1080x2400 screen with a design width of 720 gives 720x1600.
        this.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, Screen.height * GlobalConst.DesignWidth / Screen.width);
    }
    public void ShowGemAnim(int gemCount, System.Action callback = null, Transform starTrs = null)
    {
        this.gemCount = gemCount;
        callback2 = callback;
        starTrs2 = starTrs;
        // Set before the burst starts; no shown code reads this value.
        animtype = 1;
        // Resets the gem burst counter so each call spawns a fresh run of ten sprites.
        count2 = 0;
        showAnim_gem();
    }
    public void ShowCoinAnim(BigInt coinCount, System.Action callback = null, Transform starTrs = null)
    {
        this.coinCount = coinCount;
        callback1 = callback;
        starTrs1 = starTrs;
        animtype = 0;
        // Coin and star bursts both use count1 here, but the coin loop is the only one that reads
        // it.
        count1 = 0;
        showAnim_coin();
    }
    public void ShowStarAnim(int starCount, System.Action callback = null, Transform starTrs = null)
    {
        this.starCount =starCount;
        callback5 = callback;
        // Stars reuse starTrs1, the coin source slot, so a star burst started while a coin burst
        // runs moves the coin sprites' start point too.
        starTrs1 = starTrs;
        animtype = 5;
        count1 = 0;
        count5 = 0;
        showAnim_star();
    }

    void showCoinTip(BigInt count)
    {
        // Zero or negative amounts show no tip and credit nothing, but the callback still runs.
        if (count > 0)
        {
            GameObject tip = Instantiate(Resources.Load("ui/prefab/common/Tip")) as GameObject;
            tip.transform.SetParent(coinPar);
            tip.transform.position = new Vector3(50, -20);
            tip.transform.localScale = Vector3.one;
            tip.transform.localRotation = Quaternion.Euler(0, 0, 0);

            tip.GetComponent<Tip>().ShowTip("+" + BigIntExpand.getStr2(count), 1, new Vector3(50, -20), 28, "#FFFFFF");
            // The credit happens here, once per burst, not once per flying sprite.
            UserDataMgr.getInstance().onCoinChange(count, true);

        }
    }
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

    /// <summary>
    /// These are shared across calls; the control point below is computed from the previous
    /// sprite's pos1, so the first sprite of a burst bends using stale or zero values.
    /// </summary>
    private Vector3 pos1, pos2, pos3;
    private Vector3[] posList;
    private int count1, count2, count5;
    void showAnim_coin()
    {
        pos3 = coinPar.localPosition;
        // A random 0 to 0.3 offset spreads the curve control points so the sprites don't all
        // follow the same arc.
        float offset = Random.Range(0f, 0.3f);
        GameObject go = ObjectPoolSingleton.Instance.OutPool("fly", this.transform);
        go.transform.localPosition = Vector3.zero;
        if (starTrs1 != null)
        {
            go.transform.position = starTrs1.position;
        }
        go.transform.Find("coin").gameObject.SetActive(true);
        go.transform.Find("gem").gameObject.SetActive(false);
        go.transform.Find("star").gameObject.SetActive(false);
        go.transform.localScale = Vector3.one;

        // x and y are deliberately crossed when building pos2: xtp23 becomes the control point's y
        // and ytp23 its x.
        float xtp23 = (float)(pos3.x - pos1.x) * offset + pos1.y + (pos3.y - pos1.y) * 0.2f;
        float ytp23 = (float)((pos1.x) + (pos3.x - pos1.x) * 0.2f - (pos3.y - pos1.y) * offset);

        pos1 = go.transform.localPosition;
        pos2 = new Vector3(ytp23, xtp23, 0f);
        posList = new Vector3[] { pos1, pos2, pos3 };

        // Schedules 20 coin sprites in all (counts 0 to 19) plus the one already spawned by the
        // first call, each one frame apart via a near-zero Invoke.
        if (count1 < 20)
        {
            // On the last scheduled step the amount is credited and the callback runs before the
            // final sprites have landed.
            if (count1==19)
            {
                // Returns this whole panel to the pool after 0.5 s, which leaves time for the 0.3
                // s flights already in progress to finish.
                Invoke("JoinPool", 0.5f);
                showCoinTip(coinCount);

                if (callback1 != null)
                    callback1();
            }

            Invoke("showAnim_coin", 0.0001f);
            count1++;
        }

        // Each sprite rejoins the pool when its own 0.3 s flight ends, independent of the panel's
        // return.
        go.transform.DOLocalPath(posList, 0.3f, PathType.CatmullRom, PathMode.Sidescroller2D).SetEase(Ease.InSine).OnComplete(() =>
        { ObjectPoolSingleton.Instance.JoinPool(go, transform); });
    }
    void showAnim_gem()
    {
        pos3 = gemPar.localPosition;
        float offset = Random.Range(0f, 0.3f);
        GameObject go = ObjectPoolSingleton.Instance.OutPool("fly", this.transform);
        go.transform.localPosition = Vector3.zero;
        if (starTrs2 != null)
        {
            go.transform.position = starTrs2.position;
        }
        go.transform.Find("coin").gameObject.SetActive(false);
        go.transform.Find("star").gameObject.SetActive(false);
        go.transform.Find("gem").gameObject.SetActive(true);
        go.transform.localScale = Vector3.one;

        float xtp23 = (float)(pos3.x - pos1.x) * offset + pos1.y + (pos3.y - pos1.y) * 0.2f;
        float ytp23 = (float)((pos1.x) + (pos3.x - pos1.x) * 0.2f - (pos3.y - pos1.y) * offset);

        pos1 = go.transform.localPosition;
        pos2 = new Vector3(ytp23, xtp23, 0f);
        posList = new Vector3[] { pos1, pos2, pos3 };

        // Gem bursts are half as long: ten scheduled steps.
        if (count2 < 10)
        {
            if (count2 == 9)
            {
                // Converts the int gem amount to BigInt so it can share the coin tip formatting.
                showGemTip(new BigInt(gemCount));

                Invoke("JoinPool", 0.5f);

                if (callback2 != null)
                    callback2();
            }

            Invoke("showAnim_gem", 0.0001f);
            count2++;
        }

        go.transform.DOLocalPath(posList, 0.3f, PathType.CatmullRom, PathMode.Sidescroller2D).SetEase(Ease.InSine).OnComplete(() =>
        { ObjectPoolSingleton.Instance.JoinPool(go, transform); });
    }
    void showAnim_star()
    {
        pos3 = starPar.localPosition;
        float offset = Random.Range(0f, 0.3f);
        GameObject go = ObjectPoolSingleton.Instance.OutPool("fly", this.transform);
        go.transform.localPosition = Vector3.zero;
        if (starTrs1 != null)
        {
            go.transform.position = starTrs1.position;
        }
        go.transform.Find("coin").gameObject.SetActive(false);
        go.transform.Find("gem").gameObject.SetActive(false);
        go.transform.Find("star").gameObject.SetActive(true);
        go.transform.localScale = Vector3.one;

        float xtp23 = (float)(pos3.x - pos1.x) * offset + pos1.y + (pos3.y - pos1.y) * 0.2f;
        float ytp23 = (float)((pos1.x) + (pos3.x - pos1.x) * 0.2f - (pos3.y - pos1.y) * offset);

        pos1 = go.transform.localPosition;
        pos2 = new Vector3(ytp23, xtp23, 0f);
        posList = new Vector3[] { pos1, pos2, pos3 };

        if (count5 < 20)
        {
            if (count5 == 19)
            {
                Invoke("JoinPool", 0.5f);
                showStarTip(starCount);

                if (callback5 != null)
                    callback5();
            }

            Invoke("showAnim_star", 0.0001f);
            count5++;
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
    /// Returns this panel to the pool under the UI mask node; a late Invoke of a show method after
    /// this still runs on the pooled object.
    /// </summary>
    void JoinPool()
    {
        ObjectPoolSingleton.Instance.JoinPool(gameObject, UIMgr.getInstance().panelMask);
    }
}
