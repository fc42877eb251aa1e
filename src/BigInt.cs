/*
 * Signed integers of any length, held as a decimal digit string plus a sign flag, with arithmetic
 * and comparison operators built on string extension methods that work on unsigned digit strings.
 * Each operator works out the result's sign from the operands' signs and magnitudes. It then
 * passes the magnitudes to Add, Subtract, Multiply, Divide or DivideToFloat, which walk the digits
 * from the right with carries or borrows. Comparisons come down to GreaterThan and GreaterOrEqual,
 * which compare lengths first, so every digit string is expected to have no leading zeros. The
 * getStr and getStr2 extensions turn a digit string into short text with a unit suffix taken from
 * GlobalConst.Units.
 */
using System;
using System.Text;
using UnityEngine;
/// <summary>
/// The fields are public and the class is marked serializable, so Unity's serializer can store
/// value and positiveNumber directly.
/// </summary>
[Serializable]
public class BigInt {

    /// <summary>
    /// Magnitude only, as decimal digits with no sign; zero is "0". The comparisons need it to have
    /// no leading zeros.
    /// </summary>
    public string value;
    /// <summary>
    /// Sign flag. Zero can carry either flag, and == and Equals treat a positive "0" and a negative
    /// "0" as different values.
    /// </summary>
    public bool positiveNumber;
    /// <summary>
    /// C# overload rules pick this constructor over the defaulted one below when no arguments are
    /// given; both give positive zero.
    /// </summary>
    public BigInt()
    {
        this.value = "0";
        this.positiveNumber = true;
    }
    /// <summary>
    /// Stores the digit string as given, without checking or trimming it, so callers must pass
    /// plain digits with no sign and no leading zeros.
    /// </summary>
    public BigInt(string value = "0", bool positiveNumber = true)
    {
        this.value = value;
        this.positiveNumber = positiveNumber;
    }
    /// <summary>
    /// Splits an int into magnitude and sign, e.g. -42 gives value "42" and positiveNumber false.
    /// For int.MinValue, Math.Abs throws OverflowException.
    /// </summary>
    public BigInt(int value)
    {
        this.value = Math.Abs(value).ToString();
        this.positiveNumber = value >= 0;
    }
    public override bool Equals(object o)
    {
        // o must be a non-null BigInt: the cast throws for any other type, and a null o fails when
        // b.value is read.
        BigInt b = (BigInt)o;
        return this.value == b.value && this.positiveNumber == b.positiveNumber;
    }
    public override int GetHashCode()
    {
        // Hashes the same signed text that Equals compares, so equal values give equal hashes.
        return ((this.positiveNumber ? "" : "-") + this.value).GetHashCode();
    }
    public static BigInt operator +(BigInt num1, BigInt num2)
    {
        var num = new BigInt();
        // With the same sign, the magnitudes add and the sign is kept. With different signs,
        // Subtract (which orders its inputs itself) gives the magnitude difference and the larger
        // side gives the sign. e.g. 5 + (-8): Subtract gives "3", 5 < 8, so the sign comes from
        // num2 and the result is -3.
        if (num1.positiveNumber == num2.positiveNumber)
        {
            num.value = num1.value.Add(num2.value);
            num.positiveNumber = num1.positiveNumber;
        }
        else
        {
            num.value = num1.value.Subtract(num2.value);
            // On equal magnitudes the result is zero with num1's sign.
            if (num1.value.GreaterOrEqual(num2.value))
            {
                num.positiveNumber = num1.positiveNumber;
            }
            else
            {
                num.positiveNumber = num2.positiveNumber;
            }
        }
        return num;

    }
    public static BigInt operator +(BigInt num1, string num2)
    {
        var num = new BigInt();
        // num2 is read as a non-negative magnitude. When |num1| is at least num2, num1's sign is
        // kept and the magnitudes add or subtract. Otherwise num2 dominates and the result is
        // positive, e.g. -3 + "5" gives "5".Subtract("3") = 2.
        if (num1.value.GreaterOrEqual(num2))
        {
            num.positiveNumber = num1.positiveNumber;
            if (num1.positiveNumber)
            {
                num.value = num1.value.Add(num2);
            }
            else num.value = num1.value.Subtract(num2);
        }
        else
        {
            num.positiveNumber = true;
            if (num1.positiveNumber)
            {
                num.value = num2.Add(num1.value);
            }
            else num.value = num2.Subtract(num1.value);
        }
        return num;
    }
    public static BigInt operator -(BigInt num1, string num2)
    {
        var num = new BigInt();
        // num2 is again read as non-negative. For 3 - "5": 3 < 5, so the else branch runs,
        // Subtract gives "2" and the sign is negative, so -2. For -3 - "5" the magnitudes add to 8
        // and the result stays negative.
        if (num1.value.GreaterOrEqual(num2))
        {
            if (num1.positiveNumber)
            {
                num.value = num1.value.Subtract(num2);
                num.positiveNumber = true;
            }
            else
            {
                num.value = num1.value.Add(num2);
                num.positiveNumber = false;
            }
        }
        else
        {
            num.positiveNumber = false;
            if (num1.positiveNumber)
            {
                num.value = num1.value.Subtract(num2);
            }
            else
            {
                num.value = num1.value.Add(num2);
            }
        }
        return num;
    }
    public static BigInt operator -(BigInt num1, BigInt num2)
    {
        var num = new BigInt();
        // With equal signs the magnitudes subtract, and num1's sign flips when num2 is larger,
        // e.g. 3 - 5 gives "2" with sign !true, so -2. With unequal signs the magnitudes add and
        // num1's sign is kept, e.g. 3 - (-5) = 8.
        if (num1.positiveNumber == num2.positiveNumber)
        {
            num.value = num1.value.Subtract(num2.value);
            if (num1.value.GreaterOrEqual(num2.value))
            {
                num.positiveNumber = num1.positiveNumber;
            }
            else num.positiveNumber = !num1.positiveNumber;
        }
        else
        {
            num.value = num1.value.Add(num2.value);
            num.positiveNumber = num1.positiveNumber;
        }
        return num;
    }
    public static BigInt operator *(BigInt num1, int num2)
    {
        var num = new BigInt();
        num.value = num1.value.Multiply(Math.Abs(num2));
        // The result is positive when both signs agree, e.g. -4 * -3: false == false gives true,
        // and "4".Multiply(3) gives 12.
        num.positiveNumber = num1.positiveNumber == (num2 >= 0);
        return num;
    }
    public static BigInt operator *(BigInt num1, float num2)
    {
        // Scales by the factor rounded to two decimals. The factor becomes a whole percentage, the
        // digits are multiplied by it, and the /100 operator cuts the last two digits, e.g. 250 *
        // 1.5f: percent 150, "37500", then "375".
        var num = new BigInt();
        // The outer Math.Round stops the cast from truncating, e.g. 1.15 * 100 is 114.999... as a
        // double; it rounds to 115 instead of being cast to 114.
        var percent = (int)Math.Round(Math.Round(num2, 2) * 100);
        num.value = num1.value.Multiply(percent);
        num.positiveNumber = num1.positiveNumber;
        // Divide only drops digits, so the magnitude of the result is truncated, not rounded.
        num /= 100;
        return num;
    }

    public static BigInt operator /(BigInt num1, int num2)
    {
        var num = new BigInt();
        // Divide only shifts off decimal digits, so num2 is expected to be a power of ten; the
        // sign is num1's.
        num.value = num1.value.Divide(num2);
        num.positiveNumber = num1.positiveNumber;
        return num;
    }

    public static float operator /(BigInt num1, BigInt num2)
    {

        // Returns the ratio of the magnitudes only; neither sign affects the float. The result is
        // approximate once both operands have more than three digits.
        return num1.value.DivideToFloat(num2.value);
    }

    public static BigInt operator /(BigInt num1, string num2)
    {
        // num2 is read as a non-negative magnitude, and the sign is copied from num1.
        var num = new BigInt();
        // The float quotient is cut to its whole part, so a ratio below 1 gives "0".
        num.value = ((long)num1.value.DivideToFloat(num2)).ToString();
        num.positiveNumber = num1.positiveNumber;
        return num;
    }

    /// <summary>
    /// 大于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator >(BigInt num1, BigInt num2)
    {
        // With the same sign, the magnitudes are compared, in reverse order for negatives, since
        // -7 > -9. With different signs, whichever one is positive is greater, so positive zero
        // counts as greater than negative zero.
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num1.value.GreaterThan(num2.value);
            }
            else
            {
                return num2.value.GreaterThan(num1.value);
            }
        }
        else return num1.positiveNumber;
    }
    /// <summary>
    /// 大于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator >(BigInt num1, string num2)
    {
        // num2 is a non-negative magnitude, so a negative num1 is never greater.
        if (!num1.positiveNumber)
            return false;
        return num1.value.GreaterThan(num2);
    }
    /// <summary>
    /// 大于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator >(BigInt num1, int num2)
    {
        // The test num2 > 0 puts an int zero on the negative side, e.g. -5 > 0 stays in this
        // branch and checks "0".GreaterThan("5"), which is false.
        if (num1.positiveNumber == (num2 > 0))
        {
            if (num1.positiveNumber)
            {
                return num1.value.GreaterThan(Math.Abs(num2).ToString());
            }
            else
            {
                return Math.Abs(num2).ToString().GreaterThan(num1.value);
            }

        }
        else
        {
            // A positive num1 against 0 lands here. Positive zero must be caught first, or 0 > 0
            // would return true; 5 > 0 goes on to return true.
            if (num1.value == "0" && num2 == 0) return false;
            return num1.positiveNumber;
        }
    }
    /// <summary>
    /// 小于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator <(BigInt num1, BigInt num2)
    {
        // Mirror of the BigInt > operator: with the same sign, the magnitudes are compared in
        // reverse order for negatives; with different signs, num1 is less only when num2 is the
        // positive one.
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num2.value.GreaterThan(num1.value);
            }
            else
            {
                return num1.value.GreaterThan(num2.value);
            }
        }
        else return num2.positiveNumber;
    }
    /// <summary>
    /// 小于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator <(BigInt num1, string num2)
    {
        // A negative num1 always counts as less than the non-negative num2.
        if (!num1.positiveNumber)
            return true;
        return num2.GreaterThan(num1.value);
    }
    /// <summary>
    /// 小于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator <(BigInt num1, int num2)
    {
        // Zero is handled as in the int > operator: an int zero counts as the negative side, so a
        // positive zero against 0 reaches the else branch and is caught there.
        if (num1.positiveNumber == (num2 > 0))
        {
            if (num1.positiveNumber)
            {
                return Math.Abs(num2).ToString().GreaterThan(num1.value);
            }
            else
            {
                return num1.value.GreaterThan(Math.Abs(num2).ToString());
            }
        }
        else
        {
            if (num1.value == "0" && num2 == 0) return false;
            return num2 > 0;
        }
    }
    /// <summary>
    /// 大于等于 小于等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator >=(BigInt num1, BigInt num2)
    {
        // With the same sign this is GreaterOrEqual on the magnitudes, swapped for negatives, e.g.
        // -3 >= -5 checks whether "5" is at least "3".
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num1.value.GreaterOrEqual(num2.value);
            }
            else
            {
                return num2.value.GreaterOrEqual(num1.value);
            }
        }
        else return num1.positiveNumber;
    }
    public static bool operator <=(BigInt num1, BigInt num2)
    {
        // Mirror of >=: with different signs the result is true only when num2 is the positive
        // one.
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num2.value.GreaterOrEqual(num1.value);
            }
            else
            {
                return num1.value.GreaterOrEqual(num2.value);
            }
        }
        else return num2.positiveNumber;
    }
    /// <summary>
    /// 大于等于 小于等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator >=(BigInt num1, string num2)
    {
        // A negative num1 always gives false here, even negative zero against "0".
        if (!num1.positiveNumber)
            return false;
        return num1.value.GreaterOrEqual(num2);
    }
    public static bool operator <=(BigInt num1, string num2)
    {
        // A negative num1 always gives true, since num2 is read as non-negative.
        if (!num1.positiveNumber)
            return true;
        return num2.GreaterOrEqual(num1.value);
    }
    /// <summary>
    /// 大于等于 小于等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator >=(BigInt num1, int num2)
    {
        // Here num2 >= 0 puts an int zero with the positives, so zero needs no special case: a
        // positive zero meets 0 in this branch, where "0" ≥ "0" holds.
        if (num1.positiveNumber == (num2 >= 0))
        {
            if (num1.positiveNumber)
            {
                return num1.value.GreaterOrEqual(Math.Abs(num2).ToString());
            }
            else
            {
                return Math.Abs(num2).ToString().GreaterOrEqual(num1.value);
            }
        }
        else
        {
            // The signs differ: true only when num1 is non-negative and num2 is below zero.
            return num2 < 0;
        }
    }
    public static bool operator <=(BigInt num1, int num2)
    {
        if (num1.positiveNumber == (num2 >= 0))
        {
            if (num1.positiveNumber)
            {
                return Math.Abs(num2).ToString().GreaterOrEqual(num1.value);
            }
            else
            {
                return num1.value.GreaterOrEqual(Math.Abs(num2).ToString());
            }
        }
        else
        {
            // The signs differ: true only when num1 is negative and num2 is zero or more.
            return num2 >= 0;
        }
    }

    /// <summary>
    /// 等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator ==(BigInt num1, BigInt num2)
    {
        // Compares the digit text and the sign directly, so both sides must be in the same normal
        // form: "007" and "7" differ, as do positive and negative zero.
        return num1.value == num2.value && num1.positiveNumber == num2.positiveNumber;
    }
    /// <summary>
    /// 等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator ==(BigInt num1, string num2)
    {
        // The string is read as a positive value, so a negative num1 never matches.
        return num1.value == num2 && num1.positiveNumber;
    }
    /// <summary>
    /// 等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator ==(BigInt num1, int num2)
    {
        // Compares against the int's digits and sign; an int 0 matches only a positive "0".
        return num1.value == Math.Abs(num2).ToString() && num1.positiveNumber == (num2 >= 0);
    }
    /// <summary>
    /// 不等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator !=(BigInt num1, BigInt num2)
    {
        return num1.value != num2.value || num1.positiveNumber != num2.positiveNumber;
    }
    /// <summary>
    /// 不等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator !=(BigInt num1, string num2)
    {
        return num1.value != num2 || !num1.positiveNumber;
    }
    /// <summary>
    /// 不等于
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static bool operator !=(BigInt num1, int num2)
    {
        return num1.value != Math.Abs(num2).ToString() || num1.positiveNumber != (num2 >= 0);
    }
}
/// <summary>
/// Unsigned digit-string arithmetic behind BigInt. Every method expects plain decimal digits with
/// no sign, and the comparisons also need no leading zeros.
/// </summary>
public static class BigIntExpand
{
    #region int间运算

    //加法
    public static string Add(this string strNum1, string strNum2)
    {
        // Left-pads the shorter string with zeros to equal length, then adds column by column from
        // the right, carrying into the next column. The carry is never split off the leftmost
        // column, so its value (at most 19) is written whole, e.g. "95" + "7": pad to "07"; the
        // right column gives 12 (write 2, carry 1) and the left gives 10, so the result is "102".
        var maxlen = strNum1.Length > strNum2.Length ? strNum1.Length : strNum2.Length;
        if (strNum1.Length > strNum2.Length)
        {
            var sb1 = new StringBuilder(5);
            sb1.Append(strNum2);
            for (var i = 0; i < strNum1.Length - strNum2.Length; i++)
            {
                sb1.Insert(0, '0');
            }
            strNum2 = sb1.ToString();
        }
        else
        {
            var sb1 = new StringBuilder(5);
            sb1.Append(strNum1);
            for (var i = 0; i < strNum2.Length - strNum1.Length; i++)
            {
                sb1.Insert(0, '0');
            }
            strNum1 = sb1.ToString();
        }
        var result = new int[maxlen];
        for (var i = 0; i < maxlen; i++)
        {
            result[i] = 0;
        }
        var sb = new StringBuilder(5);
        for (var i = maxlen - 1; i >= 0; i--)
        {
            // int.Parse throws FormatException on any non-digit character, such as a minus sign.
            result[i] = result[i] + int.Parse(strNum1[i].ToString()) + int.Parse(strNum2[i].ToString());
            if (result[i] >= 10 && i >= 1)
            {
                result[i - 1] += result[i] / 10;
                result[i] = result[i] % 10;
            }
            sb.Insert(0, result[i]);
        }
        return sb.ToString();
    }

    //减法
    public static string Subtract(this string num1, string num2)
    {
        // Returns the magnitude of num1 - num2. GreaterOrEqual picks the larger input, so the
        // argument order does not matter and the sign is left to the caller.
        var max = num1.GreaterOrEqual(num2) ? num1 : num2;
        var min = num1.GreaterOrEqual(num2) ? num2 : num1;
        var maxlen = max.Length;
        var sb1 = new StringBuilder(5);
        sb1.Append(min);
        for (var i = 0; i < max.Length - min.Length; i++)
        {
            sb1.Insert(0, '0');
        }
        min = sb1.ToString();
        var result = new int[maxlen];
        for (var i = 0; i < maxlen; i++)
        {
            result[i] = 0;
        }
        var sb = new StringBuilder(5);

        // A column that goes negative borrows from the column to its left, e.g. "100" - "1": min
        // becomes "001"; the right column gives -1 (write 9, borrow), the middle also -1 (write 9,
        // borrow), and the left gives 0, so "099".
        for (var i = maxlen - 1; i >= 0; i--)
        {
            result[i] = result[i] + (int.Parse(max[i].ToString()) - int.Parse(min[i].ToString()));
            if (result[i] < 0 && i >= 1)
            {
                result[i - 1]--;
                result[i] = 10 + result[i];
            }
            sb.Insert(0, result[i]);
        }
        // Drops leading zeros, e.g. "099" becomes "99"; an all-zero result becomes "0".
        var sb2 = new StringBuilder(5);
        var flag = true;
        for (var i = 0; i < sb.Length; i++)
        {
            if (sb[i] != '0')
            {
                flag = false;
            }
            if (!flag)
            {
                sb2.Append(sb[i]);
            }
        }
        if (sb2.Length == 0)
        {
            sb2.Append("0");
        }
        return sb2.ToString();
    }
    //去除前置0
    private static string removeFrontZero(string number)
    {
        // Returns "0" for an empty or all-zero string, and the input unchanged when it already
        // starts with a non-zero digit.
        var sb = new StringBuilder(5);
        if (number.Length == 0)
        {
            return "0";
        }
        if (number[0] != '0')
        {
            return number;
        }
        var flag = true;
        for (var i = 0; i < number.Length; i++)
        {
            if (number[i] != '0')
            {
                flag = false;
            }
            if (!flag)
            {
                sb.Append(number[i]);
            }
        }
        if (sb.Length == 0)
        {
            sb.Append("0");
        }
        return sb.ToString();
    }
    //num1>=num2 true
    public static bool GreaterOrEqual(this string strNum1, string strNum2)
    {
        // A longer string counts as larger without any digit being read, which holds only when
        // neither side has leading zeros. At equal length the first differing digit decides, and
        // equal strings return true.
        if (strNum1.Length > strNum2.Length) return true;
        else if (strNum1.Length < strNum2.Length) return false;
        for (var i = 0; i < strNum1.Length; i++)
        {
            if (strNum1[i] != strNum2[i])
            {
                return int.Parse(strNum1[i].ToString()) >= int.Parse(strNum2[i].ToString());
            }
        }
        return true;
    }
    //num1>num2 true
    public static bool GreaterThan(this string strNum1, string strNum2)
    {
        // Same as GreaterOrEqual, except that equal strings return false.
        if (strNum1.Length > strNum2.Length) return true;
        else if (strNum1.Length < strNum2.Length) return false;
        for (var i = 0; i < strNum1.Length; i++)
        {
            if (strNum1[i] != strNum2[i])
            {
                return int.Parse(strNum1[i].ToString()) > int.Parse(strNum2[i].ToString());
            }
        }
        return false;
    }
    #endregion

    #region int,float运算
    //乘法
    public static string Multiply(this string strNum1, int num)
    {
        // Multiplies each digit by num from the right, carrying the tens into the next column; the
        // leftmost column keeps its whole value and is written at once. e.g. "25" * 3: 15 (write
        // 5, carry 1), then 1 + 6 = 7, giving "75". Multiplying by 0 yields all zeros, which
        // removeFrontZero turns into "0".
        var maxlen = strNum1.Length;
        var result = new int[maxlen];
        for (var i = 0; i < maxlen; i++)
        {
            result[i] = 0;
        }
        var sb = new StringBuilder(5);
        for (var i = maxlen - 1; i >= 0; i--)
        {
            result[i] = result[i] + int.Parse(strNum1[i].ToString()) * num;
            if (result[i] >= 10 && i >= 1)
            {
                result[i - 1] += result[i] / 10;
                result[i] = result[i] % 10;
            }
            sb.Insert(0, result[i]);
        }

        return removeFrontZero(sb.ToString());
    }

    //净除法
    public static string Divide(this string strNum1, int num)
    {
        // Division here only removes trailing digits. num is counted down to how many times it can
        // be divided by 10 while still at least 10, and that many digits are cut off, e.g. "12345"
        // with 100 gives "123". Any other divisor only logs a warning, and 25 then acts as 10.
        if (num % 10 != 0)
        {
            Debug.LogWarning("除数不是10的n次方");
        }
        // A zero divisor or a zero dividend gives "0" instead of throwing.
        if (strNum1 == "0" || num == 0) return "0";
        var zero = 0;
        while (num >= 10)
        {
            num /= 10;
            zero++;
        }
        // When every digit would be cut off, the quotient is "0".
        if (strNum1 == "0" || strNum1.Length <= zero) return "0";
        else return removeFrontZero(strNum1.Substring(0, strNum1.Length - zero));
    }

    /// <summary>
    /// 返回num1/num2=?
    /// </summary>
    /// <param name="strNum1"></param>
    /// <param name="strNum2"></param>
    /// <returns></returns>
    public static float DivideToFloat(this string strNum1, string strNum2)
    {
        // A zero on either side gives 0 rather than an infinity or NaN.
        if (strNum1 == "0" || strNum2 == "0") return 0.0f;
        // When the lengths differ by 15 or more, the result is fixed at 1 or 0 without parsing.
        if (strNum1.Length - strNum2.Length >= 15) return 1f;
        if (strNum1.Length - strNum2.Length <= -15) return 0f;
        // When both have more than three digits, the shorter is cut to its first three digits and
        // the longer to three plus the length difference. Both lose the same number of trailing
        // digits, so the ratio holds, e.g. "123456" / "7890" becomes 12345 / 789 ≈ 15.646, against
        // an exact 15.647.
        if (strNum2.Length > 3 && strNum1.Length > 3)
        {
            float num1, num2;
            if (strNum1.Length > strNum2.Length)
            {
                num2 = float.Parse(strNum2.Substring(0, 3));
                num1 = float.Parse(strNum1.Substring(0, 3 + strNum1.Length - strNum2.Length));
            }
            else
            {
                num1 = float.Parse(strNum1.Substring(0, 3));
                num2 = float.Parse(strNum2.Substring(0, 3 + strNum2.Length - strNum1.Length));
            }
            return num1 / num2;
        }
        else return float.Parse(strNum1) / float.Parse(strNum2);
    }

    /// <summary>
    /// 保留1位小数
    /// </summary>
    /// <param name="strNum1"></param>
    /// <returns></returns>
    public static string getStr2(this string strNum1)
    {
        // Shortens a digit string to its leading group with one decimal, truncated, plus a unit
        // from GlobalConst.Units chosen by how many three-digit groups follow it.
        int unit;
        string str;
        if (strNum1.Length > 3)
        {
            // The unit index counts the full groups after the leading one, e.g. 7 digits give 2
            // and 6 digits give 1.
            unit = (strNum1.Length % 3) == 0 ? (strNum1.Length / 3 - 1) : (strNum1.Length / 3);
            double leading;
            if ((strNum1.Length % 3) == 0)
            {
                // Reads the leading group plus the next three digits and divides by 1000, e.g.
                // "1234567" reads "1234" as 1.234 and shows "1.2"; "123456" reads 123.456 and
                // shows "123.4".
                leading = double.Parse(strNum1.Substring(0, 6)) / 1000;
            }
            else leading = double.Parse(strNum1.Substring(0, strNum1.Length % 3 + 3)) / 1000;
            // Multiplying by 10, casting to int and dividing by 10 truncates to one decimal rather
            // than rounding, e.g. 1.299 becomes 1.2.
            str = ((int)(leading * 10) / 10f).ToString();
        }
        else
        {
            unit = 0;
            // Up to three digits are shown as they are, with unit 0.
            str = strNum1;
        }
        return str + GlobalConst.Units[unit];
    }

    public static string getStr(this string strNum1)
    {
        int unit;
        string str;
        if (strNum1.Length > 3)
        {
            // Same grouping as getStr2.
            unit = (strNum1.Length % 3) == 0 ? (strNum1.Length / 3 - 1) : (strNum1.Length / 3);
            double leading;
            if ((strNum1.Length % 3) == 0)
            {
                leading = double.Parse(strNum1.Substring(0, 6)) / 1000;
            }
            else leading = double.Parse(strNum1.Substring(0, strNum1.Length % 3 + 3)) / 1000;
            // The value is cut to a whole number, e.g. "1234567" gives "1" and "123456" gives
            // "123".
            str = ((int)((int)(leading * 10) / 10f)).ToString();
        }
        else
        {
            unit = 0;
            str = strNum1;
        }
        return str + GlobalConst.Units[unit];
    }
    public static BigInt getOpposite(this BigInt num1)
    {
        // Builds a new BigInt with the same digits and the opposite sign; num1 itself is not
        // changed.
        return new BigInt(num1.value, !num1.positiveNumber);
    }
    public static BigInt getBigInt(this string num1, bool positiveNumber = true)
    {
        // Wraps the string as given, without checking its digits.
        return new BigInt(num1, positiveNumber);
    }

    public static string getStr2(this BigInt num1)
    {
        // Adds a minus sign in front of the formatted magnitude for negative values.
        return (num1.positiveNumber ? "" : "-") + num1.value.getStr2();
    }
    public static string getStr(this BigInt num1)
    {
        return (num1.positiveNumber ? "" : "-") + num1.value.getStr();
    }
    #endregion
}
