namespace QUADABEX
{
    /// <summary>
    /// Asks Game Center for the signature that proves the local player to the login server. Game
    /// Center is not available here, so Generate reports failure.
    /// </summary>
    public static class GameCenterSignature
    {
        public delegate void OnSucceeded(string publicKeyUrl, ulong timeStamp, string signature, string salt, string playerID, string alias, string bundleID);
        public delegate void OnFailed(string reason);

        public static void Generate(OnSucceeded onSucceeded, OnFailed onFailed)
        {
            onFailed("Game Center is not available");
        }
    }
}
