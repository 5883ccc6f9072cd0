/*
 * Cycles random game tips on one label while the object is enabled. Initialize binds child 1 as
 * the label, adds a TweenAlpha to it, loads the game tip custom table and reads the hold time.
 * OnEnable initializes lazily and starts the loop. OnDisable stops the loop, the alpha tween and
 * any iTween on the label. In each pass a prefixed random tip fades in over 0.25 s while unfolding
 * horizontally over 0.3 s. It is then held for _tipChangeTime seconds and folded back over 0.3 s
 * while fading out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	public class GameTipObject : MonoBehaviour
	{
		private enum Parts
		{
			kTipLabel = 1,
		}

		private UILabel _tipLabel = null;
		private TweenAlpha _tipLabelTweenAlpha = null;

		private TableCustomDataManager.GameTipData _gameTipCustomTableData = null;

		private int _tipChangeTime = 0;

		private bool _isInitialize = false;

		public void Initialize()
		{
			if(_isInitialize)
			{
				return;
			}

			var parts_ = TREE.GetChildList<GameObject>(gameObject);

			_tipLabel = parts_[(int)Parts.kTipLabel].GetComponent<UILabel>();
			_tipLabelTweenAlpha = _tipLabel.gameObject.AddComponent<TweenAlpha>();

			_gameTipCustomTableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.GameTipData>(TableCustomDataManager.TableCustomDataType.kGameTip);

            // Used below as a wait in seconds between the fade-in and the fade-out.
            _tipChangeTime = QUADABEX.TableInitTable.GetGameTipRotationTime(1);

			_isInitialize = true;
		}

		private void OnEnable()
		{
			if(!_isInitialize)
			{
				Initialize();
			}

			// The coroutine is started by its string name so that StopCoroutine("ChangeTipLabel")
			// in OnDisable can stop it. The string must match the method name.
			StartCoroutine("ChangeTipLabel");
		}

		private void OnDisable()
		{
			StopCoroutine("ChangeTipLabel");
			_tipLabelTweenAlpha.enabled = false;
			iTween.Stop(_tipLabel.gameObject);
		}

		private IEnumerator ChangeTipLabel()
		{
			_tipLabel.text = string.Empty;

			while(true)
			{
				yield return QUADABEX.YieldUtil.GetWaitForSeconds(0.01f);

				_tipLabel.text = QUADABEX.TableUIString.GetUIString(179) + _gameTipCustomTableData.GetRandomGameTip();

				_tipLabel.alpha = 0f;

				_tipLabelTweenAlpha.to = 1f;
				_tipLabelTweenAlpha.from = 0f;
				_tipLabelTweenAlpha.duration = 0.25f;
				_tipLabelTweenAlpha.ResetToBeginning();
				_tipLabelTweenAlpha.PlayForward();

				// Vector3.right is (1, 0, 0), so the label starts collapsed to zero height and the
				// scale tween unfolds it vertically.
				_tipLabel.transform.localScale = Vector3.right;

				iTween.ScaleTo(_tipLabel.gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCubic));

				yield return QUADABEX.YieldUtil.GetWaitForSeconds(0.3f);

				yield return QUADABEX.YieldUtil.GetWaitForSeconds(_tipChangeTime);

				_tipLabel.alpha = 1f;

				_tipLabelTweenAlpha.to = 0f;
				_tipLabelTweenAlpha.from = 1f;
				_tipLabelTweenAlpha.duration = 1f;
				_tipLabelTweenAlpha.ResetToBeginning();
				_tipLabelTweenAlpha.PlayForward();

				_tipLabel.transform.localScale = Vector3.one;

				iTween.ScaleTo(_tipLabel.gameObject, iTween.Hash("scale", Vector3.right, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCubic));

				yield return QUADABEX.YieldUtil.GetWaitForSeconds(0.3f);
			}
		}
	}
}
