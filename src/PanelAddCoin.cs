/*
 * Offers a coin reward from GetRewardForAddCoin for watching an ad, limited by
 * DailyMgr.count_addCoin; the ad_addCoin broadcast closes the panel and opens the confirm dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelAddCoin : PanelBase
{
    BigInt reward = new BigInt();
    public Text text_reward;
    private void Awake()
    {
        Tracking.Instance.setEvent("event_2");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_106");
        EventCenter.AddListener(EventType.ad_addCoin,AdCallBack);
        // The reward is fixed once here, so it does not change while the panel stays open.
        reward = UserDataMgr.getInstance().GetRewardForAddCoin();
        text_reward.text = reward.getStr2();

    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.ad_addCoin, AdCallBack);
    }
    public void onAdClick()
    {
        if (NormalSingleton<DailyMgr>.Instance.count_addCoin > 0)
        {
            UnityToIOS.showAd("addCoin");
        }
        else
        {
            UIMgr.getInstance().showTip("次数已耗尽", fontsize: 40);
        }
    }
    public void onCloseClick()
    {
        close();

    }
    void AdCallBack()
    {
        close();
        // The daily count is decremented and saved only in the confirm callback; for example, 3
        // becomes 2 and is written under DAILY_COUNT_ADD_COIN.
        LayerHome.getInstance().openConfirm(0,reward, delegate { DataMgr.Set<int>(DataKey.DAILY_COUNT_ADD_COIN, --NormalSingleton<DailyMgr>.Instance.count_addCoin); });
    }



}
