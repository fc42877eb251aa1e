/*
 * Runs a panel for buying one of three timed buffs, chosen by the type passed to init (1, 2 or 3).
 * Awake registers the rewarded-ad listener and builds three paused, reusable fly-in sequences.
 * init then picks the art and buttons, reads the stored buff level to set the gem cost and
 * displayed duration, and starts a once-per-second refresh of the remaining-time bar. A buff can
 * be claimed free the first time, for gems, or by watching an ad whose completion arrives as an
 * ad_buff event. Every claim path ends in the ad_buff_* helper for the type, which plays the
 * animation, asks UserDataMgr to apply the buff and re-reads the level and total time. On close, a
 * buff animation panel opens if the buff was inactive when the panel opened and is active now.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelNormalBuff : PanelBase
{
    /// <summary>
    /// Defaults to 0 until init runs; the handlers treat any value other than 1 or 2 as the third
    /// buff.
    /// </summary>
    private int type;
    public Image img_double_light;

    public Image img_chicken;
    public Image img_egg;
    public Image img_double;

    public Image img_title01;
    public Image img_title02;
    public Image img_title03;

    public Text text_tip1;
    public Text text_tip2;
    public Text text_tip3;

    public Transform node_btn_gem;
    public Transform node_btn_ad;
    public Transform node_btn_zero;

    public Text text_cost;
    public Text text_free;

    public Image img_lv;
    public Transform node_lv;
    public Text text_addtime;

    /// <summary>
    /// Indexed directly by buff level in ChangeBuffLv, so it needs one entry per reachable level.
    /// </summary>
    public Color[] colorLv;

    public Image img_anim1;
    public Image img_anim2;
    public Image img_anim3;
    public Image img_bar;
    public Text text_bar;

    /// <summary>
    /// Seconds left on the current buff, recomputed on every RefreshBar call.
    /// </summary>
    int timer;

    /// <summary>
    /// Each flag is true while its PlayerPrefs key is still 0, meaning that buff has never been
    /// claimed; a claim writes 1 but leaves the field unchanged for the rest of the panel's life.
    /// </summary>
    bool first_chickenBuff;
    bool first_eggBuff;
    bool first_doubleBuff;

    /// <summary>
    /// The full duration of the active buff as stored in UserDataMgr, used as the bar's
    /// denominator.
    /// </summary>
    int sumTime;
    /// <summary>
    /// Gem price, 5 * 2^level.
    /// </summary>
    int cost;

    Sequence seq_chicken;
    Sequence seq_egg;
    Sequence seq_double;
    private void Awake()
    {
        Tracking.Instance.setEvent("event_2");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        // Removed in OnDestroy; every ad_buff broadcast received while the panel exists applies
        // the buff for the current type.
        EventCenter.AddListener(EventType.ad_buff, AdCallBack);
        // The light slides 800 units right over 1.15 s and jumps back to its start on each loop.
        img_double_light.transform.DOBlendableLocalMoveBy(new Vector3(800,0),1.15f).SetLoops(-1,LoopType.Restart).SetEase(Ease.Linear);
        InitAnimChicken();
        InitAnimEgg();
        InitAnimDouble();
    }

    private void OnDestroy()
    {
        // These sequences have auto-kill turned off, so they stay alive until killed here.
        seq_chicken.Kill();
        seq_egg.Kill();
        seq_double.Kill();
        EventCenter.RemoveListener(EventType.ad_buff, AdCallBack);
    }

    /// <summary>
    /// Must be called right after the panel is created; until then type is 0 and the click handlers
    /// would apply the third buff.
    /// </summary>
    public void init(int type)
    {
        this.type = type;
        refreshShow();
        first_chickenBuff = PlayerPrefs.GetInt("first_chickenBuff") == 0;
        first_eggBuff = PlayerPrefs.GetInt("first_eggBuff") == 0;
        first_doubleBuff = PlayerPrefs.GetInt("first_doubleBuff") == 0;
        showAdLight(true);
        // A first claim shows only the free button and hides the gem and ad options.
        if((type ==1&&first_chickenBuff)||(type==2&&first_eggBuff)||(type == 3 && first_doubleBuff))
        {
            node_btn_zero.gameObject.SetActive(true);
            node_btn_gem.gameObject.SetActive(false);
            node_btn_ad.gameObject.SetActive(false);
            text_free.text = "本次免费";
        }
        else
        {
            node_btn_zero.gameObject.SetActive(false);
            node_btn_gem.gameObject.SetActive(true);
            node_btn_ad.gameObject.SetActive(true);
            text_free.text = "领取";
        }
        //******↓******计算按钮消耗和当前等级buff显示
        if (type == 1)
        {
            // True when the buff had already expired as the panel opened; its stored total is then
            // cleared to 0 so the bar stays empty, and ShowEnd later uses this flag.
            showBuffAnim = UserDataMgr.getInstance().buffTargetTime_chicken < Tools.GetCurTime();
            UnityToIOS.UMEvent_GarbeNix("ads_RV_14");
           
            if (showBuffAnim)
            {
                UserDataMgr.getInstance().buff_chicken_sumTime = 0;
            }
            sumTime = UserDataMgr.getInstance().buff_chicken_sumTime;
            // A duration of 0 snaps the level marker into place without animating.
            ChangeBuffLv(UserDataMgr.getInstance().buff_chicken_lv,0);
            
            // Level 2 gives 5 * 4 = 20 gems, the same value ChangeBuffLv has just set.
            cost = 5 * (int)Mathf.Pow(2, UserDataMgr.getInstance().buff_chicken_lv);
        }else if (type == 2)
        {
            showBuffAnim = UserDataMgr.getInstance().buffTargetTime_egg < Tools.GetCurTime();
            UnityToIOS.UMEvent_GarbeNix("ads_RV_18");

            if (showBuffAnim)
            {
                UserDataMgr.getInstance().buff_egg_sumTime = 0;
            }
            sumTime = UserDataMgr.getInstance().buff_egg_sumTime;
            ChangeBuffLv(UserDataMgr.getInstance().buff_egg_lv,0);
            
            cost = 5 * (int)Mathf.Pow(2, UserDataMgr.getInstance().buff_egg_lv);
        }
        else
        {
            if (first_doubleBuff)
            {
                // During the guide, the pointing hand is hidden while this panel is open; ShowEnd
                // shows it again.
                UIMgr.getInstance().panelParent.GetComponentInChildren<PanelGuide>().HideHand();
            }
            showBuffAnim = UserDataMgr.getInstance().buffTargetTime_double < Tools.GetCurTime();
            UnityToIOS.UMEvent_GarbeNix("ads_RV_10");

            if (showBuffAnim)
            {
                UserDataMgr.getInstance().buff_double_sumTime = 0;
            }
            sumTime = UserDataMgr.getInstance().buff_double_sumTime;
            ChangeBuffLv(UserDataMgr.getInstance().buff_double_lv,0);
            
            cost = 5 * (int)Mathf.Pow(2, UserDataMgr.getInstance().buff_double_lv);
        }
        text_cost.text = cost.ToString();
        //******↑******计算按钮消耗和当前等级buff显示

        InvokeRepeating("RefreshBar",0,1);
    }

    /// <summary>
    /// The icon is shown at normal size, grows to 1.2x over 0.3 s, then moves to the bar over 0.5 s
    /// while the insert at 0.3 s shrinks it to zero in parallel; the icon is hidden when the whole
    /// sequence completes. The sequence is paused with auto-kill off so Restart can replay it on
    /// every claim.
    /// </summary>
    void InitAnimChicken()
    {
        seq_chicken = DOTween.Sequence();
        seq_chicken.AppendCallback(delegate { 
            img_anim1.transform.gameObject.SetActive(true);
            img_anim1.transform.localScale = Vector3.one;
        });
        seq_chicken.Append(img_anim1.transform.DOScale(Vector3.one * 1.2f, 0.3f));
        seq_chicken.Append(img_anim1.transform.DOLocalMove(img_bar.transform.localPosition, 0.5f)).OnComplete(delegate
        {
            img_anim1.gameObject.SetActive(false);
        });
        seq_chicken.Insert(0.3f, img_anim1.transform.DOScale(Vector3.zero, 0.5f));
        seq_chicken.SetAutoKill(false);
        seq_chicken.Pause();
    }

    /// <summary>
    /// Same timeline as the chicken sequence, using the egg icon.
    /// </summary>
    void InitAnimEgg()
    {
        seq_egg = DOTween.Sequence();
        seq_egg.AppendCallback(delegate {
            img_anim2.transform.gameObject.SetActive(true);
            img_anim2.transform.localScale = Vector3.one;
        });
        seq_egg.Append(img_anim2.transform.DOScale(Vector3.one * 1.2f, 0.3f));
        seq_egg.Append(img_anim2.transform.DOLocalMove(img_bar.transform.localPosition, 0.5f)).OnComplete(delegate
        {
            img_anim2.gameObject.SetActive(false);
        });
        seq_egg.Insert(0.3f, img_anim2.transform.DOScale(Vector3.zero, 0.5f));
        seq_egg.SetAutoKill(false);
        seq_egg.Pause();
    }

    /// <summary>
    /// Same timeline as the chicken sequence, using the third icon.
    /// </summary>
    void InitAnimDouble()
    {
        seq_double = DOTween.Sequence();
        seq_double.AppendCallback(delegate {
            img_anim3.transform.gameObject.SetActive(true);
            img_anim3.transform.localScale = Vector3.one;
        });
        seq_double.Append(img_anim3.transform.DOScale(Vector3.one * 1.2f, 0.3f));
        seq_double.Append(img_anim3.transform.DOLocalMove(img_bar.transform.localPosition, 0.5f)).OnComplete(delegate
        {
            img_anim3.gameObject.SetActive(false);
        });
        seq_double.Insert(0.3f, img_anim3.transform.DOScale(Vector3.zero, 0.5f));
        seq_double.SetAutoKill(false);
        seq_double.Pause();
    }

    void ChangeBuffLv(int lv,float duration = 0.5f)
    {
        // The marker moves 35 units per level, so level 3 sits at y 105.
        node_lv.DOLocalMoveY(35 * lv,duration);
        img_lv.DOColor(colorLv[lv],duration);
        // The buff time for the level is treated as seconds and shown as minutes.
        text_addtime.text = string.Format("+{0}分钟",UserDataMgr.getInstance().GetBuffTimeByLevel(lv)/60);

        // Recomputed here so the price follows the level after a claim raises it.
        cost = 5 * (int)Mathf.Pow(2, lv);
        text_cost.text = cost.ToString();
    }


    void showAdLight(bool state)
    {
        // During a free first claim the ad highlight stays hidden whatever state is passed.
        if((type == 1 && first_chickenBuff) || (type == 2 && first_eggBuff) || (type ==3 && first_doubleBuff))
        {
            img_double_light.gameObject.SetActive(false); 
            return; 
        }
        img_double_light.gameObject.SetActive(state);
    }

    void refreshShow()
    {
        // Each image and title is shown only for its own type; a type outside 1 to 3 hides all of
        // them.
        img_chicken.gameObject.SetActive(type == 1);
        img_egg.gameObject.SetActive(type == 2);
        img_double.gameObject.SetActive(type == 3);

        img_title01.gameObject.SetActive(type == 1);
        img_title02.gameObject.SetActive(type == 2);
        img_title03.gameObject.SetActive(type == 3);

        first_chickenBuff = PlayerPrefs.GetInt("first_chickenBuff") == 0;
        first_eggBuff = PlayerPrefs.GetInt("first_eggBuff") == 0;
        first_doubleBuff = PlayerPrefs.GetInt("first_doubleBuff") == 0;

        switch (type)
        {
            case 1:
                text_tip1.text = "小鸡快跑";
                text_tip2.text = "小宇宙燃烧吧，立刻获得速度X2";
                text_tip3.text = "10分钟";
                break;
            case 2:
                text_tip1.text = "产蛋成双";
                text_tip2.text = "研发神秘配方，立刻获得产蛋量X2";
                text_tip3.text = "10分钟";
                break;
            case 3:
                text_tip1.text = "收益翻倍";
                text_tip2.text = "体验收益翻倍的快感";
                text_tip3.text = "10分钟";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Remaining time is the buff's target time minus now; for a type outside 1 to 3, timer keeps
    /// its previous value.
    /// </summary>
    void RefreshBar()
    {
        switch (type)
        {
            case 1:
                timer = UserDataMgr.getInstance().buffTargetTime_chicken - Tools.GetCurTime();
                break;
            case 2:
                timer = UserDataMgr.getInstance().buffTargetTime_egg - Tools.GetCurTime();
                break;
            case 3:
                timer = UserDataMgr.getInstance().buffTargetTime_double - Tools.GetCurTime();
                break;
        }

        TimeSpan ts = new TimeSpan(0, 0, timer);

        // Both checks keep the bar empty for an expired buff and avoid dividing by a zero total.
        if (timer>0&&sumTime>0)
        {
            // 300 s left of a 600 s total fills the bar halfway; the hh format shows only the
            // hours within a day, so days are not displayed.
            img_bar.fillAmount = timer/(sumTime*1f);
            text_bar.text = ts.ToString(@"hh\:mm\:ss");
        }
        else
        {
            img_bar.fillAmount = 0;
            text_bar.text = "00:00:00";
        }
    }

    int buffLv;
    int clickBuffTimer;

    /// <summary>
    /// The level is captured before the ad plays, so AdCallBack applies the buff at the level in
    /// effect when the button was clicked.
    /// </summary>
    public void onAdClick()
    {
        if (type == 1)
        {
            buffLv = UserDataMgr.getInstance().buff_chicken_lv;
            UnityToIOS.UMEvent_GarbeNix("ads_RV_16");
        } else if (type == 2)
        {
            buffLv = UserDataMgr.getInstance().buff_egg_lv;
            UnityToIOS.UMEvent_GarbeNix("ads_RV_20");
        }
        else
        {
            buffLv = UserDataMgr.getInstance().buff_double_lv;
            UnityToIOS.UMEvent_GarbeNix("ads_RV_12");
        }
        // Click time is kept so AdCallBack can measure how long the ad took.
        clickBuffTimer = Tools.GetCurTime();
        // The result comes back later as an ad_buff event handled by AdCallBack.
        UnityToIOS.showAd("buff", 0);
    }

    void AdCallBack()
    {
        var clickEndTimer = Tools.GetCurTime() - clickBuffTimer;
        // Elapsed seconds since the click, replaced by 30 when the clock gives zero or less.
        clickEndTimer = clickEndTimer <= 0 ? 30 : clickEndTimer;


        //统计视频广告事件
        switch (type)
        {
            case 1:
                // The helper reads first_chickenBuff before the PlayerPrefs flag is written, so
                // UserDataMgr still sees this as the first claim.
                ad_buff_chicken();
                if (first_chickenBuff)
                {
                    PlayerPrefs.SetInt("first_chickenBuff", 1);
                }
                UnityToIOS.UMEvent_GarbeNix("ads_RV_17");
                break;
            case 2:
                ad_buff_egg();
                if (first_eggBuff)
                {
                    PlayerPrefs.SetInt("first_eggBuff", 1);
                }
                UnityToIOS.UMEvent_GarbeNix("ads_RV_21");
                break;
            case 3:
                ad_buff_double();
                if (first_doubleBuff)
                {
                    PlayerPrefs.SetInt("first_doubleBuff", 1);
                }
                UnityToIOS.UMEvent_GarbeNix("ads_RV_13");
                break;
        }
        RefreshBar();
    }
    /// <summary>
    /// Does the same as AdCallBack without the ad statistics, and reads buffLv itself because no ad
    /// click has set it.
    /// </summary>
    void GetReward() {
       

        switch (type)
        {
            case 1:
                buffLv = UserDataMgr.getInstance().buff_chicken_lv;
                ad_buff_chicken();
                if (first_chickenBuff)
                {
                    PlayerPrefs.SetInt("first_chickenBuff", 1);
                }
                break;
            case 2:
                buffLv = UserDataMgr.getInstance().buff_egg_lv;
                ad_buff_egg();
                if (first_eggBuff)
                {
                    PlayerPrefs.SetInt("first_eggBuff", 1);
                }
                break;
            case 3:
                buffLv = UserDataMgr.getInstance().buff_double_lv;
                ad_buff_double();
                if (first_doubleBuff)
                {
                    PlayerPrefs.SetInt("first_doubleBuff", 1);
                }
                break;
        }
        RefreshBar();
    }

    public void onZeroClick()
    {
        // The free claim closes the panel immediately, so ShowEnd can open the buff animation.
        GetReward();
        onCloseClick();
    }

    public void onGemClick()
    {
        // Passes the cost to onGemChange before claiming; if there are too few gems, it opens the
        // add-gem panel and leaves this panel open.
        if(UserDataMgr.getInstance().gem >= cost)
        {
            AudioSourceManager.getInstance().PlayAudio("cost",1,false);
            UserDataMgr.getInstance().onGemChange(cost, false);
            GetReward();
            if (type == 1)
            {
                UnityToIOS.UMEvent_GarbeNix("ads_RV_15");
            }
            else if (type == 2)
            {
                UnityToIOS.UMEvent_GarbeNix("ads_RV_19");
            }
            else
            {
                UnityToIOS.UMEvent_GarbeNix("ads_RV_11");
            }
        }
        else
        {
            UIMgr.getInstance().AddPanelByName("PanelAddGem"); 
        }
    }

    /// <summary>
    /// Set by init; stays true if init never runs.
    /// </summary>
    bool showBuffAnim = true;
    public void onCloseClick()
    {
        ShowEnd();
        close();
    }

    void ShowEnd()
    {
        // Runs only when the buff was inactive at open; if it is active now, it opens
        // PanelBuffAnim with type - 1 as a zero-based index, so type 1 gives 0 and type 3 gives 2.
        if (showBuffAnim)
        {
            if (type == 1)
            {
                if (UserDataMgr.getInstance().buffTargetTime_chicken > Tools.GetCurTime())
                {
                    UIMgr.getInstance().AddPanelByName("PanelBuffAnim", 0, delegate
                {
                    UIMgr.getInstance().panelParent.Find("PanelBuffAnim").GetComponent<PanelBuffAnim>().init(type - 1);
                });
                }
            }
            else if (type == 2)
            {
                if (UserDataMgr.getInstance().buffTargetTime_egg > Tools.GetCurTime())
                {
                    UIMgr.getInstance().AddPanelByName("PanelBuffAnim", 0, delegate
                {
                    UIMgr.getInstance().panelParent.Find("PanelBuffAnim").GetComponent<PanelBuffAnim>().init(type - 1);
                });
                }
            }
            else
            {
                // first_doubleBuff still holds its value from when the panel opened, so the guide
                // hand comes back after a first claim made during the guide.
                if (!UserDataMgr.getInstance().isGuidePassed && first_doubleBuff)
                {
                    UIMgr.getInstance().panelParent.GetComponentInChildren<PanelGuide>().ReShowHand();
                    EventCenter.Broadcast(EventType.ShowGuide);
                }
                if (UserDataMgr.getInstance().buffTargetTime_double > Tools.GetCurTime())
                {
                    UIMgr.getInstance().AddPanelByName("PanelBuffAnim", 0, delegate
                {
                    UIMgr.getInstance().panelParent.Find("PanelBuffAnim").GetComponent<PanelBuffAnim>().init(type - 1);
                });
                }
            }
        }
    }

    /// <summary>
    /// Replays the fly-in, advances a daily task counter, applies the buff, then re-reads the level
    /// (which the claim may change) to animate the marker and cost over 0.5 s, and re-reads the
    /// total time for the bar.
    /// </summary>
    void ad_buff_chicken() {
        seq_chicken.Restart();
        NormalSingleton<DailyMgr>.Instance.ChangeTaskCount(7);
        UserDataMgr.getInstance().onBuffStateChange(1, buffLv, true, first_chickenBuff);
        Debug.Log("加速");
        // Only the chicken buff broadcasts doubleSpeed.
        EventCenter.Broadcast(EventType.doubleSpeed);
        ChangeBuffLv(UserDataMgr.getInstance().buff_chicken_lv);
        sumTime = UserDataMgr.getInstance().buff_chicken_sumTime;
    }
    /// <summary>
    /// Same steps as ad_buff_chicken for the egg buff, without a broadcast.
    /// </summary>
    void ad_buff_egg()
    {
        seq_egg.Restart();
        NormalSingleton<DailyMgr>.Instance.ChangeTaskCount(9);
        UserDataMgr.getInstance().onBuffStateChange(2, buffLv, true, first_eggBuff);
        ChangeBuffLv(UserDataMgr.getInstance().buff_egg_lv);
        sumTime = UserDataMgr.getInstance().buff_egg_sumTime;
    }
    /// <summary>
    /// Same steps as ad_buff_chicken for the third buff, without a broadcast.
    /// </summary>
    void ad_buff_double()
    {
        seq_double.Restart();
        NormalSingleton<DailyMgr>.Instance.ChangeTaskCount(3);
        UserDataMgr.getInstance().onBuffStateChange(3, buffLv, true, first_doubleBuff);
        ChangeBuffLv(UserDataMgr.getInstance().buff_double_lv);
        sumTime = UserDataMgr.getInstance().buff_double_sumTime;
    }
   
   
}
