/*
 * Keeps a registry of summoned-object controllers keyed by the sequence number in their summon
 * data, so other code can look one up by that number; entries are added, removed and cleared
 * without touching the controllers themselves.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
	public class FieldSummonObjManager : QUADABEX.MonoSingleton<FieldSummonObjManager> {
		Dictionary<ulong, FennodexSummonControllerBase> _summonedObjList = new Dictionary<ulong, FennodexSummonControllerBase>();

		public void DestroyAllSummonObj()
		{
			_summonedObjList.Clear ();
		}

		public void AddSummonObj(FennodexSummonControllerBase objController)
		{
			// Controllers without summon data have no key and are ignored; a repeated sequence
			// number keeps the first registered controller.
			if (objController.summonData == null)
				return;

			if (_summonedObjList.ContainsKey (objController.summonData.objSeqNo))
				return;

			_summonedObjList.Add (objController.summonData.objSeqNo, objController);
		}

		public void RemoveSummonObj(FennodexSummonControllerBase objController)
		{
			if(objController == null)
			{
				QUADABEX.Debug.LogError("[FieldSummonObjManager] RemoveSummonObj to objcontroller Data is null...");
				return;
			}

			if(objController.summonData == null)
			{
				QUADABEX.Debug.LogError("[FieldSummonObjManager] RemoveSummonObj to summonData is null...");
				return;
			}

			_summonedObjList.Remove(objController.summonData.objSeqNo);
		}

		public FennodexSummonControllerBase GetSummonObj(ulong objSeqNo)
		{
			// Unknown numbers and null entries both yield null.
			if(_summonedObjList.ContainsKey(objSeqNo) && _summonedObjList[objSeqNo] != null)
				return _summonedObjList[objSeqNo];

			return null;
		}
	}
}
