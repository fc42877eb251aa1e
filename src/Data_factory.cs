/// <summary>
/// 鸡场配置（factory.json 的一行）。金币数值存为数字串。
/// </summary>
public class Data_factory
{
    public int index;
    public string name;
    public string place;//地址
    public string[] talk;//娃娃鸡说的话
    public int animIndex;//动画类型索引
    public int skinIndex;//皮肤类型
    public string unlockCost;//解锁费用
    public string lvupRatio;//升级系数

    public BigInt getUnlockCost()
    {
        // Parsed again on every call; these costs are kept as digit strings because they can
        // exceed int.
        return new BigInt(unlockCost);
    }

    public BigInt getLvupRatio()
    {
        return new BigInt(lvupRatio);
    }
}
