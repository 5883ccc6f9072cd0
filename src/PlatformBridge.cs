using UnityEngine;

/// <summary>
/// Calls into the device platform.
/// </summary>
public static class PlatformBridge
{
    public static string GetAppVersion()
    {
        return Application.version;
    }

    public static void CopyToClipboard(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }
}
