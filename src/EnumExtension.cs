using UnityEngine;

public static class EnumExtension 
{
    /// <summary>
    /// 获取枚举长度
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public static int GetEnumLength(System.Type e)
    {
        // Aliased names with equal values each count, so this is not the highest value plus one.
        return System.Enum.GetNames(e).Length;
    }
}
