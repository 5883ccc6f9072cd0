/*
 * Fills a set of child labels, sprites and textures from lists of strings. Initialize runs once:
 * it finds up to three child groups under keys 1, 2 and 3 and collects each group's widgets in
 * ascending key order. SetTexts, SetSpriteNames and SetTexutrePaths replace the pending strings,
 * and SetUI applies them by position, so widget i gets string i. SetUI needs Initialize first and
 * otherwise only logs an error. ClearData empties the pending strings but leaves the widgets as
 * they are until the next SetUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class UIMultiPurposeObject : MonoBehaviour
    {
        /// <summary>
        /// These are the keys of the three child groups in the dictionary TREE.GetChildList returns
        /// for this object; a missing key leaves that widget list empty.
        /// </summary>
        private enum Parts
        {
            kLabelsParent = 1,
            kSpritesParent = 2,
            kTextureParent = 3,
        }

        /// <summary>
        /// Set at the end of Initialize so that later calls return early and the widget lists are
        /// not filled twice.
        /// </summary>
        private bool _isInitialize;

        /// <summary>
        /// Pending strings; each is applied to the widget list of the same kind at the same index.
        /// </summary>
        private List<string> _textList = new List<string>();
        private List<UILabel> _labelList = new List<UILabel>();

        private List<string> _spriteNameList = new List<string>();
        private List<UISprite> _spriteList = new List<UISprite>();

        private List<string> _texturePathList = new List<string>();
        private List<UITexture> _textureList = new List<UITexture>();

        public UIMultiPurposeObject() {	}

        public List<UILabel> labelList
        {
            get
            {
                return _labelList;
            }
        }

        public List<UISprite> spriteList
        {
            get
            {
                return _spriteList;
            }
        }

        public List<UITexture> textureList
        {
            get
            {
                return _textureList;
            }
        }

        public void Initialize()
        {
            if (_isInitialize == true)
            {
                return;
            }

            Dictionary<int, GameObject> childs = TREE.GetChildList<GameObject>(this.gameObject);

            // Initialize List of Label
            GameObject labelParent = null;

            IDictionaryEnumerator enumerator = null;
            labelParent = null;
            if (childs.ContainsKey((int)Parts.kLabelsParent))
            {
                labelParent = childs[(int)Parts.kLabelsParent];
            }

            if (labelParent != null)
            {
                var dict1   = TREE.GetChildList<UILabel>(labelParent);
                // Copying into a SortedDictionary orders widgets by ascending key, so list index
                // follows key order; for example, keys 3, 1, 2 become list entries for 1, 2, 3.
                var sorted1 = new System.Collections.Generic.SortedDictionary<int, UILabel>(dict1);
                enumerator  = sorted1.GetEnumerator();

                UILabel getComponent = null;
                while (enumerator.MoveNext())
                {
                    // Value comes back as object through the non-generic enumerator, so it is cast
                    // back to the widget type.
                    getComponent = enumerator.Value as UILabel;

                    _labelList.Add(getComponent);
                }
            }

            // Initialize List of Sprite
            labelParent = null;
            // The same variable is reused for the sprite group and is reset first, so a missing
            // key cannot leave the label group in it.
            if (childs.ContainsKey((int)Parts.kSpritesParent))
            {
                labelParent = childs[(int)Parts.kSpritesParent];
            }

            if (labelParent != null)
            {
                var dict2=   TREE.GetChildList<UISprite>(labelParent);
                var sorted2= new System.Collections.Generic.SortedDictionary<int, UISprite>(dict2);
                enumerator = sorted2.GetEnumerator();

                UISprite getComponent = null;
                while (enumerator.MoveNext())
                {
                    getComponent = enumerator.Value as UISprite;

                    _spriteList.Add(getComponent);
                }
            }


            // The same pass runs for the texture group under key 3.
            labelParent = null;
            if (childs.ContainsKey((int)Parts.kTextureParent))
            {
                labelParent = childs[(int)Parts.kTextureParent];
            }

            if (labelParent != null)
            {
                var dict3 = TREE.GetChildList<UITexture>(labelParent);
                var sorted3 = new System.Collections.Generic.SortedDictionary<int, UITexture>(dict3);
                enumerator = sorted3.GetEnumerator();

                UITexture getComponent = null;
                while (enumerator.MoveNext())
                {
                    getComponent = enumerator.Value as UITexture;

                    _textureList.Add(getComponent);
                }
            }

            _isInitialize = true;
        }
        
        /// <summary>
        /// Empties only the pending strings; the widgets keep their current content until SetUI
        /// runs again, which then hides them all.
        /// </summary>
        public void ClearData()
        {
            _textList.Clear();

            _spriteNameList.Clear();

            _texturePathList.Clear();
        }

        /// <summary>
        /// Each call replaces the strings rather than adding to them; passing a null array throws
        /// when its length is read.
        /// </summary>
        public void SetTexts(params string[] texts)
        {
            _textList.Clear();

            int size = texts.Length;
            for (int i = 0; i < size; ++i)
            {
                _textList.Add(texts[i]);
            }
        }

        public void SetSpriteNames(params string[] spriteNames)
        {
            _spriteNameList.Clear();

            int size = spriteNames.Length;
            for (int i = 0; i < size; ++i)
            {
                _spriteNameList.Add(spriteNames[i]);
            }
        }

        public void SetTexutrePaths(params string[] texturePaths)
        {
            _texturePathList.Clear();

            int size = texturePaths.Length;
            for (int i = 0; i < size; ++i)
            {
                _texturePathList.Add(texturePaths[i]);
            }
        }

        /// <summary>
        /// Extra strings beyond the widget count are dropped. Extra widgets are hidden, and are
        /// shown again when a later call assigns them a string.
        /// </summary>
        public void SetUI()
        {
            // Without Initialize the widget lists are still empty, so this returns before touching
            // anything.
            if (_isInitialize == false)
            {
                QUADABEX.Debug.LogError("[UIMultiPurposeObject] SetUI, this object not initialized");
                return;
            }

            // Example: with 3 labels and 2 strings, labels 0 and 1 get text and are shown while
            // label 2 is hidden; with 4 strings, the fourth is ignored.
            int textSize = _textList.Count;
            for (int i = 0; i < textSize; ++i)
            {
                if (i >= _labelList.Count)
                {   // Label 오브젝트에 대입하는 string의 갯수가 맞지 않는 경우
                    break;
                }

                _labelList[i].text = _textList[i];
                _labelList[i].gameObject.SetActive(true);
            }

            // Label 오브젝트의 수가 문자열의 수보다 많은 경우 나머지 Label 오브젝트들은 비활성화 한다.
            for (int i = textSize; i < _labelList.Count; ++i)
            {
                _labelList[i].gameObject.SetActive(false);
            }


            int spriteSize = _spriteNameList.Count;
            for (int i = 0; i < spriteSize; ++i)
            {
                if (i >= _spriteList.Count)
                {   // Image 오브젝트에 대입하는 string의 갯수가 맞지 않는 경우
                    break;
                }

                _spriteList[i].spriteName = _spriteNameList[i];
                _spriteList[i].gameObject.SetActive(true);
            }

            // Image 오브젝트의 수가 문자열의 수보다 많은 경우 나머지 Image 오브젝트들은 비활성화 한다.
            for (int i = spriteSize; i < _spriteList.Count; ++i)
            {
                _spriteList[i].gameObject.SetActive(false);
            }



            int textureSize = _texturePathList.Count;
            for (int i = 0; i < textureSize; ++i)
            {
                if (i >= _textureList.Count)
                {   // Image 오브젝트에 대입하는 string의 갯수가 맞지 않는 경우
                    break;
                }

                // Textures are loaded from their stored paths here, on each SetUI call, not when
                // the paths are set.
                Texture texture = ResourceLoader.LoadResource<Texture>(_texturePathList[i], true);
                _textureList[i].mainTexture = texture;
                _textureList[i].gameObject.SetActive(true);
            }

            // Image 오브젝트의 수가 문자열의 수보다 많은 경우 나머지 Image 오브젝트들은 비활성화 한다.
            for (int i = textureSize; i < _textureList.Count; ++i)
            {
                _textureList[i].gameObject.SetActive(false);
            }
        }
    }
}
