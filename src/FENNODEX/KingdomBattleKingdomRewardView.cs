/*
 * Shows a kingdom battle round or season ranking record with two reward panels, one for the
 * kingdom and one for the member, and lets the player claim them. SetData picks the season or
 * round reward table by schedule type and fills both RewardPart panels from its item box and shop
 * item lists. It then checks the kingdom data pool to see whether each reward is still unclaimed,
 * and ends in SetUI. The record, table numbers and lists stay in fields so RefreshView can rebuild
 * the screen on OpenView or after the claim popup closes. OnInitialize must run before SetData.
 */
namespace FENNODEX
{
    using System;
    using System.Collections.Generic;
    using QUADABEX;

    /// <summary>
    /// キングダムバトル。
    /// キングダム順位報酬受取画面クラス。
    /// </summary>
    public class KingdomBattleKingdomRewardView : ContentsUIBase
    {
        /// <summary>
        /// パーツ一覧。
        /// </summary>
        private enum Parts : int
        {
            /// <summary>
            /// 順位ラベル。
            /// </summary>
            kRankLabel = 1,

            /// <summary>
            /// スコアラベル。
            /// </summary>
            kScoreLabel = 2,

            /// <summary>
            /// 報酬情報ラベル。
            /// </summary>
            kRewardInfoLabel = 3,

            /// <summary>
            /// 順位数値ラベル。
            /// </summary>
            kRankValueLabel = 4,

            /// <summary>
            /// スコア数値ラベル。
            /// </summary>
            kScoreValueLabel = 5,

            /// <summary>
            /// 報酬情報ラベル。
            /// </summary>
            kMyRewardLabel = 10,

            /// <summary>
            /// キングダム報酬親パーツ。
            /// </summary>
            kKingdomRewardParent = 20,

            /// <summary>
            /// 個人報酬親パーツ。
            /// </summary>
            kPersonalRewardParent = 21,

            /// <summary>
            /// メインビュー画面へのボタン。
            /// </summary>
            kMainViewButton = 91,

            /// <summary>
            /// 戻るボタン。
            /// </summary>
            kBackButton = 99,
        }

        /// <summary>
        /// 報酬パーツクラス。
        /// </summary>
        private class RewardPart
        {
            /// <summary>
            /// 報酬パーツ一覧。
            /// </summary>
            private enum RewardParts : int
            {
                /// <summary>
                /// 数値1ラベル。
                /// </summary>
                kWealth1Label = 1,

                /// <summary>
                /// 数値2ラベル。
                /// </summary>
                kWealth2Label = 2,

                /// <summary>
                /// 報酬アイコングリッド。
                /// </summary>
                kRewardIconGrid = 10,

                /// <summary>
                /// 詳しくを見るボタン。
                /// </summary>
                kOpenButton = 90,
            }

            /// <summary>
            /// 数値1ラベル。
            /// </summary>
            private UILabel _wealth1Label = null;

            /// <summary>
            /// 数値2ラベル。
            /// </summary>
            private UILabel _wealth2Label = null;

            /// <summary>
            /// 報酬アイコン用グリッド。
            /// </summary>
            private UIGrid _rewardGrid = null;

            /// <summary>
            /// 報酬アイコンリスト。
            /// </summary>
            private List<KingdomRewardIcon> _kingdomRewardIconList = null;

            /// <summary>
            /// open ボタン。
            /// </summary>
            private UIButton _openButton = null;

            /// <summary>
            /// open ボタンクリック時アクション。
            /// </summary>
            private System.Action _openButtonClickAction = null;

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="wealth1Label_">数値1ラベル。</param>
            /// <param name="wealth2Label_">数値2ラベル。</param>
            /// <param name="rewardGrid_">報酬アイコングリッド。</param>
            /// <param name="openButton_">open ボタン。</param>
            public RewardPart(UILabel wealth1Label_, UILabel wealth2Label_, UIGrid rewardGrid_, UIButton openButton_)
            {
                // Builds one reward panel from two totals labels, an icon grid and an open button;
                // the grid and button are dereferenced at once below, so neither may be null.
                this._wealth1Label = wealth1Label_;
                this._wealth2Label = wealth2Label_;
                this._rewardGrid = rewardGrid_;
                this._openButton = openButton_;

                // Clicks go through OpenButtonClick instead of straight to a caller's action, so
                // the action can be set or replaced later with SetOpenButtonAction, and a click
                // before that does nothing.
                EventDelegate.Add(this._openButton.onClick, this.OpenButtonClick);

                // The icon pool is gathered only once, here; GetComponentsInChildren without
                // includeInactive skips inactive objects, so only icons active at this moment join
                // the pool, and icons added to the grid later are never used.
                this._kingdomRewardIconList = new List<KingdomRewardIcon>(this._rewardGrid.GetComponentsInChildren<KingdomRewardIcon>());
            }

            /// <summary>
            /// 数値1ラベル。
            /// </summary>
            public UILabel wealth1Label
            {
                get
                {
                    return this._wealth1Label;
                }
            }

            /// <summary>
            /// 数値2ラベル。
            /// </summary>
            public UILabel wealth2Label
            {
                get
                {
                    return this._wealth2Label;
                }
            }

            /// <summary>
            /// 報酬アイコン用グリッド。
            /// </summary>
            public UIGrid rewardGrid
            {
                get
                {
                    return this._rewardGrid;
                }
            }

            /// <summary>
            /// 報酬アイコンリスト。
            /// </summary>
            public List<KingdomRewardIcon> kingdomRewardIconList
            {
                get
                {
                    return this._kingdomRewardIconList;
                }
            }

            /// <summary>
            /// open ボタン。
            /// </summary>
            public UIButton openButton
            {
                get
                {
                    return this._openButton;
                }
            }

            /// <summary>
            /// 変換。
            /// </summary>
            /// <param name="parentObject">親オブジェクト。</param>
            /// <returns>キングダム報酬用パーツクラス。</returns>
            public static RewardPart Convert(UnityEngine.GameObject parentObject)
            {
                // Children of the panel are looked up by the numeric RewardParts keys; a null
                // parent gives null instead of a panel.
                if (parentObject == null)
                {
                    return null;
                }

                Dictionary<int, UnityEngine.GameObject> childDic = TREE.GetChildList<UnityEngine.GameObject>(parentObject);

                // Each of the four keys must be in the map, because the Dictionary indexer throws
                // KeyNotFoundException for a missing key.
                UILabel wealth1Label = childDic[(int)RewardParts.kWealth1Label].GetComponent<UILabel>();
                UILabel wealth2Label = childDic[(int)RewardParts.kWealth2Label].GetComponent<UILabel>();
                UIGrid rewardGrid = childDic[(int)RewardParts.kRewardIconGrid].GetComponent<UIGrid>();
                UIButton openButton = childDic[(int)RewardParts.kOpenButton].GetComponent<UIButton>();

                RewardPart rp = new RewardPart(wealth1Label, wealth2Label, rewardGrid, openButton);

                return rp;
            }

            /// <summary>
            /// データセット。
            /// </summary>
            /// <param name="table806Link">806テーブルごとのLink一覧。</param>
            /// <param name="table806ItemCountList">806テーブルごとの個数リスト。</param>
            /// <param name="wealth1Table801No">801テーブルNo。</param>
            /// <param name="wealth2Table801No">801テーブルNo。</param>
            public void SetData(List<int> table806Link, List<int> table806ItemCountList, int wealth1Table801No = 0, int wealth2Table801No = 0)
            {
                // 一度アイコンをすべて非アクティブにする。
                for (int i = 0; i < this._kingdomRewardIconList.Count; ++i)
                {
                    // Every icon is hidden first, then each item box entry with a positive count
                    // takes the next hidden icon, and the two totals are summed and written to the
                    // labels. Hiding first is what lets GetRewardIcon treat a hidden icon as free,
                    // and it stops icons from an earlier call from staying on screen.
                    this._kingdomRewardIconList[i].gameObject.SetActive(false);
                }

                // 801ポイント情報計算用。
                int calcedWealth1Value = 0;
                // wealth1 collects Gold and KingdomExp and wealth2 collects Candy and
                // KingdomPoint, both from the random item boxes below and from the two optional
                // shop item numbers.
                int calcedWealth2Value = 0;

                TableItemBoxData tempItemBoxTableData = null;   // テーブルデータ参照用。
                TableShopItemData tempShopItemTableData = null; // テーブルデータ参照用。
                // Shared across passes; it is reloaded from the count list on each pass before it
                // is read.
                int tempItemCount = 0;                          // table806ItemCountList から取得する個数。

                // 806テーブル一覧分ループ。
                for (int i = 0; i < table806Link.Count; ++i)
                {
                    // 個数が足りるかチェック。
                    if(i >= table806ItemCountList.Count)
                    {
                        // The two lists are paired by index, so a count list shorter than the link
                        // list ends the loop. For example, four links with three counts show
                        // entries 0 to 2 and drop entry 3 with this log.
                        Debug.LogError("[KingdomBattlePersonalRewardView] SetData, table806ItemCount is not enough");
                        break;
                    }

                    // 806テーブルデータ取得。
                    tempItemBoxTableData = TableItemBox.GetData(table806Link[i]);
                    // A link with no item box entry is skipped; its count is not shifted to
                    // another entry, because the index still moves with the link list.
                    if(tempItemBoxTableData == null)
                    {
                        Debug.LogErrorWithAdditionalData("[KingdomBattlePersonalRewardView] SetData, tempItemBoxTableData is null. table806Link= ", table806Link[i]);
                        continue;
                    }

                    // 個数取得。
                    tempItemCount = table806ItemCountList[i];
                    // A count of zero or less leaves the entry out completely: no icon and nothing
                    // added to the totals.
                    if(tempItemCount <= 0)
                    {
                        // 0以下の場合は次のループへ。
                        continue;
                    }

                    // itemProvideType がランダム、かつ、itemProvideTypeValue が0の場合だけ801ポイントを計算。
                    if (tempItemBoxTableData.itemProvideType == ItemProvideType.Random && 
                        tempItemBoxTableData.itemProvideTypeValue == 0)
                    {
                        // Each shop item that reaches the switch adds wealthValue times the
                        // entry's count. For example, count 3 and a Gold item with wealthValue 100
                        // add 300 to wealth1, and a KingdomPoint item with wealthValue 50 in the
                        // same box adds 150 to wealth2. Boxes that are not Random with value 0
                        // still get an icon but add nothing to the totals.
                        for (int j = 0; j < tempItemBoxTableData.rewardLinkList.Count; ++j)
                        {
                            // A link with no shop item entry yields null and is passed over by the
                            // check below.
                            tempShopItemTableData = TableShopItem.GetData(tempItemBoxTableData.rewardLinkList[j]);

                            // tierLinkList で制御されるアイテムの場合も含めるとそれっぽく見えないのでここで除外する。
                            // 実際の報酬は pack806FromTierTable を使用してゲーム内で実行してもらう。
                            if (tempShopItemTableData != null && tempShopItemTableData.tierLinkList.Count == 0)
                            {
                                int calcedValue = tempShopItemTableData.wealthValue * tempItemCount;
                                // Wealth types other than the four listed fall to default and
                                // count toward neither label.
                                switch (tempShopItemTableData.wealthType)
                                {
                                    case WealthType.Gold:
                                    case WealthType.KingdomExp:
                                        calcedWealth1Value += calcedValue;
                                        break;

                                    case WealthType.Candy:
                                    case WealthType.KingdomPoint:
                                        calcedWealth2Value += calcedValue;
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    // 報酬アイコン取得。
                    KingdomRewardIcon rewardIcon = this.GetRewardIcon();
                    // GetRewardIcon gives null once every pooled icon is in use; the entry then
                    // has no icon, but anything it added to the totals above stays counted.
                    if (rewardIcon != null)
                    {
                        // パス生成。
                        string assetPath = tempItemBoxTableData.itemBoxRoute + tempItemBoxTableData.itemBoxImageName;
                        // データセット。
                        rewardIcon.SetData(assetPath, tempItemCount, tempItemBoxTableData.itemBoxString);

                        // アクティブ化。
                        rewardIcon.gameObject.SetActive(true);
                    }
                }

                // 801テーブルも含める。
                if (wealth1Table801No != 0)
                {
                    // Each optional shop item number adds its wealthValue once, not multiplied by
                    // any count; 0 means none, which is the default the personal panel gets.
                    TableShopItemData wealth1801 = TableShopItem.GetData(wealth1Table801No);
                    if (wealth1801 != null)
                    {
                        calcedWealth1Value += wealth1801.wealthValue;
                    }
                }
                if (wealth2Table801No != 0)
                {
                    TableShopItemData wealth2801 = TableShopItem.GetData(wealth2Table801No);
                    if (wealth2801 != null)
                    {
                        calcedWealth2Value += wealth2801.wealthValue;
                    }
                }

                // 値をセットして計算する。
                this._wealth1Label.text = Util.GetPriceStringFromValue(calcedWealth1Value);
                // Reposition runs after icons were shown or hidden, so the grid lays out the icons
                // in their new visibility.
                this._wealth2Label.text = Util.GetPriceStringFromValue(calcedWealth2Value);
                this._rewardGrid.Reposition();
            }

            /// <summary>
            /// 報酬アイコンを取得。
            /// </summary>
            /// <returns>報酬アイコンクラス。</returns>
            private KingdomRewardIcon GetRewardIcon()
            {
                // Returns the first icon, in list order, that is not active in the hierarchy; it
                // relies on SetData activating each icon it fills before it asks for the next one.
                for (int i = 0; i < this._kingdomRewardIconList.Count; ++i)
                {
                    if (!this._kingdomRewardIconList[i].gameObject.activeInHierarchy)
                    {
                        return this._kingdomRewardIconList[i];
                    }
                }
                // Reached only when every pooled icon is active.
                return null;
            }

            /// <summary>
            /// open ボタン処理設定。
            /// </summary>
            /// <param name="openButtonClickAction">openボタンクリックアクション。</param>
            public void SetOpenButtonAction(System.Action openButtonClickAction)
            {
                // Replaces any earlier action; passing null makes the button do nothing.
                this._openButtonClickAction = openButtonClickAction;
            }

            /// <summary>
            /// open ボタン有効状態設定。
            /// </summary>
            /// <param name="isActive">有効状態。</param>
            public void SetOpenButtonActive(bool isActive)
            {
                // Shows or hides the whole button object rather than only disabling it.
                this._openButton.gameObject.SetActive(isActive);
            }

            /// <summary>
            /// open ボタンクリック処理。
            /// </summary>
            private void OpenButtonClick()
            {
                // A click with no action set is ignored.
                if (this._openButtonClickAction != null)
                {
                    this._openButtonClickAction();
                }
            }
        }

        /// <summary>
        /// 順位ラベル。
        /// </summary>
        private UILabel _rankLabel = null;

        /// <summary>
        /// スコアラベル。
        /// </summary>
        private UILabel _scoreLabel = null;

        /// <summary>
        /// 報酬情報ラベル。
        /// </summary>
        private UILabel _rewardInfoLabel = null;

        /// <summary>
        /// 順位値ラベル。
        /// </summary>
        private UILabel _rankValueLabel = null;

        /// <summary>
        /// スコア値ラベル。
        /// </summary>
        private UILabel _scoreValueLabel = null;

        /// <summary>
        /// 説明文ラベル。
        /// </summary>
        private UILabel _myRewardLabel = null;

        /// <summary>
        /// キングダム報酬用パーツクラス。
        /// </summary>
        private RewardPart _kingdomRewardPart = null;

        /// <summary>
        /// 個人報酬用パーツクラス。
        /// </summary>
        private RewardPart _personalRewardPart = null;

        /// <summary>
        /// KingdomMainView表示ボタン。
        /// </summary>
        private UIButton _mainViewButton = null;

        /// <summary>
        /// シーズン報酬かどうか。
        /// </summary>
        private bool _isSeasonReward = false;

        /// <summary>
        /// キングダムバトルスケジュールタイプ。
        /// </summary>
        private KingdomBattleScheduleType _kingdomBattleScheduleType;

        /// <summary>
        /// キングダムランキング情報データ。
        /// </summary>
        private KingdomRankingInfoData _previousKingdomRankingInfoData = null;

        /// <summary>
        /// キングダムシーズン報酬テーブルデータ。
        /// </summary>
        private TableKingdomSeasonRewardData _kingdomSeasonRewardTableData = null;

        /// <summary>
        /// キングダムラウンド報酬テーブルデータ。
        /// </summary>
        private TableKingdomRoundRewardData _kingdomRoundRewardTableData = null;

        /// <summary>
        /// キングダム報酬ボタンが有効かどうか。
        /// </summary>
        private bool _isKingdomRewardButtonActive = false;

        /// <summary>
        /// 個人報酬ボタンが有効かどうか。
        /// </summary>
        private bool _isPersonalRewardButtonActive = false;

        /// <summary>
        /// キングダム経験値 801 テーブルNo。
        /// </summary>
        private int _kingdomExp801TableNo = 0;

        /// <summary>
        /// キングダムポイント 801 テーブルNo。
        /// </summary>
        private int _kingdomPoint801TableNo = 0;

        /// <summary>
        /// キングダム報酬 806テーブルNo一覧。
        /// </summary>
        private List<int> _kingdomReward806TableLinkList = null;

        /// <summary>
        /// キングダム報酬 個数一覧。
        /// </summary>
        private List<int> _kingdomReward806TableItemCountList = null;

        /// <summary>
        /// 個人報酬 806テーブルNo一覧。
        /// </summary>
        private List<int> _personalReward806TableLinkList = null;

        /// <summary>
        /// 個人報酬 個数一覧。
        /// </summary>
        private List<int> _personalReward806TableItemCountList = null;

        /// <summary>
        /// 初期化。
        /// UnityEngine.MonoBehaviorのStartは使用禁止。
        /// </summary>
        protected override void OnInitialize()
        {
            // Looks up every label by its Parts key, builds both reward panels, and wires the
            // panel, main view and back buttons. SetData and SetUI write into these components, so
            // this must run first.
            this._rankLabel = this.GetPart<UILabel>(Parts.kRankLabel);
            this._scoreLabel = this.GetPart<UILabel>(Parts.kScoreLabel);
            this._rewardInfoLabel = this.GetPart<UILabel>(Parts.kRewardInfoLabel);
            this._rankValueLabel = this.GetPart<UILabel>(Parts.kRankValueLabel);
            this._scoreValueLabel = this.GetPart<UILabel>(Parts.kScoreValueLabel);
            this._myRewardLabel = this.GetPart<UILabel>(Parts.kMyRewardLabel);

            // The kingdom panel claims through a server request and the personal panel opens
            // another view; each handler is attached right after its panel is built.
            this._kingdomRewardPart = RewardPart.Convert(this.parts[(int)Parts.kKingdomRewardParent]);
            this._kingdomRewardPart.SetOpenButtonAction(this.KingdomRewardOpenButtonClick);
            this._personalRewardPart = RewardPart.Convert(this.parts[(int)Parts.kPersonalRewardParent]);
            this._personalRewardPart.SetOpenButtonAction(this.PersonalRewardOpenButtonClick);

            this._mainViewButton = this.GetPart<UIButton>(Parts.kMainViewButton);
            EventDelegate.Add(this._mainViewButton.onClick, this.MainViewButtonClick);

            // 戻るボタンに登録。
            UIButton button = null;
            // The back part is searched with GetComponentInChildren, so the button may be on the
            // part itself or on one of its children.
            button = this.parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            // The same handler is also set below as the back button close action, so both routes
            // close every view and return to the contents main view.
            EventDelegate.Add(button.onClick, this.BackButtonClick);

            // バックボタンに戻る処理を登録。
            this.SetBackButtonCloseViewAction(this.BackButtonClick);
        }

        /// <summary>
        /// 画面を開く。
        /// </summary>
        public override void OpenView()
        {
            // base.OpenView runs first, then RefreshView re-applies the last stored ranking
            // record, so each reopening re-evaluates which rewards can still be claimed.
            base.OpenView();
            this.RefreshView();
        }

        /// <summary>
        /// 画面更新。
        /// </summary>
        private void RefreshView()
        {
            // FixedUI is updated on every refresh, even before any ranking record has been set.
            MonoSingleton<FixedUI>.instance.UpdateUIData();

            // Before the first SetData call no record is stored, so only FixedUI is refreshed.
            if (this._previousKingdomRankingInfoData != null)
            {
                this.SetData(_previousKingdomRankingInfoData);
            }
        }

        /// <summary>
        /// 806テーブル報酬の値を設定。
        /// </summary>
        /// <param name="isSeasonReward">シーズン報酬かどうか。</param>
        /// <param name="table806LinkList">806テーブルNo一覧。</param>
        /// <param name="table806ItemCountList">806テーブル個数一覧。</param>
        private void SetKingdom806RewardData(bool isSeasonReward, out List<int> table806LinkList, out List<int> table806ItemCountList)
        {
            // Both outs start as null so they are assigned on every path, including the early
            // returns after the failure toast.
            table806LinkList = null;
            table806ItemCountList = null;

            // Reads the kingdom-belonging link and count lists from whichever table, season or
            // round, SetData loaded into its field for this schedule type.
            if (isSeasonReward)
            {
                // シーズン報酬。
                if (this._kingdomSeasonRewardTableData == null)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(414/*取得失敗しました*/), 0.75f, 0.0f);
                    Debug.LogError("[KingdomBattleKingdomRewardView] SetKingdom806RewardData, _kingdomSeasonRewardTableData is null.");
                    return;
                }
                table806LinkList = this._kingdomSeasonRewardTableData.kingdomSeasonBelongRewardLinkList;
                table806ItemCountList = this._kingdomSeasonRewardTableData.kingdomSeasonBelongRewardValueList;
            }
            else
            {
                // ラウンド報酬。
                if (this._kingdomRoundRewardTableData == null)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(414/*取得失敗しました*/), 0.75f, 0.0f);
                    Debug.LogError("[KingdomBattleKingdomRewardView] SetKingdom806RewardData, _kingdomRoundRewardTableData is null.");
                    return;
                }
                table806LinkList = this._kingdomRoundRewardTableData.kingdomRoundBelongRewardLinkList;
                table806ItemCountList = this._kingdomRoundRewardTableData.kingdomRoundBelongRewardValueList;
            }
        }

        /// <summary>
        /// 806テーブル報酬の値を設定。
        /// </summary>
        /// <param name="isSeasonReward">シーズン報酬かどうか。</param>
        /// <param name="table806LinkList">806テーブルNo一覧。</param>
        /// <param name="table806ItemCountList">806テーブル個数一覧。</param>
        private void SetPersonal806RewardData(bool isSeasonReward, out List<int> table806LinkList, out List<int> table806ItemCountList)
        {
            // Same selection as SetKingdom806RewardData, but it returns the member's own reward
            // link and count lists from the season or round table.
            table806LinkList = null;
            table806ItemCountList = null;

            if (isSeasonReward)
            {
                // シーズン報酬。
                if (this._kingdomSeasonRewardTableData == null)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(414/*取得失敗しました*/), 0.75f, 0.0f);
                    Debug.LogError("[KingdomBattleKingdomRewardView] SetPersonal806RewardData, _kingdomSeasonRewardTableData is null.");
                    return;
                }
                table806LinkList = this._kingdomSeasonRewardTableData.seasonRewardLinkList;
                table806ItemCountList = this._kingdomSeasonRewardTableData.seasonRewardCountList;
            }
            else
            {
                // ラウンド報酬。
                if (this._kingdomRoundRewardTableData == null)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(414/*取得失敗しました*/), 0.75f, 0.0f);
                    Debug.LogError("[KingdomBattleKingdomRewardView] SetPersonal806RewardData, _kingdomRoundRewardTableData is null.");
                    return;
                }
                table806LinkList = this._kingdomRoundRewardTableData.roundRewardLinkList;
                table806ItemCountList = this._kingdomRoundRewardTableData.roundRewardCountList;
            }
        }

        /// <summary>
        /// データセット。
        /// </summary>
        /// <param name="kingdomRankingInfoData">キングダムランキング情報データ。</param>
        public void SetData(KingdomRankingInfoData kingdomRankingInfoData)
        {
            // Records of the NONE or DeckSetting schedule type are rejected before any field
            // changes, so the screen keeps what it showed before.
            if(kingdomRankingInfoData.kingdomBattleScheduleType == KingdomBattleScheduleType.NONE ||
                kingdomRankingInfoData.kingdomBattleScheduleType == KingdomBattleScheduleType.DeckSetting)
            {
                Debug.LogError("[KingdomBattlePersonalRewardView] SetData, kingdomRankingInfoData.kingdomBattleScheduleType is not correct.");
                return;
            }

            // The record is stored before the table lookup, so even if the lookup fails below,
            // RefreshView will retry with it on the next open.
            this._kingdomBattleScheduleType = kingdomRankingInfoData.kingdomBattleScheduleType;
            // Season uses the season reward table; every other accepted type uses the round reward
            // table.
            this._isSeasonReward = (this._kingdomBattleScheduleType == KingdomBattleScheduleType.Season);

            // データセット。
            this._previousKingdomRankingInfoData = kingdomRankingInfoData;

            // テーブルデータ。
            if(this._isSeasonReward)
            {
                // A failed lookup shows a toast and returns before the panels, labels or buttons
                // are touched.
                this._kingdomSeasonRewardTableData = FENNODEXUtil.GetSeasonRewardTableData(this._previousKingdomRankingInfoData);
                if (this._kingdomSeasonRewardTableData == null)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(414/*取得失敗しました*/), 0.75f, 0.0f);
                    Debug.LogError("[KingdomBattleKingdomRewardView] SetData, _kingdomSeasonRewardTableData is null.");
                    return;
                }
                // The two shop item numbers feed the kingdom panel totals and are passed again to
                // the result popup after a claim.
                this._kingdomExp801TableNo = this._kingdomSeasonRewardTableData.kingdomEXPReward;
                this._kingdomPoint801TableNo = this._kingdomSeasonRewardTableData.kingdomPointReward; 
            }
            else
            {
                this._kingdomRoundRewardTableData = FENNODEXUtil.GetRoundRewardTableData(this._previousKingdomRankingInfoData);
                if (this._kingdomRoundRewardTableData == null)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(414/*取得失敗しました*/), 0.75f, 0.0f);
                    Debug.LogError("[KingdomBattleKingdomRewardView] SetData, _kingdomRoundRewardTableData is null.");
                    return;
                }
                this._kingdomExp801TableNo = this._kingdomRoundRewardTableData.kingdomEXPReward;
                this._kingdomPoint801TableNo = this._kingdomRoundRewardTableData.kingdomPointReward;
            }

            // 806テーブルセット。
            this.SetKingdom806RewardData(this._isSeasonReward, out this._kingdomReward806TableLinkList, out this._kingdomReward806TableItemCountList);
            // データセット。
            this._kingdomRewardPart.SetData(this._kingdomReward806TableLinkList, this._kingdomReward806TableItemCountList, this._kingdomExp801TableNo, this._kingdomPoint801TableNo);


            // 806テーブルセット。
            this.SetPersonal806RewardData(this._isSeasonReward, out this._personalReward806TableLinkList, out this._personalReward806TableItemCountList);
            // データセット。
            this._personalRewardPart.SetData(this._personalReward806TableLinkList, this._personalReward806TableItemCountList);

            // 報酬受け取り可能判定。
            this._isKingdomRewardButtonActive = false;
            // Both flags are reset on each call, so any check that fails below leaves its button
            // hidden.
            this._isPersonalRewardButtonActive = false;
            DateTime? kingdomTurnDate = null; // キングダムが所属しているターン。
            // The previous schedule's result date is compared below with the kingdom's creation
            // time and with the member's join time.
            DateTime? kingdomResultDate = null; // キングダムターンの結果。

            // 受取日時チェック。
            if (GSingleton<KingdomDataPoolManager>.instance.GetPrevKingdomSchedule(
                this._kingdomBattleScheduleType, this._previousKingdomRankingInfoData.rankingNo, out kingdomTurnDate, out kingdomResultDate))
            {
                {
                    // キングダム報酬受取。
                    ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
                    // If the player's kingdom is not in the pool, its creation time becomes
                    // DateTime.MaxValue; no result date can be later than that, so the kingdom
                    // button stays hidden.
                    KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
                    // キングダムの作成日時。
                    DateTime kindomCreatedDateTime = (kingdomData != null) ? Util.ConvertUnixTimeToDateTime(kingdomData.kingdomCreatedTime) : DateTime.MaxValue;
                    // キングダムが発生していることが条件。
                    if (kingdomResultDate.HasValue && kingdomResultDate.Value > kindomCreatedDateTime)
                    {
                        // 前回のキングダム順位報酬を受け取った情報データ。
                        KingdomRankingRewardData rewardData = GSingleton<KingdomDataPoolManager>.instance.GetRankingRewardDataByKingdomBattleScheduleType(kingdomNo, this._kingdomBattleScheduleType);
                        if (rewardData != null)
                        {
                            // The reward counts as unclaimed while the stored lastRankingNo
                            // differs from this record's rankingNo. For example, rankingNo 12 with
                            // lastRankingNo 11 shows the button, and lastRankingNo 12 hides it.
                            this._isKingdomRewardButtonActive = (this._previousKingdomRankingInfoData.rankingNo != rewardData.lastRankingNo);
                        }
                        else
                        {
                            // Having no earlier claim record for this schedule type counts as
                            // unclaimed.
                            this._isKingdomRewardButtonActive = true;
                        }
                    }

                    // 個人報酬受取。
                    // キングダム参加日時。
                    DateTime kingdomJoinDateTime = Util.ConvertUnixTimeToDateTime(GSingleton<StorageUser>.instance.userData.kingdomUserData.kingdomJoinTime);
                    // キングダムに参加済みていることが条件。
                    if (kingdomResultDate.HasValue && kingdomResultDate.Value > kingdomJoinDateTime)
                    {
                        // 前回のキングダム順位報酬を受け取った情報データ。
                        KingdomRankingMemberRewardData rewardData = GSingleton<KingdomDataPoolManager>.instance.GetRankingMemberRewardDataByKingdomBattleScheduleType(GSingleton<StorageUser>.instance.userNo, this._kingdomBattleScheduleType);
                        if (rewardData != null)
                        {
                            // Same lastRankingNo rule as the kingdom reward, but gated on the
                            // result date being later than the member's join time, with the claim
                            // record looked up by user number.
                            this._isPersonalRewardButtonActive = (this._previousKingdomRankingInfoData.rankingNo != rewardData.lastRankingNo);
                        }
                        else
                        {
                            // No earlier personal claim record for this schedule type counts as
                            // unclaimed.
                            this._isPersonalRewardButtonActive = true;
                        }
                    }
                }
            }

            // ボタン有効化および表示切替。
            this.SetUI();
        }

        /// <summary>
        /// UI表示設定。
        /// </summary>
        protected void SetUI()
        {
            // ラベル設定。
            if (this._isSeasonReward)
            {
                // Season and round screens use different UI strings and read the rank range from
                // the table SetData loaded for the current type. The other table field may still
                // hold data from an earlier call, and it is not read.
                this._rankLabel.text = TableUIString.GetUIString(618/*順位*/);
                this._scoreLabel.text = TableUIString.GetUIString(619/*勲章*/);
                this._rewardInfoLabel.text = string.Format(TableUIString.GetUIString(620/*{0}位の報酬*/), this._previousKingdomRankingInfoData.rankingNo);
                this._myRewardLabel.text = string.Format(TableUIString.GetUIString(622/*マイ報酬（対象条件：{0}）*/)
                    , FENNODEXUtil.ConvertConditionRankToString(this._kingdomSeasonRewardTableData.rankCalculateType, this._kingdomSeasonRewardTableData.seasonRankMin, this._kingdomSeasonRewardTableData.seasonRankMax));
            }
            else
            {
                this._rankLabel.text = TableUIString.GetUIString(264/*順位*/);
                this._scoreLabel.text = TableUIString.GetUIString(265/*スコア*/);
                this._rewardInfoLabel.text = string.Format(TableUIString.GetUIString(388/*{0}位の報酬*/), this._previousKingdomRankingInfoData.rankingNo);
                this._myRewardLabel.text = string.Format(TableUIString.GetUIString(621/*マイ報酬（対象条件：{0}）*/)
                    , FENNODEXUtil.ConvertConditionRankToString(this._kingdomRoundRewardTableData.rankCalculateType, this._kingdomRoundRewardTableData.roundRankMin, this._kingdomRoundRewardTableData.roundRankMax));
            }
            // Rank and score are shown with plain ToString, without the price formatting used for
            // the reward totals.
            this._rankValueLabel.text = this._previousKingdomRankingInfoData.rank.ToString();
            this._scoreValueLabel.text = this._previousKingdomRankingInfoData.score.ToString();

            // 各パーツのボタンを有効化。
            this._kingdomRewardPart.SetOpenButtonActive(this._isKingdomRewardButtonActive);
            // The main view button just below appears only when both open buttons are hidden, that
            // is, when neither panel offers a claim.
            this._personalRewardPart.SetOpenButtonActive(this._isPersonalRewardButtonActive);

            // キングダムMainView表示ボタンのアクティブ化処理。
            this._mainViewButton.gameObject.SetActive(!this._isKingdomRewardButtonActive && !this._isPersonalRewardButtonActive);
        }

        /// <summary>
        /// キングダムMainViewに戻るボタンクリック処理。
        /// </summary>
        private void MainViewButtonClick()
        {
            // 全ビュー閉じて。
            MonoSingleton<BackButton>.instance.CloseAllOpenView();

            // キングダムメイン画面を開く。
            MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
            // Every open view is closed, the contents main view is added to the back button stack,
            // and then the kingdom main view opens with fresh data.
            ContentsUIBase.GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData();
        }

        /// <summary>
        /// 戻るボタンクリック処理。
        /// </summary>
        private void BackButtonClick()
        {
            // Closes every view and opens the contents main view; it is also set as the back
            // button close action in OnInitialize.
            MonoSingleton<BackButton>.instance.CloseAllOpenView();
            ContentsUIBase.GetView(UIViewNo.kContentsMainView).OpenView();
        }

        /// <summary>
        /// キングダム報酬 open ボタンクリック処理。
        /// </summary>
        private void KingdomRewardOpenButtonClick()
        {
            // キングダム情報を取得する。
            ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            // The claim uses the player's current kingdom; if that kingdom is not in the pool, the
            // click does nothing.
            KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            if (kingdomData == null)
            {
                return;
            }

            // 二つともまず判定する。
            bool willKingdomPointOverLimit = FENNODEXUtil.IsCurrentWealthOverLimit(
                WealthType.KingdomPoint, kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint), 0);
            // Both limit checks run before a message is chosen, so the case where both apply gets
            // a message of its own.
            bool willKingdomMaxLevelExpOverLimit = FENNODEXUtil.IsKingdomMaxLevelExpOverLimit(kingdomData.kingdomLevel, kingdomData.kingdomExp);

            // どれか一つでもtrueの場合は、確認を出す。
            int messageNo = 0;
            // messageNo stays 0 when neither check is true, and 0 means the claim goes out without
            // asking. Otherwise the three numbers cover both limits, the exp limit only, and the
            // point limit only.
            if (willKingdomPointOverLimit && willKingdomMaxLevelExpOverLimit)
            {
                messageNo = 792;
            }
            else if (willKingdomMaxLevelExpOverLimit)
            {
                messageNo = 790;
            }
            else if (willKingdomPointOverLimit)
            {
                messageNo = 791;
            }

            // メッセージが決まった場合。
            if (messageNo != 0)
            {
                // On confirmation the request is sent with the kingdom number read at click time;
                // no action is passed for the other choice, so declining sends no request.
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                    TableUIString.GetUIString(570/*確認*/), TableUIString.GetUIString(messageNo), string.Empty,
                    () => {
                        this.RequestKingdomRankingReward(kingdomNo);
                    }, string.Empty, null);
            }
            else
            {
                this.RequestKingdomRankingReward(kingdomNo);
            }
        }

        /// <summary>
        /// キングダム順位報酬リクエスト処理。
        /// </summary>
        /// <param name="kingdomNo">キングダム番号。</param>
        private void RequestKingdomRankingReward(ulong kingdomNo)
        {
            // The response callback gets the granted shop item and product dictionaries and shows
            // them in the kingdom reward popup.
            GSingleton<GameInfoNetManager>.instance.RequestKingdomRankingReward(kingdomNo, this._kingdomBattleScheduleType,
                (tableNo, shopItemTableNoListDictionary, productDataListDictionary, productDataListFromPackDictionary) =>
                {
                    // レスポンスから受け取った情報を popup 表示処理。
                    KingdomBattleKingdomRewardPopup popup = PopupBase.GetPopup<KingdomBattleKingdomRewardPopup>(UIPopupNo.kKingdomBattleKingdomRewardPopup);
                    popup.OpenDefaultPopup();
                    // The table numbers and lists passed are the ones cached by the last SetData,
                    // so the popup matches the record this screen was built from. RefreshView is
                    // then set to run after the popup closes, which re-runs SetData and
                    // re-evaluates the claim buttons.
                    popup.SetData(this._kingdomExp801TableNo, this._kingdomPoint801TableNo, this._kingdomReward806TableLinkList, this._kingdomReward806TableItemCountList,
                        shopItemTableNoListDictionary, productDataListDictionary, productDataListFromPackDictionary);

                    // popup 閉じる時に画面更新処理を登録。
                    popup.SetCloseAfterFunc(this.RefreshView);
                });
        }

        /// <summary>
        /// 個人報酬 open ボタンクリック処理。
        /// </summary>
        private void PersonalRewardOpenButtonClick()
        {
            // Opens the personal reward view and passes it the stored record, whether the kingdom
            // reward button is hidden, and true.
            KingdomBattlePersonalRewardView view = ContentsUIBase.GetView<KingdomBattlePersonalRewardView>(UIViewNo.kKingdomBattlePersonalRewardView);
            view.OpenView();
            // 報酬受け取りができるときだけデータを設定する。
            view.SetData(this._previousKingdomRankingInfoData, !this._isKingdomRewardButtonActive, true);
        }
    }
}
