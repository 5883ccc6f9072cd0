// Stands in for the Unity engine (GUIUtility): the system clipboard that PlatformBridge copies to, kept as a string.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
