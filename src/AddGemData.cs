/// <summary>
/// 特快专递奖励（addGem.json 的一行）。
/// </summary>
public class AddGemData
{
    public int rate;//抽取权重，合计 100
    public int count;//钻石
}
