/*
 * Billing request handler on HTTPHandlerBase. It resets its request info when initialised and
 * targets PJConfigHandler's billing address.
 */
using UnityEngine;

namespace QUADABEX
{
    public sealed class BillingHTTPHandler_Clone : HTTPHandlerBase
    {
        protected override void OnInitialize()
        {
            ResetCurrentRequestInfo();
        }

        protected override string GetServerUrl()
        {
            return PJConfigHandler.instance.BillingServerURL;
        }
    }
}
