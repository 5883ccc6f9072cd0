/*
 * Plays the story cutscene prefab tied to a ladder tier, advances it on each screen tap and closes
 * with a fade-to-black. SetDataWithOpenPopup checks the tier's table row and prefab path, opens
 * the popup, resets the skip flag and instantiates the cutscene. The skip button and the
 * cutscene's own end callback both go through CloseWithFade, which runs at most once per showing.
 * That fade restores the previous music, blocks UI input while the panel fades in, and then
 * closes. Closing destroys the cutscene instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class SynopsisPlayPopup : PopupBase
	{
		private enum Parts
		{
			kBackground = 0,
			kObjectParent = 1,
			kNextButton = 50,
			kSkipButton	= 100,
			kFadePanel = 1000,
		}

		private const string ANIMATION_PREFIX = "cut";

		private Transform					_objectParentTransform	= null;
		private UIButton					_nextButton				= null;
		private UIButton					_skipButton				= null;
		private	UIPanel						_fadePanel				= null;

		[SerializeField] private float		_fadeDirectionTime		= 0.5f;

		
		private string						_previousBGMName		= string.Empty;
		private SynopsisControlComponent	_currentSynosisControlComponent	= null;

		private bool						_isSkip;
		
		public SynopsisPlayPopup() : base() { }

		protected override void OnInitialize()
		{
			SetLayerComponent layerComponent = null;
			// The background stays on Default while the cutscene parent renders on
			// LobbySynopsisLayer. Panels created later go on LobbySynopsisUILayer in
			// SetSynopsisControlData.
			layerComponent = parts[(int)Parts.kBackground].AddComponent<SetLayerComponent>();
			layerComponent.SetLayer("Default");

			_objectParentTransform = GetPart<Transform>(Parts.kObjectParent);
			layerComponent = _objectParentTransform.gameObject.AddComponent<SetLayerComponent>();
			layerComponent.SetLayer("LobbySynopsisLayer");
			
			_nextButton	= GetPart<UIButton>(Parts.kNextButton);
			EventDelegate.Add(_nextButton.onClick, TouchScreen);

			_skipButton	= parts[(int)Parts.kSkipButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(_skipButton.onClick, CloseWithFade);
		

			_fadePanel = GetPart<UIPanel>(Parts.kFadePanel);
			_fadePanel.gameObject.SetActive(false);
		}

		public void SetDataWithOpenPopup(LadderTier tier)
		{
			TableLadderTierData ladderTierTableData	= TableLadderTier.GetData ((int) tier);

			if(ladderTierTableData == null)
			{
				Debug.LogErrorWithAdditionalData("[SynopsisPlayPopup] SetDataWithOpenPopup, ladderTierTableData is null. tier= ", tier);
				return;
			}

			if(FENNODEXUtil.HasStringValue(ladderTierTableData.scenarioPrefab) == false)
			{
				Debug.LogErrorWithAdditionalData("[SynopsisPlayPopup] SetDataWithOpenPopup, ladderTierTableData.scenarioPrefab path is null or -1. tier= ", tier);
				return;
			}

			// The skip flag and fade panel are reset on every showing, so a previous fade does not
			// block the next cutscene's close.
			OpenSeparatePopup();
			_isSkip = false;
			_fadePanel.gameObject.SetActive(false);
			SetSynopsisControlData(ladderTierTableData.scenarioPrefab, tier);
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
			// The music playing at open time is saved so FadeEffect can fade back to it.
			_previousBGMName = MonoSingleton<BGMController>.instance.currentPlayingBGM;
		}

		public override void ClosePopup()
		{
			if(_currentSynosisControlComponent != null)
			{
				UnityEngine.Object.Destroy(_currentSynosisControlComponent.gameObject);
			}
			base.ClosePopup();
		}

		private void SetSynopsisControlData(string synopsisPrefabPath, LadderTier tier)
		{
			GameObject tempGameObject = ResourceLoader.CreatePrefab(synopsisPrefabPath, _objectParentTransform, false);

			if(tempGameObject == null)
			{
				Debug.LogErrorWithAdditionalData("[SynopsisPlayPopup] SetSynopsisControlData, tempGameObject is null. path= ", synopsisPrefabPath);
				// If the prefab fails to load, the popup closes at once without a cutscene.
				ClosePopup();
				return;
			}

			_currentSynosisControlComponent = tempGameObject.GetComponent<SynopsisControlComponent>();
			_currentSynosisControlComponent.Initialize();
			// Animations are addressed with the "cut" prefix and a zero-based tier index, so a
			// tier value of 3 passes 2. CloseWithFade is handed over as the cutscene's finish
			// callback.
			_currentSynosisControlComponent.SetData(ANIMATION_PREFIX, (int)tier-1, CloseWithFade);

			UIPanel[] tempPanel = tempGameObject.GetComponentsInChildren<UIPanel>(true);

			UIPanel tempPanelComponent = null;
			SetLayerComponent tempSetLayerComponent = null;

			for(int i = 0 ; i < tempPanel.Length ; ++i)
			{
				tempPanelComponent = tempPanel[i];
				tempSetLayerComponent = tempPanelComponent.gameObject.AddComponent<SetLayerComponent>();
				tempSetLayerComponent.SetLayer("LobbySynopsisUILayer");

			}
		}

		private void TouchScreen()
		{
			if(_currentSynosisControlComponent != null)
			{
				_currentSynosisControlComponent.GoToNextCut();
			}
		}

		private void CloseWithFade()
		{
			// _isSkip makes the fade start only once, even if the skip button and the end callback
			// both fire.
			if(_isSkip == true)
			{
				return;
			}

			MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true); 
			_isSkip = true;
			StartCoroutine("FadeEffect");
		}

		private IEnumerator FadeEffect()
		{
			MonoSingleton<BGMController>.instance.SetBGM(_previousBGMName, true, _fadeDirectionTime);

			_fadePanel.alpha = 0.0f;
			_fadePanel.gameObject.SetActive(true);
			
			float time = 0.0f;
			// time runs from 0 to 1 in steps of deltaTime divided by the fade time. With 0.5
			// seconds at 60 frames per second, each step adds about 0.033, so the fade takes about
			// 30 frames. Alpha is forced to 1 afterwards in case the last step stopped short of
			// full.
			while (time < 1.0f)
			{
				time += (Time.deltaTime / _fadeDirectionTime);
				_fadePanel.alpha = Mathf.Lerp(0.0f, 1.0f, time);
				yield return null;
			}

			_fadePanel.alpha = 1.0f;
			// The input blocker is released only after the fade completes, right before the popup
			// closes.
			MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false);

			ClosePopup();
		}
	}
}
