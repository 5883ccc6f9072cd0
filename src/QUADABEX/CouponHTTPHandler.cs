/*
 * NetSingleton is typed on CouponHTTPHandler_Clone, and the private constructor blocks direct
 * construction.
 */
using UnityEngine;

using BestHTTP.Decompression.Zlib;

namespace QUADABEX
{
    public class CouponHTTPHandler : NetSingleton<CouponHTTPHandler_Clone>
    {
        private CouponHTTPHandler()
        {
        }
    }
}
