using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared helpers for strings, server times and input. Server times are unix time in
/// milliseconds, read as UTC.
/// </summary>
public static class Util
{
    private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Joins the parts in order, e.g. ("Lv.", "3") gives "Lv.3".
    /// </summary>
    public static string StringFormat(params string[] strings)
    {
        return string.Concat(strings);
    }

    public static DateTime ConvertUnixTimeToDateTime(double unixTimeMilliSecond)
    {
        return UNIX_EPOCH.AddMilliseconds(unixTimeMilliSecond);
    }

    /// <summary>
    /// Text that is not a number reads as 0, the unix epoch.
    /// </summary>
    public static DateTime ConvertUnixTimeToDateTime(this string unixTimeMilliSecond)
    {
        double unixTime = 0;
        double.TryParse(unixTimeMilliSecond, NumberStyles.Float, CultureInfo.InvariantCulture, out unixTime);
        return ConvertUnixTimeToDateTime(unixTime);
    }

    public static double ConvertDateTimeToUnixTime(DateTime dateTime)
    {
        return (dateTime - UNIX_EPOCH).TotalMilliseconds;
    }

    /// <summary>
    /// True once the local UTC clock has reached the time.
    /// </summary>
    public static bool IsTimeOver(DateTime dateTime)
    {
        return dateTime <= DateTime.UtcNow;
    }

    /// <summary>
    /// Groups thousands with commas, e.g. 1234567 gives "1,234,567".
    /// </summary>
    public static string GetPriceStringFromValue(long value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static string GetPriceStringFromValue(ulong value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }

    public static bool GetInputDown()
    {
        return Input.GetKeyDown(KeyCode.Mouse0);
    }

    public static bool GetInputUp()
    {
        return Input.GetKeyUp(KeyCode.Mouse0);
    }
}
