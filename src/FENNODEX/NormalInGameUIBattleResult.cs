/*
 * Shows the end-of-battle result screen for a normal battle. OnInitialize caches every label,
 * sprite and component by numeric child index and hides the reward widgets. SetResultView, called
 * after OpenView, starts the DirectingResultView coroutine. That coroutine plays the win, lose or
 * draw direction and then branches by battle mode: friendship and training battles finish at once,
 * a won tutorial battle counts up rewards in the tutorial panel, kingdom battles show the trophy
 * gain, and the remaining modes count up trophies, gold and tiles and may open the plunder
 * selection. OnFinishResult reveals the OK button, whose HomeClick handler returns to the lobby.
 */
using UnityEngine;
using System;
using System.Collections;
using QUADABEX;
using System.Collections.Generic;

namespace FENNODEX {
	// 일반배틀 결과
	public class NormalInGameUIBattleResult : InGameUIBase {
		/// <summary>
		/// Images shown in place of a reward: the pack path when the shop item number is zero or
		/// less, and the tile and gold sprite names when that reward is zero.
		/// </summary>
		private const string PACK_FULL_IMAGE_NAME = "texturepack/full_pack_img"; 
		private const string TILE_FULL_IMAGE_NAME = "full_tile_img";
		private const string GOLD_FULL_IMAGE_NAME = "full_gald_img";

		/// <summary>
		/// Keys into _parts, the top-level children returned by TREE.GetChildList for this object;
		/// values missing from the sequence are simply never read here.
		/// </summary>
		enum Parts {
			kWinLabel = 1,
			kLoseLabel = 2,
			kDrawLabel = 3,

			kWinDirection = 5,
			kLoseDirection = 6,
			kDrawDirection = 7,

			kTrophy = 8,
			kTrophyKingdom = 9,

			kGoLobby = 12,

			kWinReward = 21,
			kLoseDrawReward = 22,
			kTutorialReward = 23,
		}

		/// <summary>
		/// Keys into a pack component's own child list; only kRewardBoosterName is read.
		/// </summary>
		enum BoosterPart {
			kRewardBoosterHead = 1,
			kRewardBoosterName = 2,
		}

		/// <summary>
		/// Keys inside each reward group; the win and tutorial groups are read at all three keys,
		/// the lose/draw group only at kTile.
		/// </summary>
		enum RewardParts {
			kBooster = 1,
			kTile = 2,
			kGold = 3,
		}

		/// <summary>
		/// Keys under a tile or gold reward sprite; RewardLimitCount is read only under gold
		/// sprites.
		/// </summary>
		enum RewardChildParts {
			RewardQty = 1,		// 획득량 [타일,골드]
			RewardLimitCount = 2,	// 골드 획득횟수
			LimitMessage = 3,	// 획득 가능 메시지
		}

		/// <summary>
		/// Filled once in OnInitialize and read throughout the result coroutine.
		/// </summary>
		Dictionary<int, GameObject> _parts;

		GameObject _winLabel;
		GameObject _loseLabel;
		GameObject _drawLabel;

		/// <summary>
		/// Lose and draw share one reward group, which carries only a tile reward.
		/// </summary>
		UISprite _loseDrawTileRewardSprite;
		UILabel _loseDrawTileReward; 
		UILabel _loseDrawTileLimitMessage;

		TrophyUIComponent _trophyUIComponent;
		UILabel _trophyKingdomLabel;

		/// <summary>
		/// Widgets of the win reward group: booster pack, tile reward and gold reward with its
		/// daily count and limit message.
		/// </summary>
		PackUIComponent _winBoosterPackUIComponent;
		UILabel _winBoosterName;
		UISprite _winTileRewardSprite;
		UILabel _winTileRewardLabel;
		UILabel _winTileLimitMessage;
		UISprite _winGoldRewardSprite;
		UILabel _winGoldRewardLabel;
		UILabel _winGoldRewardLimitCount;
		UILabel _winGoldLimitMessge;

		/// <summary>
		/// Widgets of the tutorial reward group, laid out like the win group.
		/// </summary>
		PackUIComponent _tutorialRewardPackUIComponent;
		UILabel _tutorialRewardPackNameLabel;
		UISprite _tutorialTileRewardSprite;
		UILabel _tutorialTileRewardLabel;
		UILabel _tutorialTileLimitMessage;
		UISprite _tutorialGoldRewardSprite;
		UILabel _tutorialGoldRewardLabel;
		UILabel _tutorialGoldRewardLimitCount;
		UILabel _tutorialGoldLimitMessage;

		UIButton _okBtn;

		/// <summary>
		/// Each lookup uses the dictionary indexer, so a key absent from the prefab hierarchy
		/// throws here. Trophy, pack, tile, gold and OK widgets start hidden so the coroutine
		/// decides which appear.
		/// </summary>
		protected override void OnInitialize() {
			
			_parts = TREE.GetChildList<GameObject>(gameObject);
			_winLabel = _parts[(int)Parts.kWinLabel];
			_loseLabel = _parts[(int)Parts.kLoseLabel];
			_drawLabel = _parts[(int)Parts.kDrawLabel];

			_trophyUIComponent = _parts[(int)Parts.kTrophy].GetComponent<TrophyUIComponent>();
			_trophyUIComponent.Initialize();
			_trophyUIComponent.gameObject.SetActive(false);
			_trophyKingdomLabel = _parts[(int)Parts.kTrophyKingdom].GetComponent<UILabel>();

			// The win group holds the booster pack at kBooster, the tile sprite at kTile and the
			// gold sprite at kGold, each with its own label children.
			Dictionary<int, GameObject> trophyChild = TREE.GetChildList<GameObject>(_parts[(int)Parts.kWinReward]);
			_winBoosterPackUIComponent = trophyChild[(int)RewardParts.kBooster].GetComponent<PackUIComponent>();
			_winBoosterPackUIComponent.Initialize();
			Dictionary<int, GameObject> trophyFirstChild = TREE.GetChildList<GameObject>(_winBoosterPackUIComponent.gameObject);
			_winBoosterName = trophyFirstChild[(int)BoosterPart.kRewardBoosterName].GetComponent<UILabel>();
			_winBoosterPackUIComponent.gameObject.SetActive(false);

			// Reused for the children of each reward sprite in turn.
			Dictionary<int, GameObject> rewardChild = null;
			_winTileRewardSprite = trophyChild[(int)RewardParts.kTile].GetComponent<UISprite>();
			rewardChild = TREE.GetChildList<GameObject>(_winTileRewardSprite.gameObject);
			_winTileRewardLabel = rewardChild[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();
			_winTileRewardSprite.gameObject.SetActive(false);
			_winTileLimitMessage = rewardChild[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

			_winGoldRewardSprite = trophyChild[(int)RewardParts.kGold].GetComponent<UISprite>();
			rewardChild = TREE.GetChildList<GameObject>(_winGoldRewardSprite.gameObject);
			_winGoldRewardLabel = rewardChild[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();
			_winGoldRewardLimitCount = rewardChild[(int)RewardChildParts.RewardLimitCount].GetComponent<UILabel>();
			_winGoldRewardSprite.gameObject.SetActive(false);
			_winGoldLimitMessge = rewardChild[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

			// Only the tile sprite of the lose/draw group is resolved.
			Dictionary<int, GameObject> loseDrawTrophyChild = TREE.GetChildList<GameObject>(_parts[(int)Parts.kLoseDrawReward]);
			_loseDrawTileRewardSprite = loseDrawTrophyChild[(int)RewardParts.kTile].GetComponent<UISprite>();
			_loseDrawTileRewardSprite.gameObject.SetActive(false);
			rewardChild = TREE.GetChildList<GameObject>(_loseDrawTileRewardSprite.gameObject);
			_loseDrawTileReward = rewardChild[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();
			_loseDrawTileLimitMessage = rewardChild[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

			// The tutorial group is resolved with the same keys as the win group.
			Dictionary<int, GameObject> tutorialTrophyChild = TREE.GetChildList<GameObject>(_parts[(int)Parts.kTutorialReward]);
			_tutorialRewardPackUIComponent = tutorialTrophyChild[(int)RewardParts.kBooster].GetComponent<PackUIComponent>();
			_tutorialRewardPackUIComponent.Initialize();
			Dictionary<int, GameObject> tutorialTrophyFirstChild = TREE.GetChildList<GameObject>(_tutorialRewardPackUIComponent.gameObject);
			_tutorialRewardPackNameLabel = tutorialTrophyFirstChild[(int)BoosterPart.kRewardBoosterName].GetComponent<UILabel>();
			_tutorialRewardPackUIComponent.gameObject.SetActive(false);
			_tutorialTileRewardSprite = tutorialTrophyChild[(int)RewardParts.kTile].GetComponent<UISprite>();
			_tutorialTileRewardSprite.gameObject.SetActive(false);
			rewardChild = TREE.GetChildList<GameObject>(_tutorialTileRewardSprite.gameObject);
			_tutorialTileRewardLabel = rewardChild[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();
			_tutorialTileLimitMessage = rewardChild[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();
			_tutorialGoldRewardSprite = tutorialTrophyChild[(int)RewardParts.kGold].GetComponent<UISprite>();
			_tutorialGoldRewardSprite.gameObject.SetActive(false);
			rewardChild = TREE.GetChildList<GameObject>(_tutorialGoldRewardSprite.gameObject);
			_tutorialGoldRewardLabel = rewardChild[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();
			_tutorialGoldRewardLimitCount = rewardChild[(int)RewardChildParts.RewardLimitCount].GetComponent<UILabel>();
			_tutorialGoldLimitMessage = rewardChild[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

			// ok
			_okBtn = _parts[(int)Parts.kGoLobby].GetComponent<UIButton>();
			// The button stays hidden until OnFinishResult runs at the end of the sequence.
			EventDelegate.Add(_okBtn.onClick, HomeClick );
			_okBtn.gameObject.SetActive(false);

		}

		/// <summary>
		/// Only activates the view; the caller follows it with SetResultView, and StartCoroutine
		/// needs the object active.
		/// </summary>
		public void OpenView() {
			gameObject.SetActive(true);
		}

		/// <summary>
		/// In multiplayer it exports a log line naming the allies' nickname on a win and the
		/// enemies' nickname on a lose or draw. It then starts the coroutine, passing
		/// gainLadderPoint as trophy and the shop item, tile and gold gains in a different
		/// parameter order.
		/// </summary>
		public void SetResultView(GameResult resultType, double endTime, int gainLadderPoint, int gainShopItemNo, int gainTilePoint, int gainGold, UserData allies, UserData enemies, BattleModeType battleMode) {

			if(StorageBattle.instance.playMode == PlayMode.MULTI) {
				string debugString = string.Empty;
				if(resultType == GameResult.Win) {
					debugString = "winner_" + allies.nickName;
				}
				else if(resultType == GameResult.Lose) {
					debugString = "winner_" + enemies.nickName;
				}
				else if(resultType == GameResult.Draw) {
					debugString = "winner_" + enemies.nickName;
				}
				QUADABEX.Debug.ExportSaveLog(debugString);
			}

			StartCoroutine(DirectingResultView(endTime, allies, enemies, battleMode, resultType, gainLadderPoint, gainShopItemNo, gainTilePoint, gainGold));

			// 튜토리얼일 경우
			if(StorageBattle.instance.playMode == PlayMode.SINGLE) {
				// In single play, if tutorial progress includes the Section4 start table number,
				// the tutorial is started at the Section3 start table number with
				// ProcessTutorialAddtionalAction as its step callback.
				int section3TableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section3);
				int section4TableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section4);
				if(QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(section4TableNo)) {
					QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(section3TableNo, ProcessTutorialAddtionalAction);
				}
			}
		}

		/// <summary>
		/// Tutorial step callback: at table number 300 it leaves for the lobby through HomeClick.
		/// Every step reports true to processEndAction, and blockerSettingAction is unused.
		/// </summary>
		private void ProcessTutorialAddtionalAction(int tableNo, Action<bool> blockerSettingAction, Action<bool> processEndAction) {
			bool tutorialEnd = true;

			if(tableNo == 300) {
				HomeClick();
			}

			processEndAction(tutorialEnd);
		}

		/// <summary>
		/// Any result other than Win or Lose takes the draw direction. The chosen direction object
		/// and BGM run for three seconds before the RESULT BGM is set and the mode branch runs.
		/// </summary>
		private IEnumerator DirectingResultView(double endCheckTime, UserData allies, UserData enemies, BattleModeType battleMode, GameResult userResultType, int trophy, int shopItemNo, int tileReward, int goldReward) {
			QUADABEX.Debug.LogWarning("\t\t\t\t\tResult Battle Mode : " + battleMode.ToString());
			QUADABEX.Debug.LogWarning("\t\t\t\t\nUserResultType : " + userResultType.ToString());
			// Win Direction
			TweenAlpha panelAlpha = GetComponent<TweenAlpha>();
			if(userResultType == GameResult.Win) {
				QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.INGAME_WIN, false);
				_parts[(int)Parts.kWinDirection].SetActive(true);
			}
			// Lose Direction
			else if(userResultType == GameResult.Lose) {
				QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.INGAME_LOSE, false);
				_parts[(int)Parts.kLoseDirection].SetActive(true);
			}
			// Draw Direction
			else {
				QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.INGAME_DRAW, false);
				_parts[(int)Parts.kDrawDirection].SetActive(true);
			}
			yield return new WaitForSeconds(3f);
			QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.RESULT);
			// Friendly and training battles show no rewards; the OK button appears right after the
			// direction.
			if(battleMode == BattleModeType.FriendshipBattle || battleMode == BattleModeType.KingdomFriendshipBattle) {
				OnFinishResult();
			}
			else if(battleMode == BattleModeType.Training) {
				OnFinishResult();
			}
			else if(battleMode == BattleModeType.TutorialBattle && userResultType == GameResult.Win) {
				_parts[(int)Parts.kWinDirection].SetActive(false);
				_parts[(int)Parts.kLoseDirection].SetActive(false);
				_parts[(int)Parts.kDrawDirection].SetActive(false);
				_parts[(int)Parts.kWinReward].SetActive(false);
				_parts[(int)Parts.kLoseDrawReward].SetActive(false);
				_parts[(int)Parts.kTutorialReward].SetActive(true);

				// The panel's TweenAlpha is enabled, and after 0.4 seconds Play(false) runs it in
				// reverse before the result label appears.
				panelAlpha.enabled = true;
				yield return new WaitForSeconds(0.4f);
				panelAlpha.Play(false);
				_winLabel.gameObject.SetActive(userResultType == GameResult.Win);
				_loseLabel.gameObject.SetActive(userResultType == GameResult.Lose);
				_drawLabel.gameObject.SetActive(userResultType == GameResult.Draw);

				_tutorialRewardPackUIComponent.gameObject.SetActive(true);
				_tutorialGoldRewardSprite.gameObject.SetActive(true);
				_tutorialTileRewardSprite.gameObject.SetActive(true);

				// The count shown is the stored daily gold reward count plus one, or 1 when no
				// record exists, over the table's gainable count; a stored count of 2 reads "3 / "
				// followed by that limit.
				ShopItemLimitData userGoldLimitData = StorageUser.instance.GetShopItemLimitData(PJConst.DAILY_GOLD_REWARD_DATA);
				int goldRewardCount = userGoldLimitData != null ? userGoldLimitData.count + 1 : 1;	// 튜토리얼 중이므로.
				_tutorialGoldRewardLimitCount.text = goldRewardCount + " / " + TableShopItem.GetAbleToGainCount(PJConst.DAILY_GOLD_REWARD_DATA);
				string packImagePath = string.Empty;
				string packNameLabelText = string.Empty;
				// A shop item number of zero or less shows the default full-pack image and a UI
				// string. Otherwise it shows the item's image route plus image name and the item's
				// name, and SetPackImagePath receives whether a real item exists.
				if(shopItemNo <= 0) {
					packImagePath = PACK_FULL_IMAGE_NAME;
					packNameLabelText = TableUIString.GetUIString(590);
				}
				else {
					TableShopItemData shopItemData = TableShopItem.GetData(shopItemNo);
					packImagePath = shopItemData.imageRoute + shopItemData.imageName;
					packNameLabelText = shopItemData.name;
				}
				_tutorialRewardPackUIComponent.SetPackImagePath(packImagePath, shopItemNo > 0);
				_tutorialRewardPackNameLabel.text = packNameLabelText;

				// The gold label counts up by one every 0.01 seconds until it reaches goldReward,
				// with the clamp stopping the last step from overshooting. A goldReward of zero or
				// less exits at once with "0" shown.
				int reward = 0;
				_trophyUIComponent.gameObject.SetActive(false);
				while(true) {
					_tutorialGoldRewardLabel.text = reward.ToString();
					if(reward >= goldReward) break;
					yield return new WaitForSeconds(0.01f);
					reward++;
					if(reward > goldReward) {
						reward = goldReward;
					}
				}
				// With zero gold the limit count is hidden. A trophy of -1 hides the gold sprite.
				// Otherwise the full-gold sprite and a limit message replace the amount, and the
				// message depends on whether current gold is over the holding limit.
				if(goldReward == 0) {
					_tutorialGoldRewardLimitCount.gameObject.SetActive(false);
					if(trophy == -1) {
						_tutorialGoldRewardSprite.gameObject.SetActive(false);
					}
					else {
						_tutorialGoldRewardSprite.spriteName = GOLD_FULL_IMAGE_NAME;
						_tutorialGoldRewardSprite.gameObject.SetActive(true);
						_tutorialGoldRewardLabel.gameObject.SetActive(false);
						_tutorialGoldRewardLimitCount.gameObject.SetActive(false);
						_tutorialGoldLimitMessage.gameObject.SetActive(true);
						// 골드인데 소지한도를 넘었을 경우
						if(FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, StorageUser.instance.GetUserWealthQuantity(WealthType.Gold), 0ul)) {
							_tutorialGoldLimitMessage.text = TableUIString.GetUIString(761);
						}
						else {
							_tutorialGoldLimitMessage.text = TableUIString.GetUIString(591);
						}
					}
				}
				else {
					_tutorialGoldRewardSprite.gameObject.SetActive(true);
					_tutorialGoldRewardLabel.gameObject.SetActive(true);
					_tutorialGoldRewardLimitCount.gameObject.SetActive(true);
					_tutorialGoldLimitMessage.gameObject.SetActive(false);
				}
				// Tiles count up by two per step; for tileReward 5 the label shows 0, 2, 4, then 5
				// after the clamp.
				reward = 0;
				while(true) {
					_tutorialTileRewardLabel.text = reward.ToString();
					if(reward >= tileReward) break;
					yield return new WaitForSeconds(0.01f);
					reward += 2;
					if(reward > tileReward) {
						reward = tileReward;
					}
				}
				// With zero tiles the full-tile sprite is set. A trophy of -1 hides it; otherwise
				// the limit message replaces the amount.
				if(tileReward == 0) {
					_tutorialTileRewardSprite.spriteName = TILE_FULL_IMAGE_NAME;
					if(trophy == -1) {
						_tutorialTileRewardSprite.gameObject.SetActive(false);
					}
					else {
						_tutorialTileRewardSprite.gameObject.SetActive(true);
						_tutorialTileRewardLabel.gameObject.SetActive(false);
						_tutorialTileLimitMessage.gameObject.SetActive(true);
					}
				}
				else {
					_tutorialTileRewardSprite.gameObject.SetActive(true);
					_tutorialTileRewardLabel.gameObject.SetActive(true);
					_tutorialTileLimitMessage.gameObject.SetActive(false);
				}
				OnFinishResult();
			}
			else {
				// Every remaining case, including lost or drawn tutorial battles, fades in the
				// result label the same way.
				_parts[(int)Parts.kWinDirection].SetActive(false);
				_parts[(int)Parts.kLoseDirection].SetActive(false);
				_parts[(int)Parts.kDrawDirection].SetActive(false);
				panelAlpha.enabled = true;
				yield return new WaitForSeconds(0.4f);
				panelAlpha.Play(false);
				_winLabel.gameObject.SetActive(userResultType == GameResult.Win);
				_loseLabel.gameObject.SetActive(userResultType == GameResult.Lose);
				_drawLabel.gameObject.SetActive(userResultType == GameResult.Draw);

				// Kingdom battles reveal OK first and show the trophy gain as "+" and the number,
				// without a count-up or reward groups.
				if(battleMode == BattleModeType.KingdomBattle || battleMode == BattleModeType.KingdomTeamBattle) {
					OnFinishResult();
					_trophyKingdomLabel.gameObject.SetActive(true);
					_trophyKingdomLabel.text = "+" + trophy;
				}
				else {
					// A win shows the win group with its booster pack, gold and tile widgets and
					// the same daily gold count and pack choice as the tutorial path.
					if(userResultType == GameResult.Win) {
						_winGoldRewardLimitCount.gameObject.SetActive(true);
						_parts[(int)Parts.kWinReward].SetActive(true);
						_parts[(int)Parts.kLoseDrawReward].SetActive(false);
						_parts[(int)Parts.kTutorialReward].SetActive(false);
						_winBoosterPackUIComponent.gameObject.SetActive(true);
						_winGoldRewardSprite.gameObject.SetActive(true);
						_winTileRewardSprite.gameObject.SetActive(true);
						ShopItemLimitData userGoldLimitData = StorageUser.instance.GetShopItemLimitData(PJConst.DAILY_GOLD_REWARD_DATA);
						int goldRewardCount = userGoldLimitData != null ? userGoldLimitData.count + 1 : 1;
						_winGoldRewardLimitCount.text = goldRewardCount + " / " + TableShopItem.GetAbleToGainCount(PJConst.DAILY_GOLD_REWARD_DATA);
						string packImagePath = string.Empty;
						string packNameLabelText = string.Empty;
						if(shopItemNo <= 0) {
							packImagePath = PACK_FULL_IMAGE_NAME;
							packNameLabelText = TableUIString.GetUIString(590);
						}
						else {
							TableShopItemData shopItemData = TableShopItem.GetData(shopItemNo);
							packImagePath = shopItemData.imageRoute + shopItemData.imageName;
							packNameLabelText = shopItemData.name;
						}
						_winBoosterPackUIComponent.SetPackImagePath(packImagePath, shopItemNo > 0);
						_winBoosterName.text = packNameLabelText;
					}
					else if(userResultType == GameResult.Lose) {
						_parts[(int)Parts.kWinReward].SetActive(false);
						_parts[(int)Parts.kLoseDrawReward].SetActive(true);
						_parts[(int)Parts.kTutorialReward].SetActive(false);
						_loseDrawTileRewardSprite.gameObject.SetActive(true);
					}
					else {
						_parts[(int)Parts.kWinReward].SetActive(false);
						_parts[(int)Parts.kLoseDrawReward].SetActive(true);
						_parts[(int)Parts.kTutorialReward].SetActive(false);
						_loseDrawTileRewardSprite.gameObject.SetActive(true);
						_trophyUIComponent.gameObject.SetActive(false);
					}
					// The trophy component starts from the user's current ladder point, and its
					// score label counts by two toward the absolute trophy change with the
					// trophy's sign. For trophy -7 it shows -0, -2, -4, -6, -7; for zero it shows
					// "0".
					int reward = 0;
					_trophyUIComponent.SetData(StorageUser.instance.userData.ladderPoint);
					_trophyUIComponent.gameObject.SetActive(true);
					while(true) {
						if(trophy > 0) {
							_trophyUIComponent.scoreLabel.text = "+" + reward.ToString();
						}
						else if(trophy < 0) {
							_trophyUIComponent.scoreLabel.text = "-" + reward.ToString();
						}
						else {
							_trophyUIComponent.scoreLabel.text = "0";
						}

						if(reward >= Math.Abs(trophy)) break;
						yield return new WaitForSeconds(0.01f);
						reward+=2;
						if(reward > Math.Abs(trophy)) {
							reward = Math.Abs(trophy);
						}
					}

					// The gold count writes to the win group's label for every result; on lose or
					// draw that group is inactive.
					reward = 0;
					while(true) {
						_winGoldRewardLabel.text = reward.ToString();
						if(reward >= goldReward) break;
						yield return new WaitForSeconds(0.01f);
						reward++;
						if(reward > goldReward) {
							reward = goldReward;
						}
					}
					// Only a win swaps zero gold for the full-gold sprite and the holding-limit
					// message.
					if(goldReward == 0) {
						if(userResultType == GameResult.Win) {
							_winGoldRewardSprite.spriteName = GOLD_FULL_IMAGE_NAME;
							_winGoldRewardSprite.gameObject.SetActive(true);
							_winGoldRewardLimitCount.gameObject.SetActive(false);
							_winGoldRewardLabel.gameObject.SetActive(false);
							_winGoldLimitMessge.gameObject.SetActive(true);
							// 골드인데 소지한도를 넘었을 경우
							if(FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, StorageUser.instance.GetUserWealthQuantity(WealthType.Gold), 0ul)) {
								_winGoldLimitMessge.text = TableUIString.GetUIString(761);
							}
							else {
								_winGoldLimitMessge.text = TableUIString.GetUIString(591);
							}
						}
					}
					else {
						_winGoldRewardSprite.gameObject.SetActive(true);
						_winGoldRewardLimitCount.gameObject.SetActive(true);
						_winGoldRewardLabel.gameObject.SetActive(true);
						_winGoldLimitMessge.gameObject.SetActive(false);
					}
					// Tile widgets come from the win group on a win and from the shared lose/draw
					// group otherwise, then count up by two like the tutorial path.
					reward = 0;
					UISprite directingSprite = null;
					UILabel directingLabel = null;
					UILabel limitMessage = null;
					if(userResultType == GameResult.Win) {
						directingSprite = _winTileRewardSprite;
						directingLabel = _winTileRewardLabel;
						limitMessage = _winTileLimitMessage;
					}
					else {
						directingSprite = _loseDrawTileRewardSprite;
						directingLabel = _loseDrawTileReward;
						limitMessage = _loseDrawTileLimitMessage;
					}
					while(true) {
						directingLabel.text = reward.ToString();
						if(reward >= tileReward) break;
						yield return new WaitForSeconds(0.01f);
						reward += 2;
						if(reward > tileReward) {
							reward = tileReward;
						}
					}

					// With zero tiles the label text is set to a UI string but hidden, and the
					// limit message and full-tile sprite are shown instead.
					if(tileReward == 0) {
						directingSprite.spriteName = TILE_FULL_IMAGE_NAME;
						directingLabel.text = QUADABEX.TableUIString.GetUIString(87);
						directingLabel.gameObject.SetActive(false);
						limitMessage.gameObject.SetActive(true);
					}
					else {
						directingLabel.gameObject.SetActive(true);
						limitMessage.gameObject.SetActive(false);
					}
					// A won or lost plunder battle hands off to OpenPlunderSelectView with the
					// loser's deck, which is the enemy deck on a win and the allies' deck on a
					// loss, and OnFinishResult as its callback. Other modes and draws reveal OK
					// directly.
					if(userResultType != GameResult.Draw) {
						switch(battleMode) {
						case BattleModeType.PlunderNormal:
						case BattleModeType.PlunderHard:
						case BattleModeType.PlunderHell:
						case BattleModeType.Plunder:
							List<CardData> deckListInBattleMode = null;
							if(userResultType == GameResult.Win) {
								deckListInBattleMode = enemies.inGameUserData.inGameDeckData.cardListInDeck;
							}
							else {
								deckListInBattleMode = allies.inGameUserData.inGameDeckData.cardListInDeck;
							}
							(BattleController.instance.battleManager as MultiBattleManager).OpenPlunderSelectView(endCheckTime, battleMode, userResultType == GameResult.Win, deckListInBattleMode, OnFinishResult);
							break;
						default:
							OnFinishResult();
							break;
						}
					}
					else {
						OnFinishResult();
					}
				}
			}
				

		}

		/// <summary>
		/// Ends each branch of the sequence by showing the button registered to HomeClick.
		/// </summary>
		private void OnFinishResult() {
			_okBtn.gameObject.SetActive(true);
		}

		public void CloseView() {

		}

		public void SetScoreInfo(ulong winnersUserNo) {

		}

		/// <summary>
		/// Reached from the OK button and from the tutorial callback at table number 300. It tears
		/// down the server connection and pooled units and resets the play mode before loading the
		/// lobby.
		/// </summary>
		private void HomeClick() {
			NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer();
			GSingleton<ObjectPoolingManager>.instance.ResetIngameUnitObjectList();
			StorageBattle.instance.playMode = PlayMode.NONE;
			QUADABEX.SceneChanger.ChangeScene(SceneList.Lobby, true);
		}


	}
}
