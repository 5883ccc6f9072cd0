/*
 * Shows as many sprites from a grid as there are entries in a given array, then re-lays the grid.
 * Initialize runs lazily on the first SetData; it finds the grid through Parts, collects its
 * sprites and hides them all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// 변신카드 오픈 애드온
    /// </summary>
    public class TransformCardAddOn : MonoBehaviour
    {
        enum Parts
        {
            TransTypeParent = 1
        }

        /// <summary>
        /// UI Grid
        /// </summary>
        UIGrid _grid = null;

        /// <summary>
        /// 타입 별 텍스쳐 리스트
        /// </summary>
        Dictionary<int, UISprite> _transformAbleList = null;

        /// <summary>
        /// 초기화 여부
        /// </summary>
        bool _isInitialize = false;

        void Initialize()
        {
            Dictionary<int, GameObject> _childList = new Dictionary<int, GameObject>(TREE.GetChildList<GameObject>(gameObject));

            // The flag is set before the lookups, so a failure below is not retried on the next
            // SetData.
            _isInitialize = true;
            _grid = _childList[(int)Parts.TransTypeParent].GetComponent<UIGrid>();

            _transformAbleList = TREE.GetChildList<UISprite>( _grid.gameObject );

            IDictionaryEnumerator _enemyPreviewEnumerator = _transformAbleList.GetEnumerator();
            while (_enemyPreviewEnumerator.MoveNext())
            {
                var _example = (UISprite)_enemyPreviewEnumerator.Value;
                _example.gameObject.SetActive( false );
            }
        }

        public void SetData( int[] unitTableNoArray )
        {
            if (_isInitialize == false)
            {
                Initialize();
            }

            // Hides all sprites first, so a shorter array than the previous call leaves none of
            // the earlier ones showing.
            foreach (UISprite _sprite in _transformAbleList.Values)
            {
                _sprite.gameObject.SetActive( false );
            }

            // Sprite keys 1 up to the array length are shown; a 3-element array shows keys 1, 2
            // and 3. The array must not be longer than the sprite set, or the lookup throws.
            for (int i=0; i<unitTableNoArray.Length; i++)
            {
                _transformAbleList[i + 1].gameObject.SetActive( true );
            }

            // Re-lays the grid after the visibility changes.
            _grid.Reposition();
        }
    }
}
