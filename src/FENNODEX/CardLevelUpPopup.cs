/*
 * Plays a level-up result for a card. SetData takes the card before and after levelling, shows the
 * old level and name, fills the stat rows comparing old and new stat tables, and starts
 * LevelUpEffect. The coroutine drains the exp gauge from the card count used at the old level down
 * to zero over about one second. It then blanks the level label, waits 0.7 seconds and tweens in
 * the new level. ClosePopup can stop it by name because it was started with the same string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class CardLevelUpPopup : PopupBase
	{

		private enum Parts
		{
			kCardExpGauge = 1,
			kCardLevel = 2,
			kUnitName = 3,
			kStatInfo = 4,
		}

		private enum CardExpGaugeParts
		{
			kLabel = 1,
			kSlider = 2,
		}

		private enum StatInfoParts
		{
			kHitPoint = 1,
			kDamagePerSecond = 2,
			kDamage = 3,
		}

		private enum StatInfoDetailParts
		{
			kCurrentStat = 1,
			kPlusStat = 2,
		}

		private UILabel _cardLevel;
		private UITweener _cardLevelTween;
		private UILabel _unitName;

		private UILabel _cardExpGaugeLabel;
		private UISlider _cardExpGaugeSlider;


		private Dictionary<int, CardInfoSingleStatItem> _statInfoDic;

		[SerializeField]
		private Transform _levelUpEffectCardParent;
		private InGameCard _levelUpEffectCard;

		/// <summary>
		/// Loaded once in OnInitialize and indexed by the zero-based previous level to get the
		/// count shown on the gauge.
		/// </summary>
		private List<int> _cardExpTableData;
		// 레벨업 전 CardData
		private CardData _prevCardData;
		// 레벨업 후 CardData
		private CardData _currentCardData;


		protected override void OnInitialize()
		{
			_cardLevel = GetPart<UILabel>(Parts.kCardLevel);
			_cardLevelTween = GetPart<UITweener>(Parts.kCardLevel);
			_unitName = GetPart<UILabel>(Parts.kUnitName);


			Dictionary<int, GameObject> expParts = TREE.GetChildList<GameObject>(parts[(int)Parts.kCardExpGauge]);
			_cardExpGaugeLabel = expParts[(int)CardExpGaugeParts.kLabel].GetComponent<UILabel>();
			_cardExpGaugeSlider = expParts[(int)CardExpGaugeParts.kSlider].GetComponent<UISlider>();


			_statInfoDic = TREE.GetChildList<CardInfoSingleStatItem>(parts[(int)Parts.kStatInfo]);
			_levelUpEffectCard = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", _levelUpEffectCardParent).GetComponent<InGameCard>();
			// Vector3.back * 5 places the card at local z = -5.
			_levelUpEffectCard.transform.localPosition = Vector3.back * 5f;
			_cardExpTableData = TableCardExp.GetNextLevelExpList(1);
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			ResourceLoader.PlayEffectSound("Sound/Se/", "unit_upgrade_sound");
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
			StopCoroutine("LevelUpEffect");
		}

		public void SetData(CardData prevCardData, CardData currentCardData)
		{
			_prevCardData = prevCardData;
			_currentCardData = currentCardData;

			SetUI();
		}

		private void SetUI()
		{
			int prevTableLevel = _prevCardData.level - 1;
			int currentTableLevel = _currentCardData.level - 1;

			// The tween is disabled and the scale reset so that a label left over from an earlier
			// run starts at normal size.
			_cardLevelTween.enabled = false;
			_cardLevel.transform.localScale = Vector3.one;
			_cardLevel.text = string.Format(TableUIString.GetUIString(463), _prevCardData.level.ToString());
			_unitName.text = _prevCardData.cardTableData.name;


			TableCardInfoControlData controlData = TableCardInfoControl.GetData(_currentCardData.cardTableData.unitInfo);
			TableUnitData baseUnit = TableUnit.GetData(controlData.baseDataUnit);
			TableUnitStatControlData statControlData = TableUnitStatControl.GetData(controlData.baseStat);

			// Both levels index the same link list without a bounds check.
			TableUnitStatData prevUnitStat = TableUnitStat.GetData(statControlData.statTableLinkList[prevTableLevel]);
			TableUnitStatData currentUnitStat = TableUnitStat.GetData(statControlData.statTableLinkList[currentTableLevel]);



			List<int> dicKeyIndexList = new List<int>();
			List<int> rowIndexList = new List<int>();

			// Rows are keyed by position in cardUpgradeUseList, and NONE hides a row. Any other
			// type is paired with the first unitInfoList index of the same type. For example, use
			// list [A, NONE, B] and info list [B, A] give the pairs (row 0, key 1) and (row 2, key
			// 0). A row with no match stays active but is not filled.
			for (int i = 0; i < controlData.cardUpgradeUseList.Count; i++)
			{

				UnitInfoControlType useState = controlData.cardUpgradeUseList[i];

				if (useState == UnitInfoControlType.NONE)
				{
                   _statInfoDic[i].gameObject.SetActive(false);
					continue;
				}
				else
				{
					_statInfoDic[i].gameObject.SetActive(true);
				}


				for (int j = 0; j < controlData.unitInfoList.Count; j++)
				{
					if (useState != controlData.unitInfoList[j])
					{
						continue;
					}

					dicKeyIndexList.Add(j);
					rowIndexList.Add(i);
					break;
				}
			}



			// Each entry fills the row it was found for, so hidden NONE rows stay untouched.
			// Old stats are shown with the new ones as the increase.
			for (int i = 0; i < dicKeyIndexList.Count; i++)
			{
				_statInfoDic[rowIndexList[i]].SetData(prevTableLevel, _currentCardData.cardTableData, baseUnit, prevUnitStat, currentUnitStat, controlData, dicKeyIndexList[i], false);
			}

			_levelUpEffectCard.SetData(_prevCardData);
			// For example, a previous level of 4 reads entry 3.
			int useCardQuantity = _cardExpTableData[prevTableLevel];
			StartCoroutine("LevelUpEffect", useCardQuantity);
			
		}

		private IEnumerator LevelUpEffect(int useCardQuantity)
		{
			float t = 0f;
			int quantity = 0;
			while (t < 1f)
			{
				
				// t rises by deltaTime and reaches 1 after about one second; the clamp stops it
				// from overshooting. With a quantity of 10 at t = 0.25, Lerp gives 7.5 and
				// CeilToInt shows 8.
				t = Mathf.Clamp01(t + (Time.deltaTime / 1f));
				quantity = Mathf.CeilToInt(Mathf.Lerp(useCardQuantity, 0, t));

				_cardExpGaugeSlider.value = 1f - t;
				_cardExpGaugeLabel.text = Util.StringFormat(quantity.ToString(), "/", useCardQuantity.ToString());

				yield return null;
			}


			// The label stays blank during the 0.7-second pause before the new level appears.
			_cardLevel.text = string.Empty;

			yield return new WaitForSeconds(.7f);
			_cardLevel.text = string.Format(TableUIString.GetUIString(463), _currentCardData.level);
			_cardLevelTween.ResetToBeginning();
			_cardLevelTween.PlayForward();
		}
	}
}
