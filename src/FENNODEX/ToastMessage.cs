/*
 * Keeps a pool of toast message objects under the scene's UIRoot and hands one out for each
 * SetMessage call. The pool is filled to ten objects when the singleton initializes and topped up
 * again before every message. A pooled object counts as free while it is inactive in the
 * hierarchy, and a new one is created and added when none is free.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    // 하단 토스트 메시지 팝업 Prefab 목록 관리.
    public class ToastMessage : QUADABEX.MonoSingleton<ToastMessage>
    {
        private const string TOAST_MESSAGE_PREFAB_PATH = "UIPrefab/ToastMessagePrefab";
        /// <summary>
        /// This is the minimum pool size; the pool can grow past it and is never shrunk.
        /// </summary>
        private const int TOAST_MESSAGE_PREFAB_BASE_COUNT = 10;

        private List<ToastMessagePrefab> _toastMessagePrefabList;

        private Transform _uiRoot;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _toastMessagePrefabList = new List<ToastMessagePrefab>();

            SetToastMessagePrefabList();
        }

        private Transform GetUIRootTransform()
        {
            if(_uiRoot == null)
            {
                // The result is cached, so the search runs again only until a UIRoot has been
                // found.
                UIRoot findTarget = FindObjectOfType<UIRoot>();
                if(findTarget == null)
                {
                    QUADABEX.Debug.LogError("[ToastMessage] GetUIRootTransform, Can't find 'UIRoot'");
                    return null;
                }

                _uiRoot = findTarget.transform;
            }

            return _uiRoot;
        }

        /// <summary>
        /// ToastMessagePrefab 생성.
        /// <para>리소스 경로 : Assets/__ResourcesPJ/Resources/UIPrefab/ToastMessagePrefab.prefab</para>
        /// </summary>
        private ToastMessagePrefab CreateToastMessagePrefab()
        {
            var newPrefab = QUADABEX.ResourceLoader.CreatePrefab(TOAST_MESSAGE_PREFAB_PATH, GetUIRootTransform(), false);
            // Created inactive so it counts as free right away.
            newPrefab.SetActive(false);
            // Placed 200 units above the UIRoot's origin.
            newPrefab.transform.localPosition = Vector3.up * 200;

            return newPrefab.GetComponent<ToastMessagePrefab>();
        }

        /// <summary>
        /// 미리 생성해 놓은 ToastMessagePrefab 오브젝트를 가져 옵니다. <para></para>
        /// 생성 해 놓은 오브젝트 오브젝트를 사용할 수 없는 상태일 시 추가 생성 후 리턴.
        /// </summary>
        public ToastMessagePrefab GetToastMessagePrefab()
        {
            if(_toastMessagePrefabList == null)
            {
                return null;
            }
            // An empty list returns null rather than creating an object; SetMessage avoids this by
            // refilling the list first.
            if(_toastMessagePrefabList.Count <= 0)
            {
                return null;
            }

            ToastMessagePrefab result = null;
            ToastMessagePrefab temp = null;
            // The loop does not stop at a match, so the last free entry in the list is the one
            // returned.
            for (int i = 0; i < _toastMessagePrefabList.Count; i++)
            {
                temp = _toastMessagePrefabList[i];
                if(temp == null)
                {
                    continue;
                }

                if(temp.gameObject.activeInHierarchy)
                {
                    continue;
                }

                result = temp;
            }

            if(result == null)
            {
                result = CreateToastMessagePrefab();
                _toastMessagePrefabList.Add(result);
            }

            return result;
        }

        private void SetToastMessagePrefabList()
        {
            // null인 객체 제거.
            for (int i = 0; i < _toastMessagePrefabList.Count; i++)
            {
                // Destroyed Unity objects compare equal to null, so they are dropped here.
                // Decrementing i revisits the index that the next entry has moved into.
                if(_toastMessagePrefabList[i] == null)
                {
                    _toastMessagePrefabList.RemoveAt(i);
                    i--;
                    continue;
                }
            }

            // 개수 맞추기.
            int addedCount = TOAST_MESSAGE_PREFAB_BASE_COUNT - _toastMessagePrefabList.Count;
            // For example, 7 live entries after cleanup means 3 new ones are created to reach 10;
            // with 12 entries nothing is added.
            if(addedCount > 0)
            {
                for (int i = 0; i < addedCount; i++)
                {
                    _toastMessagePrefabList.Add(CreateToastMessagePrefab());
                }
            }
        }

        /// <summary>
        /// 하단 토스트 메시지 팝업 출력.
        /// </summary>
        public void SetMessage(string message, float time = 0.75f, float delay = 0.0f)
        {
            // Refilling first also replaces pooled objects that were destroyed since the last
            // call.
            SetToastMessagePrefabList();

            var prefab = GetToastMessagePrefab();
            prefab.SetMessage(message, time, delay);
        }
    }
}
