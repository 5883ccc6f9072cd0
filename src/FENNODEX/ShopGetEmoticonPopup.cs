/*
 * Shows an emoticon popup: OnInitialize attaches an EmoticonMenu to the part at key 0, and SetData
 * looks up the emoticon table row by number and passes it to that menu, so OnInitialize must run
 * before SetData.
 */
using UnityEngine;

using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class ShopGetEmoticonPopup : PopupBase
	{
		private EmoticonMenu _emoticonMenu = null;
		private TableEmoticonData _emoticonTableData = null;

		//------------------------------------------------------------
		//	Public Client Methods
		//------------------------------------------------------------
		public void SetData( int emoticonTableNo )
		{
			_emoticonTableData = TableEmoticon.GetData( emoticonTableNo );

			// An unknown number is logged with its value, and the menu keeps showing whatever it
			// was last given.
			if( _emoticonTableData == null )
			{
				Debug.LogErrorWithAdditionalData( "[ShopGetEmoticonPopup] SetData, _emoticonTableData is null. tableNo= ",emoticonTableNo );
				return;
			}

			_emoticonMenu.SetUp( _emoticonTableData,false );
		}

		//------------------------------------------------------------
		//	Instance Method ( MonoBehaviour )
		//------------------------------------------------------------
		protected override void OnInitialize()
		{
			// The menu is added at run time to the part object rather than taken from the popup's
			// existing components.
			_emoticonMenu = parts[ (int)Parts.kEmoticonParent ].AddComponent<EmoticonMenu>();
		}

		public override void OpenPopup( bool isIndependent,bool isFadeDirecting = true,bool isScaleDirecitng = true )
		{
			base.OpenPopup( isIndependent,isFadeDirecting,isScaleDirecitng );
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}

		private enum Parts
		{
			kEmoticonParent = 0,
		}
	}
}
