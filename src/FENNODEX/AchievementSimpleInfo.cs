/*
 * Displays one achievement row. Each time data is set, it looks up the quest and quest-detail
 * table rows, turns step progress into zero to three stars, and then shows either the rewards with
 * a progress gauge or a completed marker. OnInitialize must run first, because it caches the
 * widgets from the row's numbered parts and from the numbered children of the reward parent.
 * OnSetSimpleInfo keeps the previous star count so that ActiveStarEffect can play an effect on
 * each newly earned star. The acquire button hands the row to the action given to
 * SetAcquireAction.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;


namespace FENNODEX
{
	public class AchievementSimpleInfo : SimpleInfoBase
	{
		/// <summary>
		/// Resource path of the effect prefab spawned on each newly earned star. Each spawned copy
		/// is destroyed one second later.
		/// </summary>
		private const string FX_REWARD = "FX_Prefab/Fx_Achievement_Reward";
	
		/// <summary>
		/// Keys passed to GetPart. They must match the numbering of the row's parts.
		/// </summary>
		public enum Parts
		{
			ConditionStar = 1,
			QuestName = 2,
			QuestCondition = 3,

			RewardParent = 4,
			Complete = 5,
		}

		public enum RewardIndex
		{
			First,
			Second,
		}

		/// <summary>
		/// Keys into the dictionary that TREE.GetChildList returns for _rewardParent. The reward
		/// parent must have children under each of these keys.
		/// </summary>
		public enum RewardParts
		{
			ExpPoint = 1,

			FirstPoint = 2,
			SecondPoint = 3,
			
			ConditionGauge = 4,
			ConditionGaugeCount = 5,
			AcquireBtn = 6,
		}
		
		GameObject		_conditionStar = null;
		UILabel			_questName = null;
		UILabel			_questCondition = null;

		GameObject		_rewardParent = null;
		GameObject		_complete = null;

		UILabel			_expPoint = null;
		UISprite		_expIcon = null;

		UILabel			_firstPoint = null;
		UISprite		_firstIcon = null;

		UILabel			_secondPoint = null;
		UISprite		_secondIcon = null;
		
		GameObject		_conditionGauge = null;
		UISlider		_conditionSlider = null;
		UILabel			_conditionCount = null;
		UIButton		_acquireBtn = null;

		/// <summary>
		/// Star icons keyed by number. OnSetSimpleInfo shows each icon whose key is at most the
		/// star count, and ActiveStarEffect walks them in enumeration order.
		/// </summary>
		Dictionary<int, GameObject> _conditionStarIcons = null;


		AchievementSimpleData					_questSimpleData = null;
		System.Action<AchievementSimpleInfo>	_acquireAction = null;

		/// <summary>
		/// Star count from the earlier OnSetSimpleInfo call. Both counts start at 0, so a first set
		/// that earns stars counts every star as new.
		/// </summary>
		int										_prevStarCount = 0;
		int										_currentStarCount = 0;

		public static AchievementSimpleInfo current
		{
			// An explicit cast, so it throws if _current is a simple info of another kind.
			get { return (AchievementSimpleInfo)_current; }
		}

		public Transform expIconTransform
		{
			get { return _expIcon.transform; }
		}

		public Transform firstIconTransform
		{
			get { return _firstIcon.transform; }
		}

		public Transform secondIconTransform
		{
			get { return _secondIcon.transform; }
		}


		public AchievementSimpleData questSimpleData
		{
			get { return _questSimpleData; }
		}


		// ============================================================================ //
		#region [Initialize Method]
		protected override void OnInitialize()
		{
			_conditionStar = GetPart<GameObject>(Parts.ConditionStar);
			_questName = GetPart<UILabel>(Parts.QuestName);
			_questCondition = GetPart<UILabel>(Parts.QuestCondition);
			_rewardParent = GetPart<GameObject>(Parts.RewardParent);
			_complete = GetPart<GameObject>(Parts.Complete);

			// reward parent 에 붙어있는 친구들 초기화
			var rewardChildren = TREE.GetChildList<GameObject>(_rewardParent);

			// Each icon is found as a UISprite child of its point label, not as a separate
			// numbered child.
			_expPoint = rewardChildren[(int)RewardParts.ExpPoint].GetComponent<UILabel>();
			_expIcon = _expPoint.GetComponentInChildren<UISprite>();

			_firstPoint = rewardChildren[(int)RewardParts.FirstPoint].GetComponent<UILabel>();
			_firstIcon = _firstPoint.GetComponentInChildren<UISprite>();
			_secondPoint = rewardChildren[(int)RewardParts.SecondPoint].GetComponent<UILabel>();
			_secondIcon = _secondPoint.GetComponentInChildren<UISprite>();

			_conditionGauge = rewardChildren[(int)RewardParts.ConditionGauge];
			_conditionSlider = _conditionGauge.GetComponent<UISlider>();
			_conditionCount = rewardChildren[(int)RewardParts.ConditionGaugeCount].GetComponent<UILabel>();
			_acquireBtn = rewardChildren[(int)RewardParts.AcquireBtn].GetComponent<UIButton>();
			// The handler is added only here, so OnInitialize must run once per row.
			EventDelegate.Add(_acquireBtn.onClick, OnAcquire);

			_conditionStarIcons = TREE.GetChildList<GameObject>(_conditionStar);
		}
		#endregion


		// ============================================================================ //
		#region [Public Method]
		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			// data must be an AchievementSimpleData, or the next line throws on the null result of
			// the as-cast.
			_questSimpleData = data as AchievementSimpleData;
			TableQuestData questTableData = TableQuest.GetData(_questSimpleData.achievementData.tableNo);
        	// If either table row is missing, the method logs and returns before anything is
        	// updated, so the row keeps its previous display and star counts.
        	if(null == questTableData) 
        	{
        		Debug.LogErrorWithAdditionalData("[AchievementSimpleInfo] OnSetSimpleInfo, questData is null. tableNo= ", _questSimpleData.achievementData.tableNo);
        		return;
        	}

        	TableQuestDetailData questDetailData = TableQuestDetail.GetData(_questSimpleData.achievementData.detailTableNo);
        	if(null == questDetailData) 
        	{
        		Debug.LogErrorWithAdditionalData("[AchievementSimpleInfo] OnSetSimpleInfo, questDetailData is null. tableNo= ", _questSimpleData.achievementData.detailTableNo);
        		return;
        	}

			int questStepCount = TableQuestDetail.GetQuestStepCount(questTableData.beginDetailNo);
        	// Steps done equal the step count from the quest's first detail minus the count from
        	// the current detail. Example: 4 and 3 give questStep 1, and a completed achievement
        	// adds one more, giving 2.
        	int questStep = questStepCount - TableQuestDetail.GetQuestStepCount(_questSimpleData.achievementData.detailTableNo);
			if( _questSimpleData.achievementData.isComplete == true )
        	{
        		++questStep;
        	}

        	float stepPercent = (float)questStep / (float)questStepCount;
        	int starCount = 0;
        	// Ranges are: 0 or less gives 0 stars, above 0 and below 0.5 gives 1, 0.5 up to below
        	// 1 gives 2, and 1 or more gives 3. Example: 1 of 4 steps is 0.25, so 1 star; 2 of 4
        	// is 0.5, so 2 stars.
        	if( 0 < stepPercent && stepPercent < 0.5f )
			{
        		starCount = 1;
        	}
        	else if( 0.5f <= stepPercent && stepPercent < 1 )
			{
        		starCount = 2;
        	}
        	else if( 1 <= stepPercent )
			{
        		starCount = 3;
        	}

        	// The old count is saved before it is overwritten, so ActiveStarEffect can tell which
        	// stars were just earned.
        	_prevStarCount = _currentStarCount;
        	_currentStarCount = starCount;

        	using( Dictionary<int, GameObject>.Enumerator e = _conditionStarIcons.GetEnumerator() )
        	{
        		while( e.MoveNext() == true )
        		{
					// With star keys 1 to 3 and starCount 2, keys 1 and 2 are shown and key 3 is
					// hidden.
					e.Current.Value.SetActive(e.Current.Key <= starCount);
        		}
        	}

			_questName.text = questDetailData.questTitle;
			_questCondition.text = questDetailData.questExplanation;

			// 그동안 달성하지 못한 업적 이므로 이쪽을 보여주고
			_rewardParent.SetActive(!_questSimpleData.achievementData.isComplete);
			// 완료되었다면 보상을 받지 않았다는 뜻이므로 완료 상태가 아닌걸 보여줌.
			_complete.SetActive(_questSimpleData.achievementData.isComplete);

			// Rewards and the gauge are filled only for incomplete achievements. For complete ones
			// the reward parent is hidden, so its old texts are not refreshed.
			if(!_questSimpleData.achievementData.isComplete)
			{
				// 경험치 보여주기
				_expPoint.text = questDetailData.questClearExp.ToString();

				string iconName = string.Empty;
				int iconCount = 0;
				// 아이템 보여주기
				GetRewardInfo(questDetailData, (int)RewardIndex.First, out iconName, out iconCount);
				_firstIcon.spriteName = iconName;
				_firstPoint.text = iconCount.ToString();

				GetRewardInfo(questDetailData, (int)RewardIndex.Second, out iconName, out iconCount);
				_secondIcon.spriteName = iconName;
				_secondPoint.text = iconCount.ToString();

				// 퀘스트 달성비 체크해서
				float questProgress = (float)_questSimpleData.achievementData.count / (float)questDetailData.questCount;
				if( questProgress < 1f )
				{
					// 보여줄 게이지는 보여주고
					_conditionGauge.SetActive(true);
					_conditionCount.gameObject.SetActive(true);
					_acquireBtn.gameObject.SetActive(false);

					// 적용시킴
					_conditionCount.text = Util.StringFormat(_questSimpleData.achievementData.count.ToString(), " / ", questDetailData.questCount.ToString());
					_conditionSlider.value = questProgress;
				}
				else
				{
					// 완료할 수 있으면 완료하기 버튼을 보여줌.
					_conditionGauge.SetActive(false);
					_conditionCount.gameObject.SetActive(false);
					_acquireBtn.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Reads the rewardIndex-th entry of the item code list and of the reward count list
		/// separately. Each output keeps its default (empty name, 0 count) when its list is too
		/// short. A missing shop row logs an error but still lets the count be set.
		/// </summary>
		void GetRewardInfo(TableQuestDetailData questDetailData, int rewardIndex, out string rewardIconSpriteName, out int rewardCount)
		{
			rewardIconSpriteName = string.Empty;
            rewardCount = 0;
            
            TableShopItemData shopItemData = null;
            int tableNo = 0;
            if (questDetailData.itemCodeList.Count > rewardIndex)
            {
                tableNo = questDetailData.itemCodeList[rewardIndex];
                shopItemData = TableShopItem.GetData(tableNo);
                if (null != shopItemData)
                {
                    rewardIconSpriteName = shopItemData.imageName;
                }
                else
                {
                    Debug.LogErrorWithAdditionalData("[AchievementSimpleInfo] GetRewardInfo, tempShopItemTableData is null. tableNo= ", tableNo);
                }
            }

			if( questDetailData.questRewardCountList.Count > rewardIndex )
			{
				rewardCount = questDetailData.questRewardCountList[rewardIndex];
			}
		}
		
		/// <summary>
		/// Spawns the reward effect on each star whose key is above the previous count and at most
		/// the current count. Example: going from 1 to 3 stars plays it on stars 2 and 3. The break
		/// assumes keys come in ascending order. When the count drops, nothing is spawned.
		/// </summary>
		public void ActiveStarEffect()
		{
			if( _prevStarCount == _currentStarCount )
				return;

			System.Collections.IDictionaryEnumerator e = _conditionStarIcons.GetEnumerator();
			int count = 0;
			GameObject target = null;
			while( e.MoveNext() == true )
			{
				count = (int)e.Key;
				if( count <= _prevStarCount )
					continue;

				if( count > _currentStarCount )
					break;

				target = e.Value as GameObject;
				GameObject ret = ResourceLoader.CreatePrefab(FX_REWARD, target.transform, false);
				GameObject.Destroy(ret, 1f );
			}
		}

		/// <summary>
		/// Only forwards to the base implementation.
		/// </summary>
		public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
		{
			base.SetSimpleInfoFuncUnit(func);
		}


		public void SetAcquireAction(System.Action<AchievementSimpleInfo> action)
		{
			_acquireAction = action;
		}

		void OnAcquire()
		{
			// Clicks do nothing until SetAcquireAction has supplied an action.
			if( null != _acquireAction )
			{
				_acquireAction(this);
			}
		}

		#endregion
	}
}
