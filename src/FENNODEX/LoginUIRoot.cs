/*
 * Sets up the login screen on Awake: it fills the shared EncryptedPlayerPrefs key array, collects
 * the LoginUIBase panels under this object through TREE.GetChildList, and initializes each one.
 */
using UnityEngine;
using System.Collections.Generic;
using Tree;

namespace FENNODEX
{
    public class LoginUIRoot : MonoBehaviour
    {
        private Dictionary<int, LoginUIBase> _loginUIList;

        void Awake()
        {
            Initialize();
        }

        public void Initialize()
        {        
            // The key array is replaced with five entries before the panel loop, so any panel that
            // reads it during its own setup already finds them.
            EncryptedPlayerPrefs.keys = new string[5];
            EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
            EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
            EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
            EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
            EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

            _loginUIList = TREE.GetChildList<LoginUIBase>(gameObject);

            foreach (LoginUIBase loginUIBase in _loginUIList.Values)
            {
                loginUIBase.Initialize();
            }
        }
    }
}
