/// <summary>
/// 订单界面；订单按钮在它打开时不播放快递员进场。
/// </summary>
public class PanelOrder : PanelBase
{
}
