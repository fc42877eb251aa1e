/*
 * Plays the star-up celebration for a factory. init loads the animated chicken, name, level and
 * place and sets up the stars. Awake pauses success tips and schedules the light effects at 0.7
 * seconds and the button pulse 1.5 seconds after that. When the open animation ends, the newest
 * star pops in and the profit ratio counts from its old value to its new one. Only after that
 * count finishes does onClose accept a click; it may prompt a store rating, runs the callback,
 * lifts the tip pause and closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using DG.Tweening;

public class PanelStarupAnim : PanelBase
{

    public Image img_light2;
    public Image img_star;
    public Image img_icon;

    public Text text_name;
    public Text text_lv;
    public Text text_reward;
    public Text text_ratio;
    public Button button;

    public Image img_star0;
    public Image img_star1;
    public Image img_star2;
    public Image[] array_starImg;
    public Sprite[] array_sp_star;
    public Text text_address;

    private Text text_word;
    private int index;
    private System.Action callback;
    private int star;

    void Awake()
    {
        // This stays set until onClose clears it.
        UserDataMgr.getInstance().IsSuccessTipPause = true;
        Invoke("showLight", 0.7f);
    }

    void showLight()
    {
        img_light2.transform.DOLocalRotate(new Vector3(0, 0, -180), 20, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        img_star.DOFade(0, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        // The delay counts from showLight, so the button appears about 2.2 seconds after Awake.
        Invoke("showBtn", 1.5f);
    }

    void showBtn()
    {
        button.transform.Find("Image").GetComponentInChildren<Image>().DOFade(0.1f, 0);
        button.gameObject.SetActive(true);
        Sequence daiji = DOTween.Sequence();
        daiji.Append(button.transform.Find("Image").GetComponentInChildren<Image>().DOFade(1, 0.67f));
        daiji.AppendInterval(0.25f);
        daiji.SetEase(Ease.Linear);
        daiji.SetLoops(-1, LoopType.Yoyo);
    }

    public void init(int index, System.Action callback = null, int star = 1)
    {
        this.callback = callback;
        this.index = index;
        this.star = star;
        GameObject chicken = ResourceMgr.LoadChickenDragon(index, star, img_icon.transform);
        chicken.GetComponent<UnityArmatureComponent>().animation.timeScale = 0.5f;
        chicken.transform.localPosition = new Vector3(0, -100);
        chicken.transform.localScale = new Vector3(80, 80);

        text_name.text = ConfigDataMgr.getInstance().data_Factories[index].name;
        text_lv.text = (index + 1).ToString();

        button.gameObject.SetActive(false);
        text_address.text = ConfigDataMgr.getInstance().data_Factories[index].place;
        InitStar();

        // This blocks onClose until DoNumAnim finishes; the field's initial true value only holds
        // before init.
        isCanClick = false;
    }

    void InitStar()
    {
        for (int i = 0; i < array_starImg.Length; i++)
        {
            // For star 3, slots 0 and 1 show at full size and slot 2 is shown at scale zero so
            // OnOpenAnimEnd can pop it in. Slots 3 and up are hidden.
            if (i > star - 1)
            {
                array_starImg[i].gameObject.SetActive(false);
            }
            else if (i == star - 1)
            {
                array_starImg[i].transform.localScale = Vector3.zero;
                array_starImg[i].gameObject.SetActive(true);
            }
            else
            {
                array_starImg[i].transform.localScale = Vector3.one;
                array_starImg[i].gameObject.SetActive(true);
            }
        }
        // The ratio doubles with each star, 100 × 2^(star - 1), so star 3 shows 400%.
        text_ratio.text = string.Format("<color=#FFC732>{0}%</color>", 100 * Mathf.Pow(2, star - 1));
    }

    public override void OnOpenAnimEnd()
    {
        for (int i = 0; i < array_starImg.Length; i++)
        {
            if (i == star - 1)
            {
                Sequence seq = DOTween.Sequence();
                // The new star overshoots to double size over 0.3 seconds, then settles to normal
                // size over 0.15 seconds.
                seq.Append(array_starImg[i].transform.DOScale(Vector3.one * 2, 0.3f).SetEase(Ease.InCubic));
                seq.Append(array_starImg[i].transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutCubic));
            }
        }
        // StartCoroutine by name passes only one argument, so both bounds travel as one "from,to"
        // string; star 3 sends "400,800".
        StartCoroutine("DoNumAnim", string.Format("{0},{1}", 100 * Mathf.Pow(2, star - 1), 100 * Mathf.Pow(2, star)));
    }

    bool isCanClick = true;
    public void onClose()
    {
        if (!isCanClick)
        {
            return;
        }
        Debug.Log("评分：index="+ index+"/count="+ UserDataMgr.getInstance().today_canShowPushScore);
        // The rating prompt fires only for index 2, 5, 8 and so on (every third level), and only
        // while today_canShowPushScore is 0. setPushScoreCount then records that it was shown.
        if ((index + 1) % 3 == 0 && index != -1   && UserDataMgr.getInstance().today_canShowPushScore == 0)
        {
            Debug.Log("可评分");
            UnityToIOS.showAppStoreScorePanel();
            UserDataMgr.getInstance().setPushScoreCount();
        }

        if (callback != null)
        {
            callback();
        }

        // The tip pause set in Awake is lifted only after the callback has run.
        UserDataMgr.getInstance().IsSuccessTipPause = false;
        close();
    }

    IEnumerator DoNumAnim(string range)
    {
        string[] nums = range.Split(',');
        // The bounds are whole multiples of 100, so the float values format without decimals and
        // int.Parse reads them.
        int current = int.Parse(nums[0]);
        int target = int.Parse(nums[1]);
        int span = target - current;
        text_ratio.text = string.Format("<color=#FFC732>x{0}%</color>", current);
        yield return new WaitForSeconds(0.1f);
        while (current < target)
        {
            // Each tick adds 3 × (span / 100) using integer division, clamped to target. Counting
            // 100→200 adds 3 per 0.04s tick and takes 34 ticks, about 1.4s.
            current += 3 * (span / 100);
            current = current > target ? target : current;
            text_ratio.text = string.Format("<color=#FFC732>x{0}%</color>", current);
            yield return new WaitForSeconds(0.04f);
        }
        // Only now can onClose close the panel.
        isCanClick = true;
    }
}
