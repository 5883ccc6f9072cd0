/*
 * Login-server handler that keeps HTTPHandlerBase's request flow, reads its URL from
 * PJConfigHandler's LoginServerURL, and on Awake resets the request state and sets attbb's value
 * to 100.
 */
using UnityEngine;
using JsonFx.Json;

namespace QUADABEX
{
     // singletone
    public sealed class LoginHTTPHandler_Clone : HTTPHandlerBase
    {
        private int fennodex;

        public LoginHTTPHandler_Clone()
        {
        }

        public int attbb { get { return fennodex; } } 

        protected override void OnInitialize()
        {
            ResetCurrentRequestInfo();
            fennodex = 100;
        }

        protected override string GetServerUrl()
        {
            return GSingleton<PJConfigHandler>.instance.LoginServerURL;
        }
    }
}
