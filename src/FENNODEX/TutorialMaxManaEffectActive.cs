/*
 * Turns on the max-mana effect in the player's hand UI while this component lives. Awake finds the
 * scene's InGameUIUserHandBase, walks two levels of child lists by the enum indexes to reach the
 * effect, and activates it. OnDestroy deactivates it.
 */
using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
    public class TutorialMaxManaEffectActive : MonoBehaviour
    {
        private enum DirectingParts : int
        {
            DirectingPartsParent    = 100,   
        }
        private enum UIHandsParts : int
        {
            kMaxManaEffect  = 11,
        }
        private GameObject _maxManaEffect;
        
        // Use this for initialization
        void Awake()
        {
            this.Setup();
        }
        
        private void Setup()
        {
            var ingameUIHands = GameObject.FindObjectOfType<InGameUIUserHandBase>();
            // Without a hand UI the effect field stays null, and OnDestroy then does nothing.
            if(ingameUIHands == null)
            {
                QUADABEX.Debug.LogError("[TutotiralMaxManaEffectActive] SetUp, ingameUIHands is null");
                return;
            }

            var tempObjectList      = TREE.GetChildList<GameObject>(ingameUIHands.gameObject);
            var directingParentList = TREE.GetChildList<GameObject>(tempObjectList[(int)DirectingParts.DirectingPartsParent]);
            this._maxManaEffect     = directingParentList[(int)UIHandsParts.kMaxManaEffect];

            this._maxManaEffect.SetActive(true);
        }

        void OnDestroy()
        {
            if(this._maxManaEffect != null)
                this._maxManaEffect.SetActive(false);
        }
        
    }
}
