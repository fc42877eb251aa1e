/*
 * The reward kind is fixed when Init runs and paid after a rewarded ad. The ad_gift event triggers
 * AdCallBack, which opens a confirm for that kind and closes this panel. The confirm's completion,
 * ClaimedEnd, marks the gift claimed and runs the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGiftConfirm : PanelBase
{
    int reward = 5;
    public Image img_icon;

    public Sprite[] array_sp_reward;
    int index;
    int type;

    CallBack callBack;
    void Awake()
    {
        EventCenter.AddListener(EventType.ad_gift, AdCallBack);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.ad_gift, AdCallBack);
    }

    public void Init(int index, CallBack action = null)
    {
        this.index = index;

        callBack = action;

        // Below level 20 the kinds alternate 0, 1; from level 20 they cycle 0, 1, 2. For example,
        // index_gift_reward 4 gives kind 0 below level 20 and kind 1 from 20 on. The counter is
        // then bumped so the next gift rotates.
        type = UserDataMgr.getInstance().lv_p < 20 ? UserDataMgr.getInstance().index_gift_reward % 2 : UserDataMgr.getInstance().index_gift_reward % 3;

        img_icon.overrideSprite = array_sp_reward[type];
        img_icon.SetNativeSize();

        UserDataMgr.getInstance().index_gift_reward++;
    }
    public void ClickAd()
    {
        UnityToIOS.showAd("gift");
    }
    public void AdCallBack()
    {
        BigInt baseCoinReward = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level - 1].getProfit(UserDataMgr.getInstance().playerData.storeroomData.level) * 24f;
        switch (type)
        {
            case 0: LayerHome.getInstance().openConfirm(1, new BigInt(5), () => ClaimedEnd()); break;
            // The coin kind pays 5 times 24 times the profit of the car entry at the storeroom's
            // level.
            case 1: LayerHome.getInstance().openConfirm(0, baseCoinReward * 5, () => ClaimedEnd()); break;
            case 2: LayerHome.getInstance().openConfirm(10, ()=>ClaimedEnd()); break;
            default:break;
        }

        close();
    }

    void ClaimedEnd()
    {
        UserDataMgr.getInstance().OnGiftClaimed(index);

        if (callBack != null)
        {
            callBack();
        }
    }


    public void ClickClose()
    {
        close();
    }

}
