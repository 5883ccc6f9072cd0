/*
 * MonoBehaviour holding grid size counts and parallel int lists for tile types, quantities and
 * scores, all set in the Unity Inspector, plus a two-level tile lookup and four directional move
 * entry points. OnInitialize returns early once _isInitialize is true, and otherwise fetches the
 * child objects.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class AdventureTimePang: MonoBehaviour
    {
        private enum Parts
        {
            TileParent      = 1,
        }
        
        public int TileQtyH;

        public int TileQtyV;

		public List<int> TileTypeList;

		public List<int> TileTypeToQtyList;

		public List<int> PangScoreList;

		public List<int> PangBonusScoreList;

		public List<int> PangComboBonusScoreList;
		
		/// <summary>
		/// Two-level map: an outer int key selects an inner map, and that inner map's int key
		/// selects one tile component.
		/// </summary>
		private Dictionary<int, Dictionary<int, AdventureTimePangTile>> _pangTileList;

		private Dictionary<int, int> _currentPangTileQtyList;

        private readonly int MIN_PANG_NUM = 2;

		private bool _inputLock;

		private int _currentMoveCount;

		private UIGrid _pangTileGrid;

        private bool _isInitialize;

        
        private void OnInitialize()
        {
			if (_isInitialize == true)
				return;

			var _childList		= TREE.GetChildList<GameObject>(this.gameObject);
        }
        
		public void MoveUpAction()
		{

		}

		public void MoveDownAction()
		{

		}

		public void MoveLeftAction()
		{

		}

		public void MoveRightAction()
		{

		}

    }
}
