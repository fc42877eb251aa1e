/// <summary>
/// 游戏常量
/// </summary>
public static class GlobalConst
{
    public const string Version = "1.0.0";

    /// <summary>
    /// 设计分辨率 750x1334
    /// </summary>
    public const int DesignWidth = 750;
    public const int DesignHeight = 1334;

    /// <summary>
    /// 鸡场数量
    /// </summary>
    public const int maxFactoryCount = 40;
    /// <summary>
    /// 鸡场最高等级
    /// </summary>
    public const int FactoryMaxLevel = 50;
    /// <summary>
    /// 鸡场最高星级
    /// </summary>
    public const int FactoryMaxStar = 3;

    /// <summary>
    /// 数值单位，每级为上一级的1000倍：1k = 1000, 1m = 1000k …，之后为 aa, bb … zz
    /// </summary>
    public static string[] Units = { "", "k", "m", "b", "t",
        "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm",
        "nn", "oo", "pp", "qq", "rr", "ss", "tt", "uu", "vv", "ww", "xx", "yy", "zz" };
}
