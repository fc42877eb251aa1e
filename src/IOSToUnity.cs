/*
 * Handles a rewarded ad closing. It increments a persistent ad counter, sends analytics events,
 * and acts on the adName that UserDataMgr held when the ad was shown, then clears that name. Most
 * branches only broadcast an EventCenter event and leave the reward to listeners. The "outline"
 * and "doubleLvup" branches grant rewards directly. adState and rewardAdState have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class IOSToUnity : MonoBehaviour {
    private bool showInterSuccessful;

    void rewardAdState(string state) {
    }

    public void adState(string state) {
    }

    private static bool showRewardSuccessful = true;
    public static void rewardAdCB(string name="") {
        Debug.Log("关闭广告，返回奖励" + UserDataMgr.getInstance().adName);
        SetAdCount();

        UnityToIOS.UMEvent_GarbeNix("ads_RV_6");
        // Any unmatched name, including an empty one, reaches default, so only the counter update
        // and the "ads_RV_6" event happen.
        switch (UserDataMgr.getInstance().adName) {
            case "outline":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_9");
                NormalSingleton<DailyMgr>.Instance.ChangeTaskCount(6);
                // The offline reward is tripled and is credited only when the confirm dialog's
                // callback runs.
                LayerHome.getInstance().openConfirm(0, UserDataMgr.getInstance().outLineReward * 3, () => {
                    UserDataMgr.getInstance().onCurlvCoinChange(UserDataMgr.getInstance().outLineReward * 3);
                });
                break;
            case "doubleLvup":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_24");
                // Grants five times the current player level-up reward through onPlayerLvup.
                UserDataMgr.getInstance().onPlayerLvup(LayerHome.getInstance().data_PlayerLvupCost.getReward() * 5, false);
                
                EventCenter.Broadcast(EventType.ad_state);//更新升级页面显示
                break;
            case "unlock":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_27");
                // The event id grows by 3 per factory index and is capped at 100: index 5 gives
                // 67, and index 20 gives 112, which becomes 100. A second event follows at id+2,
                // such as 69, or 102 at the cap.
                int eventId = 52 + UserDataMgr.getInstance().adUnlockIndex * 3;
                eventId = eventId > 100 ? 100 : eventId;
                UnityToIOS.UMEvent_GarbeNix("ads_RV_" + eventId);
                Debug.Log("鸡场"+ UserDataMgr.getInstance().adUnlockIndex+"解锁，代码ads_RV_"+ eventId);
                UnityToIOS.UMEvent_GarbeNix("ads_RV_"+(eventId+2));
                // Listeners receive the unlocked factory's index.
                EventCenter.Broadcast<int>(EventType.ad_unlock, UserDataMgr.getInstance().adUnlockIndex);
                break;
            case "starup":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_30");
                EventCenter.Broadcast(EventType.ad_starup);
                break;
            case "flyEgg":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_33");
                UserDataMgr.getInstance().refreshFlyCount();
                EventCenter.Broadcast(EventType.ad_flyEgg);
                break;
            case "getGem":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_36");
                EventCenter.Broadcast(EventType.ad_express);
                break;
            case "buff":
                EventCenter.Broadcast(EventType.ad_buff);
                break;
            case "signin":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_42");
                EventCenter.Broadcast(EventType.onSigninAdCB);
                break;
            case "turntable":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_45");
                EventCenter.Broadcast(EventType.ad_truntable);
                break;
            case "visitorGlory":
                EventCenter.Broadcast(EventType.ad_visitorGlory);
                break;
            case "signInWeekly":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_39");
                EventCenter.Broadcast(EventType.ad_signinWeekly);
                break;
            case "accident":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_48");
                EventCenter.Broadcast(EventType.ad_accident);
                break;
            case "fastBuild":
                EventCenter.Broadcast(EventType.ad_fastBuild);
                break;
            case "gift":
                EventCenter.Broadcast(EventType.ad_gift);
                break;
            case "bonus":
                EventCenter.Broadcast(EventType.ad_bonus);
                break;
            case "getBoard":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_51");
                EventCenter.Broadcast(EventType.ad_getBoard);
                break;
            case "addCoin":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_108");
                EventCenter.Broadcast(EventType.ad_addCoin);
                break;
            case "ad_order":
                UnityToIOS.UMEvent_GarbeNix("ads_RV_105");
                EventCenter.Broadcast(EventType.ad_order);
                break;
            default:
                break;
        }
        // Clearing the name stops a later callback from repeating this reward.
        UserDataMgr.getInstance().adName = "";
    }

    private static void SetAdCount() {
        // Reloads the count from PlayerPrefs before incrementing it, so the stored value wins; a
        // missing key reads as 0.
        UserDataMgr.getInstance().P_rewardAdCount = PlayerPrefs.GetInt("P_rewardAdCount");
        UserDataMgr.getInstance().P_rewardAdCount++;
        PlayerPrefs.SetInt("P_rewardAdCount", UserDataMgr.getInstance().P_rewardAdCount);
    }
}
