/*
 * Shows a loading screen while the next scene loads. Awake finds the progress slider and label,
 * then starts a coroutine. The coroutine frees loaded resources, forces garbage collection, starts
 * the next scene load with activation held back, and updates the bar until the load is ready to
 * activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class Loading : MonoBehaviour
	{
		private enum Parts
		{
			LoadingProgress = 1,
		}
		
		private enum LoadingProgressParts
		{
			Slider = 1,
			Label = 2,
		}


		private UISlider _loadingSlider;
		private UILabel _loadingLabel;

		private void Awake()
		{
			// Children are looked up by int key: the progress root must sit under key 1, and
			// beneath it the slider under key 1 and the label under key 2.
			Dictionary<int, GameObject> objectDictionary = TREE.GetChildList<GameObject>(gameObject);
			objectDictionary = TREE.GetChildList<GameObject>(objectDictionary[(int)Parts.LoadingProgress]);
			
			_loadingSlider = objectDictionary[(int)LoadingProgressParts.Slider].GetComponent<UISlider>();
			_loadingLabel = objectDictionary[(int)LoadingProgressParts.Label].GetComponent<UILabel>();

			StartCoroutine(ChangeScene());
		}

		private IEnumerator ChangeScene()
		{
			QUADABEX.Debug.LogWarning("[Loading] ChangeScene, Start Change Scene");
			_loadingSlider.value = 0.0f;
			_loadingLabel.text = string.Empty;

			QUADABEX.MonoSingleton<BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<BGMController>.instance.LOADING, false, 1.0f);

			ResourceLoader.ReleaseAllResource();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			QUADABEX.Debug.LogWarning("[Loading] Awake, GC Complete");

			yield return QUADABEX.YieldUtil.GetWaitForSeconds(0.1f);
			AsyncOperation asyncOp = SceneChanger.ChangeNextScene();
			// With activation held back, Unity stops progress at 0.9 until activation is allowed,
			// so the loop below tests for 0.9 rather than 1.
			asyncOp.allowSceneActivation = false;
			
			while(true)
			{
				// Scaled for the label: a progress of 0.45 shows as "45%".
				float progress = asyncOp.progress * 100.0f;
				QUADABEX.Debug.LogWarning("[Loading] ChangeScene, Loading progress= " + progress);
				_loadingSlider.value = asyncOp.progress;
				_loadingLabel.text = ((int)progress).ToString() + "%";
				
				if(asyncOp.progress >= 0.9f)
				{
					// Coming back from multiplayer while the PVP socket is still connecting, this
					// waits one extra frame; it does not loop until the socket closes.
					if(SceneChanger.preScene == SceneList.MultiInGame && QUADABEX.NetSingleton<FENNODEX.PVPNetHandler_Clone>.instance.isConnecting == true)
					{
						QUADABEX.Debug.LogWarning("[Loading] ChangeScene, Wait pvp socket disconnect.");
						yield return null;
					}
					
					yield return null;
					asyncOp.allowSceneActivation = true;

					SceneChanger.CompleteLoading();
					QUADABEX.Debug.LogWarning("[Loading] ChangeScene, Change Scene Complete");
					break;
				}
				
				yield return null;
			}
		}
	}
}
