/*
 * Shows one buff's detail icon: main and sub icon textures loaded from the buff table, a
 * description label that starts hidden, and an optional countdown. When the given expiry time is
 * reached, the countdown hides the whole object. SetData caches the widgets and creates the timer
 * on first use, then fills everything from the buff table entry for the given number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace FENNODEX
{
    public class BuffDetailIconParent : MonoBehaviour
    {
        private enum Parts
		{
			kMainIconTexture = 1,
			kSubIconTexture = 2,
            kDescriptionLabel = 3
		}

        private UITexture _mainIconTexture = null;
        private UITexture _subIconTexture = null;
        private UILabel _descriptionLabel = null;

        private FENNODEXTimer _remainingTimer = null;

        private bool _isInitialize = false;
		
        private void Initialize()
		{
			if (_isInitialize) 
            {
				return;
			}

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);

            _mainIconTexture = childList[(int)Parts.kMainIconTexture].GetComponent<UITexture>();
            _subIconTexture = childList[(int)Parts.kSubIconTexture].GetComponent<UITexture>();
            _descriptionLabel = childList[(int)Parts.kDescriptionLabel].GetComponent<UILabel>();

            // Only an end action is registered here, so the timer's role is to hide the object at
            // expiry; no running time is shown.
            _remainingTimer = gameObject.AddComponent<FENNODEXTimer>();
            _remainingTimer.SetTimeEndAction(SetTimeEndAction);

			_isInitialize = true;
		}

        public void SetData(int buffTableNo, DateTime? expireTime = null)
        {
            if (!_isInitialize) 
            {
                Initialize();
            }
            QUADABEX.TableBuffData buffTableData = QUADABEX.TableBuff.GetData(buffTableNo);

            // An unknown table number logs an error and returns before any widget or visibility
            // change, so the previous content stays on screen.
            if (buffTableData == null) 
            {
                QUADABEX.Debug.LogError("[BuffDetailIconParent] SetData, buffTableData is null.");
                return;
            }

            string mainIconPath = buffTableData.buffUIRoute + buffTableData.buffIconName;
            _mainIconTexture.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(mainIconPath, true);
            string subIconPath = buffTableData.buffUIRoute + buffTableData.subBuffIconName;
            _subIconTexture.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(subIconPath, true);
            // The applied value is truncated to an int before being formatted into the pack open
            // string as argument 0.
            int value = (int)QUADABEX.TableBuff.GetBuffApplyInfoValue(buffTableData);
            _descriptionLabel.text = string.Format(buffTableData.packOpenString, value);
            SetDescriptionActive(false);

            gameObject.SetActive(true);
            // Without an expiry the timer is released, so a countdown started by an earlier call
            // cannot hide this object later.
            if (expireTime != null)
            {
                _remainingTimer.StartTimer(expireTime.Value);
            }
            else
            {
                _remainingTimer.ReleaseTimer();
            }
            
        }

        public void SetDescriptionActive(bool isDescriptionActive)
        {
            _descriptionLabel.gameObject.SetActive(isDescriptionActive);
        }

        private void SetTimeEndAction()
        {
            gameObject.SetActive(false);
        }
    }
}
