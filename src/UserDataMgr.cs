/*
 * Holds the player's save state in memory and writes each change to DataMgr, mostly one key per
 * field. Storeroom, factory list, ad counts and vibration are bundled in the playerData JSON.
 * initUser must run first. It reads the keys, lets FactoriesMgr initialize before playerData takes
 * its factory list, resets daily values on a new local day, and computes the offline reward.
 * Currency methods save the new value and broadcast an EventCenter event. Stock stays in memory
 * until savePlayerData copies it into playerData.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家存档管理：货币、等级、鸡场、仓库、buff、签到、订单、建设等状态。
/// 每次改动立即写入 PlayerPrefs（经 DataMgr），并广播对应事件。
/// </summary>
public class UserDataMgr
{
    private static UserDataMgr instance;

    public static UserDataMgr getInstance()
    {
        if (instance == null)
        {
            instance = new UserDataMgr();
        }
        return instance;
    }

    #region 基础数据
    /// <summary>
    /// 鸡场、仓库、广告解锁次数、震动，整体以 JSON 存于 "playerData"；鸡场列表与 FactoriesMgr 共用
    /// </summary>
    public PlayerData playerData;
    public BigInt coin = new BigInt();
    public int gem;
    /// <summary>
    /// 建材（木板）
    /// </summary>
    public int board;
    /// <summary>
    /// 仓库库存蛋量
    /// </summary>
    public BigInt stock = new BigInt();
    /// <summary>
    /// 累计获得金币（财富榜净资产）
    /// </summary>
    public BigInt sumCoin = new BigInt();
    /// <summary>
    /// 本级已获得金币，达到升级需求可升级
    /// </summary>
    public BigInt curLvCoin = new BigInt();
    /// <summary>
    /// 玩家等级，从1开始
    /// </summary>
    public int lv_p = 1;
    /// <summary>
    /// 离线收益
    /// </summary>
    public BigInt outLineReward = new BigInt();

    /// <summary>
    /// 0 开启音效，1 关闭；启动音效在读档前播放，故在此处即读取
    /// </summary>
    public int audio = PlayerPrefs.GetInt("audio");
    /// <summary>
    /// 0 开启震动，1 关闭
    /// </summary>
    public int shock
    {
        // Reads 0 (vibration on) until initUser loads playerData; the setter needs playerData
        // already loaded.
        get { return playerData == null ? 0 : playerData.shock; }
        set { playerData.shock = value; }
    }

    public bool isOnLine = true;
    public bool isNativeShowing;
    public bool isGuidePassed;
    /// <summary>
    /// 引导期间关闭累计金币与本级金币的增加
    /// </summary>
    public bool isCanAddSumCoin = true;
    public bool isCanAddCurLvCoin = true;
    /// <summary>
    /// 成功提示暂停显示
    /// </summary>
    public bool IsSuccessTipPause;

    /// <summary>
    /// 当前播放的激励视频名
    /// </summary>
    public string adName = "";
    /// <summary>
    /// 视频/钻石提前解锁的鸡场序号
    /// </summary>
    public int adUnlockIndex;
    /// <summary>
    /// 开场动画时间轴：0 时车辆静止
    /// </summary>
    public float animTimeLine = 1f;
    /// <summary>
    /// 开场动画结束时重置的 buff 倒计时
    /// </summary>
    public int buffTime;
    public int buffCDTime = 60;
    /// <summary>
    /// 手动加速结束时间
    /// </summary>
    public int manualSpeedupTargetTime;

    public int P_rewardAdCount;
    public int P_signinCount;
    public int P_taskCount;
    public int P_turntableCount;

    /// <summary>
    /// 常规收益倍率（测试可改）
    /// </summary>
    public int doubleProfit_normal = 1;

    /// <summary>
    /// 每块鸡场说话进度
    /// </summary>
    public Dictionary<int, int> talkIndexDic = new Dictionary<int, int>();
    #endregion

    #region 每日数据
    public int today_signin1;
    public int today_signin2;
    public int today_signinWeeklyState;
    public int sum_signinWeeklyCount;
    public int today_canShowPushScore;
    public int flyEggIndex;
    /// <summary>
    /// 供应事故奖励
    /// </summary>
    public BigInt count_unexpectedEvent = new BigInt();
    #endregion

    #region buff
    /// <summary>
    /// Per buff type: level, total granted seconds, and Unix-second end time. A buff is active
    /// while its end time is later than now.
    /// </summary>
    public int buff_chicken_lv, buff_egg_lv, buff_double_lv;
    public int buff_chicken_sumTime, buff_egg_sumTime, buff_double_sumTime;
    public int buffTargetTime_chicken, buffTargetTime_egg, buffTargetTime_double;
    /// <summary>
    /// buff 最高等级
    /// </summary>
    private const int maxBuffLv = 4;
    #endregion

    #region 图鉴
    public List<int> list_bookData_unlock = new List<int>();
    public List<int> list_bookData_red_prop = new List<int>();
    /// <summary>
    /// 获得道具加成的鸡场序号
    /// </summary>
    public List<int> list_propBuff_factoryIndex = new List<int>();
    #endregion

    #region 订单
    public int orderClaimState;
    public int orderClaimTargetTime;
    public int curOrderIndex;
    public int nextOrderTargetTime;
    #endregion

    #region 度假村
    public int timeStamp_curBuildEnd;
    public int VisitorIndex = -1;
    public int curVisitorGlory;
    /// <summary>
    /// Changed only through AddVisitorGlory, which saves and broadcasts.
    /// </summary>
    private int visitorGlory;
    private int gift_reward;

    /// <summary>
    /// 礼物奖励轮换计数，改动即存档
    /// </summary>
    public int index_gift_reward
    {
        get { return gift_reward; }
        set
        {
            // The setter writes through at once. initUser loads the backing field directly, so
            // reading the save does not write it back.
            gift_reward = value;
            DataMgr.Set<int>("index_gift_reward", gift_reward);
        }
    }
    #endregion

    /// <summary>
    /// 启动时读档，并交给鸡场、每日与排行管理
    /// </summary>
    public void initUser()
    {
        // A stored 0 or negative becomes level 1.
        lv_p = Mathf.Max(1, DataMgr.Get<int>(DataKey.PLAYER_LV));
        coin = GetBigInt("coin");
        sumCoin = GetBigInt("sumCoin");
        curLvCoin = GetBigInt("curLvCoin");
        gem = DataMgr.Get<int>("gem");
        board = DataMgr.Get<int>("board");
        isGuidePassed = DataMgr.Get<int>("isGuidePassed") == 1;
        // A stored 0 or less gives multiplier 1.
        doubleProfit_normal = Mathf.Max(1, DataMgr.Get<int>("doublePrefit_normal"));
        talkIndexDic = GetJson("talkIndexDic", new Dictionary<int, int>());
        // Any missing factory index from 0 to maxFactoryCount - 1 gets talk progress 0, so later
        // lookups by index find a value.
        for (int i = 0; i < GlobalConst.maxFactoryCount; i++)
        {
            if (!talkIndexDic.ContainsKey(i))
            {
                talkIndexDic.Add(i, 0);
            }
        }
        list_bookData_unlock = GetJson("list_bookData_unlock", new List<int>());
        list_bookData_red_prop = GetJson("list_bookData_red_prop", new List<int>());

        sum_signinWeeklyCount = DataMgr.Get<int>("sum_signinWeeklyCount");
        flyEggIndex = DataMgr.Get<int>("flyEggIndex");
        gift_reward = DataMgr.Get<int>("index_gift_reward");
        visitorGlory = DataMgr.Get<int>("visitorGlory");
        timeStamp_curBuildEnd = DataMgr.Get<int>("timeStamp_curBuildEnd");
        orderClaimState = DataMgr.Get<int>(DataKey.ORDER_CLAIM_STATE);
        orderClaimTargetTime = DataMgr.Get<int>(DataKey.ORDER_CLAIM_TARGET_TIME);
        curOrderIndex = DataMgr.Get<int>(DataKey.ORDER_CUR_INDEX);
        nextOrderTargetTime = DataMgr.Get<int>("nextOrderTargetTime");

        FactoriesMgr.Instance.Init();
        playerData = GetJson("playerData", new PlayerData());
        // A save without storeroom data, such as a first launch, starts at level 1 with zero
        // stock.
        if (playerData.storeroomData == null)
        {
            playerData.storeroomData = new StoreroomData { level = 1, stock = new Number(0, 0) };
        }
        if (playerData.WatchedAdCount == null)
        {
            playerData.WatchedAdCount = new Dictionary<int, int[]>();
        }
        // playerData takes the factory list from FactoriesMgr, and FactoriesMgr receives
        // playerData's ad-count dictionary. savePlayerData later copies the list back the other
        // way.
        playerData.factoryDatas = FactoriesMgr.Instance.list_factoryDatas;
        FactoriesMgr.Instance.WatchedAdCount = playerData.WatchedAdCount;
        // stock lives in memory as a BigInt, while playerData holds it as a Number.
        stock = ExpandClass.GetBigInt(playerData.storeroomData.stock);

        // 跨天则刷新每日数据，否则读取当天数据
        int today = Tools.GetCurDayTime();
        // today is local midnight in epoch seconds, so this differs once per local calendar day. A
        // new day zeroes both sign-ins, the weekly flag and the rating-prompt counter, then has
        // DailyMgr refresh. Otherwise the saved values are reloaded.
        if (DataMgr.Get<int>("lastLoginDay") != today)
        {
            DataMgr.Set<int>("lastLoginDay", today);
            today_signin1 = today_signin2 = today_signinWeeklyState = today_canShowPushScore = 0;
            DataMgr.Set<int>("signin1", 0);
            DataMgr.Set<int>("signin2", 0);
            DataMgr.Set<int>("today_signinWeeklyState", 0);
            DataMgr.Set<int>("today_canShowPushScore", 0);
            NormalSingleton<DailyMgr>.Instance.RefreshDaily();
        }
        else
        {
            today_signin1 = DataMgr.Get<int>("signin1");
            today_signin2 = DataMgr.Get<int>("signin2");
            today_signinWeeklyState = DataMgr.Get<int>("today_signinWeeklyState");
            today_canShowPushScore = DataMgr.Get<int>("today_canShowPushScore");
            NormalSingleton<DailyMgr>.Instance.GetDaily();
        }
        NormalSingleton<RankMgr>.Instance.InitRankList();

        // 离线收益：上次退出至今每秒产蛋量之和
        int timeExit = DataMgr.Get<int>(DataKey.TIMER_EXIT);
        // Example: exit at 1000, now 1600 and capacity 5 give 5 × 600 = 3000. A missing exit time,
        // or a clock earlier than it, gives an empty BigInt.
        outLineReward = timeExit > 0 && Tools.GetCurTime() > timeExit
            ? FactoriesMgr.Instance.GetAllCapacity() * (Tools.GetCurTime() - timeExit)
            : new BigInt();
    }

    private BigInt GetBigInt(string key)
    {
        string str = DataMgr.Get<string>(key);
        // A missing or empty key gives a new BigInt instead of a deserialize call.
        return string.IsNullOrEmpty(str) ? new BigInt() : JsonConvert.DeserializeObject<BigInt>(str);
    }

    private T GetJson<T>(string key, T defaultValue)
    {
        string str = DataMgr.Get<string>(key);
        // Same pattern for any JSON type. The caller's defaultValue object itself is returned, and
        // every call here passes a new one.
        return string.IsNullOrEmpty(str) ? defaultValue : JsonConvert.DeserializeObject<T>(str);
    }

    /// <summary>
    /// 保存 playerData，鸡场列表同时写回 FactoriesMgr 的存档
    /// </summary>
    public void savePlayerData()
    {
        // FactoriesMgr takes playerData's factory list, which is also saved on its own under
        // FACTORIES_DATA.
        FactoriesMgr.Instance.list_factoryDatas = playerData.factoryDatas;
        DataMgr.Set<string>(DataKey.FACTORIES_DATA, JsonConvert.SerializeObject(playerData.factoryDatas));
        // Stock is converted through its digit string into a Number with second field 0. This is
        // the only place in this class that writes stock into playerData.
        playerData.storeroomData.stock = new Number(double.Parse(stock.value), 0);
        DataMgr.Set<string>("playerData", JsonConvert.SerializeObject(playerData));
        // 说话进度由鸡场直接累加，随存档一并保存
        DataMgr.Set<string>("talkIndexDic", JsonConvert.SerializeObject(talkIndexDic));
    }

    #region 货币
    /// <summary>
    /// 金币增减；增加时计入累计金币并检查财富排名（引导中除外）
    /// </summary>
    public void onCoinChange(BigInt count, bool isAdd = true)
    {
        if (isAdd)
        {
            coin += count;
            // While isCanAddSumCoin is false, earning still raises coin but leaves lifetime coin
            // and rank untouched.
            if (isCanAddSumCoin)
            {
                sumCoin += count;
                DataMgr.Set<string>("sumCoin", JsonConvert.SerializeObject(sumCoin));
                // Rank is checked after sumCoin is updated, so it sees the new total.
                NormalSingleton<RankMgr>.Instance.CheckRankChange();
            }
        }
        else
        {
            coin -= count;
        }
        // Both branches save coin and broadcast coinChange, which StoreroomCtrl uses to refresh
        // its upgrade hint.
        DataMgr.Set<string>("coin", JsonConvert.SerializeObject(coin));
        EventCenter.Broadcast(EventType.coinChange);
    }

    /// <summary>
    /// 本级金币增加（引导中除外）
    /// </summary>
    public void onCurlvCoinChange(BigInt count)
    {
        if (isCanAddCurLvCoin)
        {
            curLvCoin += count;
            DataMgr.Set<string>("curLvCoin", JsonConvert.SerializeObject(curLvCoin));
        }
    }

    /// <summary>
    /// 引导中直接把累计金币提到下一家公司的净资产，随后的排名检查即可超越
    /// </summary>
    public void ChangeSumCoinOnlyInGuide()
    {
        int rank = NormalSingleton<RankMgr>.Instance.rank;
        // rank - 1 is the company just above, so rank 0 skips this. The value is only ever raised.
        if (rank > 0 && sumCoin < ConfigDataMgr.getInstance().list_ranks[rank - 1].GetValue())
        {
            sumCoin = ConfigDataMgr.getInstance().list_ranks[rank - 1].GetValue();
            DataMgr.Set<string>("sumCoin", JsonConvert.SerializeObject(sumCoin));
        }
    }

    public void onGemChange(int count, bool isAdd = true)
    {
        gem = isAdd ? gem + count : gem - count;
        DataMgr.Set<int>("gem", gem);
        EventCenter.Broadcast(EventType.gemChange);
    }

    public void onGemChange(BigInt count, bool isAdd)
    {
        // int.Parse throws if the BigInt's digit string is beyond int range.
        onGemChange(int.Parse(count.value), isAdd);
    }

    public void onBoardChange(int count)
    {
        board += count;
        DataMgr.Set<int>("board", board);
        EventCenter.Broadcast(EventType.boardChange);
    }

    /// <summary>
    /// 库存随每个蛋变化，随 playerData 一起存档（切到后台时必存）
    /// </summary>
    public void onStockChange(BigInt count, bool isAdd)
    {
        // Memory only: no event and no save. Stock is stored only through savePlayerData.
        stock = isAdd ? stock + count : stock - count;
    }
    #endregion

    #region 等级
    /// <summary>
    /// 玩家升级：发放奖励，等级+1，本级金币清零，刷新升级需求
    /// </summary>
    public void onPlayerLvup(BigInt reward, bool isAnim = true)
    {
        // With isAnim, the reward is passed to UIMgr.showCoinAnim and not added here. Without it,
        // onCoinChange adds it at once.
        if (isAnim)
        {
            UIMgr.getInstance().showCoinAnim(reward);
        }
        else
        {
            onCoinChange(reward, true);
        }
        // The level rises before curLvCoin is reset, so playerLvChange listeners still see the old
        // coin total.
        changePlayerLevel(lv_p + 1);
        curLvCoin = new BigInt();
        DataMgr.Set<string>("curLvCoin", JsonConvert.SerializeObject(curLvCoin));
    }

    public void changePlayerLevel(int lv)
    {
        lv_p = lv;
        DataMgr.Set<int>(DataKey.PLAYER_LV, lv_p);
        LayerHome.getInstance().refreshNeedShow();
        EventCenter.Broadcast(EventType.playerLvChange);
    }

    public void onStoreroomLvup(BigInt cost)
    {
        // Coins are spent first. changeStoreroomLevel then saves playerData, which also stores the
        // current stock.
        onCoinChange(cost, false);
        changeStoreroomLevel(playerData.storeroomData.level + 1);
    }

    public void changeStoreroomLevel(int lv)
    {
        playerData.storeroomData.level = lv;
        savePlayerData();
    }
    #endregion

    #region 鸡场
    public void onFactoryOpen(int factoryIndex, BigInt unlockCost)
    {
        onCoinChange(unlockCost, false);
        // Level 1 marks the factory unlocked; getFactoryCount counts levels above zero.
        playerData.factoryDatas[factoryIndex].level = 1;
        savePlayerData();
        // 引导第3步解锁鸡场后进入下一步
        if (!isGuidePassed)
        {
            EventCenter.Broadcast(EventType.ShowGuide);
        }
    }

    public void onFactoryLvup(int factoryIndex)
    {
        FactoriesMgr.Instance.onFactoryLvup(factoryIndex);
    }

    public void onFactoryUpstar(int factoryIndex)
    {
        FactoriesMgr.Instance.onFactoryUpstar(factoryIndex);
    }

    public int GetFactoryStarByIndex(int index)
    {
        return FactoriesMgr.Instance.GetFactoryStarByIndex(index);
    }

    public void onUnlockAdCountAdd(int index, int needCount)
    {
        FactoriesMgr.Instance.onUnlockAdCountAdd(index, needCount);
        savePlayerData();
    }

    /// <summary>
    /// 返回 [已看广告次数, 需看次数]
    /// </summary>
    public int[] getUnlockAdCount(int index, int needCount)
    {
        if (playerData.WatchedAdCount.TryGetValue(index, out int[] array))
        {
            // Example: saved [2, 5] with needCount 3 returns [2, 5], and with needCount 8 returns
            // [2, 8]. An unsaved index returns [0, needCount].
            return new int[] { array[0], array[1] > needCount ? array[1] : needCount };
        }
        return new int[] { 0, needCount };
    }

    /// <summary>
    /// 已解锁鸡场数
    /// </summary>
    public int getFactoryCount()
    {
        int count = 0;
        foreach (FactoryData data in playerData.factoryDatas)
        {
            if (data.level > 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 已升星总次数
    /// </summary>
    public int getStarupCount()
    {
        int count = 0;
        foreach (FactoryData data in playerData.factoryDatas)
        {
            count += data.star;
        }
        return count;
    }

    /// <summary>
    /// 所有鸡场收益倍率（百分比）：每升一星 +2%
    /// </summary>
    public int getStarupRatio()
    {
        // Example: 7 stars in total give 100 + 14 = 114, read as 114%.
        return 100 + getStarupCount() * 2;
    }

    /// <summary>
    /// 免费金币、飞蛋奖励：当前仓库十分钟的售蛋收益
    /// </summary>
    public BigInt GetRewardForAddCoin()
    {
        int lv = playerData.storeroomData.level;
        // data_Cars is indexed by storeroom level minus one. The profit that entry returns for
        // this level is multiplied by 240.
        return ConfigDataMgr.getInstance().data_Cars[lv - 1].getProfit(lv) * 240f;
    }
    #endregion

    #region buff
    /// <summary>
    /// 双倍收益期间为 2 倍常规倍率
    /// </summary>
    public int doubleProfit
    {
        // Both doubleProfit and doubleCarSpeed follow the double buff's end time, but only
        // doubleProfit applies the normal multiplier. Example: normal 2 during the buff gives 4.
        get { return (buffTargetTime_double > Tools.GetCurTime() ? 2 : 1) * doubleProfit_normal; }
    }

    public int doubleCarSpeed
    {
        get { return buffTargetTime_double > Tools.GetCurTime() ? 2 : 1; }
    }

    public int doubleEggSpeed
    {
        get { return buffTargetTime_egg > Tools.GetCurTime() ? 2 : 1; }
    }

    /// <summary>
    /// 每级 buff 时长：0级10分钟，每级多10分钟
    /// </summary>
    public int GetBuffTimeByLevel(int lv)
    {
        // Example: level 0 gives 600 s, and level 4 gives 3000 s.
        return 600 * (lv + 1);
    }

    /// <summary>
    /// 领取 buff：在未结束的时间上延长本级时长；非首次免费领取时等级+1
    /// </summary>
    public void onBuffStateChange(int type, int lv, bool state, bool isFirst)
    {
        if (!state)
        {
            return;
        }
        // Duration comes from the level passed in, before it is raised.
        int time = GetBuffTimeByLevel(lv);
        int now = Tools.GetCurTime();
        // If not first, the level rises by one, capped at 4, but never drops below lv: lv 2
        // becomes 3 and lv 4 stays 4. If first, lv is kept.
        int nextLv = isFirst ? lv : Mathf.Max(lv, Mathf.Min(lv + 1, maxBuffLv));
        // A type outside 1–3 changes nothing but is still saved.
        switch (type)
        {
            case 1:
                // Extending from max(end, now) stacks onto the time left, while an expired buff
                // starts from now. Example: 200 s left plus 600 gives 800 s.
                buffTargetTime_chicken = Mathf.Max(buffTargetTime_chicken, now) + time;
                buff_chicken_sumTime += time;
                buff_chicken_lv = nextLv;
                break;
            case 2:
                buffTargetTime_egg = Mathf.Max(buffTargetTime_egg, now) + time;
                buff_egg_sumTime += time;
                buff_egg_lv = nextLv;
                break;
            case 3:
                buffTargetTime_double = Mathf.Max(buffTargetTime_double, now) + time;
                buff_double_sumTime += time;
                buff_double_lv = nextLv;
                break;
        }
        SaveBuff();
    }

    /// <summary>
    /// 读取 buff；跨天时等级清零
    /// </summary>
    public void GetBuffLv(bool isNewDay)
    {
        // A new day clears levels only. Total times and end times carry over, and everything is
        // written back immediately.
        buff_chicken_lv = isNewDay ? 0 : DataMgr.Get<int>("buff_chicken_lv");
        buff_egg_lv = isNewDay ? 0 : DataMgr.Get<int>("buff_egg_lv");
        buff_double_lv = isNewDay ? 0 : DataMgr.Get<int>("buff_double_lv");
        buff_chicken_sumTime = DataMgr.Get<int>("buff_chicken_sumTime");
        buff_egg_sumTime = DataMgr.Get<int>("buff_egg_sumTime");
        buff_double_sumTime = DataMgr.Get<int>("buff_double_sumTime");
        buffTargetTime_chicken = DataMgr.Get<int>("buffTargetTime_chicken");
        buffTargetTime_egg = DataMgr.Get<int>("buffTargetTime_egg");
        buffTargetTime_double = DataMgr.Get<int>("buffTargetTime_double");
        SaveBuff();
    }

    private void SaveBuff()
    {
        DataMgr.Set<int>("buff_chicken_lv", buff_chicken_lv);
        DataMgr.Set<int>("buff_egg_lv", buff_egg_lv);
        DataMgr.Set<int>("buff_double_lv", buff_double_lv);
        DataMgr.Set<int>("buff_chicken_sumTime", buff_chicken_sumTime);
        DataMgr.Set<int>("buff_egg_sumTime", buff_egg_sumTime);
        DataMgr.Set<int>("buff_double_sumTime", buff_double_sumTime);
        DataMgr.Set<int>("buffTargetTime_chicken", buffTargetTime_chicken);
        DataMgr.Set<int>("buffTargetTime_egg", buffTargetTime_egg);
        DataMgr.Set<int>("buffTargetTime_double", buffTargetTime_double);
    }
    #endregion

    #region 设置
    public void changeAudioState()
    {
        // Toggles between 0 (on) and 1 (off), stored under its own key rather than in playerData.
        audio = audio == 0 ? 1 : 0;
        DataMgr.Set<int>("audio", audio);
    }

    public void changeShockState()
    {
        // Vibration lives in playerData, so the whole playerData is saved.
        shock = shock == 0 ? 1 : 0;
        savePlayerData();
    }
    #endregion

    #region 每日
    public void setSigninWeeklyCount()
    {
        sum_signinWeeklyCount++;
        today_signinWeeklyState = 1;
        DataMgr.Set<int>("sum_signinWeeklyCount", sum_signinWeeklyCount);
        DataMgr.Set<int>("today_signinWeeklyState", today_signinWeeklyState);
    }

    /// <summary>
    /// 记录今天已弹出评分
    /// </summary>
    public void setPushScoreCount()
    {
        // Rises with each call, and initUser resets it to 0 on a new day.
        today_canShowPushScore++;
        DataMgr.Set<int>("today_canShowPushScore", today_canShowPushScore);
    }

    public void refreshFlyCount()
    {
        // initUser's new-day branch does not reset this, so it keeps rising across days.
        flyEggIndex++;
        DataMgr.Set<int>("flyEggIndex", flyEggIndex);
    }

    /// <summary>
    /// 供应事故奖励：免费金币奖励的 percent%
    /// </summary>
    public void SetUnexpectedEventCount(int percent, bool positive)
    {
        // Example: a reward of 1000 at percent 30 gives 300. The result is only stored here, not
        // credited.
        count_unexpectedEvent = GetRewardForAddCoin() * percent / 100;
    }
    #endregion

    #region 图鉴
    /// <summary>
    /// 解锁道具
    /// </summary>
    public void onUnlockBookData(int bookIndex)
    {
        // Duplicates are ignored, and only a new index triggers a save.
        if (!list_bookData_unlock.Contains(bookIndex))
        {
            list_bookData_unlock.Add(bookIndex);
            DataMgr.Set<string>("list_bookData_unlock", JsonConvert.SerializeObject(list_bookData_unlock));
        }
    }

    public void onBookDataAddRed_prop(int bookIndex)
    {
        if (!list_bookData_red_prop.Contains(bookIndex))
        {
            list_bookData_red_prop.Add(bookIndex);
            DataMgr.Set<string>("list_bookData_red_prop", JsonConvert.SerializeObject(list_bookData_red_prop));
            LayerHome.getInstance().refreshBookRed();
        }
    }

    public void onBookDataClearRed_prop()
    {
        list_bookData_red_prop.Clear();
        DataMgr.Set<string>("list_bookData_red_prop", JsonConvert.SerializeObject(list_bookData_red_prop));
    }
    #endregion

    #region 度假村
    /// <summary>
    /// 好评：已建成建筑的好评之和加游客好评
    /// </summary>
    public int GetGlory()
    {
        // Building 0 is skipped. Buildings 1 to curBuildIndex - 1 always count, and curBuildIndex
        // itself counts once its build end time has passed. The loop stays below
        // buildDatas.Length. Example: index 3, still building, gives buildings 1 and 2 plus
        // visitor glory.
        int glory = visitorGlory;
        int curBuildIndex = PlayerPrefs.GetInt("curBuildIndex");
        // Read straight from PlayerPrefs, as in OnBuildEndTimeChange, rather than through DataMgr.
        for (int i = 1; i <= curBuildIndex && i < ConfigDataMgr.getInstance().buildDatas.Length; i++)
        {
            if (i < curBuildIndex || timeStamp_curBuildEnd <= Tools.GetCurTime())
            {
                glory += ConfigDataMgr.getInstance().buildDatas[i].glory;
            }
        }
        return glory;
    }

    /// <summary>
    /// 景区评级 0-5：好评达到 100、500、1000、2000、10000 各升一级
    /// </summary>
    public int GetBuildLv()
    {
        int glory = GetGlory();
        int[] levels = { 100, 500, 1000, 2000, 10000 };
        int lv = 0;
        // Example: 750 glory passes 100 and 500 but not 1000, giving level 2.
        while (lv < levels.Length && glory >= levels[lv])
        {
            lv++;
        }
        return lv;
    }

    public string GetBuildLvStr()
    {
        int lv = GetBuildLv();
        // Level 3 shows "AAA级景区".
        return lv == 0 ? "未评级" : new string('A', lv) + "级景区";
    }

    /// <summary>
    /// 评级带来的收益倍率：每级 +10%
    /// </summary>
    public float GetCurBuildUp()
    {
        return 1f + GetBuildLv() * 0.1f;
    }

    public decimal GetCurBuildUpMyRecord()
    {
        // Same value as GetCurBuildUp but as a decimal, so 0.1 steps are exact.
        return 1m + GetBuildLv() * 0.1m;
    }

    public void AddVisitorGlory(int glory)
    {
        visitorGlory += glory;
        curVisitorGlory = 0;
        DataMgr.Set<int>("visitorGlory", visitorGlory);
        EventCenter.Broadcast(EventType.OnGloryChange);
    }

    /// <summary>
    /// 开始建造：当前建筑序号越大用时越长
    /// </summary>
    public void OnBuildEndTimeChange()
    {
        // Example: building index 4 takes 120 seconds from now.
        timeStamp_curBuildEnd = Tools.GetCurTime() + 30 * PlayerPrefs.GetInt("curBuildIndex");
        DataMgr.Set<int>("timeStamp_curBuildEnd", timeStamp_curBuildEnd);
    }

    /// <summary>
    /// 礼物领取后记录领取时间，冷却后才再次出现
    /// </summary>
    public void OnGiftClaimed(int index)
    {
        // One timestamp key per gift index, so gifts cool down independently.
        DataMgr.Set<int>("time_giftClaimed_" + index, Tools.GetCurTime());
    }
    #endregion
}
