/*
 * Finds the kingdom creation popup's name input, create button and coin label by child index under
 * the popup's own root. Opening runs only PopupBase's behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class CreateKingdomPopup : PopupBase
    {
        private enum Parts
        {
            Background = 0,
            KingdomNameInput = 1,
            CreateButton = 2,
            CreateCoinLabel = 3,
        }

        private UISprite _background = null;
        private UIInput _kingdomNameInput = null;
        private UIButton _createButton = null;
        private UILabel _createCoinLabel = null;

        protected override void OnInitialize()
        {
            // Parts values are the child indexes TREE.GetChildList assigns under this popup's
            // root.
            Dictionary<int, GameObject> components = TREE.GetChildList<GameObject>(gameObject);

            _kingdomNameInput   = components[(int)Parts.KingdomNameInput].GetComponent<UIInput>();
            _createButton       = components[(int)Parts.CreateButton].GetComponent<UIButton>();
            _createCoinLabel    = components[(int)Parts.CreateCoinLabel].GetComponent<UILabel>();


        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);



        }

        private void OnCreate()
        {

        }

    }
}
