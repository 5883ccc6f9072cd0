/*
 * Holds the scene's one battle manager, picked by play mode, and drives it each frame.
 * SetBattleManager builds a new manager for MULTI, SINGLE or REPLAY and initializes it. Update
 * forwards to UpdateBattle only while a manager exists. The battle field reads battleManager
 * through the singleton instance to decide what to draw.
 */
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public class BattleController : MonoSingleton<BattleController>
    {
        //---------------------------------------------
        // Battle Manager
        //---------------------------------------------

        private BattleManagerBase _battleManager;

        public BattleManagerBase battleManager { get { return _battleManager; } }

        public void SetBattleManager(PlayMode playMode)
        {
            // Any earlier manager is dropped before the new one is built, so each call starts a
            // fresh battle state.
            _battleManager = null;

            switch (playMode)
            {
            case PlayMode.MULTI:        _battleManager = new MultiBattleManager();      break;
            case PlayMode.SINGLE:       _battleManager = new SingleBattleManager();     break;
            case PlayMode.REPLAY:       _battleManager = new ReplayBattleManager();     break;
            default:                    _battleManager = null;                          break;
            }

            _battleManager.InitializeBattleManager();
        }

        //-------------------------------------------
        // Update&Destroy
        //-------------------------------------------

        void Update()
        {
            // Until SetBattleManager runs, frames pass without doing anything.
            if ( _battleManager == null ) return;

            _battleManager.UpdateBattle();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void OnApplicationQuit()
        {
        }
    }
}
