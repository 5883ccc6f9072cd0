/*
 * Prepares the battle field for replay playback. It loads the stage for the tier stored in the
 * replay, then hands the field's render and tile callbacks to the battle manager, sets mana rates
 * and places the starting units. Per-frame field updates are empty because the manager drives the
 * whole replay.
 */
using QUADABEX;
using FENNODEX;

namespace FENNODEX {
public class ReplayBattleFieldRoot : BattleFieldRootBase
{
    float _originFOV = 0f;            
    
    protected override void Initialize()
    {
        QUADABEX.Debug.LogWarning("------------------------------------ReplayBattleFieldRoot Initialize");
		GSingleton<StageManager>.instance.InitStage(
            (int)GSingleton<StorageReplay>.instance.playBattleReplayData.battleData.roomStageTier
        );

		BattleFieldInitialize();

		// Replays pass null for the dummy-unit list.
		MonoSingleton<BattleController>.instance.battleManager.LoadingComplete (RenderSummonObj, DrawTile,StartChangeTile, SetChangedTile, null);
		MonoSingleton<BattleController>.instance.battleManager.SetBattleMana( GSingleton<StageManager>.instance.curStageData.increaseMana, GSingleton<StageManager>.instance.curStageData.burningIncreaseMana );
        
        SetUnitPreLoad();

		MonoSingleton<BattleController>.instance.battleManager.SetPlacementUnitList();

        // Widens the view by 5%; for example, a field of view of 60 becomes 63.
        _originFOV = _mapCamera.fieldOfView; 
        _mapCamera.fieldOfView = _originFOV + (_originFOV * 0.05f);
    }

    protected override void BattleFieldInitialize()
    {
        base.BattleFieldInitialize();
        _isInitialize = true;
    }
    protected override void UpdateBattleField()
    {

    }
}

} //namespace FENNODEX
