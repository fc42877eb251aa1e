/// <summary>
/// 度假村建筑配置（build.json 的一行）。
/// </summary>
public class BuildData
{
    public int index;
    public string name;
    public int cost;//所需木板
    public int glory;//建成后的好评
}
