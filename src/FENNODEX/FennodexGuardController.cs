/*
 * Reacts to a guard unit's lifecycle: it plays its starting animation, on death swaps its health
 * bar for a team-colored revert effect, and on damage raises an alert and shakes the camera.
 */
namespace FENNODEX
{
	using UnityEngine;
	using QUADABEX;

	public class FennodexGuardController : FennodexObjControllerBase
	{
		public FennodexGuardController() : base()
		{
		}

		public override void Init(InGameSummonDataBase data)
		{
			base.Init(data);

			OnAnimation(_objData.state);
		}

		protected override void OnDead()
		{
			_progressBar.DeactiveHpProgress();

			base.OnDead();

			string resName = string.Empty;

			if (_objData.isAlly)
			{
				resName = "FX_Prefab/UnitRevert_blue";
			}
			else
			{
				resName = "FX_Prefab/UnitRevert_red";
			}

			GameObject revertObj = ResourceLoader.CreatePrefab(resName, transform.parent, false);

			// The effect shares this unit's parent, so copying the local position places it
			// exactly where the unit stood.
			revertObj.transform.localPosition = transform.localPosition;
		}

		protected override void OnDamage()
		{
			base.OnDamage();

			bool isMine = false;

			if (StorageBattle.instance.IsAlly(_objData.userNo))
			{
				isMine = true;
			}

			InGameUIDirectionController.instance.EnableAlert(isMine);
			_directingController.PunchCamera(Vector3.up * 5, 0.2f);
		}
	}
}
