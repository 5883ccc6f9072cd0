/*
 * Shows a pack image on a body texture and, optionally, a head texture loaded from the same path
 * plus "_head". Awake initializes the component and checks that the textures are linked. Setting a
 * path, either directly or through a shop item table number, stores it and calls SetData, which
 * records the head flag and calls SetUI to load the textures. Initialize, SetData and SetUI are
 * virtual, so a subclass can add steps around them.
 */
using QUADABEX;

using UnityEngine;

using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	/// <summary>
	/// 팩 UI 입니다.
	/// </summary>
	public class PackUIComponent : MonoBehaviour
	{
		private const string PACK_HEAD_IMAGE_POSTFIX = "_head";

		[SerializeField]
		private UITexture _packBodyTexture;
		[SerializeField]
		private UITexture _packHeadTexture;

		private bool _isSetHeadTexture;
		private bool _isInitialize;

		private string _packImagePath = string.Empty;

		/// <summary>
		/// Lets subclasses check whether Initialize completed.
		/// </summary>
		protected bool isInitialize
		{
			get { return _isInitialize; }
		}

		private void Awake()
		{
			Initialize();
		}

		/// <summary>
		/// 초기화 입니다.
		/// </summary>
		public virtual void Initialize()
		{
			if (_isInitialize)
			{
				return;
			}

			// Initialization fails and deactivates the object only when both textures are
			// unlinked; if just one is missing, it still succeeds.
			if (_packBodyTexture == null && _packHeadTexture == null)
			{
				Debug.LogError("[PackUIComponent] Initialize, _packBodyTexture and _packHeadTexture is null. Need to link object.", gameObject);
				gameObject.SetActive(false);
				return;
			}

			_isInitialize = true;
		}

		/// <summary>
		/// 팩 경로를 설정합니다.
		/// </summary>
		/// <param name="packShopItemTableNo"></param>
		/// <param name="isSetHeadTexture"></param>
		public void SetPackImagePath(int packShopItemTableNo, bool isSetHeadTexture = true)
		{
			TableShopItemData tableShopItemData = TableShopItem.GetData(packShopItemTableNo);

			if (tableShopItemData != null)
			{
				// The path is the table's image route and name joined with no separator. If the
				// table has no data, the current image is left unchanged.
				SetPackImagePath(tableShopItemData.imageRoute + tableShopItemData.imageName, isSetHeadTexture);
			}
		}

		/// <summary>
		/// 팩 경로를 설정합니다.
		/// </summary>
		/// <param name="packImageName"></param>
		/// <param name="isSetHeadTexture"></param>
		public void SetPackImagePath(string packImageName, bool isSetHeadTexture = true)
		{
			_packImagePath = packImageName;
			SetData(isSetHeadTexture);
		}

		protected virtual void SetData(bool isSetHeadTexture)
		{
			_isSetHeadTexture = isSetHeadTexture;

			SetUI();
		}

		/// <summary>
		/// UI 세팅합니다.
		/// </summary>
		protected virtual void SetUI()
		{
			// A path set before initialization is stored but not loaded; SetUI logs an error and
			// returns.
			if (!_isInitialize)
			{
				Debug.LogError("[PackUIComponent] SetUI, Need to initialize!");
				return;
			}

			_packBodyTexture.mainTexture = ResourceLoader.LoadResource<Texture>(_packImagePath, true);

			if (_isSetHeadTexture)
			{
				// Example: path "Pack/A" loads "Pack/A" for the body and "Pack/A_head" for the
				// head.
				_packHeadTexture.mainTexture = ResourceLoader.LoadResource<Texture>(_packImagePath + PACK_HEAD_IMAGE_POSTFIX, true);
			}

			// The head object is hidden when the flag is false, so a head texture loaded earlier
			// does not stay visible.
			_packHeadTexture.gameObject.SetActive(_isSetHeadTexture);
		}

		/// <summary>
		/// 활성화 여부를 설정합니다.
		/// </summary>
		/// <param name="isActive">활성화 여부</param>
		public void SetActive(bool isActive)
		{
			_packBodyTexture.gameObject.SetActive(isActive);
			_packHeadTexture.gameObject.SetActive(isActive);
		}
	}
}
