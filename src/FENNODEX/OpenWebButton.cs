/*
 * Opens a serialized URL with Application.OpenURL when the attached UIButton is clicked,
 * optionally appending the current localizing nation as a lowercase suffix.
 */
using QUADABEX;

using UnityEngine;

using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class OpenWebButton : MonoBehaviour
	{
		[SerializeField]
		private bool _isUseLocalizingPostFix;
		[SerializeField]
		private string _openWebURL = string.Empty;

		private void Awake()
		{
			UIButton uiButton = null;

			uiButton = GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, ButtonClick);
		}

		private void ButtonClick()
		{
			string tempOpenURL = _openWebURL;

			// The suffix is appended directly with no separator, so the serialized URL has to end
			// exactly where the nation string should begin.
			if (_isUseLocalizingPostFix)
			{
				tempOpenURL += FENNODEXUtil.GetCurrentLocalizingNationLowerString();
			}

			Debug.Log("[OpenWebButton] ButtonClick, Open url= " + tempOpenURL);

			Application.OpenURL(tempOpenURL);
		}
	}
}
