/// <summary>
/// 每日任务配置（daily.json 的一行）。
/// </summary>
public class DailyData
{
    public int index;//任务序号
    public string info;//描述格式串，{0} 填 needCount
    public int needCount;
    public int reward;//钻石

    public string getInfoStr()
    {
        // info may only use {0}; a higher placeholder makes Format throw.
        return string.Format(info, needCount);
    }
}
