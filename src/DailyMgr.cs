/*
 * Keeps the per-day counters and the daily task table, and writes every change through DataMgr to
 * PlayerPrefs at once. RefreshDaily rebuilds the task table from config and resets the counters to
 * fixed allowances. GetDaily only reloads what was stored. One of the two must run before any
 * other member, because dic_daily and array_luckyBoxState stay null until then. Other managers
 * report progress through ChangeTaskCount with fixed task numbers: 2 for factory level-ups, 11 for
 * star-ups, 12 for holdings and 13 for express. Each task entry is an int[3] holding done count,
 * needed count and claimed flag.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class DailyMgr : NormalSingleton<DailyMgr>
{
    /// <summary>
    /// 抽奖广告次数
    /// </summary>
    public int count_lucky;
    /// <summary>
    /// 特快专递可用时间戳
    /// </summary>
    public int timeStamp_nextExpress;
    /// <summary>
    /// 每日任务字典
    /// int:  任务序号  
    /// int[]{
    /// 0：已完成次数
    /// 1：需完成总次数         
    /// 2：是否已领取 }
    /// </summary>
    public Dictionary<int, int[]> dic_daily;
    /// <summary>
    /// 福袋广告领取状态
    /// </summary>
    public int[] array_luckyBoxState;

    /// <summary>
    /// 累计登入次数
    /// </summary>
    public int sumLoginDayCount;

    /// <summary>
    /// 公告栏广告次数
    /// </summary>
    public int count_getBoard = 10;
    /// <summary>
    /// 特快专递可用次数
    /// </summary>
    public int count_express = 6;
    /// <summary>
    /// 内购显示获取免费金币按钮次数
    /// </summary>
    public int count_addCoin = 5;
    /// <summary>
    /// 窗口关闭
    /// </summary>
    public int interCloseCount = 15;

    /// <summary>
    /// 每日登录统计
    /// </summary>
    private void SetSumLoginDay()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first call on a fresh install
        // stores a login count of 1.
        sumLoginDayCount = DataMgr.Get<int>("sumLoginDayCount");
        sumLoginDayCount++;
        DataMgr.Set<int>("sumLoginDayCount", sumLoginDayCount);
        // Both RefreshDaily and GetDaily set this back to 15, so the value never carries over from
        // a previous session.
        interCloseCount = 15;
    }
    /// <summary>
    /// Increments the login count, rebuilds the task table, then overwrites each stored counter.
    /// Every reset value is saved straight away so that a later GetDaily on the same day reads back
    /// the same allowances.
    /// </summary>
    public void RefreshDaily()
    {
        SetSumLoginDay();
        Debug.Log(string.Format("第{0}次登录", sumLoginDayCount));
        Debug.Log("策略3重置：每日刷新次数");
        UnityToIOS.SetClosePanelCount_Inter(true);
        InitDailyTaskDic();
        UserDataMgr.getInstance().GetBuffLv(true);
        count_lucky = 0;
        DataMgr.Set<int>(DataKey.DAILY_COUNT_LUCKY, count_lucky);

        count_getBoard = 10;
        DataMgr.Set<int>(DataKey.DAILY_COUNT_BOARD, count_getBoard);
        count_express = 6;
        DataMgr.Set<int>(DataKey.DAILY_COUNT_EXPRESS, count_express);
        count_addCoin = 5;
        DataMgr.Set<int>(DataKey.DAILY_COUNT_ADD_COIN, count_addCoin);
        timeStamp_nextExpress = 0;
        DataMgr.Set<int>(DataKey.TS_NEXT_EXPRESS, timeStamp_nextExpress);
        // A fresh zero array marks all three lucky boxes as unclaimed. CheckLuckyRed and
        // ChangeBoxState rely on it having exactly three slots.
        array_luckyBoxState = new int[3];
        DataMgr.Set<string>(DataKey.LUCKY_BOX_STATE, JsonConvert.SerializeObject(array_luckyBoxState));
    }

    /// <summary>
    /// 获取当天数据
    /// </summary>
    public void GetDaily()
    {
        // Unlike SetSumLoginDay, this only reads the login count and does not increment it.
        sumLoginDayCount = DataMgr.Get<int>("sumLoginDayCount");
        Debug.Log(string.Format("第{0}次登录", sumLoginDayCount));
        interCloseCount = 15;
        // GetDailyTaskDic falls back to InitDailyTaskDic when nothing is stored, so dic_daily is
        // non-null after this call.
        GetDailyTaskDic();
        UserDataMgr.getInstance().GetBuffLv(false);
        count_lucky = DataMgr.Get<int>(DataKey.DAILY_COUNT_LUCKY);

        count_getBoard = DataMgr.Get<int>(DataKey.DAILY_COUNT_BOARD);
        count_express = DataMgr.Get<int>(DataKey.DAILY_COUNT_EXPRESS);
        count_addCoin = DataMgr.Get<int>(DataKey.DAILY_COUNT_ADD_COIN);
        timeStamp_nextExpress = DataMgr.Get<int>(DataKey.TS_NEXT_EXPRESS);
        array_luckyBoxState = JsonConvert.DeserializeObject<int[]>(DataMgr.Get<string>(DataKey.LUCKY_BOX_STATE));
    }

    /// <summary>
    /// 转盘广告次数记录加1
    /// </summary>
    public void ChangeLuckyCount()
    {
        // The count has no upper bound. The box thresholds in CheckLuckyRed only compare against
        // it.
        count_lucky++;
        DataMgr.Set<int>(DataKey.DAILY_COUNT_LUCKY, count_lucky);
    }
    public void ChangeBoxState(int index)
    {
        // index must be 0, 1 or 2. Any other value throws IndexOutOfRangeException before anything
        // is saved.
        array_luckyBoxState[index] = 1;
        DataMgr.Set<string>(DataKey.LUCKY_BOX_STATE, JsonConvert.SerializeObject(array_luckyBoxState));
    }
    public bool CheckLuckyRed()
    {
        bool done = false;
        // Boxes 0, 1 and 2 unlock at 3, 6 and 10 lucky-wheel views. For example, with count_lucky
        // 7 and states [1,0,0], box 1 is unclaimed and 7 >= 6, so the result is true.
        if((array_luckyBoxState[0]==0&& count_lucky>=3) || (array_luckyBoxState[1] == 0 && count_lucky >= 6)
            || (array_luckyBoxState[2] == 0 && count_lucky >= 10))
        {
            done = true;
        }
        return done;
    }

    /// <summary>
    /// 特快专递广告次数记录加1
    /// </summary>
    public void ChangeExpressCount()
    {
        // Does nothing once the allowance is used up. Task 13 is credited before the decrement, so
        // one credit is given per use.
        if(count_express > 0)
        {
            ChangeTaskCount(13);
            count_express--;
            // While uses remain, the next use opens 120 after the current time value. After the
            // last use it opens at Tools.GetNextDayTime(). For example, 6 becomes 5 with a short
            // wait, and 1 becomes 0 with a wait until the next day.
            if (count_express > 0)
            {
                timeStamp_nextExpress = Tools.GetCurTime() + 120;
            }
            else
            {
                timeStamp_nextExpress = Tools.GetNextDayTime();
            }

            DataMgr.Set<int>(DataKey.DAILY_COUNT_EXPRESS, count_express);
            DataMgr.Set<int>(DataKey.TS_NEXT_EXPRESS, timeStamp_nextExpress);
            // Broadcast runs after both values are saved, so listeners that read DailyMgr see the
            // new count and timestamp.
            EventCenter.Broadcast(EventType.ExpressCountChange);
        }
    }
    public bool IsCanGetExpress()
    {
        // Both conditions are needed. A remaining count alone is not enough while the cooldown
        // timestamp is still in the future.
        return count_express > 0 && Tools.GetCurTime() >= timeStamp_nextExpress;
    }
    /// <summary>
    /// 公告栏广告次数记录加1
    /// </summary>
    public void ChangeGetBoardCount()
    {
        // The count stops at zero and is not saved again once it reaches zero.
        if(count_getBoard > 0)
        {
            count_getBoard--;
            DataMgr.Set<int>(DataKey.DAILY_COUNT_BOARD, count_getBoard);
        }
    }

    /// <summary>
    /// 完成任务减1
    /// </summary>
    /// <param name="index"></param>
    public void ChangeTaskCount(int index)
    {
        // While lv_p is below 2, progress is dropped entirely rather than kept for later.
        if (UserDataMgr.getInstance().lv_p < 2)
        {
            return;
        }
        if (dic_daily.ContainsKey(index))
        {
            // The done count can go past the needed count. The tip fires only on exact equality,
            // so it shows once. For example, with need 3, the third call shows it and the fourth
            // does not.
            dic_daily[index][0]++;
            DataMgr.Set<string>(DataKey.DAILY_TASK, JsonConvert.SerializeObject(dic_daily));
            if(dic_daily[index][0]== dic_daily[index][1])
            {
                UIMgr.getInstance().ShowSuccessTip(3, index, ConfigDataMgr.getInstance().dic_daily[index].getInfoStr());
            }
        }
        else
        {
            Debug.LogError(string.Format("任务{0}不在可执行任务字典中", index));
        }
    }
    /// <summary>
    /// 领取任务奖励
    /// </summary>
    public void ClaimTask(int index)
    {
        // Completion and prior claims are not checked here; IsTaskCanClaim covers those. An
        // unknown index is silently ignored.
        if (dic_daily.ContainsKey(index))
        {
            // P_taskCount is re-read from PlayerPrefs before the increment, so the stored total,
            // not the in-memory one, is the base.
            UserDataMgr.getInstance().P_taskCount = PlayerPrefs.GetInt("P_taskCount");
            UserDataMgr.getInstance().P_taskCount++;
            PlayerPrefs.SetInt("P_taskCount", UserDataMgr.getInstance().P_taskCount);
            // The flag is set in memory before the broadcast, so list refresh handlers see the
            // task as claimed.
            dic_daily[index][2] = 1;
            EventCenter.Broadcast(EventType.refreshTaskList);
            DataMgr.Set<string>(DataKey.DAILY_TASK, JsonConvert.SerializeObject(dic_daily));
        }
    }

    private void UMEvent(int index)
    {
        switch (index)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 检查任务是否可领取
    /// </summary>
    public bool IsTaskCanClaim(int index)
    {
        if (dic_daily.ContainsKey(index))
        {
            // A task is claimable only while unclaimed and once done >= needed. Extra progress
            // past the goal still counts.
            if (dic_daily[index][2] == 0 && dic_daily[index][0]>= dic_daily[index][1])
            {
                return true;
            }
        }
        else
        {
            Debug.LogError($"当前领取任务不存在，编号{index}");
        }
        return false;
    }
    public bool IsTaskClaimed(int index)
    {
        if (dic_daily.ContainsKey(index))
        {
            if (dic_daily[index][2] == 1)
            {
                return true;
            }
        }
        else
        {
            Debug.LogError($"当前领取任务不存在，编号{index}");
        }
        return false;
    }

    /// <summary>
    /// 获取任务当前进度
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetTaskCount(int index)
    {
        if (dic_daily.ContainsKey(index))
        {
            // The result is clamped to the needed count. For example, done 5 with need 3 returns
            // 3, so the UI never shows more than the goal.
            if (dic_daily[index][0] <= dic_daily[index][1])
            {
                return dic_daily[index][0];
            }
            return dic_daily[index][1];
        }
        else
        {
            Debug.LogError($"当前领取任务不存在，编号{index}");
        }
        return 0;
    }

    /// <summary>
    /// 初始化每日任务字典
    /// </summary>
    private void InitDailyTaskDic()
    {
        Debug.Log("当天首次登录");
        // Starts from an empty table. Config tasks that fail CheckTask are left out, so later
        // calls for them hit the error branches.
        dic_daily = new Dictionary<int, int[]>();
        foreach (KeyValuePair<int, DailyData> pair in ConfigDataMgr.getInstance().dic_daily)
        {
            int[] array = new int[3];
            if (CheckTask(pair.Key))
            {
                array[0] = 0;
                array[1] = pair.Value.needCount;
                array[2] = 0;
                dic_daily.Add(pair.Key, array);
                Debug.Log(pair.Value.needCount);
            }
            else
            {
                Debug.Log(string.Format("任务<" + pair.Value.getInfoStr() + ">不满足完成条件，已移除"));
            }
        }
        // The table is saved as JSON under DAILY_TASK, which GetDailyTaskDic reads back on later
        // logins.
        DataMgr.Set<string>(DataKey.DAILY_TASK, JsonConvert.SerializeObject(dic_daily));
        Debug.Log(JsonConvert.SerializeObject(dic_daily));
    }
    /// <summary>
    /// 更新登录上一次游戏玩家的任务进度
    /// </summary>
    private void GetDailyTaskDic()
    {
        Debug.Log("当天非首次登录");
        // An empty stored string, including a key never written, triggers a full rebuild instead
        // of deserialising.
        if (string.IsNullOrEmpty(DataMgr.Get<string>(DataKey.DAILY_TASK)))
        {
            InitDailyTaskDic();
        }
        else
        {
            dic_daily = JsonConvert.DeserializeObject<Dictionary<int, int[]>>(DataMgr.Get<string>(DataKey.DAILY_TASK));
        }
        Debug.Log(DataMgr.Get<string>(DataKey.DAILY_TASK));
    }

    /// <summary>
    /// 根据游戏进度检查任务
    /// </summary>
    /// <param name="index"></param>
    private bool CheckTask(int index)
    {
        // Every task counts as available by default. Only tasks 2, 10 and 11 are checked against
        // the player's progress.
        bool done = true;
        switch (index)
        {
            case 2:
                done = CheckTaskFactoryLvup();
                break;
            case 10:
                done = CheckTaskOrder();
                break;
            case 11:
                done = CheckTaskUpStar();
                break;

        }
        return done;
    }
    /// <summary>
    /// 升级鸡场次数任务检查
    /// </summary>
    private bool CheckTaskFactoryLvup()
    {
        // Adds up the level-ups still possible across factories. A factory below max star counts
        // as 49, and one at max star counts FactoryMaxLevel minus its level. The loop stops as
        // soon as the sum reaches the task's needCount. For example, with needCount 20, a first
        // factory below max star gives 49, which is enough.
        int levelupsLeft = 0;
        for (int i = 0; i < UserDataMgr.getInstance().playerData.factoryDatas.Count; i++)
        {
            if(UserDataMgr.getInstance().playerData.factoryDatas[i].star < GlobalConst.FactoryMaxStar)
            {
                levelupsLeft += 49;
            }
            else
            {
                levelupsLeft += GlobalConst.FactoryMaxLevel - UserDataMgr.getInstance().playerData.factoryDatas[i].level;
            }
            if(levelupsLeft>= ConfigDataMgr.getInstance().dic_daily[2].needCount)
            {
                break;
            }
        }
        return levelupsLeft>= ConfigDataMgr.getInstance().dic_daily[2].needCount;
    }
    /// <summary>
    /// 升阶次数任务检查
    /// </summary>
    private bool CheckTaskUpStar()
    {
        // Offered only if 120 minus getStarupCount() still leaves at least needCount star-ups.
        return 120 - UserDataMgr.getInstance().getStarupCount() >= ConfigDataMgr.getInstance().dic_daily[11].needCount;
    }
    /// <summary>
    /// 订单任务检查
    /// </summary>
    private bool CheckTaskOrder()
    {
        // Offered only while curOrderIndex is before the last index of orderDatas.
        return UserDataMgr.getInstance().curOrderIndex < ConfigDataMgr.getInstance().orderDatas.Length - 1;
    }
}
