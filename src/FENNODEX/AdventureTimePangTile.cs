/*
 * Per-tile component that keeps two sprite references, a selection callback, a tile type and two
 * position numbers, plus a fixed table from tile type to sprite name. The type and position
 * numbers start at -1 until assigned. OnInitialize returns early once _isInitialize is true, and
 * otherwise fetches the child objects.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class AdventureTimePangTile : MonoBehaviour
    {
        private enum Parts
        {
            Background              = 0,
            IconImage               = 1,
        }
        
        private UISprite _background;
        private UISprite _iconImage;
        
		private EventDelegate _onSelectCallback;
		
        private bool _isInitialize;

		private int _tileType = -1;

		private int _numH = -1;

		private int _numV = -1;

        /// <summary>
        /// Only tile types 0 through 4 have entries; reading any other type through the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, string> PangTileTypeImageName  = new Dictionary<int, string>() { { 0, string.Empty },
                                                                                                           { 1, string.Empty },
                                                                                                           { 2, string.Empty },
                                                                                                           { 3, string.Empty }, 
                                                                                                           { 4, string.Empty } };
        
        private void OnInitialize()
        {
			if (_isInitialize == true)
				return;

			var _childList		= TREE.GetChildList<GameObject>(this.gameObject);
           
        }

    }
}
