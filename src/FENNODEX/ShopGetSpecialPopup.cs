/*
 * Shows a reward popup that spawns a unit model for a card, shows a caller-supplied title, plays
 * the card's start sound and an attack animation, then puts the unit back to idle. SetData looks
 * the card up in the card table, then the card-info table, then the unit table, and builds the UI
 * only after that. If the card or unit lookup fails, it logs and returns without creating a unit.
 * OpenPopup turns the event camera on, and ClosePopup turns it off and destroys the spawned unit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class ShopGetSpecialPopup : PopupBase
	{
		private enum Parts
		{
			kUnitParent,
			kTitleLabel,
		}

		private Transform	_unitParent = null;
		private UILabel		_title = null;

		private FennodexUnitController	_unitController = null;

		private string 				_titleStr = string.Empty;
		
		private TableCardData		_cardTableData = null;
		private TableUnitData		_unitTableData = null;


		public ShopGetSpecialPopup() : base(){}
		
		protected override void OnInitialize()
		{
			_unitParent = GetPart<Transform>(Parts.kUnitParent);
			_title = GetPart<UILabel>(Parts.kTitleLabel);
		}
		
		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
			EventCamera.instance.SetActive(true);
		}

		public override void ClosePopup()
		{
			// This close path expects SetData to have created a unit. The unit object is destroyed
			// on every close, so each new showing needs another SetData call.
			EventCamera.instance.SetActive(false);
			UnityEngine.Object.Destroy(_unitController.gameObject);
			_unitController = null;
			base.ClosePopup();
		}


		public void SetData(int cardTableNo, string titleStr)
		{
			_cardTableData = TableCard.GetData(cardTableNo);

			if(_cardTableData == null)
			{
				Debug.LogErrorWithAdditionalData("[ShopGetSpecialPopup] SetData, cardTableData is null. tableNo= ", cardTableNo);
				return;
			}

			TableCardInfoControlData cardInfo = TableCardInfoControl.GetData(_cardTableData.unitInfo);
			_unitTableData = TableUnit.GetData(cardInfo.baseDataUnit);

			if(_unitTableData == null)
			{
				Debug.LogErrorWithAdditionalData("[ShopGetSpecialPopup] SetData, _unitTableData is null. tableNo= ", cardInfo.baseDataUnit);
				return;
			}

			_titleStr = titleStr;

			SetUI();
		}

		/// <summary>
		/// Runs only after both table lookups succeed. The unit is created before the attack
		/// animation starts, so SetCurrentUnitToAttack always sees a controller here.
		/// </summary>
		private void SetUI()
		{
			_unitController = GetUnitController(_unitTableData);
			_unitController.gameObject.SetActive(true);

			_title.text = _titleStr;

			SetCurrentUnitToAttack();
		}

		/// <summary>
		/// The prefab path is "ingameunit/" followed by the unit's resourceName, and the prefab is
		/// created under the unit parent part. Every renderer is moved to the InGameUnit layer
		/// before the controller is returned.
		/// </summary>
		private FennodexUnitController GetUnitController(TableUnitData unitTableData)
		{
			string prefabPath = "ingameunit/" + unitTableData.resourceName;
			GameObject tempGameObject = ResourceLoader.CreatePrefab(prefabPath, _unitParent, true);

			DirectingController _directing =  tempGameObject.GetComponent<DirectingController>();
			_directing.SetLayerAllRenderer(LayerMask.NameToLayer ("InGameUnit")); 
			return tempGameObject.GetComponent<FennodexUnitController>();
		}

		private void SetCurrentUnitToAttack()
		{
			if(_unitController == null)
			{
				return;
			}

			ResourceLoader.PlayEffectSound("Sound/Unit/", _cardTableData.startUnitSound, false, 0f, 0, 1f);

			_unitController.OnAnimation(UnitState.Attack);

			// Cancelling first leaves only one pending switch to idle, so a repeated call restarts
			// the timer instead of stacking calls. The delay is the attack clip's play time.
			// Invoke finds the method by its name string, so renaming SetCurrentUnitToIdle breaks
			// it without a compile error.
			CancelInvoke("SetCurrentUnitToIdle");
			Invoke("SetCurrentUnitToIdle", _unitController.GetCurrentAnimationPlayTime());
		}

		private void SetCurrentUnitToIdle()
		{
			if(_unitController == null)
			{
				return;
			}

			_unitController.OnAnimation(UnitState.Idle);
		}
	}
}
