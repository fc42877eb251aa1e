/*
 * Tracks the player's wealth rank among config companies. The player's own entry is marked by
 * index 24. rank is a sorted position where 0 is the top, and it is saved under RANK. InitRankList
 * must run first: it copies the config entries, writes the player's coin total into the last one,
 * sorts, and loads the held-shares list. CheckRankChange moves the player up at most one place per
 * call. The held-shares list drives the bonus ratio, the prop unlocks and daily task 12.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class RankMgr : NormalSingleton<RankMgr>
{
    /// <summary>
    /// 玩家当前排名
    /// 暂定为字典序号 第一名为0；
    /// 上市公司榜 从0开始；
    /// 排名榜从公司3开始
    /// </summary>
    public int rank = 24;
    /// <summary>
    /// 排名列表
    /// </summary>
    public List<RankData> list_rankdata = new List<RankData>();
    /// <summary>
    /// 已持有股票的公司
    /// </summary>
    public List<int> list_holdShares_index = new List<int>();
    /// <summary>
    /// 分红cd列表，对应1-5级
    /// </summary>
    int[] array_bonus_cd = new int[] { 5, 10, 20, 30, 60 };
    /// <summary>
    /// 下次分红可用时间戳
    /// </summary>
    public int timeStamp_nextBonus;
    /// <summary>
    /// 分红次数
    /// </summary>
    public int today_bonusCount;
    public int sum_bonusCount;

    /// <summary>
    /// 初始化公司排名列表
    /// </summary>
    public void InitRankList()
    {
        list_rankdata = new List<RankData>();
        // The last config entry gets the player's coin total as a string, so it sorts by the
        // player's current wealth.
        ConfigDataMgr.getInstance().list_ranks[ConfigDataMgr.getInstance().list_ranks.Count - 1].value = BigIntExpand.getStr(UserDataMgr.getInstance().sumCoin);
        list_rankdata.AddRange(ConfigDataMgr.getInstance().list_ranks);
        rank = DataMgr.Get<int>(DataKey.RANK);
        // A stored 0 is also what GetInt returns for a missing key. For players with lv_p of 1 or
        // less it is treated as the starting rank 24.
        if (rank == 0 && UserDataMgr.getInstance().lv_p <= 1)
        {
            rank = 24;
        }
        ChangeRankList();
        GetHoldSharesList();
        Debug.Log(JsonConvert.SerializeObject(ConfigDataMgr.getInstance().list_ranks));
    }
    /// <summary>
    /// 重新排序
    /// </summary>
    private void ChangeRankList()
    {
        list_rankdata.Sort((l, r) =>
        {
            // Sorts by value, highest first; on a tie the player sorts above the company.
            return l.GetValue() == r.GetValue() ? (l.index == r.index ? 0 : l.index == 24 ? -1 : r.index == 24 ? 1 : 0) :
            (l.GetValue() < r.GetValue() ? 1 : -1);
        });
    }
    /// <summary>
    /// 检查是否超越了其他公司
    /// </summary>
    public void CheckRankChange()
    {
        // At rank 0 there is nobody above to pass.
        if(rank == 0 )
        {
            return;
        }
        ChangeSelfValueInRankList();
        // Compares against the entry one place above in ConfigDataMgr's list. For example, at rank
        // 5 with sumCoin at least list_ranks[4]'s value, rank becomes 4 and the tip shows place 5,
        // as rank+1.
        if (UserDataMgr.getInstance().sumCoin >= ConfigDataMgr.getInstance().list_ranks[rank - 1].GetValue())
        {
            RankData rankdata = ConfigDataMgr.getInstance().list_ranks[rank - 1];
            rank --;
            DataMgr.Set<int>(DataKey.RANK, rank);

            ChangeRankList();
            EventCenter.Broadcast(EventType.RefreshRank);
            UIMgr.getInstance().ShowSuccessTip(2, rank+1, string.Format("净资产超越<color=#C92517>{0}</color>，\n财富提升至第<color=#C92517>{1}</color>名", rankdata.company, rank + 1));
        }
    }
    /// <summary>
    /// 改变排名列表中自身信息
    /// </summary>
    private void ChangeSelfValueInRankList()
    {
        for (int i = 0; i < list_rankdata.Count; i++)
        {
            // The player's entry is found by index 24 rather than by position, because sorting
            // moves it.
            if (list_rankdata[i].index == 24)
            {
                list_rankdata[i].value = BigIntExpand.getStr(UserDataMgr.getInstance().sumCoin);
            }
        }

    }

    /// <summary>
    /// 改变已持有分红的股票
    /// </summary>
    /// <param name="index"></param>
    public void ChangeHoldSharesList(int index)
    {
        // Duplicates are ignored, so task 12 and the unlock check run only when a new company is
        // added.
        if (!list_holdShares_index.Contains(index))
        {
            list_holdShares_index.Add(index);
            DailyMgr.Instance.ChangeTaskCount(12);
            DataMgr.Set<string>(DataKey.RANK_HOLDSHARES_LIST, JsonConvert.SerializeObject(list_holdShares_index));
            CheckUnlockProp();
        }
    }
    /// <summary>
    /// 获取所有分红公司的每秒分红量（不包含折现）
    /// </summary>
    /// <returns></returns>
    public BigInt GetAllCompanyRewardBySecond()
    {

        BigInt allCompanyCoin = new BigInt();
        for (int i = 0; i < list_holdShares_index.Count; i++)
        {
            allCompanyCoin += ConfigDataMgr.getInstance().list_ranks[list_holdShares_index[i]].GetRewardBySecond();
        }
        return allCompanyCoin;
    }
    /// <summary>
    /// 获取分红折现倍率
    /// </summary>
    /// <returns></returns>
    public int GetBonusRatio()
    {
        // Returns 3 when the list contains a value equal to rank, 6 when it contains rank+1, and
        // 10 otherwise. The first match wins.
        if (list_holdShares_index.Contains(rank))
        {
            return 3;
        }
        if (list_holdShares_index.Contains(rank + 1))
        {
            return 6;
        }
        return 10;
    }

    /// <summary>
    /// 获取当前排名
    /// </summary>
    /// <returns></returns>
    public string GetRankTitle()
    {
        // Clamps to the last element. For example, with 25 entries, rank 23 gives 24 >= 24 and so
        // index 24, while rank 10 gives index 11.
        return list_rankdata[rank + 1 >= list_rankdata.Count - 1 ? list_rankdata.Count - 1 : rank + 1].title;
    }
    /// <summary>
    /// 获取下一个可超越公司数据
    /// </summary>
    /// <returns></returns>
    public RankData GetNextRankData()
    {
        return list_rankdata[rank + 1 >= list_rankdata.Count - 1 ? list_rankdata.Count - 1 : rank + 1];
    }

    /// <summary>
    /// 上市公司榜是否有可分红
    /// </summary>
    /// <returns></returns>
    public bool GetCompanyListCanHoldSharesState()
    {
        bool state = false;
        // Scans only entries after the player's position. The result is true at the first company
        // not yet held whose diamond cost is within gem.
        for (int i = rank + 1; i < list_rankdata.Count; i++)
        {
            if (!list_holdShares_index.Contains(list_rankdata[i].index) && UserDataMgr.getInstance().gem >= list_rankdata[i].diamond)
            {
                state = true;
                break;
            }
        }
        return state;
    }

    private void CheckUnlockProp()
    {
        BookData curBookData = null;
        // Only the exact counts 3, 10 and 24 unlock props 2, 6 and 9. Since entries are added one
        // at a time and duplicates are rejected, each count is reached once.
        if (list_holdShares_index.Count == 3)
        {
            curBookData = ConfigDataMgr.getInstance().dic_prop[2];
        }
        else if (list_holdShares_index.Count == 10)
        {
            curBookData = ConfigDataMgr.getInstance().dic_prop[6];
        }
        else if (list_holdShares_index.Count == 24)
        {
            curBookData = ConfigDataMgr.getInstance().dic_prop[9];
        }

        if (curBookData != null)
        {
            UserDataMgr.getInstance().onUnlockBookData(curBookData.index);
            // The panel is initialised in the callback, after AddPanelByName has put it under
            // panelParent where Find can locate it.
            UIMgr.getInstance().AddPanelByName("PanelSigninConfirm", 0, () =>
            {
                UIMgr.getInstance().panelParent.Find("PanelSigninConfirm").GetComponent<PanelSigninConfirm>().init(curBookData);
            });
        }
    }
    private void GetHoldSharesList()
    {
        // An empty stored string gives an empty list, so later Contains and Count calls never see
        // null.
        if (string.IsNullOrEmpty(DataMgr.Get<string>(DataKey.RANK_HOLDSHARES_LIST)))
        {
            list_holdShares_index = new List<int>();
        }
        else
        {
            list_holdShares_index = JsonConvert.DeserializeObject<List<int>>(DataMgr.Get<string>(DataKey.RANK_HOLDSHARES_LIST));
        }
    }
}
