using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// 팩 관련 연출 컴포넌트 입니다.
	/// </summary>
	public class PackUIDirectionComponent : PackUIComponent
	{
		private const string SOUND_PATH = "Sound/Se/";

		/// <summary>
		/// 팩의 원본 스케일 값
		/// </summary>
		private Vector3 _originScale = Vector3.one;

		/// <summary>
		/// 팩의 원본 포지션 값
		/// </summary>
		private Vector3 _originPosition = Vector3.zero;

		private string _packSoundName = string.Empty;

		/// <summary>
		/// Origin scale and position are captured after the base check, at whatever transform
		/// exists on first call.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			_originScale = transform.localScale;
			_originPosition = transform.localPosition;
		}

		/// <summary>
		/// 팩 사운드 이름을 세팅합니다.
		/// </summary>
		/// <param name="packShopItemTableNo"></param>
		public void SetPackSoundName(int packShopItemTableNo)
		{
			TableShopItemData tableShopItemData = TableShopItem.GetData(packShopItemTableNo);

			if (tableShopItemData != null)
			{
				SetPackSoundName(tableShopItemData.soundName);
			}
		}

		public void SetPackSoundName(string packSoundName)
		{
			_packSoundName = packSoundName;
		}

		protected override void SetData(bool isSetHeadTexture)
		{
			base.SetData(isSetHeadTexture);
		}

		/// <summary>
		/// The sound plays each time the UI is set, after the textures, so set the sound name
		/// before the image path.
		/// </summary>
		protected override void SetUI()
		{
			base.SetUI();

			// An empty name plays nothing; the pack sound plays after a 0.4 delay argument.
			if (FENNODEXUtil.HasStringValue(_packSoundName))
			{
				ResourceLoader.PlayEffectSound(SOUND_PATH, _packSoundName, false, 0.4f, 0, 1.0f);
			}
		}
	}
}
