/*
 * Builds a test panel for summoning cards in battle. The outer component wires its child buttons
 * to game-speed changes and to one action that runs both summon packs. Each of the two nested
 * TestSummonPack instances, one per side with user numbers 0 and 1, reads a card table number and
 * a level from input fields. SummitTable checks those inputs, preloads two pooled objects per unit
 * and per minion, and fills a card preview and stat labels. RunSummon repeats that step and pushes
 * a spawn one second ahead of the current battle time. Initialize must run before SummitTable, and
 * the static unit counter is shared by both packs.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FENNODEX
{
    public class TestInGameUI : MonoBehaviour
    {
        /// <summary>
        /// Member values are used as keys into the dictionary that TREE.GetChildList returns,
        /// counting from 1, so inserting or reordering members changes which child each field gets.
        /// </summary>
        private enum Parts
        {
            TestRun = 1,
            LeftSide,
            RightSide,
            DestroyGuardian,
            DestroyFieldUnit,
            GameSpeedHalfBtn,
            GameSpeedx1Btn,
            GameSpeedx2Btn,
            GameSpeedx4Btn,
            DestroyLeftFieldUnitBtn,
            DestroyRightFieldUnitBtn,
        }

        private UIButton _testRunButton;
        private TestSummonPack _leftUnitPack;
        private TestSummonPack _rightUnitPack;
        private UIButton _destroyGuardian;
        private UIButton _destroyFieldUnit;
        private UIButton _gameSpeedHalfBtn;
        private UIButton _gameSpeedx1Btn;
        private UIButton _gameSpeedx2Btn;
        private UIButton _gameSpeedx4Btn;
        private UIButton _destroyLeftFieldUnitBtn;
        private UIButton _destroyRightFieldUnitBtn;
        private void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// Each child is looked up by its Parts value; a key missing from the dictionary makes the
        /// indexer throw KeyNotFoundException, and the rest of the wiring is then skipped.
        /// </summary>
        private void Initialize()
        {
            Dictionary<int, GameObject> childs = TREE.GetChildList<GameObject>(this.gameObject);

            _testRunButton = childs[(int) Parts.TestRun].GetComponent<UIButton>();
            EventDelegate.Add(_testRunButton.onClick, RunTestSummon);

            _destroyGuardian = childs[(int) Parts.DestroyGuardian].GetComponent<UIButton>();
            EventDelegate.Add(_destroyGuardian.onClick, DestroyGuardians);

            _destroyFieldUnit = childs[(int) Parts.DestroyFieldUnit].GetComponent<UIButton>();
            EventDelegate.Add(_destroyFieldUnit.onClick, DestroyFieldUnit);

            _gameSpeedHalfBtn = childs[(int)Parts.GameSpeedHalfBtn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedHalfBtn.onClick, GameSpeedHalf);

            _gameSpeedx1Btn = childs[(int)Parts.GameSpeedx1Btn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedx1Btn.onClick, GameSpeedx1);

            _gameSpeedx2Btn = childs[(int)Parts.GameSpeedx2Btn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedx2Btn.onClick, GameSpeedx2);

            _gameSpeedx4Btn = childs[(int)Parts.GameSpeedx4Btn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedx4Btn.onClick, GameSpeedx4);

            _destroyLeftFieldUnitBtn = childs[(int)Parts.DestroyLeftFieldUnitBtn].GetComponent<UIButton>();
            EventDelegate.Add(_destroyLeftFieldUnitBtn.onClick, DestroyLeftFieldUnit);

            _destroyRightFieldUnitBtn = childs[(int)Parts.DestroyRightFieldUnitBtn].GetComponent<UIButton>();
            EventDelegate.Add(_destroyRightFieldUnitBtn.onClick, DestroyRightFieldUnit);

            // The left pack is tagged user 0 and the right pack user 1; RunSummon passes these
            // numbers as the user number of each pushed spawn.
            _leftUnitPack = new TestSummonPack();
            _rightUnitPack = new TestSummonPack();
            _leftUnitPack.Initialize(0UL, childs[(int) Parts.LeftSide]);
            _rightUnitPack.Initialize(1UL, childs[(int) Parts.RightSide]);

        }

        /// <summary>
        /// The left pack runs first, so with valid input on both sides it takes the lower value
        /// from the shared static counter and the lower local unit sequence numbers.
        /// </summary>
        private void RunTestSummon()
        {
            _leftUnitPack.RunSummon();
            _rightUnitPack.RunSummon();
        }

        public void DestroyGuardians()
        {
        }

        public void DestroyFieldUnit()
        {
        }

        public void DestroyLeftFieldUnit()
        {
        }

        public void DestroyRightFieldUnit()
        {
        }

        /// <summary>
        /// Time.timeScale scales time-based updates for the whole game, not only this panel; each
        /// button sets an absolute value, so pressing several buttons in a row does not multiply
        /// the speeds.
        /// </summary>
        private void GameSpeedHalf()
        {
            UnityEngine.Time.timeScale = 0.5f;
        }

        private void GameSpeedx1()
        {
            UnityEngine.Time.timeScale = 1;
        }

        private void GameSpeedx2()
        {
            UnityEngine.Time.timeScale = 2;
        }

        private void GameSpeedx4()
        {
            UnityEngine.Time.timeScale = 4;
        }

        /// <summary>
        /// Holds one side's input form: table-number and level fields, a run button, a card preview
        /// created under CardParent, and six stat labels.
        /// </summary>
        public class TestSummonPack
        {
            /// <summary>
            /// These values are child keys counting from 1, like the outer Parts, but they are
            /// resolved under the pack's own parent object.
            /// </summary>
            public enum Parts
            {
                TableNo = 1,
                Level,
                RunButton,
                CardParent,
                ATK,
                HP,
                SPD,
                ATKSPD,
                ATK_S,
                RANGE,
            }

            private ulong _userNo;
            /// <summary>
            /// Stops a second Initialize from creating another card prefab and adding duplicate
            /// listeners; SummitTable also refuses to run while this is false.
            /// </summary>
            private bool _isInitialize = false;

            private UILabel _tableNo;
            private UILabel _level;
            private UIButton _runSummon;
            private InGameCard _card;
            /// <summary>
            /// Static, so one counter serves every pack. Each successful SummitTable adds 1 before
            /// the value is used: if both inputs are valid at start, the left pack's first call
            /// gets 1 and the right pack's gets 2.
            /// </summary>
            private static ulong _unitNo = 0;

            public UILabel _attack;
            public UILabel _hp;
            public UILabel _speed;
            public UILabel _attackSpeed;
            public UILabel _attackPerSecond;
            public UILabel _range;


            public void Initialize(ulong userNo, GameObject parentObj)
            {
                if (_isInitialize)
                {
                    return;
                }

                _userNo = userNo;
                Dictionary<int, GameObject> childs = TREE.GetChildList<GameObject>(parentObj);
                _tableNo = childs[(int) Parts.TableNo].GetComponent<UILabel>();
                // Both the table-number and level inputs submit to SummitTable, so editing either
                // one repeats the preload and refreshes the preview.
                EventDelegate.Add(_tableNo.GetComponent<UIInput>().onSubmit, SummitTable);

                _level = childs[(int) Parts.Level].GetComponent<UILabel>();
                EventDelegate.Add(_level.GetComponent<UIInput>().onSubmit, SummitTable);
                
                _runSummon = childs[(int) Parts.RunButton].GetComponent<UIButton>();
                EventDelegate.Add(_runSummon.onClick, RunSummon);

                _attack = childs[(int) Parts.ATK].GetComponent<UILabel>();
                _hp = childs[(int) Parts.HP].GetComponent<UILabel>();
                _speed = childs[(int) Parts.SPD].GetComponent<UILabel>();
                _attackSpeed = childs[(int) Parts.ATKSPD].GetComponent<UILabel>();
                _attackPerSecond = childs[(int) Parts.ATK_S].GetComponent<UILabel>();
                _range = childs[(int) Parts.RANGE].GetComponent<UILabel>();


                GameObject go = childs[(int) Parts.CardParent];
                _card = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", go.transform).GetComponent<InGameCard>();
                // The flag is set before the first SummitTable call because that method returns
                // early while it is false.
                _isInitialize = true;
                SummitTable();
            }

            private void SelectCard()
            {
                // Hands the preview's card data to the battle manager as the selected card when
                // the preview is clicked.
                MonoSingleton<BattleController>.instance.battleManager.selectedCardData = _card.cardData;
            }

            private void SummitTable()
            {
                if (!_isInitialize)
                {
                    Debug.LogError("Not Initialize TestSummonPack");
                    return;
                }

                // int.Parse throws FormatException on empty or non-numeric text, so for such input
                // neither the toast nor the log message below is reached.
                int tableNo = int.Parse(_tableNo.text);
                int level = int.Parse(_level.text);

                if (!TableCard.GetSheet().ContainsKey(tableNo))
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage("Invalid Table No.");
                    Debug.LogError("Invalid Table No");
                    return;
                }

                // Only the lower bound is checked here. The upper bound comes from
                // statTableLinkList below, where level 1 reads index 0 and a level past the end of
                // the list throws.
                if (level <= 0)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage("Invalid Level");
                    Debug.LogError("Invalid Level");
                    return;
                }

                TableCardData tableCardData = TableCard.GetData(tableNo);
                TableUnitData unitData = null;
                TableCardData minionUnitData = null;
                TableUnitData minionData = null;
                List<GameObject> tempGoList = new List<GameObject>();
                string resourceName = string.Empty;
                // 캐릭터 프리 로드
                for (int i = 0; i < tableCardData.unitLinkList.Count; i++)
                {
                    // 캐릭터는 최소 2개 이상 플레시, 그래서 한 묶음에 2개씩 만들어 놓습니다
                    unitData = TableUnit.GetData(tableCardData.unitLinkList[i]);
                    resourceName = "ingameunit/" + unitData.resourceName;
                    // Each unit of the card gets two instances. For example, a card that links 3
                    // units, each with a one-unit minion card, gives 3×2 + 3×1×2 = 12 objects.
                    for (int j = 0; j < 2; j++)
                    {
                        GameObject go =
                            GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(unitData.resourceName,
                                resourceName);
                        // Objects stay active until the whole card has been processed and are
                        // deactivated together after the loops end.
                        go.SetActive(true);
                        tempGoList.Add(go);
                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType,
                            unitData.no, go);
                    }

                    // 미니언 프리 로드
                    minionUnitData = TableCard.GetData(unitData.minionNo);
                    // When minionNo finds no card the result is null, and no minions are preloaded
                    // for that unit.
                    if (null != minionUnitData)
                    {
                        for (int j = 0; j < minionUnitData.unitLinkList.Count; j++)
                        {
                            minionData = TableUnit.GetData(minionUnitData.unitLinkList[j]);
                            resourceName = "ingameunit/" + minionData.resourceName;
                            for (int k = 0; k < 2; k++)
                            {
                                GameObject go = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(
                                    minionData.resourceName,
                                    resourceName);
                                go.SetActive(true);
                                tempGoList.Add(go);
                                GSingleton<StorageUnit>.instance.AddUnitControllerData(
                                    minionUnitData.unitSummonType,
                                    minionData.no, go);
                            }
                        }
                    }
                }

                for (int i = 0; i < tempGoList.Count; i++)
                {
                    tempGoList[i].SetActive(false);
                }

                #region SummonCard ui setting

                // Stats are reached through a chain of lookups: the card gives an info-control
                // row, which names the base unit and a stat-control row, and that row lists one
                // stat row per level.
                TableCardInfoControlData infoControlData = TableCardInfoControl.GetData(tableCardData.unitInfo);
                var baseUnitData = TableUnit.GetData(infoControlData.baseDataUnit);
                TableUnitStatControlData statControlData = TableUnitStatControl.GetData(infoControlData.baseStat);
                TableUnitStatData statData = TableUnitStat.GetData(statControlData.statTableLinkList[level - 1]);


                // _unitNo is incremented before it is passed, so the preview gets the new number;
                // RunSummon calls this method first and then pushes that same number.
                _card.SetDataForTableNo(_unitNo += 1, tableNo, level);
                _attack.text = statData.attack.ToString();
                _hp.text = statData.baseHp.ToString();
                _speed.text = baseUnitData.moveSpeed.ToString("0.#");
                _attackSpeed.text = baseUnitData.attackSpeed.ToString("0.#");
                // Attack divided by attack speed, formatted with "0.#", so 2 shows as "2" and 1.5
                // as "1.5".
                float atkPerSecond = statData.attack / baseUnitData.attackSpeed;
                _attackPerSecond.text = atkPerSecond.ToString("0.#");
                _range.text = baseUnitData.attackReach.ToString("0.#");
                
                // 리스너 갱신
                UIButton cardButton = _card.gameObject.GetComponent<UIButton>();
                cardButton.GetComponent<BoxCollider>().enabled = true;
                // Clearing the list first leaves SelectCard as the only click listener, whatever
                // earlier calls or the prefab had added.
                cardButton.onClick.Clear();
                EventDelegate.Add(cardButton.onClick, SelectCard);

                #endregion
            }

            /// <summary>
            /// SummitTable returns no result, so the inputs are parsed and checked again here;
            /// invalid input ends the method before anything is pushed.
            /// </summary>
            public void RunSummon()
            {
                SummitTable();
                int tableNo = int.Parse(_tableNo.text);
                int level = int.Parse(_level.text);
                if (!TableCard.GetSheet().ContainsKey(tableNo) || level <= 0)
                {
                    return;
                }

                // Schedules the spawn one second (TimeSpan.TicksPerSecond, 10,000,000 ticks) after
                // the battle timer's current play time.
                long playTimeTicks = MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeTicks +
                                     System.TimeSpan.TicksPerSecond;

                TableCardData cardData = TableCard.GetData(tableNo);

                #region Card SummonUnit 정리

                // Spawn한 유닛 정리
                List<SummonUnit> tempSummonUnit = new List<SummonUnit>();

                for (int i = 0; i < cardData.unitLinkList.Count; i++)
                {
                    // The cast requires a SingleBattleManager and throws InvalidCastException for
                    // any other type. Each linked unit takes the next sequence value, so a
                    // sequence at 5 with three units gives 5, 6 and 7.
                    SingleBattleManager battleManager =
                        (SingleBattleManager)MonoSingleton<BattleController>.instance.battleManager;
                    // returnManaList and unitLinkStatList are read with the same index i, so each
                    // needs at least as many entries as unitLinkList.
                    tempSummonUnit.Add(
                        new SummonUnit(battleManager.localUnitSeqOnlySingle++, cardData.unitLinkList[i], level,
                            cardData.unitSummonType, cardData.summonCoolTime, cardData.returnManaList[i],
                            cardData.unitLinkStatList[i]));
                }

                #endregion

                string startSoundFile = string.Empty;
                float startSoundDelayTime = 0f;

                // Spell cards use the effect sound and its delay; every other summon type uses the
                // unit sound and its delay.
                switch (cardData.unitSummonType)
                {
                    case UnitSummonType.Spell:
                        startSoundFile = cardData.startEffectSound;
                        startSoundDelayTime = cardData.startEffectDelayTime;
                        break;
                    default:
                        startSoundFile = cardData.startUnitSound;
                        startSoundDelayTime = cardData.startUnitDelayTime;
                        break;
                }

                // 유닛 스폰 무비 푸쉬
                MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, cardData.no,
                    playTimeTicks, tempSummonUnit, level, LineType.Middle, 0, startSoundFile, startSoundDelayTime);
            }
        }
    }
}
