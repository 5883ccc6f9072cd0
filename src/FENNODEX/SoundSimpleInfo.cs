/*
 * A list entry for one sound choice, built on SimpleInfoBase. OnInitialize caches its background
 * and labels. OnSetSimpleInfo fills them from a SoundSimpleInfoData, resets the selection, and
 * marks the sound locked when the user's tier is below its unlock tier. SetSelected swaps the
 * background between two sprite names.
 */
using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// 사운드 선택 정보 UI 입니다.
	/// </summary>
	public class SoundSimpleInfo : SimpleInfoBase
	{
		private const string SELECTED_IMAGE = "btn_5";
		private const string NORMAL_IMAGE = "btn_6";

		private UISprite _backgroundSprite;
		private UILabel _soundNameLabel;
		private UILabel _unlockObject;

		private bool _isLock;

		private SoundSimpleInfoData _soundSimpleInfoData;

		private enum Parts
		{
			kSoundNameLabel = 1,
			kUnlockObject = 2,
		}

		/// <summary>
		/// Casts the base class's current entry; the result is null when that entry is not a
		/// SoundSimpleInfo.
		/// </summary>
		public static SoundSimpleInfo current
		{
			get { return _current as SoundSimpleInfo; }
		}

		public bool isLock
		{
			get { return _isLock; }
		}

		public int sound
		{
			get { return _soundSimpleInfoData.soundNo; }
		}

		public LadderTier unlockTier
		{
			get { return _soundSimpleInfoData.unlockTier; }
		}

		protected override void OnInitialize()
		{
			_backgroundSprite = _background.GetComponent<UISprite>();
			_soundNameLabel = GetPart<UILabel>(Parts.kSoundNameLabel);
			_unlockObject = GetPart<UILabel>(Parts.kUnlockObject);
		}

		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			_soundSimpleInfoData = data as SoundSimpleInfoData;

			SetSelected(false);

			_soundNameLabel.text = _soundSimpleInfoData.displayText;

			// Tiers are compared as ints, so the declared order of LadderTier decides locking, and
			// an equal tier unlocks. The unlock label shows the required tier name and is visible
			// only while the entry is locked.
			_isLock = (int)GSingleton<StorageUser>.instance.userData.tier < (int)_soundSimpleInfoData.unlockTier;

			_unlockObject.text = FENNODEXUtil.GetTierName(_soundSimpleInfoData.unlockTier);
			_unlockObject.gameObject.SetActive(_isLock);
		}

		public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
		{
			base.SetSimpleInfoFuncUnit(func);
		}

		/// <summary>
		/// 선택 여부에 따라 배경 이미지를 설정합니다.
		/// </summary>
		/// <param name="isEnable">선택 여부</param>
		public void SetSelected(bool isEnable)
		{
			_backgroundSprite.spriteName = isEnable ? SELECTED_IMAGE : NORMAL_IMAGE;
		}
	}
}
