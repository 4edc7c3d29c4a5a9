using UnityEngine;

public static class MathfExtension
{
    /// <summary>
    /// 判断2个字符串是谁大,返回大的,注:内部自动转数字类型
    /// </summary>
    /// <param name="s1">字符串1</param>
    /// <param name="s2">字符串2</param>
    /// <returns></returns>
    public static string Max(this string s1, string s2)
    {
        // Equal parsed values return s2. The original text is returned, not the number.
        if (s1.TryParseInt() <= s2.TryParseInt())
        {
            return s2;
        }
        else
        {
            return s1;
        }
    }

    /// <summary>
    /// 判断2个字符串是谁小,返回小的,注:内部自动转数字类型
    /// </summary>
    /// <param name="s1">字符串1</param>
    /// <param name="s2">字符串2</param>
    /// <returns></returns>
    public static string Min(this string s1, string s2)
    {
        // Equal parsed values also return s2 here.
        if (s1.TryParseInt() >= s2.TryParseInt())
        {
            return s2;
        }
        else
        {
            return s1;
        }
    }

    /// <summary>
    /// 保留1位小数
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double Value_F1(this double value)
    {
        // Rounds through text using the current culture: 3.14159 becomes "3.1", which is parsed
        // back to 3.1.
        return string.Format("{0:F1}", value).TryParseDouble();
    }
}
