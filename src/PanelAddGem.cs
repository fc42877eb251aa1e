/*
 * Gem express panel. A remaining count and a next-available timestamp in DailyMgr gate the ad, and
 * Update redraws the button once a second: a grey mm:ss countdown, the claim label, or a grey
 * empty state when no count is left. The ad_express broadcast runs AdCallBack, which bumps the
 * saved SUM_EXPRESS_COUNT, rolls a gem amount with GetReward and opens the confirm dialog, with
 * DailyMgr.ChangeExpressCount in its callback. ExpressCountChange redraws the remaining-count tip
 * and puts the button back to a grey 00:00 until the next tick corrects it.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelAddGem : PanelBase
{
    /// <summary>
    /// Starts at 0, so the first Update refreshes at once and then every second.
    /// </summary>
    float timer;
    public Image btn_img;
    public Text text_time;
    public Text text_claim;
    public Text text_tip;
    private int restTime;
    private int hour;
    private int min;
    private int sec;
    private string strMin;
    private string strSec;

    private void Awake()
    {
        UnityToIOS.UMEvent_GarbeNix("ads_RV_34");
        Tracking.Instance.setEvent("event_2");//看视频观看率
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        ExpressCountChange();
        EventCenter.AddListener(EventType.ExpressCountChange, ExpressCountChange);
        EventCenter.AddListener(EventType.ad_express, AdCallBack);
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.ExpressCountChange, ExpressCountChange);
        EventCenter.RemoveListener(EventType.ad_express, AdCallBack);
    }
    public void onAdClick()
    {
        if (NormalSingleton<DailyMgr>.Instance.count_express > 0)
        {
            // Both gates must pass: a count above 0 and the current time at or past
            // timeStamp_nextExpress.
            if (NormalSingleton<DailyMgr>.Instance.timeStamp_nextExpress <= Tools.GetCurTime())
            {
                UnityToIOS.showAd("getGem");
            }
            else
            {
                UIMgr.getInstance().showTip("快递正在打包中...晚点再来吧~", fontsize: 40);
            }
        }
        else
        {
            UIMgr.getInstance().showTip("次数已耗尽", fontsize: 40);
        }
    }
    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = 1;
            // Seconds left until the next express, in the same units as Tools.GetCurTime.
            restTime = NormalSingleton<DailyMgr>.Instance.timeStamp_nextExpress - Tools.GetCurTime();
            if (NormalSingleton<DailyMgr>.Instance.count_express > 0)
            {
                if (restTime > 0)
                {
                    btn_img.material = LayerHome.getInstance().material_gray;


                    // Hours are computed but not shown, and minutes are taken within the hour, so
                    // 3725 seconds displays as "02:05".
                    hour = restTime / 3600;
                    min = restTime % 3600 / 60;
                    sec = restTime % 60;
                    // Zero-pads single digits, so 7 becomes "07".
                    strMin = min >= 10 ? min.ToString() : "0" + min;
                    strSec = sec >= 10 ? sec.ToString() : "0" + sec;
                    text_time.text = strMin + ":" + strSec;
                    text_claim.gameObject.SetActive(false);
                    text_time.gameObject.SetActive(true);


                }
                else
                {
                    btn_img.material = null;
                    text_claim.gameObject.SetActive(true);
                    text_time.gameObject.SetActive(false);
                }

            }
            else
            {
                text_time.text = "";
                btn_img.material = LayerHome.getInstance().material_gray;
                text_claim.gameObject.SetActive(false);
                text_time.gameObject.SetActive(true);
            }
        }

    }
    void ExpressCountChange()
    {
        text_tip.text = string.Format("今⽇剩余<color=#C92517>{0}</color>次", NormalSingleton<DailyMgr>.Instance.count_express);
        if (NormalSingleton<DailyMgr>.Instance.count_express > 0)
        {
            // A placeholder until the next Update tick, up to a second later, sets the real
            // countdown or claim label.
            text_time.text = "00:00";
            text_claim.gameObject.SetActive(false);
            text_time.gameObject.SetActive(true);
            btn_img.material = LayerHome.getInstance().material_gray;
        }
    }
    public void onCloseClick()
    {
        close();

    }

    void Test()
    {
        // Averages 100 GetReward draws and logs each one along with the mean.
        int total = 0;
        for (int i = 0; i < 100; i++)
        {
            int reward = GetReward();
            Debug.Log(reward);
            total += reward;
        }
        Debug.Log("预计收益" + total / 100f);
    }
    int GetReward()
    {
        // A draw of 0 to 99 walks addGems while summing rates, and the first entry whose running
        // total exceeds the draw wins: with rates 50, 30, 20 and a draw of 65, the totals are 50
        // then 80, so the second entry is chosen. If the rates sum to no more than the draw, the
        // reward stays 6.
        int reward = 6;
        int rand = UnityEngine.Random.Range(0, 100);
        int rateTotal = 0;
        for (int i = 0; i < ConfigDataMgr.getInstance().addGems.Count; i++)
        {
            rateTotal += ConfigDataMgr.getInstance().addGems[i].rate;
            if (rand < rateTotal)
            {
                reward = ConfigDataMgr.getInstance().addGems[i].count;
                break;
            }

        }
        return reward;
    }
    void AdCallBack()
    {
        // Reads, increments and writes back the stored total before the dialog opens.
        int expressCount= DataMgr.Get<int>(DataKey.SUM_EXPRESS_COUNT);
        int reward = GetReward();
        expressCount++;
        DataMgr.Set<int>(DataKey.SUM_EXPRESS_COUNT, expressCount);
        LayerHome.getInstance().openConfirm(1,reward, delegate { NormalSingleton<DailyMgr>.Instance.ChangeExpressCount(); });

    }
}
