/*
 * Shows one emoticon entry in a selection list. SetEmoticons fills it from table data and the
 * user's storage, and on first use it wires the child parts and click handlers. A click either
 * shows a toast or hands the table data back through the caller's action. Owned emoticons are
 * drawn white and can be used, while others are grayed out, except the info button, which keeps
 * its color. The applied marker shows which emoticon is currently in use.
 */
using QUADABEX;

using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// 이모티콘 선택 아이콘 입니다.
	/// </summary>
	public class EmoticonSelectIcon : MonoBehaviour
	{
		/// <summary>
		/// Values are child indices into the dictionary returned by TREE.GetChildList; kBG is
		/// declared but not read here.
		/// </summary>
		public enum Parts
		{
			kBG = 0,
			kName = 1,
			kInfo = 2,
			kApply = 3,
		}

		private UIButton _button;
		private UILabel _emoticonName;
		private UIButton _infoButton;
		private UISprite _infoButtonSprite;
		private GameObject _apply;
		private UISprite _emoticonMainImage;
		private UISprite[] _allSpriteList;

		private bool _isInitialize;

		private TableEmoticonData _tableData;

		private bool _isAppliedEmoticon;
		private bool _isAbleUse;

		private System.Action<TableEmoticonData> _endAction;
		private System.Action<TableEmoticonData> _infoButtonClickAction;

		/// <summary>
		/// Runs once, on the first non-null SetEmoticons call. It adds SelectEmoticon to the
		/// button's onClick and InfoButtonClick to the info button's, so running it again would
		/// register each handler twice.
		/// </summary>
		private void Initialize()
		{
			_emoticonMainImage = gameObject.GetComponent<UISprite>();

			Dictionary<int, GameObject> childDictionary = TREE.GetChildList<GameObject>(gameObject);

			_button = GetComponent<UIButton>();
			EventDelegate.Add(_button.onClick, SelectEmoticon);

			_emoticonName = childDictionary[(int)Parts.kName].GetComponent<UILabel>();

			_infoButton = childDictionary[(int)Parts.kInfo].GetComponent<UIButton>();
			_infoButtonSprite = _infoButton.GetComponent<UISprite>();
			EventDelegate.Add(_infoButton.onClick, InfoButtonClick);

			_apply = childDictionary[(int)Parts.kApply];

			// Passing true includes sprites on inactive children, so the info button's sprite is
			// collected even while hidden, and SetColor then skips it.
			_allSpriteList = gameObject.GetComponentsInChildren<UISprite>(true);

			_isInitialize = true;
		}

		/// <summary>
		/// 이모티콘 정보를 설정합니다.
		/// </summary>
		/// <param name="tableData">이모티콘 테이블 데이터</param>
		/// <param name="endAction">선택 시 액션</param>
		/// <param name="infoButtonClickAction">정보 버튼 클릭 시 액션</param>
		public void SetEmoticons(TableEmoticonData tableData, System.Action<TableEmoticonData> endAction, System.Action<TableEmoticonData> infoButtonClickAction = null)
		{
			// A null entry hides the icon and keeps its previous data and callbacks.
			gameObject.SetActive(tableData != null);

			if (tableData == null)
			{
				return;
			}

			if (!_isInitialize)
			{
				Initialize();
			}

			_tableData = tableData;
			_endAction = endAction;
			_infoButtonClickAction = infoButtonClickAction;

			_emoticonName.text = _tableData.titleEmoticonString;
			_emoticonMainImage.spriteName = _tableData.titleEmotiocnResourceName;

			// The info button is shown only when the caller supplies an info action.
			bool isShowInfoButton = _infoButtonClickAction != null;

			_infoButton.gameObject.SetActive(isShowInfoButton);

			_isAppliedEmoticon = GSingleton<StorageUser>.instance.GetUsingEmoticonTableNo() == tableData.no;
			_apply.SetActive(_isAppliedEmoticon);

			if (GSingleton<StorageUser>.instance.HasEmoticon(tableData.no))
			{
				SetColor(Color.white);
				_isAbleUse = true;
			}
			else
			{
				SetColor(Color.gray);
				_isAbleUse = false;
			}
		}

		public void SetEmoticons(int emoticonTableNo, System.Action<TableEmoticonData> endAction, System.Action<TableEmoticonData> infoButtonClickAction = null)
		{
			SetEmoticons(TableEmoticon.GetData(emoticonTableNo), endAction, infoButtonClickAction);
		}

		private void SetColor(Color color)
		{
			// The chained assignment gives all four button states the same color, so hover and
			// press do not change the tint.
			_button.defaultColor = _button.disabledColor = _button.hover = _button.pressed = color;

			UISprite tempSprite = null;

			for (int i = 0; i < _allSpriteList.Length; i++)
			{
				tempSprite = _allSpriteList[i];

				//정보 버튼은 색을 바꾸지 않음
				if (_infoButtonSprite.Equals(tempSprite))
				{
					continue;
				}

				tempSprite.color = color;
			}
		}

		private void SelectEmoticon()
		{
			// If the emoticon is not owned, toast 733 is shown and no callback runs. If it is
			// owned and already applied, toast 732 is shown instead. Otherwise endAction receives
			// the table data, if one was given.
			if (!_isAbleUse)
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(733), 0.75f, 0.0f);
			}
			else
			{
				if (_isAppliedEmoticon)
				{
					MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(732), 0.75f, 0.0f);
					return;
				}

				if (_endAction != null)
				{
					_endAction(_tableData);
				}
			}
		}

		private void InfoButtonClick()
		{
			if (_infoButtonClickAction != null)
			{
				_infoButtonClickAction(_tableData);
			}
		}
	}
}
