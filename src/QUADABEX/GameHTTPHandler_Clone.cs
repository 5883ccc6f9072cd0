/*
 * Game server request handler on HTTPHandlerBase. Its static instance forwards to
 * NetSingleton<GameHTTPHandler_Clone>.instance, so callers can reach it through this type's name.
 */
using UnityEngine;

namespace QUADABEX
{
    public sealed class GameHTTPHandler_Clone : HTTPHandlerBase
    {
        public static GameHTTPHandler_Clone instance { get { return NetSingleton<GameHTTPHandler_Clone>.instance; } }

        protected override void OnInitialize()
        {
            ResetCurrentRequestInfo();
        }

        protected override string GetServerUrl()
        {
            return PJConfigHandler.instance.GameServerURL;
        }
    }
}
