/*
 * Declares a class deriving from NetSingleton over another type, with only a private, empty
 * constructor.
 */
using UnityEngine;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Transports;
using QUADABEX;
using PlatformSupport.Collections.ObjectModel;
using JsonFx.Json;
using MiniJSON;

namespace FENNODEX
{
    public class PVPNetHandler : NetSingleton<PVPNetHandler_Clone>
    {
        private PVPNetHandler()
        {
        }
    }
}
