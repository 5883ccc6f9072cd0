/*
 * Lets the user browse emoticon sets, preview each emoticon's animation and choose a set after a
 * confirmation. The popup has two views, a list of icons bound to the emoticon table and a detail
 * view for one set; SetEmoticonDetailOpen switches between them, and ClosePopup returns from
 * detail to list before it really closes. An info tap stores the set in
 * _currentInfoEmoticonTableData and builds the detail view, whose menu buttons then play that
 * set's animation for 2.6 seconds. A change tap asks for confirmation, posts the choice to the
 * server, stores the returned emoticons and runs the callback set through
 * SetEmoticonSettingEndAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    public class EmoticonSelectPopup : PopupBase {
        private enum Parts {
            kEmoticonListParent = 1,
            kEmoticonDetailParent
        }

        /// <summary>
        /// Child indices under the detail parent, read with TREE.GetChildList.
        /// </summary>
        private enum EmoticonDetailParts {
			kCurrentIconSprite = 1,
            kMenuParent,
            kDetailAnimationParent,
		}

        private const string EMOTICON_PATH = "Emoticons/";

        GameObject _emoticonListParent;
		GameObject _emoticonDetailParent;

        /// <summary>
        /// Icon slots that SetEmoticonSelectIcons binds to the emoticon table rows by position.
        /// </summary>
        List<EmoticonSelectIcon> _emoticonList;

        UISprite _emoticonDetailCurrentIconSprite;
		EmoticonMenu _emoticonDetailEmoticonMenu;
		GameObject _emoticonDetailAnimationParent;
		/// <summary>
		/// Animation instance for the set shown in detail; it is replaced each time
		/// SetEmoticonDetailUI runs and stays null when the prefab fails to load.
		/// </summary>
		UISpriteAnimation _emoticonDetailAnimation;

        System.Action _emoticonSettingEndAction;
        /// <summary>
        /// True while the detail view is shown; ClosePopup reads it to go back to the list instead
        /// of closing.
        /// </summary>
        bool _isEmoticonDetailOpen;

        /// <summary>
        /// Set shown in detail; null while the list view is shown, which makes EmoticonButtonClick
        /// do nothing.
        /// </summary>
        TableEmoticonData _currentInfoEmoticonTableData;

        protected override void OnInitialize() {
            _emoticonListParent = parts[(int)Parts.kEmoticonListParent];
            _emoticonDetailParent = parts[(int)Parts.kEmoticonDetailParent];
            _emoticonList = new List<EmoticonSelectIcon>(TREE.GetChildList<EmoticonSelectIcon>(_emoticonListParent).Values);

            var detailChildList = TREE.GetChildList<GameObject>(_emoticonDetailParent);
            _emoticonDetailCurrentIconSprite = detailChildList[(int)EmoticonDetailParts.kCurrentIconSprite].GetComponent<UISprite>();
            // The menu component is added at runtime and its button clicks are routed to
            // EmoticonButtonClick.
            _emoticonDetailEmoticonMenu = detailChildList[(int)EmoticonDetailParts.kMenuParent].AddComponent<EmoticonMenu>();
            _emoticonDetailEmoticonMenu.SetEmoticonButtonClickAction(EmoticonButtonClick);
            _emoticonDetailAnimationParent = detailChildList[(int)EmoticonDetailParts.kDetailAnimationParent];
            _emoticonDetailAnimationParent.SetActive(false);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true) {
            base.OpenPopup( isIndependent, isFadeDirecting, isScaleDirecitng );
            SetData();

            // Opening the popup clears the per-user new-emoticon flag, keyed by NEW_EMOTICON plus
            // the user number.
            PJPlayerPrefs.SetBool( PJConst.NEW_EMOTICON + GSingleton<StorageUser>.instance.userNo, false );
        }

        public override void ClosePopup() {
            // While the detail view is open, closing goes back to the list and the popup stays
            // open.
            if(_isEmoticonDetailOpen) {
                SetEmoticonDetailOpen( false );
                return;
            }
            base.ClosePopup( );
        }

        public void SetEmoticonSettingEndAction(Action action) {
            _emoticonSettingEndAction = action;
        }

        public void SetData() {
            SetEmoticonSelectIcons();
            SetEmoticonDetailOpen( false );
        }

        private void SetEmoticonSelectIcons() {
            for(int i = 0; i < _emoticonList.Count; ++i)
                _emoticonList[i].gameObject.SetActive(false);

            // Sheet rows go to icons in enumeration order; the table must not have more rows than
            // _emoticonList has icons, or the index throws.
            var data = TableEmoticon.GetSheet().GetEnumerator();
            TableEmoticonData emoticonTableData = null;

            int index = 0;
            while (data.MoveNext()) {
                emoticonTableData = data.Current.Value as TableEmoticonData;
                var emoticonIcon = _emoticonList[index];
                emoticonIcon.SetEmoticons( emoticonTableData, ChangeEmoticonButtonClick, EmoticonInfoButtonClick );
                ++index;
            }
        }

        private void SetEmoticonDetailUI(TableEmoticonData emoticonTableData) {
			_emoticonDetailCurrentIconSprite.spriteName = emoticonTableData.titleEmotiocnResourceName;

			// 초기화 시킨다.
			if(_emoticonDetailAnimation != null)
				Destroy(_emoticonDetailAnimation.gameObject);
			_emoticonDetailAnimation = null;
			// EmoticonButtonClick moves the animation parent under a menu button, so it is put
			// back under the menu before the menu is set up again.
			_emoticonDetailAnimationParent.transform.parent = _emoticonDetailEmoticonMenu.transform;
			_emoticonDetailEmoticonMenu.SetUp(emoticonTableData, true);
            if(emoticonTableData != null) {
				string prefabPath = EMOTICON_PATH + emoticonTableData.baseResourceName;
			    var tempGameObject = ResourceLoader.CreatePrefab( prefabPath, _emoticonDetailAnimationParent.transform );

                if(tempGameObject == null) {
				    // On load failure the method returns with _emoticonDetailAnimation still null.
				    QUADABEX.Debug.LogErrorWithAdditionalData( "[EmoticonSelectPopup] EmoticonInfoButtonClick, tempGameObject is null. tableNo= ", emoticonTableData.no  );
				    return;
                }

			    _emoticonDetailAnimation = tempGameObject.GetComponent<UISpriteAnimation>();
                var animationSprite = _emoticonDetailAnimation.GetComponent<UISprite>();

				// Every sprite in the prefab except the one on the animation object is hidden, so
				// only the animated frames show.
				var sprites = tempGameObject.GetComponentsInChildren<UISprite>();
				UISprite temp = null;
				for (int i = 0; i < sprites.Length; ++i) {
				    temp = sprites[i];
					if(animationSprite.Equals( temp ) == false)
						temp.gameObject.SetActive(false);
                }
            }
		}

        private void SetEmoticonDetailOpen(bool isOpen) {
            _isEmoticonDetailOpen = isOpen;
            _emoticonListParent.SetActive( !_isEmoticonDetailOpen );
            _emoticonDetailParent.SetActive( _isEmoticonDetailOpen );

            // Opening rebinds the list icons; closing clears the stored set so menu clicks stop
            // playing previews.
            if(_isEmoticonDetailOpen == true) {
				SetEmoticonSelectIcons();
			} else {
                _currentInfoEmoticonTableData = null;
            }
        }

		public void RequestChangeEmoticon(int tableNo) {
            // Posts the user number, session key and chosen table number; the reply is handled by
            // ResponseUseEmoticon.
            HTTPRequest request = new HTTPRequest( "emoticon/use" );
			request.EncodeUInt64( "userNo", GSingleton<StorageUser>.instance.userNo );
			request.EncodeStr( "key", GSingleton<StorageUser>.instance.key );
			request.EncodeInt( "tableNo", tableNo );
            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest( request, ResponseUseEmoticon );
        }

		public void ResponseUseEmoticon(HTTPResponse res, params object[] param) {
			HTTPResponse[] emoticonResponses = res.DecodeArr( "emoticons" );
            HTTPResponse emoticonResponse = null;
			for (int i = 0; i < emoticonResponses.Length; ++i) {
				emoticonResponse = emoticonResponses[i];
				// Each emoticon in the reply is written to the user storage one by one.
				GSingleton<StorageUser>.instance.UpdateEmoticon(EmoticonData.ConvertToData(emoticonResponse));
			}

            // The end callback is called without a null check, so SetEmoticonSettingEndAction must
            // be called before a reply can arrive.
            _emoticonSettingEndAction();
            ClosePopup();
		}

        private void ChangeEmoticonButtonClick(TableEmoticonData emoticonTableData) {
            if(emoticonTableData == null)
                return;

            var message = string.Format( TableUIString.GetUIString( 482 ), emoticonTableData.titleEmoticonString );
            // The request is sent only if the user confirms; the lambda captures the set's table
            // number.
            GSingleton<GlobalMessagePopup>.instance.OpenPopup( GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString( 570 ), message, string.Empty, () => RequestChangeEmoticon( emoticonTableData.no ) );
        }

        private void EmoticonInfoButtonClick(TableEmoticonData emoticonTableData) {
            _currentInfoEmoticonTableData = emoticonTableData;
            // Detail is opened before the UI is built, because opening resets the icons and
            // closing clears the stored set.
            SetEmoticonDetailOpen( true );
            SetEmoticonDetailUI( _currentInfoEmoticonTableData );
        }

        private void EmoticonButtonClick(int emoticonIndex) {
            if(_currentInfoEmoticonTableData == null)
                return;

            _emoticonDetailAnimationParent.SetActive(false);

            Transform targetTransform = _emoticonDetailEmoticonMenu.GetEmoticonButtonTransform( emoticonIndex );
            // When the menu has no button for that index, the preview is placed under the popup
            // itself.
            if(targetTransform == null)
                targetTransform = this.transform;

            _emoticonDetailAnimationParent.transform.parent = targetTransform;
            // The preview is shown at three times its scale beside the chosen button.
            _emoticonDetailAnimationParent.transform.localScale = Vector3.one * 3.0f;
            _emoticonDetailAnimationParent.transform.localPosition = Vector3.one;
			// The sprite animation plays frames whose names start with the set's resource name for
			// that index followed by an underscore.
			var namePrefix = _currentInfoEmoticonTableData.resourceNameList[emoticonIndex] + "_";
			_emoticonDetailAnimation.namePrefix = namePrefix;
			_emoticonDetailAnimation.ResetToBeginning();
			_emoticonDetailAnimation.Play();
			_emoticonDetailAnimationParent.SetActive(true);

            // 이펙트 애니메이션이 일정 시간이 지나면 Pause 시키도록함.
            // OnFinished는 애니메이션이 끊기지 않고 반복됨.
            CancelInvoke("StopAnimation");
            Invoke("StopAnimation", 2.6f);
        }

        // 2.6초가 지나면 animation을 멈추고 숨김.
        private void StopAnimation()
        {
            // Called by name through Invoke; it pauses the animation and hides its parent.
            _emoticonDetailAnimation.Pause();
            _emoticonDetailAnimationParent.SetActive(false);
        }
    }
}
