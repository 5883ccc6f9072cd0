/*
 * Sets up a multiplayer battlefield by loading the stage for the stored ladder tier, preparing the
 * field and preloaded units, handing field callbacks to the battle manager and setting mana rates
 * from stage data. Summoning is a server request whose response either shows failure feedback or,
 * for the local user, spends the card.
 */
using UnityEngine;
using Protocol;

namespace FENNODEX
{
	public class MultiBattleFieldRoot : NormalBattleFieldRoot {
		protected override void Initialize()
		{
			QUADABEX.Debug.LogWarning("------------------------------------MultiBattleFieldRoot Initialize");
			// 스테이지 리소스 로딩
			GSingleton<StageManager>.instance.InitStage((int)GSingleton<StorageBattle>.instance.ladderTier);

			// 전장 초기화
			BattleFieldInitialize();

			// 프리로드 유닛 처리
			SetUnitPreLoad();

			// 전장 로딩 완료
			QUADABEX.MonoSingleton<BattleController>.instance.battleManager.LoadingComplete(RenderSummonObj, DrawTile, StartChangeTile, SetChangedTile, null);

			// 소모 마나 설정
			QUADABEX.MonoSingleton<BattleController>.instance.battleManager.SetBattleMana(GSingleton<StageManager>.instance.curStageData.increaseMana, GSingleton<StageManager>.instance.curStageData.burningIncreaseMana);	
		}

		protected override void SummonSelectedCard ()
		{
			if(!QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsSummonRequestAble())
				return;

			QUADABEX.MonoSingleton<BattleController>.instance.battleManager.RequestSummon(_curSelectedTile.lineType, _curSelectedTile.tileNo, ResponseSummon);
		}

		private void ResponseSummon(Response res)
		{
			// On error the failure feedback is shown and the first queued card request is
			// discarded.
			if(res.Error != Protocol.ErrorCode.NONE_E)
			{
                SummonFailedDirection();
				//소환 요청시 이미 쌓아놓은 요청은 제거한다.
				QUADABEX.MonoSingleton<BattleController>.instance.battleManager.RemoveRequestCardNoAtFirst();
			}
			else
			{
				// Responses for another user's summon are ignored here; the 10000L literal makes
				// the scaled spawn time a long.
				if(GSingleton<StorageBattle>.instance.myUserNo == res.UnitSummon.UserNo)
				UseCardAndDirection(res.UnitSummon.SpawnTime * 10000L);
            }
		}
	}
}
