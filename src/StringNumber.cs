/// <summary>
/// Parses text into a Number. Strings that Tools.IsNumber accepts keep only their leading
/// three-digit group, with the unit set by how many groups follow. For other strings, Tools
/// separates the letters, which are matched against GlobalConst.Units, from the digits, which are
/// parsed as the mantissa.
/// </summary>
public static class StringNumber
{
    public static Number GetNumber(this string strNum1)
    {
        int unit = 0;
        string number;
        double leading;
        if (Tools.IsNumber(strNum1))
        {
            // e.g. "1234567" gives unit 2, and since 7 % 3 is 1 only "1" is kept, so the result is
            // Number(1, 2); "123456" keeps "123" with unit 1.
            unit = (strNum1.Length % 3) == 0 ? (strNum1.Length / 3 - 1) : (strNum1.Length / 3);
            if (strNum1.Length > 3)
            {
                if ((strNum1.Length % 3) == 0)
                {
                    leading = double.Parse(strNum1.Substring(0, strNum1.Length % 3 + 3));
                }
                else
                    leading = double.Parse(strNum1.Substring(0, strNum1.Length % 3));
                number = System.Math.Round(leading, 2) + "";
            }
            else
            {
                number = strNum1;
            }
            return new Number(double.Parse(number), unit);
        }
        var enStr = Tools.GetEnChar(strNum1);
        var numStr = Tools.GetNumberChar(strNum1);
        var length = GlobalConst.Units.Length;
        // If nothing matches, the unit stays 0; if several entries match, the last one wins.
        for (var i = 0; i < length; i++)
        {
            if (enStr == GlobalConst.Units[i])
            {
                unit = i;
            }
        }
        return new Number(double.Parse(numStr), unit);
    }
}
