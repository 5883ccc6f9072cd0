using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace FENNODEX
{
	/// <summary>
	/// Base class for moving units; tracks the tile under the unit as its position changes.
	/// </summary>
	public class InGameUnitData : InGameHitDataBase
	{
		//-----------------------------------------------
		// 변수 & 프로퍼티
		//-----------------------------------------------
		//! 현재 위치 정보
		protected int _prevTileNo = -2;
		public int prevTileNo { get { return _prevTileNo; } }

		//-----------------------------------------------
		// 메소드
		//-----------------------------------------------
		//! 메모리 할당 및 오브젝트 데이터 정보 초기화
		public InGameUnitData( SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX )
		: base( fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX )
		{
		}

		//! 프리 서머닝 상태가 됐을 때 진행
		protected override void OnPreSummoning()
		{
			_speed = 0f;
			base.OnPreSummoning();
		}

		//! 무브 상태가 됐을 때 진행
		protected override void OnMove()
		{
			ResetSpeed();
			base.OnMove();
		}

		//! 죽었을 때 상태가 됐을 때 진행
		protected override void OnDead()
		{
			_speed = 0;
			base.OnDead();
		}


		//! 오브젝트 좌표 조정 및 타일 계산
		protected override void UpdateObjPosition( int deltaPos )
		{
			base.UpdateObjPosition(deltaPos);

			int tileNo = ConvertTileNoFromPositionX(_curPositionX);

			// The flag holds only for the update that crossed a tile boundary and is cleared again
			// on the next position update.
			_tileChanged = false;
			if(_curTileNo != tileNo)
			{
				_prevTileNo = _curTileNo;
				_curTileNo = tileNo;
				_tileChanged = true;
			}
		}
	}
}
