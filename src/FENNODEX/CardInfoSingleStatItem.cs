/*
 * Fills one stat row of a card info panel: a name label, an icon, a value label and an optional
 * info button. SetData reads which stat the row shows from the card info control table at position
 * infoOrder. It takes the value from the unit stat, unit, card or status effect tables, formats
 * it, and may append a highlighted gain toward the next level. When a gain is shown, the tweeners
 * under the value label and icon are enabled. For the SummonUnitLevel stat it also saves the
 * summoned unit's data and shows the info button, which hands that data to a callback set through
 * SetInfoButtonClickAction.
 */
using UnityEngine;
using QUADABEX;
using System.Collections.Generic;

namespace FENNODEX
{
	public class CardInfoSingleStatItem : MonoBehaviour
	{
		/// <summary>
		/// Shape of the info button callback; InfoButtonClick fills it from the fields SetData
		/// saved, plus the button's world position.
		/// </summary>
		public delegate void UnitInfoAction(int unitLv, int unitNextLv, TableUnitData unitTableData, int unitInfoTableNo, bool isPossibleUpgrade, Vector3 clickWorldPos);

		private UILabel _statValue;  
		private UISprite _statIcon;  
		private UILabel _statName; 
		private UIButton _infoButton; 

		private UnitInfoAction _infoButtonClickAction;

		/// <summary>
		/// Saved only by the SummonUnitLevel case of SetData; every SetData call first clears the
		/// table data, level and table number, but not the next level.
		/// </summary>
		private TableUnitData _infoUnitTableData;
		private int _infoUnitLevel = 0;
		private int _infoUnitNextLevel = 0;
		private int _infoUnitInfoTableNo = 0;
		private bool _isPossibleUpgrade = false;

		/// <summary>
		/// Keys into the child dictionary read by Initialize; the value, icon and name parts must
		/// exist (the indexer throws otherwise), while kInfoButton is looked up with ContainsKey
		/// and may be absent.
		/// </summary>
		public enum Parts
		{
			kValueLabel = 1,
			kIconSprite = 2,
			kNameLabel = 3,
			kInfoButton = 4,
		}

		/// <summary>
		/// Collected once in Initialize from the value label and icon hierarchies; they run only
		/// while a next-level gain is displayed.
		/// </summary>
		private List<UITweener> _statTweeners = new List<UITweener>();

		private bool _isInitialize = false;

		/// <summary>
		/// Runs its body once, guarded by _isInitialize, so the onClick handler is never registered
		/// twice on the same button.
		/// </summary>
		private void Initialize()
		{
			if (_isInitialize == true)
			{
				return;
			}
			// Child objects come back keyed by number, matching the Parts values.
			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);

			_statValue = parts[(int)Parts.kValueLabel].GetComponent<UILabel>();
			_statIcon = parts[(int)Parts.kIconSprite].GetComponent<UISprite>();
			_statName = parts[(int)Parts.kNameLabel].GetComponent<UILabel>();

			// Rows without an info button leave _infoButton null, which SetInfoButtonActive and
			// the rest of the class tolerate.
			if (parts.ContainsKey((int)Parts.kInfoButton))
			{
				_infoButton = parts[(int)Parts.kInfoButton].GetComponent<UIButton>();
				EventDelegate.Add(_infoButton.onClick, InfoButtonClick);
			}

			// GetComponentsInChildren includes the label and sprite objects themselves, so
			// tweeners on them are collected too.
			_statTweeners.AddRange(_statValue.GetComponentsInChildren<UITweener>());
			_statTweeners.AddRange(_statIcon.GetComponentsInChildren<UITweener>());

			_isInitialize = true;
		}

		/// <summary>
		/// Leaves every collected tweener at its starting state, then sets whether it runs; does
		/// nothing for an empty list.
		/// </summary>
		private void EnableTweeners(bool isEnable)
		{
			if (_statTweeners == null)
			{
				return;
			}
			if (_statTweeners.Count <= 0)
			{
				return;
			}
			for (int i = 0; i < _statTweeners.Count; ++i)
			{
				// Each tweener is played forward and then reset to the beginning, so it restarts
				// from its initial state when enabled.
				_statTweeners[i].PlayForward();
				_statTweeners[i].ResetToBeginning();
				_statTweeners[i].enabled = isEnable;
			}
		}

		/// <summary>
		/// Stored only; with a null action, clicking the info button does nothing.
		/// </summary>
		public void SetInfoButtonClickAction(UnitInfoAction action)
		{
			_infoButtonClickAction = action;
		}

		/// <summary>
		/// Each call fully rewrites the row, so pooled rows can be refilled. infoOrder must be a
		/// valid index into infoData's parallel lists, unitInfoList, unitInfoStringList,
		/// infoResourceStringList and unitInfoTypeStringList. nextStatTable is null when no next
		/// level exists; in that case no gain is shown. The row is hidden when its type is NONE or
		/// when unitData or statData is null.
		/// </summary>
		public void SetData(int tableLevel, TableCardData cardData, TableUnitData unitData, TableUnitStatData statData, TableUnitStatData nextStatTable, TableCardInfoControlData infoData, int infoOrder, bool isPossibleUpgrade = false)
		{
			// 스탯 렌더링을 하지 않는 단위라면!
			if (infoData.unitInfoList[infoOrder] == UnitInfoControlType.NONE)
			{
				// This exit happens before Initialize, so a row hidden here may still have
				// unresolved parts.
				gameObject.SetActive(false);
				return;
			}

			// 초기화!
			if (_isInitialize == false)
			{
				Initialize();
			}
			// Tweeners are reset before the null checks below, so a row hidden on this call does
			// not keep animating.
			EnableTweeners(false);

			if (unitData == null)
			{
				gameObject.SetActive(false);
				return;
			}

			if (statData == null)
			{
				gameObject.SetActive(false);
				return;
			}

			_isPossibleUpgrade = isPossibleUpgrade;
			
			_statName.text = infoData.unitInfoStringList[infoOrder]; // 이름은 둘 다 같다!
			_statIcon.spriteName = infoData.infoResourceStringList[infoOrder]; // 아이콘 역시 둘 다 같다!

			// Only the SummonUnitLevel case turns the button back on, so other stat types never
			// show stale summon info.
			SetInfoButtonActive(false);
			_infoUnitTableData = null;
			_infoUnitLevel = 0;
			_infoUnitInfoTableNo = 0;

			// originText is the current value, and plusText is an optional coloured gain appended
			// after it; an empty plusText means no gain is shown.
			string originText = string.Empty;
			string plusText = string.Empty;
			switch (infoData.unitInfoList[infoOrder])
			{
				// 이하 세부 행동 변수 // 

				case UnitInfoControlType.Damage: // 기본 공격력
					{
						originText = statData.attack.ToString();

						// The gain is computed only when the next level is strictly higher. For
						// example, attack 120 to 150 gives a plusText of "+30".
						if (nextStatTable != null && statData.attack < nextStatTable.attack)
						{
							plusText = GetPlusString(statData.attack, nextStatTable.attack);
						}
					}
					break;
				case UnitInfoControlType.AreaDamage: // 공격형 카드 스탯 : 범위 데미지
					{
						originText = statData.attack.ToString();

						if (nextStatTable != null && statData.attack < nextStatTable.attack)
						{
							plusText = GetPlusString(statData.attack, nextStatTable.attack);
						}
					}
					break;
				case UnitInfoControlType.BuildingDamage: // 공격형 카드 스탯 : 건설 데미지
					{
						originText = statData.buildingAttack.ToString();

						if (nextStatTable != null && statData.buildingAttack < nextStatTable.buildingAttack)
						{
							plusText = GetPlusString(statData.buildingAttack, nextStatTable.buildingAttack);
						}
					}
					break;
				
				case UnitInfoControlType.SpecialUnitDamage: // 공격형 카드 스탯 : 스페셜 유닛 데미지(뱀파이어 수준)
					{
						// The per-row type string holds a base status effect number, which is
						// offset by tableLevel. For example, "3000" at level 2 reads effect 3002,
						// and the next level reads 3003.
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);

						// Hits per second come from the reciprocal of the apply interval. For
						// example, an interval of 0.5 gives 2, shown as "40 x 2" for 40 damage.
						var timeValue = (float)(1.0f / effectTable.statusEffectApplyTime);

						originText = effectTable.specialDamage.ToString() + " x " + ((int)timeValue).ToString();

						if (nextStatTable != null)
						{
							TableUnitStatusEffectData nextEffectTable = TableUnitStatusEffect.GetData(InfoTable + 1);
							var timeValue2 = (float)(1.0f / nextEffectTable.statusEffectApplyTime);

							if (effectTable.specialDamage < nextEffectTable.specialDamage)
							{
								string damageValue = GetPlusString(effectTable.specialDamage, nextEffectTable.specialDamage);
								// When the damage grows, the damage delta is embedded before " x "
								// inside originText, while plusText carries the change in hit
								// rate.
								plusText = GetPlusString(timeValue, timeValue2);

								originText = Util.StringFormat(new string[] { effectTable.specialDamage.ToString(), damageValue, " x ", ((int)timeValue).ToString() });
							}
						}
					}
					break;
				case UnitInfoControlType.SpecialBuildingDamage:  // 공격형 카드 스탯 : 스페셜 건물 데미지(인간제물 수준)
					{
						int InfoTable2 = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable2 = TableUnitStatusEffect.GetData(InfoTable2);

						var timeValue = (float)(1.0f / effectTable2.statusEffectApplyTime);

						originText = effectTable2.specialBuildingDamage.ToString() + " x " + ((int)timeValue).ToString();

						if (nextStatTable != null)
						{
							TableUnitStatusEffectData nextEffectTable = TableUnitStatusEffect.GetData(InfoTable2 + 1);
							var timeValue2 = (float)(1.0f / nextEffectTable.statusEffectApplyTime);

							if (effectTable2.specialBuildingDamage < nextEffectTable.specialBuildingDamage)
							{
								string damageValue = GetPlusString(effectTable2.specialBuildingDamage, nextEffectTable.specialBuildingDamage);
								plusText = GetPlusString(timeValue, timeValue2);

								originText = Util.StringFormat(new string[] { effectTable2.specialBuildingDamage.ToString(), damageValue, " x ", ((int)timeValue).ToString() });
							}
						}
					}
					break;
				case UnitInfoControlType.DoubleDamage: // 공격형 카드 스탯 : 더블 데미지
					{
						originText = statData.attack.ToString();

						if (nextStatTable != null && statData.attack < nextStatTable.attack)
						{
							// " x2" is added exactly once, either after the gain or, when there is
							// no gain, after the base value.
							plusText = GetPlusString(statData.attack, nextStatTable.attack) + " x2";
						}

						if (string.IsNullOrEmpty(plusText) == true)
						{
							originText = originText + " x2";
						}
					}
					break;
				case UnitInfoControlType.DamagePerSecond: // 공격형 카드 스탯 : 초당 데미지(다가오는 죽음)
					{
						// Damage over attack speed, shown with one decimal. For example, attack
						// 100 with attackSpeed 2 shows "50.0".
						float secondValue = statData.attack / unitData.attackSpeed;

						originText = secondValue.ToString("0.0");

						if (nextStatTable != null)
						{
							float nextSecondValue = nextStatTable.attack / unitData.attackSpeed;
							if (secondValue < nextSecondValue)
							{
								plusText = GetPlusString(secondValue, nextSecondValue, "0.0");
							}
						}
					}
					break;
				case UnitInfoControlType.BuildingDamagePerSecond: // 공격형 카드 스탯 : 초당 건물 데미지(히스테리아)
					{
						float secondValue = statData.buildingAttack / unitData.attackSpeed;

						originText = secondValue.ToString("0.0");

						if (nextStatTable != null)
						{
							float nextSecondValue = nextStatTable.buildingAttack / unitData.attackSpeed;
							if (secondValue < nextSecondValue)
							{
								plusText = GetPlusString(secondValue, nextSecondValue, "0.0");
							}
						}
					}
					break;
				case UnitInfoControlType.StatusDamagePerSecond: // 상태 효과 지속 시간 기준 초당 데미지
					{
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);

						// Both levels are divided by the current level's duration value, so only
						// the attack change moves the result.
						float secondValue = statData.attack / effectTable.cardInfoDurationValue;

						originText = secondValue.ToString("0.0");

						if (nextStatTable != null)
						{
							float nextSecondValue = nextStatTable.attack / effectTable.cardInfoDurationValue;
							if (secondValue < nextSecondValue)
							{
								plusText = GetPlusString(secondValue, nextSecondValue, "0.0");
							}
						}
					}
					break;
				case UnitInfoControlType.StatusBuildingDamagePerSecond: // 상태 효과 지속 시간 기준 초당 건물 데미지
					{
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);

						float secondValue = statData.buildingAttack / effectTable.cardInfoDurationValue;

						originText = secondValue.ToString("0.0");

						if (nextStatTable != null)
						{
							float nextSecondValue = nextStatTable.buildingAttack / effectTable.cardInfoDurationValue;
							if (secondValue < nextSecondValue)
							{
								plusText = GetPlusString(secondValue, nextSecondValue, "0.0");
							}
						}
					}
					break;
				case UnitInfoControlType.DoubleDamagePerSecond: // 초당 이중 데미지(더블 데미지/초 : 오버 나이트 수준)
					{
						float secondValue = statData.attack / unitData.attackSpeed;

						originText = secondValue.ToString("0.0");

						if (nextStatTable != null)
						{
							float nextSecondValue = nextStatTable.attack / unitData.attackSpeed;
							if (secondValue < nextSecondValue)
							{
								plusText = GetPlusString(secondValue, nextSecondValue, "0.0") + " x2";
							}
						}

						if (string.IsNullOrEmpty(plusText) == true)
						{
							originText = originText + " x2";
						}
					}
					break;
				case UnitInfoControlType.DotDamage: // 도트 데미지
					{
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);

						originText = effectTable.specialDamage.ToString();

						if (nextStatTable != null)
						{
							TableUnitStatusEffectData nextEffectTable = TableUnitStatusEffect.GetData(InfoTable + 1);

							if (effectTable.specialDamage < nextEffectTable.specialDamage)
							{
								plusText = GetPlusString(effectTable.specialDamage, nextEffectTable.specialDamage);
							}
						}
					}
					break;
				case UnitInfoControlType.DotBuildingDamage: // 건물 도트 데미지
					{
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);

						originText = effectTable.specialBuildingDamage.ToString();

						if (nextStatTable != null)
						{
							TableUnitStatusEffectData nextEffectTable = TableUnitStatusEffect.GetData(InfoTable + 1);

							if (effectTable.specialBuildingDamage < nextEffectTable.specialBuildingDamage)
							{
								plusText = GetPlusString(effectTable.specialBuildingDamage, nextEffectTable.specialBuildingDamage);
							}
						}
					}
					break;
				case UnitInfoControlType.StatusDamageDecrease: // 디버프의 효과를 감소시켜주는 스탯(완화의 주문서 수준)
					{
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);

						originText = effectTable.damageValue.ToString();

						if (nextStatTable != null)
						{
							TableUnitStatusEffectData nextEffectTable = TableUnitStatusEffect.GetData(InfoTable + 1);

							if (effectTable.damageValue < nextEffectTable.damageValue)
							{
								plusText = GetPlusString(effectTable.damageValue, nextEffectTable.damageValue);
							}
						}
					}
					break;
				case UnitInfoControlType.StatusDurationTime: // 디버프 지속 시간
					{
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);

						originText = effectTable.cardInfoDurationValue.ToString();

						if (nextStatTable != null)
						{
							TableUnitStatusEffectData nextEffectTable = TableUnitStatusEffect.GetData(InfoTable + 1);

							if (effectTable.cardInfoDurationValue < nextEffectTable.cardInfoDurationValue)
							{
								// The seconds suffix goes after the gain when one exists,
								// otherwise after the base value, so it appears once.
								plusText = GetPlusString(effectTable.cardInfoDurationValue, nextEffectTable.cardInfoDurationValue) + TableUIString.GetUIString(650); // 650 : 초
							}
						}

						if (string.IsNullOrEmpty(plusText) == true)
						{
							originText = originText + TableUIString.GetUIString(650); // 650 : 초
						}
					}
					break;

				// 이하 유닛 스탯 변수 //

				case UnitInfoControlType.HitPoints: // 유닛의 체력 정보
					{
						originText = statData.baseHp.ToString();

						if (nextStatTable != null && statData.baseHp < nextStatTable.baseHp)
						{
							plusText = GetPlusString(statData.baseHp, nextStatTable.baseHp);
						}
					}
					break;
				case UnitInfoControlType.DeployTime: // 소환 대기 시간
					{
						originText = cardData.summonCoolTime.ToString() + TableUIString.GetUIString(650); // 650 : 초
					}
					break;
				case UnitInfoControlType.SpawnSpeed: // 생산 시간
					{
						originText = cardData.summonCoolTime.ToString() + TableUIString.GetUIString(650); // 650 : 초
					}
					break;
				case UnitInfoControlType.HitSpeed: // 공격 속도
					{
						originText = unitData.attackSpeed.ToString() + TableUIString.GetUIString(650); // 650 ; 초
					}
					break;
				case UnitInfoControlType.LifeTime: // 건물 유닛의 수명
					{
						originText = unitData.buildingLifeTime.ToString() + TableUIString.GetUIString(650); // 650 초 ~
					}
					break;
				case UnitInfoControlType.Targets: // 공격 대상
					{
						originText = infoData.unitInfoTypeStringList[infoOrder];
					}
					break;
				case UnitInfoControlType.Range: // 공격 사거리
					{
						originText = unitData.attackReach.ToString();
					}
					break;
				case UnitInfoControlType.TileRange: // 텔레포트 형 공격의 사거리(타일수를 체크함)
					{
						originText = unitData.strikeRange.ToString();
					}
					break;
				case UnitInfoControlType.SummonUnitLevel: // 생산할 유닛의 레벨
					{
						// Both levels start at the current minion level, so the info button passes
						// equal levels when there is no next stat table.
						_infoUnitLevel = statData.minionLV;
						_infoUnitNextLevel = statData.minionLV;
						originText = string.Format(TableUIString.GetUIString(399), _infoUnitLevel); // 399 레벨 {0}

						
						if (nextStatTable != null)
						{
							_infoUnitNextLevel = nextStatTable.minionLV;
							if (statData.minionLV < nextStatTable.minionLV)
							{
								plusText = GetPlusString(statData.minionLV, nextStatTable.minionLV);
							}
						}
						
						// The type string must be "unitTableNo/infoTableNo". With any other number
						// of parts, the button stays hidden and the level text is still shown.
						string[] intValue = infoData.unitInfoTypeStringList[infoOrder].Split('/');
						if (intValue.Length != 2)
						{
							break;
						}

						SetInfoButtonActive(true);
						_infoUnitTableData = TableUnit.GetData(System.Convert.ToInt32(intValue[0]));
						_infoUnitInfoTableNo = System.Convert.ToInt32(intValue[1]); //스트링 ID로 분리돼 있던 정보를 STRING 태그로 통합 (어차피 UI에선 STRING ID로 사용함)
					}
					break;
				case UnitInfoControlType.SpawnDamage: // 건물 유닛의 생산 단위 체력 표시
					{
						//미니언의 정보를 자체적으로 가지고 있다가 여기서 나타낸다. (이렇게 2개의 스탯이 같은 이름을 가질 때만 사용함)
						//tier에도 minionLV, minionCount가 있음(tier 왼쪽 탭)
						int level = statData.minionLV;
						// minusLevel is the next minion level, or the current one when there is no
						// next table. Next-level stats are looked up only when it is higher.
						int minusLevel = level;
						if (nextStatTable != null)
						{
							minusLevel = nextStatTable.minionLV;
						}

						// Follows the minion's card, then its first unit stat link, then the stat
						// row for its level.
						TableCardData spawnMinionTable = TableCard.GetData(unitData.minionNo);
						TableUnitStatControlData unitStatList = TableUnitStatControl.GetData(spawnMinionTable.unitLinkStatList[0]);
						// minionLV is 1-based here: level 1 reads the first entry of
						// statTableLinkList.
						TableUnitStatData statTable = TableUnitStat.GetData(unitStatList.statTableLinkList[level - 1]); // 미니언 정보를 자체적으로 가지고 있다가 여기서 나타낸다.

						TableUnitStatData nextStatTable2 = null;
						if (minusLevel > level)
						{
							nextStatTable2 = TableUnitStat.GetData(unitStatList.statTableLinkList[minusLevel - 1]); // 다음 레벨의 미니언 정보
						}

						originText = statTable.attack.ToString();

						if (nextStatTable2 != null && statTable.attack < nextStatTable2.attack)
						{
							plusText = GetPlusString(statTable.attack, nextStatTable2.attack);
						}
					}
					break;

				// 이하 특수문자열 바인딩 변수 //

				case UnitInfoControlType.Count: // 카운트 정보(카드에 설정되어 있는 유닛링크의 수)
					{
						var cnt = cardData.unitLinkList.Count;

						originText = cnt.ToString();
					}
					break;
				case UnitInfoControlType.PropertyDamage: // 속성 데미지
					{
						// The ratio is parsed with the invariant culture, so "0.5" reads the same
						// under any locale. For example, attack 200 times 0.5 shows 100.
						float ratio = System.Convert.ToSingle(infoData.unitInfoTypeStringList[infoOrder], System.Globalization.CultureInfo.InvariantCulture);
						float propertyDamage = statData.attack * ratio;
						originText = propertyDamage.ToString();

						if (nextStatTable != null)
						{
							float nextPropertyDamage = nextStatTable.attack * ratio;
							if (propertyDamage < nextPropertyDamage)
							{
								plusText = GetPlusString(propertyDamage, nextPropertyDamage);
							}
						}
					}
					break;
				case UnitInfoControlType.PropertyBuildingDamage: // 건물 속성 데미지
					{
						float ratio = System.Convert.ToSingle(infoData.unitInfoTypeStringList[infoOrder], System.Globalization.CultureInfo.InvariantCulture);
						float propertyDamage = statData.buildingAttack * ratio;
						originText = propertyDamage.ToString();

						if (nextStatTable != null)
						{
							float nextPropertyDamage = nextStatTable.buildingAttack * ratio;
							if (propertyDamage < nextPropertyDamage)
							{
								plusText = GetPlusString(propertyDamage, nextPropertyDamage);
							}
						}
					}
					break;
				case UnitInfoControlType.PropertyDurationTime: // 속성 지속시간
					{
						originText = infoData.unitInfoTypeStringList[infoOrder];
					}
					break;
				case UnitInfoControlType.MoveSpeed: // 이동 속도 (투사체 속도나, 유닛 이동속도)
					{
						originText = infoData.unitInfoTypeStringList[infoOrder];
					}
					break;
				// These cases leave both texts empty, so the value label is cleared.
				case UnitInfoControlType.HitPointsReproduction:
					break;
				case UnitInfoControlType.ShieldHitPoints: // 유닛의 실드 체력 정보
					{
						originText = statData.shieldHP.ToString();

						if (nextStatTable != null && statData.shieldHP < nextStatTable.shieldHP)
						{
							plusText = GetPlusString(statData.shieldHP, nextStatTable.shieldHP);
						}
					}
					break;
				case UnitInfoControlType.ShieldHitPointsReproduction:
					break;
				case UnitInfoControlType.DeathDamage:
					break;
				case UnitInfoControlType.RushDamage:
					break;
				case UnitInfoControlType.InvokeTime:
					{
						// Same effect number scheme as the other status effect cases, but it
						// displays the raw apply interval in seconds.
						int InfoTable = System.Convert.ToInt32(infoData.unitInfoTypeStringList[infoOrder]) + tableLevel;
						TableUnitStatusEffectData effectTable = TableUnitStatusEffect.GetData(InfoTable);
 
						originText = effectTable.statusEffectApplyTime.ToString();

						if (nextStatTable != null)
						{
							TableUnitStatusEffectData nextEffectTable = TableUnitStatusEffect.GetData(InfoTable + 1);
							if (effectTable.statusEffectApplyTime < nextEffectTable.statusEffectApplyTime)
							{
								plusText = GetPlusString(effectTable.statusEffectApplyTime, nextEffectTable.statusEffectApplyTime) + TableUIString.GetUIString(650);  // 650 : 초
							}
						}

						if (string.IsNullOrEmpty(plusText) == true)
						{
							originText = originText + TableUIString.GetUIString(650); // 650 : 초
						}
						
					}
					break;
			}

			// Tweeners run only when a gain was appended; otherwise they stay disabled from the
			// reset above.
			if (string.IsNullOrEmpty(plusText) == true)
			{
				_statValue.text = originText;
			}
			else
			{
				_statValue.text = originText + plusText;
				EnableTweeners(true);
			}
		}

		/// <summary>
		/// Returns an empty string unless nextValue exceeds currentValue. Otherwise it returns
		/// "+delta" wrapped in an NGUI colour tag and closed with "[-]". stringFormat is passed to
		/// float.ToString.
		/// </summary>
		private string GetPlusString(float currentValue, float nextValue, string stringFormat = "")
		{
			string plus = string.Empty;
			// The subtraction is done in decimal, so a float difference such as 0.3 - 0.1 rounds
			// to 0.2 instead of showing binary noise. The decimal(float) constructor keeps about
			// seven significant digits.
			decimal get_value_decimal = new decimal(currentValue);
			decimal next_value_decimal = new decimal(nextValue);
			decimal floatToDecimalValue = decimal.Add(next_value_decimal, -get_value_decimal);

			float get_all_compensation_sum = System.Convert.ToSingle(floatToDecimalValue);
			if (get_all_compensation_sum > 0f)
			{
				// Example: 1.5 to 2.0 with format "0.0" gives the coloured text " +0.5".
				plus = "[8FDB29FF] +" + (get_all_compensation_sum).ToString(stringFormat) + "[-]";
			}
			return plus;
		}
                
		/// <summary>
		/// Does nothing on rows built without an info button part.
		/// </summary>
		public void SetInfoButtonActive(bool isActive)
		{
			if (_infoButton != null)
			{
				_infoButton.gameObject.SetActive(isActive);
			}
		}

		/// <summary>
		/// The click also passes the button's world position, so the receiver can place its popup
		/// near the button.
		/// </summary>
		void InfoButtonClick()
		{
			if (_infoButtonClickAction != null)
			{
				_infoButtonClickAction(_infoUnitLevel, _infoUnitNextLevel, _infoUnitTableData, _infoUnitInfoTableNo, _isPossibleUpgrade, _infoButton.transform.position);
			}
		}
	}
}
