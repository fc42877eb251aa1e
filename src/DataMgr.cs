/*
 * Wraps PlayerPrefs behind generic Get and Set, using two lookup tables keyed by Type that map
 * int, string and float to the matching PlayerPrefs call. Get for any other type logs an error and
 * returns default. Set for any other type serialises the value to JSON and stores it as a string
 * under the same key. Get has no matching path for such values, so they must be read with
 * Get<string> and deserialised by the caller, as the managers do.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

public class DataMgr
{
    /// <summary>
    /// 数据读取方法集合
    /// 类型名+获取方法
    /// </summary>
    private static Dictionary<Type, Func<string, object>> _dataGetter = new Dictionary<Type, Func<string, object>>() {
        { typeof(int), (key) => PlayerPrefs.GetInt(key) },
        { typeof(string), (key) => PlayerPrefs.GetString(key) },
        { typeof(float), (key) => PlayerPrefs.GetFloat(key) },
    };

    /// <summary>
    /// 数据存储方法集合
    /// 类型名+存储方法
    /// </summary>
    private static Dictionary<Type, Action<string, object>> _dataSetter = new Dictionary<Type, Action<string, object>>() {
        { typeof(int), (key, value) => PlayerPrefs.SetInt(key, (int)value) },
        { typeof(string), (key, value) => PlayerPrefs.SetString(key, (string)value) },
        { typeof(float), (key, value) => PlayerPrefs.SetFloat(key, (float)value) },
    };

    /// <summary>
    /// 存储获取类型数据方法
    /// </summary>
    /// <typeparam name="T">支持类型T  目前支持类型 int float string </typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    public static T Get<T>(string key)
    {
        Type type = typeof(T);
        TypeConverter converter = TypeDescriptor.GetConverter(type);

        if (_dataGetter.ContainsKey(type))
        {
            // The converter converts to the same type it read, so this amounts to unboxing the
            // PlayerPrefs result as T.
            return (T)converter.ConvertTo(_dataGetter[type](key), type);
        }
        else
        {
            Debug.LogError("当前数据存储中无此类型数据，类型名:" + typeof(T).Name);
            return default(T);
        }
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    /// <typeparam name="T">支持类型T  目前支持类型 int float string </typeparam>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void Set<T>(string key, T value)
    {
        Type type = typeof(T);
        // Types other than string, int and float are turned into a JSON string instead of being
        // rejected.
        if(!(typeof(T)==typeof(string) || typeof(T) == typeof(int) || typeof(T) == typeof(float)))
        {
            if (_dataGetter.ContainsKey(typeof(string)))
            {
                _dataSetter[typeof(string)](key, JsonConvert.SerializeObject(value));
                return;
            }
            else
            {
                Debug.LogError("当前数据存储中无此类型数据，数据为key:" + key + "  value:" + value);
                return;
            }
        }
        if (_dataGetter.ContainsKey(type))
        {
            // The cast inside the setter lambda matches T here, because only the three registered
            // types get past the check above.
            _dataSetter[type](key, value);
        }
        else
        {
            Debug.LogError("当前数据存储中无此类型数据，数据为key:" + key + "  value:" + value);
        }
    }

    /// <summary>
    /// 删除本地key对应的数据
    /// </summary>
    /// <param name="key"></param>
    private static void Clear(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
    /// <summary>
    /// 删除全部本地数据
    /// </summary>
    public static void ClearAll()
    {
        // Removes every PlayerPrefs key, including the ones all managers use for saved progress.
        PlayerPrefs.DeleteAll();
    }
}
