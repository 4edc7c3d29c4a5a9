using System;

/// <summary>
/// Text and number helpers.
/// </summary>
public static class StringExtension
{
    public static bool IsNullOrEmpty(this string s)
    {
        return string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// 去掉首尾空白和引号
    /// </summary>
    public static string AutoCheckString(this string s)
    {
        if (s == null)
            return s;
        return s.Trim().Trim('"', '\'').Trim();
    }

    /// <summary>
    /// The number in s, or 0 when it is not one.
    /// </summary>
    public static double TryParseDouble(this string s)
    {
        double value;
        return double.TryParse(s, out value) ? value : 0;
    }

    /// <summary>
    /// The whole number in s, or 0 when it is not one.
    /// </summary>
    public static int TryParseInt(this string s)
    {
        int value;
        return int.TryParse(s, out value) ? value : 0;
    }

    /// <summary>
    /// Unix time in milliseconds to local time.
    /// </summary>
    public static DateTime TimestampToDateTimeOnMillisecons(this double milliseconds)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds((long)milliseconds).LocalDateTime;
    }

    /// <summary>
    /// value rounded to digits decimals (halves away from zero).
    /// </summary>
    public static float GetFloat(this float value, int digits)
    {
        return (float)Math.Round(value, digits, MidpointRounding.AwayFromZero);
    }
}
