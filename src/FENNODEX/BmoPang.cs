/*
 * Declares only a private Parts enum with PangTileParent set to 1.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class BmoPang : MonoBehaviour
    {
        private enum Parts
        {
            PangTileParent      = 1,
        }

        

        
    }
}
