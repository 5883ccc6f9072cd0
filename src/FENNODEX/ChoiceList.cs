/*
 * Implements a dropdown: a label with the current choice, a toggle button with up and down icons,
 * and a grid of ChoiceListItem rows built from a value-to-text dictionary. SetData stores the
 * dictionary and current value, closes the list, resizes the row pool and refreshes the label,
 * while ListButtonClick opens and closes the grid. A row click reaches the callback from
 * SetItemSelectAction only when it differs from the current value, and the shown value changes
 * only when SetData runs again. SetEnable grays or restores the widgets and re-runs SetData when
 * enabling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class ChoiceList : MonoBehaviour
	{
		/// <summary>
		/// Prefab that CreateChoiceListItem instantiates for each row; when it is null, SetData
		/// only refreshes the open or closed state.
		/// </summary>
		[SerializeField]
		private GameObject _choiceListItem = null;

		private enum Parts
		{
			kCurrentValueLabel = 1,
			kListButton = 2,
			kItemListParent = 10,
		}

		private enum ListButtonParts
		{
			kUpIcon = 1,
			kDownIcon = 2,
		}

		/// <summary>
		/// Collected once in Initialize, so rows created later by SetChoiceListItemList are not in
		/// the array that SetEnable recolors.
		/// </summary>
		private UIWidget[] _uiWidgets = null;
		private UILabel _currentValueLabel = null;
		private UIButton _listButton = null;
		private UIGrid _itemListParentGrid = null;
		private GameObject _upIcon = null;
		private GameObject _downIcon = null;

		private Action<int> _itemSelectAction = null;

		private Dictionary<int, string> _choiceValueDictionary = null;
		private int _currentValue = 0;
		private bool _isListOpen = false;
		private bool _isInitialize = false;

		/// <summary>
		/// Row pool that grows as needed and is never shrunk; surplus rows are only deactivated.
		/// </summary>
		private List<ChoiceListItem> _choiceListItemList = new List<ChoiceListItem>();

		private void Awake ()
		{
			this.Initialize ();
		}

		public void Initialize ()
		{
			if (this._isInitialize == true) {
				return;
			}

			this._uiWidgets = this.GetComponentsInChildren<UIWidget>();
			
			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject> (this.gameObject);
			this._currentValueLabel = parts [(int)Parts.kCurrentValueLabel].GetComponent<UILabel>();
			this._listButton = parts [(int)Parts.kListButton].GetComponent<UIButton>();
			EventDelegate.Add (this._listButton.onClick, this.ListButtonClick);
			this._itemListParentGrid = parts [(int)Parts.kItemListParent].GetComponent<UIGrid> ();

			Dictionary<int, GameObject> listButtonParts = TREE.GetChildList<GameObject> (this._listButton.gameObject);
			this._upIcon = listButtonParts [(int)ListButtonParts.kUpIcon];
			this._downIcon = listButtonParts [(int)ListButtonParts.kDownIcon];

			this._isInitialize = true;
		}

		public void SetItemSelectAction (Action<int> action)
		{
			this._itemSelectAction = action;
		}

		/// <summary>
		/// If the current value is not a key of the dictionary, the label shows "-" and an error is
		/// logged.
		/// </summary>
		public void SetData (Dictionary<int, string> choiceValue, int currentValue)
		{
			this._choiceValueDictionary = choiceValue;
			this._currentValue = currentValue;
			this._isListOpen = false;

			if (this._choiceListItem == null) {
				QUADABEX.Debug.LogError ("[ChoiceList] SetData, _choiceListItem is null.");
				this.SetListUI ();
				return;
			}

			this.SetChoiceListItemList ();

			string currentValueName = "-";
			if (this._choiceValueDictionary.ContainsKey (this._currentValue) == false) {
				QUADABEX.Debug.LogErrorWithAdditionalData ("[ChoiceList] SetData, _choiceValueDictionary not contain value. value= ", this._currentValue);
			} else {
				currentValueName = this._choiceValueDictionary [this._currentValue];
			}
			
			this._currentValueLabel.text = currentValueName;
			this.SetListUI ();
		}

		private void SetListUI ()
		{
			this._itemListParentGrid.gameObject.SetActive (this._isListOpen);
			this._upIcon.SetActive (this._isListOpen);
			this._downIcon.SetActive (this._isListOpen == false);
		}

		/// <summary>
		/// Closes an open list first. Disabling writes "-" into the label. Enabling with stored
		/// data rebuilds everything through SetData, which also keeps the list closed.
		/// </summary>
		public void SetEnable (bool isEnable)
		{
			if (this._isListOpen == true) {
				this._isListOpen = false;
				this.SetListUI ();
			}

			this._listButton.isEnabled = isEnable;

			Color widgetColor = isEnable ? Color.white : Color.gray;
			for (int i = 0; i < this._uiWidgets.Length; i++) {
				this._uiWidgets [i].color = widgetColor;
			}

			if (isEnable == true && this._choiceValueDictionary != null) {
				this.SetData (this._choiceValueDictionary, this._currentValue);
			} else {
				this._currentValueLabel.text = "-";
			}
		}

		private ChoiceListItem CreateChoiceListItem (Transform parent)
		{
			GameObject instance = QUADABEX.ResourceLoader.CreatePrefab (this._choiceListItem, parent);
			ChoiceListItem choiceListItem = instance.GetComponent<ChoiceListItem>();
			choiceListItem.Initialize ();
			choiceListItem.SetItemSelectAction (this.ChoiceListItemClick);
			return choiceListItem;
		}

		/// <summary>
		/// Reuses pooled rows. Example: 3 pooled rows and 5 choices give createGap 2, so the 3 rows
		/// are activated and 2 are created. With 3 pooled rows and 2 choices, createGap is -1, so
		/// rows 0 and 1 are activated and row 2 is hidden.
		/// </summary>
		private void SetChoiceListItemList ()
		{
			if (this._choiceValueDictionary == null) {
				return;
			}

			int createGap = this._choiceValueDictionary.Count - this._choiceListItemList.Count;
			int loopCount = createGap >= 0 ? this._choiceListItemList.Count : this._choiceValueDictionary.Count;
			for (int i = 0; i < loopCount; i++) {
				this._choiceListItemList [i].gameObject.SetActive (true);
			}

			if (createGap > 0) {
				for (int i = 0; i < createGap; i++) {
					this._choiceListItemList.Add (this.CreateChoiceListItem (this._itemListParentGrid.transform));
				}
			} else if (createGap < 0) {
				for (int i = this._choiceValueDictionary.Count; i < this._choiceListItemList.Count; i++) {
					this._choiceListItemList [i].gameObject.SetActive (false);
				}
			}

			// Rows are filled in the dictionary's enumeration order, and the row whose value
			// equals the current value is marked selected.
			this._itemListParentGrid.Reposition ();
			IDictionaryEnumerator choiceDictionaryEnumerator = this._choiceValueDictionary.GetEnumerator ();
			int itemValue = 0;
			string itemText = string.Empty;
			int itemIndex = 0;
			while (choiceDictionaryEnumerator.MoveNext ()) {
				itemValue = (int)choiceDictionaryEnumerator.Key;
				itemText = (string)choiceDictionaryEnumerator.Value;
				this._choiceListItemList [itemIndex].SetData (itemText, itemValue);
				this._choiceListItemList [itemIndex].SetSelect (itemValue == this._currentValue);
				itemIndex++;
			}
		}

		private void ListButtonClick ()
		{
			this._isListOpen = !this._isListOpen;
			this.SetListUI ();
		}

		/// <summary>
		/// Picking the current value again is ignored. Either way the list stays open, because
		/// nothing here closes it.
		/// </summary>
		private void ChoiceListItemClick (int selectedValue)
		{
			if (this._currentValue == selectedValue) {
				return;
			}

			if (this._itemSelectAction != null) {
				this._itemSelectAction (selectedValue);
			}
		}
	}
}
