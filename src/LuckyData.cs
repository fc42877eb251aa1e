/// <summary>
/// 转盘奖励（lucky.json / lucky_60.json 的一行）。
/// type 0：金币，count 为分钟数；type 1：钻石；type 2：木板。
/// </summary>
public class LuckyData
{
    public int type;
    public int count;
}
