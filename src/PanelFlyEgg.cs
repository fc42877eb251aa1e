/*
 * Shows the flying-egg coin reward and pays it through a rewarded ad. onDoubleClick requests the
 * ad, and the ad_flyEgg event opens a confirm for reward2, counts a daily task and clears the
 * flying state. Closing without the ad also refreshes the fly count and clears isFlying. Because
 * type is set to 0 after the index-based value, the coin branch runs, with reward taken from
 * GetRewardForAddCoin.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFlyEgg : PanelBase
{

    Text text_rewardTip;
    Text text_reward;
    Text text_tip1;
    Text text_tip2;
    Text text_close;
    Text text_claim;

    Button btn_double;

    Button btn_close;

    BigInt reward;
    BigInt reward2;
    BigInt reward3;

    int timer;

    /// <summary>
    /// Weights for getRandomTime; entry i yields (i + 1) × 10.
    /// </summary>
    int[] randomList = new int[] { 30, 20, 10 };
    int gemReward = 10;
    public Image adImage;
    public Text text_free;
    public GameObject tip2;

    public Image img_coin, img_gem;
    public Text text_reward1, text_reward2;
    private int type;
    void Awake()
    {
        UnityToIOS.UMEvent_GarbeNix("ads_RV_31");
        Tracking.Instance.setEvent("event_2");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        text_rewardTip = transform.Find("panel/text_tip2").GetComponent<Text>();
        text_reward = transform.Find("panel/text_reward").GetComponent<Text>();

    

        btn_double = transform.Find("panel/btn_double").GetComponent<Button>();
        btn_close = transform.Find("panel/btn_close").GetComponent<Button>();
        tip2 = transform.Find("panel/tip2").gameObject;



        timer = getRandomTime();

        type = UserDataMgr.getInstance().flyEggIndex % 2;
        type =0;
        if (type ==0)
        {
            img_coin.gameObject.SetActive(true);
            img_gem.gameObject.SetActive(false);
            reward = UserDataMgr.getInstance().GetRewardForAddCoin();
            reward2 = reward;
            reward3 = reward;
            text_reward.text = BigIntExpand.getStr2(reward);
        }
        else
        {
            img_coin.gameObject.SetActive(false);
            img_gem.gameObject.SetActive(true);
            text_reward.text = gemReward.ToString();
        }
        registerEvent();

        // The ad icon shows only while the user is online.
        adImage.gameObject.SetActive(UserDataMgr.getInstance().isOnLine);
    }

    private void registerEvent()
    {
        EventCenter.AddListener(EventType.ad_flyEgg, ad_flyEgg);
    }
    private void removeEvent()
    {
        EventCenter.RemoveListener(EventType.ad_flyEgg, ad_flyEgg);
    }

    void Start()
    {
        btn_double.GetComponent<Image>().material = null;
        btn_double.GetComponent<btnEffectCtrl>().showLight(true);
    }

    /// <summary>
    /// Both this and ad_flyEgg refresh the fly count and clear isFlying, so either exit lets a new
    /// egg fly.
    /// </summary>
    public void onCloseClick()
    {
        UserDataMgr.getInstance().refreshFlyCount();

        LayerHome.getInstance().isFlying = false;

        close();
    }

    public void onDoubleClick()
    {
        UnityToIOS.Shock2();
        UnityToIOS.showAd("flyEgg",0);
    }

    public void onGemClick()
    {


    }

    #region 广告监听方法
    // 广告显示奖励
    void ad_flyEgg()
    {
        NormalSingleton<DailyMgr>.Instance.ChangeTaskCount(5);
        LayerHome.getInstance().openConfirm(0, reward2, () => { });

        UserDataMgr.getInstance().refreshFlyCount();

        LayerHome.getInstance().isFlying = false;
        close();
    }
    #endregion
    #region 偷蛋时间计算
    /// <summary>
    /// Weighted pick: the weights sum to 60, and rand in 0–59 is walked against running bounds 30,
    /// 50 and 60. 0–29 gives index 0, 30–49 index 1 and 50–59 index 2, returned as 10, 20 or 30, so
    /// 10 is the most likely.
    /// </summary>
    public int getRandomTime()
    {
        int totalWeight = 0;
        for (int i = 0; i < randomList.Length; i++)
        {
            totalWeight += randomList[i];
        }

        int rand = Random.Range(0, totalWeight);
        int index = 0;
        int upperBound = randomList[0];
        while (rand >= upperBound)
        {
            index++;
            upperBound += randomList[index];
        }

        return ((index + 1) * 10);
    }
    #endregion

    private void OnDestroy()
    {
        removeEvent();
    }
}
