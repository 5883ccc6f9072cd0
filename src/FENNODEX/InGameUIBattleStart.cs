/*
 * Shows the opening battle banner with the ally and enemy players' level, nickname, kingdom mark,
 * kingdom name and point total, then plays its opening direction once the battle starts. OpenView
 * fills both panels from the first ally and first enemy in StorageBattle and starts two
 * coroutines. One polls until the battle manager reports PLAYING, then enables the animator and
 * plays the tween. The other, after the same wait, plays the map start music and then the looping
 * main music. _isStartDirectionSkip, set through StartDirectionSkip, stops the tween from playing.
 */
using UnityEngine;
using System.Collections;
using QUADABEX;
using System.Collections.Generic;
namespace FENNODEX
{
	public class InGameUIBattleStart : InGameUIBase 
	{
		private InGameUIBattleUserInfo _alliesInfo = new InGameUIBattleUserInfo();
		private InGameUIBattleUserInfo _enemiesInfo = new InGameUIBattleUserInfo();

		/// <summary>
		/// Values are integer keys into the child dictionary from TREE.GetChildList; only Mine and
		/// Enemy are read, as the roots of the two user info panels.
		/// </summary>
		private enum Parts
		{
			Background,
			FinFace,
			JakeFace,
			Mine,
			Enemy,
		};

		private UIPlayTween _playTweener;
		private Animator _animator;

		/// <summary>
		/// Checked before each _playTweener.Play call, so once StartDirectionSkip sets it the
		/// opening tween is never played again by this object.
		/// </summary>
		private bool _isStartDirectionSkip;

		protected override void OnInitialize()
		{
			_playTweener = GetComponent<UIPlayTween>();
			var dic = TREE.GetChildList<GameObject>(gameObject);

			var alliesRoot = dic[(int)Parts.Mine];
			var enemiesRoot = dic[(int)Parts.Enemy];

			_alliesInfo.Initialize(alliesRoot);
			_enemiesInfo.Initialize(enemiesRoot);

			_animator = gameObject.GetComponent<Animator>();
		}

		/// <summary>
		/// Indexes [0] on both lists, so each list needs at least one entry before this is called.
		/// </summary>
		public void OpenView()
		{
			gameObject.SetActive(true);
			SetData(GSingleton<StorageBattle>.instance.GetAlliesUserList()[0], GSingleton<StorageBattle>.instance.GetEnemiesList()[0]);
		}

		/// <summary>
		/// StopCoroutine with a string only stops coroutines started by the same string name, so
		/// WaitGameStart and UpdateCameraDirection must keep being started by name;
		/// UpdateSoundPlayDirection is not stopped here and still plays the music.
		/// </summary>
		public void SkipOpenDirection()
		{
			_animator.enabled = false;
			StopCoroutine ("WaitGameStart");
			StopCoroutine ("UpdateCameraDirection");

			if (!_isStartDirectionSkip)
			{
				_playTweener.Play (true);				
			}
		}

		/// <summary>
		/// A user whose kingdom number is 0 or less keeps the UI string 102 as the kingdom name and
		/// passes a null logo dictionary to the kingdom mark.
		/// </summary>
		public void SetData(UserData allies, UserData enemies)
		{
			var allieKingdomName = TableUIString.GetUIString(102);
			var enemyKingdomName = TableUIString.GetUIString(102);
			Dictionary<LogoType, int> alliesKingdomLogoTableNo = null;
			Dictionary<LogoType, int> enemyKingdomLogoTableNo = null;

			if(allies.GetUserKingdomNo() > 0)
			{
				allieKingdomName = allies.kingdomBaseData.kingdomName;
				alliesKingdomLogoTableNo = allies.kingdomBaseData.kingdomMarkTableNoDictionary;
			}

			if(enemies.GetUserKingdomNo() > 0)
			{
				enemyKingdomName = enemies.kingdomBaseData.kingdomName;
				enemyKingdomLogoTableNo = enemies.kingdomBaseData.kingdomMarkTableNoDictionary;
			}

			_alliesInfo.SetUserInfo(allies.level, allies.nickName, alliesKingdomLogoTableNo, allieKingdomName, allies.ladderPoint, GSingleton<StorageBattle>.instance.battleMode);
			_enemiesInfo.SetUserInfo(enemies.level, enemies.nickName, enemyKingdomLogoTableNo, enemyKingdomName, enemies.ladderPoint, GSingleton<StorageBattle>.instance.battleMode);
			StartCoroutine("WaitGameStart");
			StartCoroutine("UpdateSoundPlayDirection");
		}

		/// <summary>
		/// Waits one second before it polls, then checks every 0.1 seconds. If PLAYING is reached
		/// at 1.35 s, OpenBattleMap runs on the 1.4 s check.
		/// </summary>
		private IEnumerator WaitGameStart()
		{
			yield return new WaitForSeconds(1);
			this.gameObject.SetActive(true);

			var returnCallTime = new WaitForSeconds(0.1f);

			while(true)
			{
				if (MonoSingleton<BattleController>.instance.battleManager.playState == FENNODEX.PlayState.PLAYING)
				{
					OpenBattleMap();
					break;
				}

				yield return returnCallTime;
			}
		}

		public void OpenBattleMap()
		{
			StartCoroutine("UpdateCameraDirection");
		}

		public IEnumerator UpdateCameraDirection()
		{
			_animator.enabled = true;
			yield return new WaitForSeconds(0.1f);

			if (!_isStartDirectionSkip)
			{
				_playTweener.Play(true);
			}
		}

		/// <summary>
		/// Waits the same way as WaitGameStart, then one more frame. It plays the tier's start
		/// sound without looping and, two seconds later, switches to the tier's main sound on loop.
		/// </summary>
		public IEnumerator UpdateSoundPlayDirection()
		{
			yield return new WaitForSeconds (1f);

			var returnCallTime = new WaitForSeconds(0.1f);

			while(true)
			{
				if (MonoSingleton<BattleController>.instance.battleManager.playState == FENNODEX.PlayState.PLAYING)
				{
					break;
				}

				yield return returnCallTime;
			}

			string bgmName = string.Empty;

			yield return null;
			bgmName = TableStage.GetMapStartSound ((int)GSingleton<StorageBattle>.instance.ladderTier);
			BGMController.instance.SetBGM (bgmName, false, 1f);
			
			yield return new WaitForSeconds (2f);
			bgmName = TableStage.GetMapMainSound ((int)GSingleton<StorageBattle>.instance.ladderTier);
			BGMController.instance.SetBGM (bgmName, true, 1f);
		}

		public void StartDirectionSkip()
		{
			_isStartDirectionSkip = true;
		}

		/// <summary>
		/// One per side. It caches the labels and sprites under one panel root and formats the
		/// point total and its icon for the battle mode.
		/// </summary>
		private class InGameUIBattleUserInfo
		{
			private const string KingdomIconName = "kingdom_score_icon";
			private const string TrophyIconName = "trophy_score_icon";
			private const string MaxTrophyIconName = "trophy_score_icon_max";
			private enum Parts
			{
				kUserLevel = 1,
				kUserName = 2,
				kKingdomIcon = 3,
				kKingdomName = 4,
				kKingdomLadderPoint = 5,
				kLadderPointMark = 6,
			}
			
			private Dictionary<int, GameObject> _parts;
			
			private UILabel _userLevel;
			private UILabel _userNick;
			private KingdomMarkItem _kingdomMark;
			private UILabel _kingdomLabel;
			private UILabel _point;
			private UISprite _ladderPointMark;
			private int _maxTrophyLimitValue;
			
			/// <summary>
			/// Returns early once _parts is set, so repeated calls keep the first root's
			/// components.
			/// </summary>
			public void Initialize(GameObject parentObj)
			{
				if(_parts != null) return;
				
				_parts = TREE.GetChildList<GameObject>(parentObj);
				_userLevel = _parts[(int)Parts.kUserLevel].GetComponent<UILabel>();
				_userNick = _parts[(int)Parts.kUserName].GetComponent<UILabel>();
				_kingdomMark = _parts[(int)Parts.kKingdomIcon].GetComponentInChildren<KingdomMarkItem>();
				_kingdomLabel = _parts[(int)Parts.kKingdomName].GetComponent<UILabel>();
				_point = _parts[(int)Parts.kKingdomLadderPoint].GetComponent<UILabel>();
				_ladderPointMark = _parts[(int)Parts.kLadderPointMark].GetComponent<UISprite>();
				
				_userLevel.text = string.Empty;
				_userNick.text = string.Empty;
				_kingdomLabel.text = string.Empty;


				// Read once here; SetUserInfo compares each point total against this threshold in
				// modes other than the two kingdom battles.
				_maxTrophyLimitValue = TableInitTable.GetMaxLadderPoint(1);

			}
			
			/// <summary>
			/// Kingdom battle modes show the raw point total with the kingdom icon. Other modes
			/// show points above the threshold with the max trophy icon. For example, with a limit
			/// of 5000, 5200 shows as 200 with the max icon, and 4999 shows as 4999 with the normal
			/// trophy icon.
			/// </summary>
			public void SetUserInfo(int userLevel, string userNick, Dictionary<LogoType, int> kingdomMarkDataDic, 
			                        string kingdomName, int point, BattleModeType battleMode)
			{
				_userLevel.text = userLevel.ToString();
				_userNick.text = userNick;
				_kingdomMark.SetData(kingdomMarkDataDic);
				_kingdomLabel.text= kingdomName;
				
				var pPoint = point;
				
				switch (battleMode)
				{
				case BattleModeType.KingdomBattle:
				case BattleModeType.KingdomTeamBattle:
					_ladderPointMark.spriteName = KingdomIconName;
					break;
					
				default:
					var isMaxPoint = point >= _maxTrophyLimitValue;
					
					if(isMaxPoint)
					{
						pPoint = point - _maxTrophyLimitValue;
					}
					
					_ladderPointMark.spriteName = isMaxPoint ? MaxTrophyIconName : TrophyIconName;
					break;
				}
				
				_point.text = pPoint.ToString();
			}
		}
	}
}
