using System.Numerics;

/// <summary>
/// Number 与 BigInt、数字串之间的转换
/// </summary>
public static class ExpandClass
{
    /// <summary>
    /// Number 转为整数数字串：number × 1000^unit，小数部分舍去，如 (1.5, 2) 得 "1500000"
    /// </summary>
    public static string getStrNumber(Number n)
    {
        BigInteger value = new BigInteger(System.Math.Round(n.number * 100)) * BigInteger.Pow(1000, n.unit) / 100;
        return value.ToString();
    }

    public static BigInt GetBigInt(Number n)
    {
        return new BigInt(getStrNumber(n));
    }
}
