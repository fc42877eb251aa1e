/// <summary>
/// PlayerPrefs key strings. Several values keep their stored spellings, such as "cout_lucky" and
/// "cout_getBoard": a changed value would leave saved data unread.
/// </summary>
public class DataKey
{
    public const string LOAD_DRAGON_INDEX = "load_dragonIndex";
    public const string PLAYER_LV = "playerlv";

    #region Daily
    /// <summary>
    /// 每日任务
    /// </summary>
    public const string DAILY_TASK = "dailyTask";
    /// <summary>
    /// 幸运转盘次数
    /// </summary>
    public const string DAILY_COUNT_LUCKY = "cout_lucky";
    /// <summary>
    /// 特快专递次数
    /// </summary>
    public const string DAILY_COUNT_EXPRESS = "count_express";
    /// <summary>
    /// 获取免费金币次数
    /// </summary>
    public const string DAILY_COUNT_ADD_COIN = "count_addCoin";
    /// <summary>
    /// 供应事故次数
    /// </summary>
    public const string SUM_COUNT_ACCIDENT = "sum_accident_count";
    /// <summary>
    /// 特快专递次数时间戳
    /// </summary>
    public const string TS_NEXT_EXPRESS = "time_nextExpress";
    /// <summary>
    /// 公告栏次数
    /// </summary>
    public const string DAILY_COUNT_BOARD = "cout_getBoard";

    /// <summary>
    /// 每日分红次数
    /// </summary>
    public const string DAILY_COUNT_BONUS = "today_bonusCount";
    #endregion

    #region Rank
    public const string RANK = "rank";

    /// <summary>
    /// 排行榜已关注公司列表（公司名、分红周期、时间戳）
    /// </summary>
    public const string RANK_HOLDSHARES_LIST = "rank_holdShares_list";
    /// <summary>
    /// 下个分红可用时间戳
    /// </summary>
    public const string RANK_TS_NEXTBONUS = "rank_time_nextBonus";
    /// <summary>
    /// 公司累计分红总次数
    /// </summary>
    public const string RANK_COUNT_SUM_BONUS = "rank_sum_bonus_count";
    /// <summary>
    /// 引导界面，关注引导按钮
    /// </summary>
    public const string GUIDE_CLICK_RANK_HOLDSHARES = "guide_rank_holdShares";
    /// <summary>
    /// 引导界面，分红引导按钮
    /// </summary>
    public const string GUIDE_CLICK_RANK_BONUS = "guide_rank_bonus";
    #endregion

    #region Factories
    /// <summary>
    /// 工厂皮肤档次
    /// </summary>
    public const string FACTORIES_SKIN = "factories_skin_list";
    /// <summary>
    /// 工厂数据
    /// </summary>
    public const string FACTORIES_DATA = "factories_data";
    #endregion

    #region Other
    //lucky
    public const string LUCKY_BOX_STATE = "luckyBoxState";

    //exit
    public const string TIMER_EXIT = "timer_exit";
    #endregion

    #region Order
    public const string ORDER_IS_HAVE_REWARD2 = "orderIsHaveReward2";
    public const string ORDER_IS_HAVE_SAVED_ID = "orderIsHaveSavedId";
    public const string ORDER_SAVED_ID = "orderSavedId";
    public const string ORDER_CLAIM_STATE = "orderClaimState";
    public const string ORDER_CUR_INDEX = "orderCurIndex";
    public const string ORDER_CLAIM_TARGET_TIME = "orderClaimTargetTime";
    #endregion

    #region UMEvent
    public const string SUM_EXPRESS_COUNT = "sum_kuaidi";

    #endregion
}
