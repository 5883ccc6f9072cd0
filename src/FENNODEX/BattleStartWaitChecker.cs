/*
 * While the battle manager's play state is not past PlayState.SKILL_OPEN, every 0.1 seconds writes
 * the elapsed seconds, truncated to an int, into a label. Once the state passes it, destroys its
 * own GameObject. OpenChecker resolves the label from the child list on first use, then starts the
 * polling coroutine.
 */
using System.Collections;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class BattleStartWaitChecker : MonoBehaviour
    {
        private enum Parts
        {
            WaitTimeLabel           = 1,
        }

		private UILabel _waitTime;
        
		private bool _isInitialize;

        
		public void OpenChecker()
		{
			if (_isInitialize == false)
				Initialize();

			// The coroutine is started by its string name, so renaming StartWaitCheck breaks it
			// without a compile error.
			StartCoroutine("StartWaitCheck");
		}

		private void Initialize()
		{
			var _childList			= TREE.GetChildList<GameObject>(this.gameObject);

			_waitTime				= _childList[(int)Parts.WaitTimeLabel].GetComponent<UILabel>();

			_isInitialize = true;
		}

		private IEnumerator StartWaitCheck()
		{
			float checkTime = 0.1f;

			float waitTime = 0f;

			WaitForSeconds wait = new WaitForSeconds(checkTime);

			while (true)
			{
				if (MonoSingleton<BattleController>.instance.battleManager.playState > PlayState.SKILL_OPEN)
					break;

				waitTime += checkTime;

				_waitTime.text = string.Format(TableUIString.GetUIString(487), (int)waitTime);

				yield return wait;
			}

			Destroy(this.gameObject);
		}

    }
}
