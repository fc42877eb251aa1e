/*
 * Static helpers for Unix-second time, screen-shape checks, digit and letter filtering, and
 * in-place shuffling. Day boundaries use local midnight, while GetCurTime is UTC epoch seconds.
 * Every time value is truncated to int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时间、设备与字符串工具。时间均为 unix 秒。
/// </summary>
public static class Tools
{
    /// <summary>
    /// 当前时间
    /// </summary>
    public static int GetCurTime()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 今天零点
    /// </summary>
    public static int GetCurDayTime()
    {
        // DateTime.Today has local kind, so the offset applies the local zone and the result is
        // local midnight as epoch seconds.
        return (int)new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
    }

    /// <summary>
    /// 明天零点
    /// </summary>
    public static int GetNextDayTime()
    {
        return (int)new DateTimeOffset(DateTime.Today.AddDays(1)).ToUnixTimeSeconds();
    }

    public static int getCurHour()
    {
        return DateTime.Now.Hour;
    }

    /// <summary>
    /// 宽高比小于 1.5 视为平板
    /// </summary>
    public static bool IsPad()
    {
        // The ratio is height over width. A 1536x2048 portrait screen gives 1.33 and counts as a
        // pad, and any landscape screen also falls below 1.5.
        return (float)Screen.height / Screen.width < 1.5f;
    }

    /// <summary>
    /// 宽高比大于 2 视为刘海屏
    /// </summary>
    public static bool IsIPhoneX()
    {
        return (float)Screen.height / Screen.width > 2f;
    }

    /// <summary>
    /// 是否全为数字
    /// </summary>
    public static bool IsNumber(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return false;
        }
        foreach (char c in s)
        {
            if (c < '0' || c > '9')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 取出字母部分，如 "1.5mm" 得 "mm"
    /// </summary>
    public static string GetEnChar(string s)
    {
        string str = "";
        foreach (char c in s)
        {
            if (char.IsLetter(c))
            {
                str += c;
            }
        }
        return str;
    }

    /// <summary>
    /// 取出数字部分，如 "1.5mm" 得 "1.5"
    /// </summary>
    public static string GetNumberChar(string s)
    {
        string str = "";
        foreach (char c in s)
        {
            // Keeps every '.', so "1.2.3kg" yields "1.2.3". char.IsDigit also accepts non-ASCII
            // digits, unlike IsNumber.
            if (char.IsDigit(c) || c == '.')
            {
                str += c;
            }
        }
        return str;
    }

    /// <summary>
    /// 原地打乱
    /// </summary>
    public static void SortRandom<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // Fisher–Yates shuffle. j covers 0..i inclusive, so an element may stay put. Lists of
            // 0 or 1 items are left unchanged.
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
