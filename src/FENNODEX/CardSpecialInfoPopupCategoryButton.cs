/*
 * Draws one category tab that swaps between a selected and a normal child, each with its own
 * label, and reports its category index when clicked. Initialize runs once, from Awake or from an
 * earlier explicit call. SetData stores the index, name and callback, and SetSelected then shows
 * the matching child and writes the name into both labels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class CardSpecialInfoPopupCategoryButton : MonoBehaviour
	{
		private enum Parts
		{
			kSelected = 1,
			kNormal = 2,
		}

		private GameObject _selectedParent;
		private UILabel _selectedLabel;
		private GameObject _normalParent;
		private UILabel _normalLabel;

		private int _categoryIndex = 0;
		private string _categoryName = string.Empty;
		private System.Action<int> _selectAction = null;
		private bool _isInitialize = false;

		public int categoryIndex { get { return this._categoryIndex; } }

		private void Awake()
		{
			this.Initialize ();
		}

		/// <summary>
		/// The flag keeps a second call from adding the click handler to onClick again.
		/// </summary>
		public void Initialize ()
		{
			if (this._isInitialize == true) {
				return;
			}

			// button
			UIButton button = null;
			button = this.GetComponent<UIButton> ();
			EventDelegate.Add(button.onClick, this.ButtonClick);

			// parts
			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject> (this.gameObject);
			this._selectedParent = parts [(int)Parts.kSelected];
			this._selectedLabel = this._selectedParent.GetComponentInChildren<UILabel> ();

			this._normalParent = parts [(int)Parts.kNormal];
			this._normalLabel = this._normalParent.GetComponentInChildren<UILabel> ();

			this._isInitialize = true;
		}

		/// <summary>
		/// Only stores the values; the labels change on the next SetSelected call.
		/// </summary>
		public void SetData (int categoryIndex_, string categoryName_, System.Action<int> selectAction_)
		{
			this._categoryIndex = categoryIndex_;
			this._categoryName = categoryName_;
			this._selectAction = selectAction_;
		}

		public void SetSelected (bool isSelected)
		{
			this._selectedParent.SetActive (isSelected);
			this._normalParent.SetActive (!isSelected);

			this._selectedLabel.text = this._categoryName;
			this._normalLabel.text = this._categoryName;
		}

		private void ButtonClick ()
		{
			if (this._selectAction != null) {
				this._selectAction (this._categoryIndex);
			}
		}
	}
}
