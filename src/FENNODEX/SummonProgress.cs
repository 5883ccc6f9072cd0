using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The bar over a tile that fills from the moment a card is used until its unit spawns, then
    /// removes itself. Times are battle play time ticks.
    /// </summary>
    public class SummonProgress : MonoBehaviour
    {
        private UISlider _slider = null;

        private long _startTimeTicks = 0;

        private long _spawnTimeTicks = 0;

        public void SetData(long unitSpawnTime, TableCardData cardData)
        {
            _slider = GetComponentInChildren<UISlider>(true);
            _startTimeTicks = GetPlayTimeTicks();
            _spawnTimeTicks = unitSpawnTime;
        }

        void Update()
        {
            long playTimeTicks = GetPlayTimeTicks();
            float progress = _spawnTimeTicks > _startTimeTicks ? Mathf.Clamp01((float)(playTimeTicks - _startTimeTicks) / (_spawnTimeTicks - _startTimeTicks)) : 1f;

            if (_slider != null)
            {
                _slider.value = progress;
            }

            if (progress >= 1f)
            {
                Destroy(gameObject);
            }
        }

        private long GetPlayTimeTicks()
        {
            return MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeTicks;
        }
    }
}
