/// <summary>
/// 供应事故，由 LayerHome 随机生成后交给 PanelAccident。
/// </summary>
public class Accident
{
    public bool positive;//喜报或突发
    public int count;//收益变化百分比
    public int factoryIndex;//出事的鸡场，负数为道具事故
    public int index;//图标序号
    public string info;//描述格式串，{0} 填 "+N%" 或 "-N%"
}
