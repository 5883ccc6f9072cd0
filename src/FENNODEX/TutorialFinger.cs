/*
 * Shows a tutorial pointing finger with a background and a button. Initialize must run before
 * SetFinger; it fetches the background texture, button and finger parent from the child list by
 * Parts index, then hides the object. SetFinger shows the object, hides every cached finger prefab
 * and reveals the one for the given path. It also positions and rotates the finger, stores the
 * click action and fades the background in. Clicking hides the whole finger before invoking the
 * stored action, so the action may call SetFinger again for the next step.
 */
using System;
using System.Collections.Generic;

using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
    public class TutorialFinger : MonoBehaviour
    {
        /// <summary>
        /// Values are indexes into the child list read by Initialize, so they must follow the child
        /// order.
        /// </summary>
        private enum Parts
        {
            kBackground = 0,
            kButton,
            kFingerParent
        }

        private UITexture _fingerBackground;
        private UIButton _fingerButton;
        private Transform _fingerPrefabParent;
        
        private Dictionary<string, GameObject> _fingerPoolDictionary    = new Dictionary<string, GameObject>();
        private Action _fingerButtonClickAction;

        private float _fingerOriginAlpha                                = 1f;
        private bool _isInitialize                                      = false;

        public void Initialize()
        {
            // Repeat calls return early, which also keeps the click handler from being added
            // twice.
            if(this._isInitialize == true)
                return;

            var tempObjectList      = TREE.GetChildList<GameObject>(this.gameObject);
            this._fingerBackground  = tempObjectList[(int)Parts.kBackground].GetComponent<UITexture>();
            this._fingerOriginAlpha = this._fingerBackground.alpha;
            this._fingerButton      = tempObjectList[(int)Parts.kButton].GetComponent<UIButton>();
            EventDelegate.Add(this._fingerButton.onClick, this.FingerButtonClick);
            this._fingerPrefabParent= tempObjectList[(int)Parts.kFingerParent].transform;

            this._isInitialize      = true;

            this.gameObject.SetActive(false);
        }

        private void FingerButtonClick()
        {
            this.gameObject.SetActive(false);
            if(this._fingerButtonClickAction != null)
                this._fingerButtonClickAction();
        }

        public GameObject GetFinger(string fingerPath)
        {
            GameObject tempObject = null;
            // Each path is created once under the finger parent and reused. A failed creation is
            // logged, returns null and is not cached, so a later call tries again.
            if(this._fingerPoolDictionary.ContainsKey(fingerPath) == false)
            {
                tempObject  = ResourceLoader.CreatePrefab(fingerPath, this._fingerPrefabParent);
                if(tempObject == null)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[TutorialFinger] GetFinger, Can't create finger. fingerPath= ", fingerPath);
                    return null;
                }
                this._fingerPoolDictionary.Add(fingerPath, tempObject);
            }

            return this._fingerPoolDictionary[fingerPath];
        }

        public void SetFinger(string fingerPath,
                              Vector3 localPosition,
                              Vector3 localRotaion,
                              Action fingerButtonAction,
                              float settingAlpha = 0f,
                              float targetAlpha = 1f,
                              float alphaTime = 0.5f)
        {
            this.gameObject.SetActive(true);

            // All pooled fingers are hidden first so that only the requested one remains visible.
            System.Collections.IDictionaryEnumerator enumerateFingerObject = this._fingerPoolDictionary.GetEnumerator();
            GameObject tempObject = null;
            while(enumerateFingerObject.MoveNext() == true)
            {
                tempObject = enumerateFingerObject.Value as GameObject;
                tempObject.SetActive(false);
            }

            tempObject = GetFinger(fingerPath);
            if(tempObject != null)
                tempObject.SetActive(true);

            this.transform.localPosition            = localPosition;
            // The same rotation goes to the finger parent and the button, so the clickable area
            // turns with the finger.
            this._fingerPrefabParent.localRotation   = Quaternion.Euler(localRotaion);
            this._fingerButton.transform.localRotation  = Quaternion.Euler(localRotaion);
            this._fingerButtonClickAction           = fingerButtonAction;
            this._fingerBackground.alpha            = settingAlpha;

            // Fades from settingAlpha to targetAlpha times the authored alpha over alphaTime. With
            // an authored alpha of 0.6 and the default target of 1, the background ends at 0.6.
            TweenAlpha.Begin(this._fingerBackground.gameObject, alphaTime, targetAlpha * this._fingerOriginAlpha, 0f);
        }
    }
}
