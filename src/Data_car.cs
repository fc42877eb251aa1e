/// <summary>
/// 仓库等级配置（car.json 的一行，第 i 行为 i+1 级）。金币与蛋量存为数字串。
/// </summary>
public class Data_car
{
    public string cost;//升到下一级的费用
    public string profit;//每车载蛋量

    public BigInt getCost()
    {
        return new BigInt(cost);
    }

    /// <summary>
    /// 每车载蛋量。行已按仓库等级区分，所以载蛋量只取本行。
    /// </summary>
    public BigInt getProfit(int storeroomLevel)
    {
        return new BigInt(profit);
    }
}
