/// <summary>
/// 订单配置（order.json 的一行）。
/// </summary>
public class OrderData
{
    public int time;//完成所需分钟
    public string title;
}
