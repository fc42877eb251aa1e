/*
 * Static entry points for interstitial, rewarded video and native ads, plus analytics events sent
 * to the Android activity. ShowInter, showAd and ShowNative show an ad when it reports ready;
 * otherwise they only start a load, so a later call is needed to show it. showInter picks a rule
 * by type and uses counters stored through DataMgr, together with the player level from
 * UserDataMgr, to decide whether an interstitial appears. showAd records the ad name in
 * UserDataMgr before sending start events, because ADStartEvent reads the name from there.
 */
using System;

public class UnityToIOS
{
    #region 插屏
    /// <summary>
    /// While this is true, loadInter, ShowInter and showAd return without doing anything.
    /// </summary>
    public static bool isPlayingAd = false;

    public static void Shock1()
    {
        
    }

    public static void Shock2()
    {
        
    }

    public static void showAppStoreScorePanel()
    {
    }

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public static void loadInter()
    {
        if (isPlayingAd) return;
        // A load starts only when no interstitial is ready yet.
        if (!isReadyInter())
        {
            interstitialScenes.loadInterstitialAd();
        }
    }
    /// <summary>
    /// 插屏广告是否准备
    /// </summary>
    public static bool isReadyInter()
    {
        return interstitialScenes.isReady();
    }
    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public static void showInter(int type, BigInt reward = null)
    {
        // type selects the rule; other values do nothing, and reward is not read in this method.
        switch (type)
        {
            /// 无广告
            case 0:
                ///有意义埋点
                UMEvent_GarbeNix("ads_RV_109");
                ShowInter();
                break;
            ////离线收益双倍
            case 2:
                // Players at level 2 or below never get this interstitial, and the counter is left
                // unchanged.
                if (UserDataMgr.getInstance().lv_p <= 2) return;
                int count = DataMgr.Get<int>("inter_closePanelCount");
                // inter_closePanelCount counts the calls since the last shown ad. Below DailyMgr's
                // interCloseCount, the ad is preloaded and the count rises by one; at or above it,
                // the ad is shown and the count resets to 0. e.g. with a threshold of 2, the third
                // call shows the ad.
                if (count < NormalSingleton<DailyMgr>.Instance.interCloseCount) loadInter();
                if (count >= NormalSingleton<DailyMgr>.Instance.interCloseCount)
                {
                    ShowInter();
					UnityEngine.Debug.Log("策略3重置：达成条件播放插屏");
                    SetClosePanelCount_Inter(true);
                    UMEvent_GarbeNix("ads_RV_124");
                    // The follow-up event depends on total login days: 2 or 3 days send
                    // ads_RV_125, more than 3 send ads_RV_126, and a single day sends neither.
                    if (NormalSingleton<DailyMgr>.Instance.sumLoginDayCount == 2 ||
                        NormalSingleton<DailyMgr>.Instance.sumLoginDayCount == 3)
                    {
                        UMEvent_GarbeNix("ads_RV_125");
                    }
                    else if (NormalSingleton<DailyMgr>.Instance.sumLoginDayCount > 3)
                    {
                        UMEvent_GarbeNix("ads_RV_126");
                    }
                }
                else
                {
                    SetClosePanelCount_Inter(false);
                }
                break;
            //////双倍奖励插屏
            case 1:
                loadInter();
                // The qualifying levels are 3, 6 and 9 up to level 9, then every odd level above
                // 9.
                if ((UserDataMgr.getInstance().lv_p <= 9 && UserDataMgr.getInstance().lv_p % 3 == 0) ||
                    (UserDataMgr.getInstance().lv_p > 9 && UserDataMgr.getInstance().lv_p % 2 == 1))
                {
                    var rewardAdCount = DataMgr.Get<int>("inter_rewardAdCount");
                    // The ad is shown only while inter_rewardAdCount is below 2; the counter is
                    // then reset to 0 on every qualifying level, whether an ad was shown or not.
                    if (rewardAdCount < 2)
                    {
                        ShowInter();

                        // Uses integer division, e.g. level 15 gives 15 / 5 - 2 + 110 = 111. Only
                        // ids up to 122 are sent, which is reached at level 74.
                        int eventId = UserDataMgr.getInstance().lv_p / 5 - 2 + 110;
                        if (eventId <= 122)
                        {
                            UMEvent_GarbeNix("ads_RV_" + eventId);
                        }

                        UMEvent_GarbeNix("ads_RV_123");
                    }

                    SetRewardAdCount_Inter(true);
                }
                break;
        }
    }

    /// <summary>
    /// 显示插屏
    /// </summary>
    public static void ShowInter()
    {
        if (isPlayingAd) return;
        // When the ad is not ready, a load starts and nothing is shown on this call.
        if (isReadyInter())
        {
            interstitialScenes.showInterstitialAd();
        }
        else
        {
            loadInter();
        }
    }

    /// <summary>
    /// 双倍奖励插屏策略
    /// </summary>
    /// <param name="reset"></param>
    public static void SetRewardAdCount_Inter(bool reset = false)
    {

        //主界面点击双倍，每2次概率插屏广告概率，此概率随当日解锁界面数增加。

        int rewardAdCount = DataMgr.Get<int>("inter_rewardAdCount");

        // reset stores 0; otherwise the stored count is read, raised by one and written back under
        // the same key.
        if (reset)
        {
            rewardAdCount = 0;
        }
        else
        {
            rewardAdCount = rewardAdCount + 1;
        }

        DataMgr.Set<int>("inter_rewardAdCount", rewardAdCount);
    }

    /// <summary>
    /// 离线收益插屏策略
    /// </summary>
    /// <param name="reset"></param>
    public static void SetClosePanelCount_Inter(bool reset = false)
    {

        //每日第2次点开巨人离线收益界面，收到1个随机的插屏广告+播放广告随机的半屏横幅。

        int closePanelCount = DataMgr.Get<int>("inter_closePanelCount");

        // Works like SetRewardAdCount_Inter, but on the inter_closePanelCount key that showInter's
        // type 2 rule reads.
        if (reset)
        {
            closePanelCount = 0;
        }
        else
        {
            closePanelCount = closePanelCount + 1;
        }
        UnityEngine.Debug.Log("策略3统计次数：" + closePanelCount);
        DataMgr.Set<int>("inter_closePanelCount", closePanelCount);
    }
    #endregion

    #region 视频
    public static void initAd()
    {

    }

    public static void loadAd()
    {
        // A video load starts only when none is ready.
        if (!vidoeScenes.isReady()) vidoeScenes.loadVideo();
    }

    public static bool adState()
    {
        return vidoeScenes.isReady();
    }

    public static void showAd(string name, int index = 0)
    {
        if (isPlayingAd) return;
        // adName has to be set before ADStartEvent, which reads it back from UserDataMgr. For
        // "unlock" the index is stored as well.
        UserDataMgr.getInstance().adName = name;
        if (name == "unlock") UserDataMgr.getInstance().adUnlockIndex = index;
        ///打点，视频广告请求
        Tracking.Instance.setEvent("event_3");
        ///无意义埋点
		UMEvent_GarbeNix("ads_RV_5");
		ADStartEvent(name);
        // A video that is not ready only triggers a load, so showAd has to be called again later
        // to show it.
        if (adState())
        {
            vidoeScenes.showVideo();
        }
        else
        {
            loadAd();
        }
    }
    #endregion

    #region Native

    /// <summary>
    /// 判断原生广告是否准备好了
    /// </summary>
    /// <returns></returns>
    public static bool IsNativeReady()
    {
        return nativeScenes.isAdReady();
    }
    /// <summary>
    /// 加载原生广告
    /// </summary>
    public static void LoadNativeAd()
    {
        // Returns early when an ad is already loaded, so repeated calls do not reload it.
        if (IsNativeReady()) return;
        nativeScenes.loadNative();
    }

    /// <summary>
    /// 显示原生广告
    /// </summary>
    public static void ShowNative()
    {
        // Unlike ShowInter and showAd, this does not check isPlayingAd.
        if (IsNativeReady())
        {
            nativeScenes.showNative();
        }
        else
        {
            nativeScenes.loadNative();
        }
    }

    /// <summary>
    /// 清除原生广告
    /// </summary>
    public static void CleanNative()
    {
        nativeScenes.cleanView();
    }
    #endregion
    #region 通知安卓端调用友盟统计
    public static void UMEvent_GarbeNix(String name)
    {
		// Uses Unity's AndroidJavaClass to get the current activity from UnityPlayer, then calls
		// that activity's UMEvent method with name, so the event is handled on the Java side of
		// the Android player.
		UnityEngine.AndroidJavaObject jo = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
		UnityEngine.Debug.Log("Unity_2_Android_UMEvent");
		jo.Call("UMEvent", name);
    }

    static void ADStartEvent(string name)
    {
        string adName = UserDataMgr.getInstance().adName;
        // The switch runs on the adName that showAd stored in UserDataMgr. Names without a case,
        // and the buff, visitorGlory, fastBuild, gift and bonus cases, send no event.
        switch (adName) {////一级入口
			case "outline":
				UMEvent_GarbeNix("ads_RV_8");
				break;
			case "doubleLvup":
				UMEvent_GarbeNix("ads_RV_23");
				break;
			case "unlock":
				UMEvent_GarbeNix("ads_RV_26");
				break;
			case "starup":
				UMEvent_GarbeNix("ads_RV_29");
				break;
			case "flyEgg":
				UMEvent_GarbeNix("ads_RV_32");
				break;
			case "getGem":
				UMEvent_GarbeNix("ads_RV_35");
				break;
			case "buff":
				break;
			case "signin":
				UMEvent_GarbeNix("ads_RV_41");
				break;
			case "turntable":
				UMEvent_GarbeNix("ads_RV_44");
				break;
			case "visitorGlory":
				break;
			case "signInWeekly":
				UMEvent_GarbeNix("ads_RV_38");
				break;
			case "accident":
				UMEvent_GarbeNix("ads_RV_47");
				break;
			case "fastBuild":
                break;
			case "gift":
				break;
			case "bonus":
				break;
			case "getBoard":
				UMEvent_GarbeNix("ads_RV_50");
				break;
			case "addCoin":
				UMEvent_GarbeNix("ads_RV_107"); 
				break;
			case "ad_order":
				UMEvent_GarbeNix("ads_RV_104");
				break;
		}

	}
	#endregion
}
