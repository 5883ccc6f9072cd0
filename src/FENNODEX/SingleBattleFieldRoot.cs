/*
 * Sets up a single-player battle against AI, either a tutorial battle or a training battle. With
 * user data, the tier comes from the user and the AI from tutorial progress; without it, the
 * inspector fields are used. Depending on how far the tutorial has progressed, it starts tutorial
 * sections, or it switches to Training mode with a random AI from the tier's training list. It
 * then runs the same field and manager setup as other battle roots. Tutorial callbacks select
 * cards and summon them, and card drawing pauses while a tutorial plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using FENNODEX;

namespace FENNODEX {

public class SingleBattleFieldRoot : NormalBattleFieldRoot
{
	/// <summary>
	/// The inspector fields standAloneTier and aiTableNo are used only when StorageUser has no user
	/// data.
	/// </summary>
	public LadderTier 			standAloneTier;
	public List<int> 			myDummyUnitList = new List<int>();
	public List<int> 			enemyDummyUnitList = new List<int>();
	public bool					isFreeDropMode;
    public int                  aiTableNo;
    public float                playTime = 180.0f;

	protected override void Initialize()
    {   
        LadderTier tier = LadderTier.NONE;

        if( GSingleton<StorageUser>.instance.userData != null ) {
            tier = GSingleton<StorageUser>.instance.userData.tier;
            GSingleton<StorageBattle>.instance.aiTableNo = GetTutorialAITableNo();
        }
        else {
            tier = standAloneTier;
            GSingleton<StorageBattle>.instance.aiTableNo = aiTableNo;
        }

		GSingleton<StageManager>.instance.InitStage( (int)tier );

		// Play mode must be set before SetBattleManager, which creates the single-play manager
		// from it.
		GSingleton<StorageBattle>.instance.playMode = PlayMode.SINGLE;
        GSingleton<StorageBattle>.instance.battleMode = QUADABEX.BattleModeType.TutorialBattle;

		MonoSingleton<BattleController>.instance.SetBattleManager(
            PlayMode.SINGLE
		);
        // Both the start and end table numbers come from the tutorial section table, keyed by skip
        // section.
        int startSectionTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section1);
        int endSectionTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section4);
        if(MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(endSectionTableNo, 0)) {
            MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(startSectionTableNo, ProcessTutorialAddtionalAction, TutorialSectionEndAction);
        }

        startSectionTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section7);
        // 650 is used as stated; TutorialSectionEndAction chains the following sections.
        if(MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(startSectionTableNo, endSectionTableNo)) {
            MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(650, ProcessTutorialAddtionalAction, TutorialSectionEndAction);
        }
        endSectionTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section15);
        // Once progress reaches the Section15 start, the battle becomes Training. This branch
        // reads the user's tier, so it needs StorageUser user data.
        if(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= endSectionTableNo) {
            int tierInt = (int)GSingleton<StorageUser>.instance.userData.tier;
            List<int> aiTableLinkList = TableLadderTier.GetTrainingAILinkList(tierInt);
            if(aiTableLinkList.Count == 0) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[SingleBattleField] Initialize, aiTableLinkList.Count is 0. tableNo= ", tierInt);
            }
            // The integer Random.Range excludes its maximum, so any index of the list can be
            // picked.
            int resultTablePos = UnityEngine.Random.Range(0, aiTableLinkList.Count);
            GSingleton<StorageBattle>.instance.aiTableNo = aiTableLinkList[resultTablePos];
            GSingleton<StorageBattle>.instance.battleMode = QUADABEX.BattleModeType.Training;
        }
        
        BattleFieldInitialize();

        // The dummy list is passed so the manager can place the inspector-set units.
        MonoSingleton<BattleController>.instance.battleManager.LoadingComplete(
            RenderSummonObj,
            DrawTile,
            StartChangeTile,
            SetChangedTile,
            myDummyUnitList
        );
        MonoSingleton<BattleController>.instance.battleManager.SetBattleMana( GSingleton<StageManager>.instance.curStageData.increaseMana, GSingleton<StageManager>.instance.curStageData.burningIncreaseMana );

        SetUnitPreLoad();

        MonoSingleton<BattleController>.instance.battleManager.SetPlacementUnitList();
	}

    /// <summary>
    /// Returns the first AI row, in sheet enumeration order, whose condition is at or above the
    /// current tutorial number. For example, at step 205 with rows for 200 and 300, the 300 row is
    /// chosen. If no row matches, it returns 1.
    /// </summary>
    private int GetTutorialAITableNo() {
        int currentTutorialTableNo = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
        IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableTutorialAI.GetSheet().GetEnumerator();
        TableTutorialAIData tableTutorialAIData = null;
        while(enumerator.MoveNext()) {
            tableTutorialAIData = enumerator.Value as TableTutorialAIData;
            if(currentTutorialTableNo <= tableTutorialAIData.tutorialBattleAICondition) {
                return tableTutorialAIData.no;
            }
        }
        return 1;
    }

    /// <summary>
    /// Scripted tutorial steps. Steps 204 and 207 select hand card 0 or 1. Steps 205 and 208 summon
    /// that card on tiles 3 and 1 of the bottom line. Every step, handled or not, reports true.
    /// </summary>
    private void ProcessTutorialAddtionalAction(int tableNo, Action<bool> blockerSettingAction, Action<bool> processFinishAction) {
        //여기서 처리하지 않는 경우는 false 면 됨
        bool result = true;//해당 튜토리얼 번호가 완료되면 processTutorialFinishCheck를 할지 체크
        switch(tableNo) {
        case 204://파이터 1 카드 소환
            _userHandUI.SelectCard(0);
            break;
        case 205://파이터 1 소환 시작
            _curSelectedTile = _tileListInLine[LineType.Bottom][3];
            SummonSelectedCard();
            break;
        case 207://밤의 정찰병 1카드 소환
            _userHandUI.SelectCard(1);
            break;
        case 208://밤의 정찰병 1카드 소환
            _curSelectedTile = _tileListInLine[LineType.Bottom][1];
            SummonSelectedCard();
            break;
        }
        processFinishAction(result);
    }
    

    /// <summary>
    /// Chains each finished section into the next one through the same two callbacks.
    /// </summary>
    private void TutorialSectionEndAction(int nextSectionTutorialTableNo) {
        if(nextSectionTutorialTableNo < 300) {//300대의 튜토리얼은 다른 씬에서 진행
            MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(nextSectionTutorialTableNo, ProcessTutorialAddtionalAction, TutorialSectionEndAction);
        }
    }

    /// <summary>
    /// Stops when the manager refuses a summon. On success, the card is used at the current play
    /// time plus 10,000,000 ticks.
    /// </summary>
    protected override void SummonSelectedCard()
    {
        //얼추 OnMouseUp() in UserHandUI.cs이랑 비슷하게 수행하는 듯 함
        bool isSummonRequestAble = MonoSingleton<BattleController>.instance.battleManager.IsSummonRequestAble();
        if(!isSummonRequestAble){ return; }
        
        bool result = MonoSingleton<BattleController>.instance.battleManager.RequestSummon(
            _curSelectedTile.lineType,
            _curSelectedTile.tileNo
        );
        if(result) {
            MonoSingleton<BattleController>.instance.battleManager.AddRequestCardData();
            long currentTimeTicks = MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeTicks + 10000000;
            UseCardAndDirection(currentTimeTicks);
        }
    }
    
    /// <summary>
    /// Adds no extra drop conditions beyond the base checks.
    /// </summary>
    protected override bool DropAbleAdditionalConditionCheck()
    {
        return false;
    }
    /// <summary>
    /// Skipping the base draw during a tutorial keeps the hand fixed for the scripted card indexes.
    /// </summary>
    protected override void UpdateDrawCard()
    {
        if(MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial) { return; }
        base.UpdateDrawCard();
    }
}

} //namespace FENNODEX
