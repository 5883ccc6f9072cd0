/*
 * Shows exactly one GameObject from a serialized array and deactivates all the others.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class SwitchingObject : MonoBehaviour
    {
        [SerializeField] GameObject[] _switchingObjectArray;

        public void SetObject(int objectIndex)
        {
            if (objectIndex >= _switchingObjectArray.Length)
            {
                QUADABEX.Debug.LogError("[SwitchingObject] Setobject, objectIndex over _switchingObjectArray.Length");
                return;
            }

            // With three objects and index 1, only the second stays active; a negative index
            // passes the check above and leaves all of them inactive.
            for (int i = 0; i < _switchingObjectArray.Length; ++i)
            {
                _switchingObjectArray[i].SetActive(i == objectIndex);
            }
        }
    }
}
