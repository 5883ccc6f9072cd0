/*
 * Shows a claimable daily candy buff reward with its title, a countdown and the amount, and hides
 * itself when none is ready. Activate runs SetData, which initializes on first use and scans the
 * applied buffs from BuffDataManager. The first DailyCandy buff with table data whose
 * nextAvailableTime IsTimeOver reports as passed on the lobby server fills the UI. The timer added
 * in Initialize counts down to that buff's expireTime and calls SetData again when it ends. The OK
 * button requests item use and rescans in its callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class DailyRewardBuff : MonoBehaviour
	{

		private enum Parts
		{
			kTitleLabel = 1,
			kRemainingTimeLabel = 2,
			kWelathInfo = 3,
			kOkButton = 10,
		}

		private enum WealthInfoParts
		{
			kWealthTypeSprite = 1,
			kWealthValueLabel = 2,
		}

		private UILabel _titleLabel;
		private UILabel _remainingTimeLabel;
		private FENNODEXTimer _remainingTimer;
		private UISprite _wealthTypeSprite;
		private UILabel _wealthValueLabel;
		private UIButton _okButton;

		private BuffData _currentDisplayBuffData = null;
		private bool _isInitailize = false;

		public void Activate ()
		{
			this.SetData ();
		}

		/// <summary>
		/// The flag matters beyond the child lookups, because each run would add another
		/// FENNODEXTimer component and another onClick handler.
		/// </summary>
		public void Initialize ()
		{
			if (this._isInitailize == true) {
				return;
			}

			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject> (this.gameObject);
			this._titleLabel = parts [(int)Parts.kTitleLabel].GetComponent<UILabel> ();

			this._remainingTimeLabel = parts [(int)Parts.kRemainingTimeLabel].GetComponent<UILabel> ();
			this._remainingTimer = this.gameObject.AddComponent<FENNODEXTimer> ();
			this._remainingTimer.SetTimerAction (this.TimerAction);
			this._remainingTimer.SetTimeEndAction (new Action[]{ this.TimeEndAction });

			Dictionary<int, GameObject> wealthInfoParts = TREE.GetChildList<GameObject> (parts [(int)Parts.kWelathInfo]);
			this._wealthTypeSprite = wealthInfoParts [(int)WealthInfoParts.kWealthTypeSprite].GetComponent<UISprite> ();
			this._wealthValueLabel = wealthInfoParts [(int)WealthInfoParts.kWealthValueLabel].GetComponent<UILabel> ();

			this._okButton = parts [(int)Parts.kOkButton].GetComponent<UIButton> ();
			EventDelegate.Add (this._okButton.onClick, this.OkButtonClick);
			
			this._isInitailize = true;
		}

		private void SetData ()
		{
			if (this._isInitailize == false) {
				this.Initialize ();
			}
			
			List<BuffData> appliedBuffList = GSingleton<BuffDataManager>.instance.GetAppliedBuffDataList ();
			BuffData buffData = null;
			// Buffs without buff table data are skipped, and other buff types pass through the
			// switch with no effect.
			for (int i = 0; i < appliedBuffList.Count; i++) {
				buffData = appliedBuffList [i];
				if (buffData.buffTableData == null) {
					continue;
				}

				switch (buffData.buffType) {
				case QUADABEX.ShopBuffType.DailyCandy:
					DateTime expireTime = Util.ConvertUnixTimeToDateTime (buffData.nextAvailableTime);
					if (GSingleton<ServerTimeManager>.instance.IsTimeOver (ServerType.kLobby, expireTime) == true) {
						this.SetBuffRewardUI (buffData);
						return;
					}

					break;
				}
			}
			
			// Reached when no buff qualifies. The stored buff is cleared, so OkButtonClick logs
			// and returns instead of sending a request.
			this._currentDisplayBuffData = null;
			this.gameObject.SetActive (false);
		}

		private void SetBuffRewardUI (BuffData buffData)
		{
			this._currentDisplayBuffData = buffData;
			
			// active, parent
			this.gameObject.SetActive (true);
			
			// title
			this._titleLabel.text = buffData.shopItemTableData.name;
			
			// remain time
			DateTime expireTime = Util.ConvertUnixTimeToDateTime (buffData.expireTime);
			// The countdown targets expireTime, while the readiness check in SetData uses
			// nextAvailableTime.
			this._remainingTimer.StartTimer (expireTime, 0);
			
			// wealth
			QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;
			// Only DailyCandy maps to a wealth type, and any other type stays NONE. The icon is
			// hidden when WEALTH_TYPE_SPRITE_IMAGE_NAME has no entry for the type.
			switch (buffData.buffType) {
			case QUADABEX.ShopBuffType.DailyCandy:
				wealthType = QUADABEX.WealthType.Candy;
				break;
			}

			bool isWealthTypeIconActive = QUADABEX.PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey (wealthType);
			this._wealthTypeSprite.gameObject.SetActive (isWealthTypeIconActive);
			if (isWealthTypeIconActive == true) {
				this._wealthTypeSprite.spriteName = QUADABEX.PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME [wealthType];
			}

			int addAmount = (int)QUADABEX.TableBuff.GetBuffApplyInfoValue (buffData.buffTableData);
			this._wealthValueLabel.text = Util.GetPriceStringFromValue (addAmount);
		}

		private void TimerAction (TimeSpan timeSpan)
		{
			this._remainingTimeLabel.text = FENNODEXUtil.GetDisplayTimeString (timeSpan);
		}

		private void TimeEndAction ()
		{
			this.SetData ();
		}

		private void OkButtonClick ()
		{
			if (this._currentDisplayBuffData == null) {
				QUADABEX.Debug.LogError ("[DailyRewardBuffData] OkButtonClick, _currentDisplayBuffData is null.");
				return;
			}

			// After the server answers, the callback rescans the buffs, which hides this view if
			// nothing else is ready. It then updates the candy display from the OK button's
			// position.
			GSingleton<GameInfoNetManager>.instance.RequestItemUse (this._currentDisplayBuffData.shopItemTableData.no, delegate {
				this.SetData ();
				QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection (FixedUI.InfoType.kCandy, this._okButton.transform.position);
			});
		}
	}
}
