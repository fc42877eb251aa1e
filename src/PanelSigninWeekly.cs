/*
 * Runs the weekly sign-in reward. Awake reads today's sign-in state and the total sign-in count
 * from UserDataMgr to pick the day slot and the coin reward. RefreshBtn then shows either the
 * claim and ad buttons or the close button and tip. Claiming directly, or through the ad-complete
 * event for double coins, records the sign-in, grants the reward and broadcasts a refresh. On days
 * with a bonus item, the item panel opens first and the coin dialog opens when it closes.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSigninWeekly : PanelBase
{

    bool isCanSignin = true;
    /// <summary>
    /// Coins for each day slot 0 to 6, picked by curIndex.
    /// </summary>
    int[] rewardList = new int[] { 5, 10, 15, 20, 30, 35, 40 };
    public Transform node_btn_claim;
    public Transform node_btn_ad;
    public Transform node_btn_close;
    public Transform node_tip;
    int curIndex;

    int reward = 10;
    bool isHaveReward2 = false;
    void Awake()
    {
        //总看板广告
        UnityToIOS.UMEvent_GarbeNix("ads_RV_37");
        //埋点-看板领奖次数
        Tracking.Instance.setEvent("event_2");
        //每次进入一次点击一次 总点击
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");

        // A finished ad arrives through this event after OnAdClick; the listener is removed in
        // OnDestroy.
        EventCenter.AddListener(EventType.ad_signinWeekly, ad_signinWeekly);



        isCanSignin = UserDataMgr.getInstance().today_signinWeeklyState == 0;
        // While today is still open, the slot is count % 7, which is the next one to claim. Once
        // claimed, it is (count - 1) % 7, the slot just taken. With a count of 9, that is slot 2
        // (15 coins) before claiming and slot 1 (10 coins) after.
        curIndex = isCanSignin ? UserDataMgr.getInstance().sum_signinWeeklyCount % 7 : (UserDataMgr.getInstance().sum_signinWeeklyCount -1)% 7;
        reward = rewardList[curIndex];

        // Bonus items exist only during the first seven sign-ins, on slots 2 and 6.
        if (UserDataMgr.getInstance().sum_signinWeeklyCount < 7)
        {
            if (curIndex == 2 || curIndex == 6)
            {
                isHaveReward2 = true;
            }
            else
            {
                isHaveReward2 = false;
            }
        }
        else
        {
            isHaveReward2 = false;
        }

        RefreshBtn();
    }
    void RefreshBtn()
    {
        node_btn_claim.gameObject.SetActive(isCanSignin);
        node_btn_ad.gameObject.SetActive(isCanSignin);
        node_btn_close.gameObject.SetActive(!isCanSignin);
        node_tip.gameObject.SetActive(!isCanSignin);

    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.ad_signinWeekly, ad_signinWeekly);
    }
    public void OnClaimClick()
    {
        if (isCanSignin)
        {
            UserDataMgr.getInstance().setSigninWeeklyCount();
            GetReward(reward);
            isCanSignin = false;
            RefreshBtn();
            EventCenter.Broadcast(EventType.OnCellSigninWeeklyRefresh);
        }
    }
    void GetReward(int rewardCount)
    {
        if (isHaveReward2)
        {
            BookData bookdata;
            if (curIndex == 2)
            {
                bookdata = ConfigDataMgr.getInstance().dic_prop[1];
            }
            else
            {
                bookdata = ConfigDataMgr.getInstance().dic_prop[5];
            }


            UserDataMgr.getInstance().onUnlockBookData(bookdata.index);
            // The confirm panel is created by name, then looked up under panelParent to call init.
            // Its close callback opens the coin dialog, so the two dialogs appear one after the
            // other.
            UIMgr.getInstance().AddPanelByName("PanelSigninConfirm", 0, () => {
               
               UIMgr.getInstance().panelParent.Find("PanelSigninConfirm").GetComponent<PanelSigninConfirm>().init(bookdata, delegate ()
                {
                    LayerHome.getInstance().openConfirm(1, rewardCount, () => { });
                });
            });
        } else
        {
            LayerHome.getInstance().openConfirm(1, rewardCount, () => { });
        }
    }

    public void OnAdClick()
    {
        UnityToIOS.showAd("signInWeekly");
    }

    void ad_signinWeekly()
    {
        UserDataMgr.getInstance().setSigninWeeklyCount();
        // The ad path grants twice the slot's coins; the bonus item is not doubled.
        GetReward(reward * 2);
        isCanSignin = false;
        RefreshBtn();
        EventCenter.Broadcast(EventType.OnCellSigninWeeklyRefresh);
    }
    public void OnCloseClick()
    {
        close();
    }



}
