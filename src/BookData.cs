/// <summary>
/// 图鉴道具配置（book.json 的一行）。
/// </summary>
public class BookData
{
    public int index;
    public string name;
    /// <summary>
    /// 获得途径，是格式串：{0} 填 orderIndex
    /// </summary>
    public string from;
    public string info;//描述
    public int orderIndex;//由订单获得时的订单序号
}
