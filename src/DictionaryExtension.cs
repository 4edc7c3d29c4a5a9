using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 字典扩展
/// </summary>
public static class DictionaryExtension
{
    /// <summary>
    /// 获取值(避免key未存在报错)
    /// </summary>
    /// <typeparam name="Tkey"></typeparam>
    /// <typeparam name="Tvalue"></typeparam>
    /// <param name="dict"></param>
    /// <param name="key"></param>
    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        // A missing key returns default(Tvalue), such as null or 0, which looks the same as a
        // stored default.
        dict.TryGetValue(key, out Tvalue value);
        return value;
    }

    /// <summary>
    /// 添加字典值
    /// </summary>
    /// <typeparam name="Tkey"></typeparam>
    /// <typeparam name="Tvalue"></typeparam>
    /// <param name="dict"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void AddData<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key, Tvalue value)
    {
        // Overwrites an existing key instead of throwing as Dictionary.Add would.
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key, value);
        }
    }

    /// <summary>
    /// 字典移除Key(检查是否包含)
    /// </summary>
    /// <typeparam name="Tkey"></typeparam>
    /// <typeparam name="Tvalue"></typeparam>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    public static void RemoveKey<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dic, Tkey key)
    {
        // A missing key is a no-op. A null key still throws, from ContainsKey.
        if (dic.ContainsKey(key))
            dic.Remove(key);
    }
}
