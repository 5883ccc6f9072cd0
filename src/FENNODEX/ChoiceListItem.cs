/*
 * One selectable row of a ChoiceList, made of a backboard button, a text label and a selected
 * marker. ChoiceList calls Initialize, then SetData to set the text and value and SetSelect to
 * show the marker. A click on the backboard reports the stored value to the action set by
 * SetItemSelectAction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class ChoiceListItem : MonoBehaviour
	{
		private enum Parts
		{
			kBackboard = 0,
			kLabel = 1,
			kSelected = 2,
		}

		private UILabel _label;
		private GameObject _isSelectObject;

		private int _itemValue = 0;
		private string _labelText = string.Empty;
		private bool _isSelect = false;

		private System.Action<int> _itemSelectAction = null;

		private bool _isInitialize = false;

		private void Awake ()
		{
			this.Initialize ();
		}

		/// <summary>
		/// Guarded so the click handler is added only once, even though Awake also calls this.
		/// </summary>
		public void Initialize ()
		{
			if (this._isInitialize == true) {
				return;
			}

			Dictionary<int, GameObject> partsGameObjects = TREE.GetChildList<GameObject> (this.gameObject);

			UIButton buttonComponent = null;
			buttonComponent = partsGameObjects [(int)Parts.kBackboard].GetComponent<UIButton> ();
			EventDelegate.Add (buttonComponent.onClick, this.BackboardButtonClick);
			this._label = partsGameObjects [(int)Parts.kLabel].GetComponent<UILabel> ();
			this._isSelectObject = partsGameObjects [(int)Parts.kSelected];

			this._isInitialize = true;
		}

		public void SetItemSelectAction (System.Action<int> action)
		{
			this._itemSelectAction = action;
		}

		public void SetData (string text, int itemValue)
		{
			this._labelText = text;
			this._itemValue = itemValue;
			this._label.text = this._labelText;
		}

		public void SetSelect (bool isSelect)
		{
			this._isSelect = isSelect;
			this._isSelectObject.SetActive (isSelect);
		}

		/// <summary>
		/// Without an action the click is dropped.
		/// </summary>
		private void BackboardButtonClick ()
		{
			if (this._itemSelectAction == null) {
				return;
			}

			this._itemSelectAction (this._itemValue);
		}
	}
}
