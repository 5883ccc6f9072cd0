using UnityEngine;

namespace QUADABEX
{
    public sealed class GameHTTPHandler_Clone : HTTPHandlerBase
    {
        protected override void OnInitialize()
        {
            ResetCurrentRequestInfo();
        }

        /// <summary>
        /// Reads the cached game address, resolved on first use.
        /// </summary>
        protected override string GetServerUrl()
        {
            return PJConfigHandler.instance.GameServerURL;
        }
    }
}
