/*
 * NetSingleton is typed on GameHTTPHandler_Clone, and the private constructor blocks direct
 * construction.
 */
using UnityEngine;

using Ionic.Zlib;


namespace QUADABEX
{
    public class GameHTTPHandler : NetSingleton<GameHTTPHandler_Clone>
    {
        private GameHTTPHandler()
        {
        }
    }
}
