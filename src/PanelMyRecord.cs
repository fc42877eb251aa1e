/*
 * Builds a read-only progress summary when the panel starts. It works out how many days have
 * passed since the first recorded login day, then fills each Text field with a count or ratio read
 * from UserDataMgr, RankMgr, ConfigDataMgr, DataMgr or PlayerPrefs. Every value is read once in
 * Start, so the panel shows a snapshot and does not update while open. The three click handlers
 * close the panel or open the settings and title list panels on top of it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelMyRecord : PanelBase
{
    public Text text_dayCount;
    public Text text_title;
    public Text text_coinCount;
    public Text text_rankCount;
    public Text text_holdsharesCount;
    public Text text_unlockCount;
    public Text text_starCount;
    public Text text_propCount;
    public Text text_orderCount;
    public Text text_buildCount;
    public Text text_kuaidiCount;
    public Text text_signinWeeklyCount;
    public Text text_adCount;
    private int time_firstLogin;
    private int day;
    void Start()
    {
        // A stored value of 0 means no first login day has been saved yet, so today's value is
        // written and the count starts at day 1.
        if (PlayerPrefs.GetInt("firstLoginTime") == 0)
        {
            time_firstLogin = Tools.GetCurDayTime();
            PlayerPrefs.SetInt("firstLoginTime", time_firstLogin);
            day = 1;
        }
        else
        {
            time_firstLogin = PlayerPrefs.GetInt("firstLoginTime");
            // The difference is treated as seconds and divided into whole days, plus one so the
            // first day counts as day 1; a stored value exactly two days earlier gives 172800 /
            // 86400 + 1 = 3.
            day = (Tools.GetCurDayTime() - time_firstLogin) / 86400 + 1;
        }
        text_dayCount.text = string.Format("经营农场的第{0}天",day);
        // The coin amount is followed by a percentage in parentheses, which is the product of the
        // star-up ratio and the current build value.
        text_coinCount.text = BigIntExpand.getStr2(UserDataMgr.getInstance().coin)+"(x"+(UserDataMgr.getInstance().getStarupRatio() * 
            UserDataMgr.getInstance().GetCurBuildUpMyRecord())+"%)";
        text_title.text = NormalSingleton<RankMgr>.Instance.GetRankTitle();
        // rank is stored zero-based, so a stored 0 displays as 1.
        text_rankCount.text = (NormalSingleton<RankMgr>.Instance.rank + 1).ToString();
        // The total is one less than the number of configured ranks.
        text_holdsharesCount.text = NormalSingleton<RankMgr>.Instance.list_holdShares_index.Count+"/"+(ConfigDataMgr.getInstance().list_ranks.Count-1);
        text_unlockCount.text = UserDataMgr.getInstance().getFactoryCount()+"/"+ GlobalConst.maxFactoryCount;
        text_starCount.text = UserDataMgr.getInstance().getStarupCount().ToString();
        text_propCount.text = UserDataMgr.getInstance().list_bookData_unlock.Count + "/" + ConfigDataMgr.getInstance().bookDatas.Length;
        text_orderCount.text = PlayerPrefs.GetInt("P_orderEndCount") + "/" + ConfigDataMgr.getInstance().orderDatas.Length;
        // The build total is the number of build entries minus two.
        text_buildCount.text = PlayerPrefs.GetInt("curBuildIndex")+"/"+(ConfigDataMgr.getInstance().buildDatas.Length-2);
        text_kuaidiCount.text = DataMgr.Get<int>(DataKey.SUM_EXPRESS_COUNT).ToString();
        text_signinWeeklyCount.text = UserDataMgr.getInstance().sum_signinWeeklyCount.ToString();
        text_adCount.text = PlayerPrefs.GetInt("P_rewardAdCount").ToString();
    }

    public void OnCloseClick()
    {
        close();
    }

    public void OnSettingClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelSetting");
    }
    public void OnTitleListClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelTitleList");
    }
}
