/// <summary>
/// 玩家升级配置（playerLvupCost.json 的一行，第 i 行为 i+1 级）。
/// </summary>
public class Data_playerLvupCost
{
    public string need;//本级需赚取的金币，数字串

    public Data_playerLvupCost()
    {
    }

    public Data_playerLvupCost(string need)
    {
        this.need = need;
    }

    public BigInt getNeed()
    {
        return new BigInt(need);
    }

    /// <summary>
    /// 升级奖励为所需金币的十分之一，所以只给 need 造出的行也完整。
    /// </summary>
    public BigInt getReward()
    {
        return getNeed() / 10;
    }
}
