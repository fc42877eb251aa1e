/*
 * Shows the offline reward at one and three times. Claiming closes the panel and opens a confirm
 * whose callback adds the reward to current-level coins. The ad button closes the panel and
 * requests the "outline" ad.
 */
using UnityEngine.UI;

/// <summary>
/// 离线收益：直接领取一倍；看广告领取三倍，由 IOSToUnity.rewardAdCB 的 "outline" 发放
/// </summary>
public class Paneloutline : PanelBase
{
    public Text text_reward;
    public Text text_reward3;

    private void Start()
    {
        text_reward.text = UserDataMgr.getInstance().outLineReward.getStr2();
        text_reward3.text = (UserDataMgr.getInstance().outLineReward * 3).getStr2();
    }

    public void onClaimClick()
    {
        close();
        // 与广告领取相同，确认后计入本级金币
        LayerHome.getInstance().openConfirm(0, UserDataMgr.getInstance().outLineReward, delegate
        {
            UserDataMgr.getInstance().onCurlvCoinChange(UserDataMgr.getInstance().outLineReward);
        });
    }

    public void onAdClick()
    {
        close();
        UnityToIOS.showAd("outline");
    }
}
