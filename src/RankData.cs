/// <summary>
/// 财富榜公司（rank.json 的一行）。index 24 是玩家自己。
/// </summary>
public class RankData
{
    public int index;
    public string company;
    public string title;//超越后获得的称号
    /// <summary>
    /// 净资产，写法同 BigIntExpand.getStr，如 "300k"
    /// </summary>
    public string value;
    public string reward;//每秒分红，数字串
    public int diamond;//收购所需钻石

    public BigInt GetValue()
    {
        return ExpandClass.GetBigInt(StringNumber.GetNumber(value));
    }

    public BigInt GetRewardBySecond()
    {
        return new BigInt(reward);
    }
}
