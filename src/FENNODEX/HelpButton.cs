/*
 * Opens the help detail popup for a serialized help table number and detail order when clicked. It
 * keeps itself hidden until the tutorial has reached the start of a particular section.
 */
using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// 도움말 버튼입니다.
	/// </summary>
	public class HelpButton : MonoBehaviour
	{
		[SerializeField]
		private int _helpTableNo;
		[SerializeField]
		private int _detailHelpOrder;

		private void Awake()
		{
			UIButton uiButton = null;

			uiButton = GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, ButtonClick);
		}

		private void OnEnable()
		{
			// Each time it is enabled, the button deactivates itself if the current tutorial table
			// number is below the start table number for TutorialSkipType.Section15.
			int tempTutorialStartTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section15);

			gameObject.SetActive(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= tempTutorialStartTableNo);
		}

		/// <summary>
		/// 버튼 클릭
		/// </summary>
		private void ButtonClick()
		{
			// A negative table number makes the click do nothing, while a negative order is
			// clamped to 0 and stored.
			if (_helpTableNo < 0)
			{
				return;
			}

			if (_detailHelpOrder < 0)
			{
				_detailHelpOrder = 0;
			}

			// True when there is no current popup or the current one is not open; the value is
			// passed on to SetPopup.
			bool isStateBegin = true;

			if (PopupBase.current != null)
			{
				isStateBegin = !PopupBase.current.isOpen;
			}

			HelpDetailPopup helpDetailPopup = PopupBase.GetPopup<HelpDetailPopup>(UIPopupNo.kHelpDetailPopup);

			helpDetailPopup.OpenPopup(isIndependent: false, isFadeDirecting: true, isScaleDirecitng: false);
			helpDetailPopup.SetPopup(_helpTableNo, _detailHelpOrder, isStateBegin);
		}
	}
}
