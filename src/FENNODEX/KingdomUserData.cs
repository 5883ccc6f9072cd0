/*
 * Holds one user's kingdom membership together with battle, score and donation counters read from
 * an HTTP response; only the member type and the score rank can change afterwards.
 */
namespace FENNODEX
{
	public class KingdomUserData
	{
		public KingdomUserData(int memberType_, int dailyKingdomBattleCount_, int weeklyKingdomBattleCount_, int kingdomBattleRoundScore_, int kingdomBattleTotalScore_, string kingdomJoinTime_, int kingdomDonationQuantity_, int userDonationQuantity_)
		{
			// The int is cast to the enum without a range check, so unknown server values are kept
			// as they are.
			this._memberType = (QUADABEX.KingdomMemberType)memberType_;
			this._dailyKingdomBattleCount = dailyKingdomBattleCount_;
			this._weeklyKingdomBattleCount = weeklyKingdomBattleCount_;
			this._kingdomBattleRoundScore = kingdomBattleRoundScore_;
			this._kingdomBattleTotalScore = kingdomBattleTotalScore_;
			// The join time is kept as the raw response string and is not parsed.
			this._kingdomJoinTime = kingdomJoinTime_;
			this._kingdomDonationQuantity = kingdomDonationQuantity_;
			this._userDonationQuantity = userDonationQuantity_;
		}

		public QUADABEX.KingdomMemberType memberType
		{
			get
			{
				return this._memberType;
			}
		}

		public int dailyKingdomBattleCount
		{
			get
			{
				return this._dailyKingdomBattleCount;
			}
		}

		public int weeklyKingdomBattleCount
		{
			get
			{
				return this._weeklyKingdomBattleCount;
			}
		}

		public int kingdomBattleRoundScore
		{
			get
			{
				return this._kingdomBattleRoundScore;
			}
		}

		public int kingdomBattleTotalScore
		{
			get
			{
				return this._kingdomBattleTotalScore;
			}
		}

		public string kingdomJoinTime
		{
			get
			{
				return this._kingdomJoinTime;
			}
		}

		public int kingdomDonationQuantity
		{
			get
			{
				return this._kingdomDonationQuantity;
			}
		}

		public int userDonationQuantity
		{
			get
			{
				return this._userDonationQuantity;
			}
		}

		/// <summary>
		/// Not filled by the constructor or by ConvertToData; it stays 0 until
		/// SetKingdomMemberKingdomScoreRank is called.
		/// </summary>
		public int kingdomMemberKingdomScoreRank
		{
			get
			{
				return this._kingdomMemberKingdomScoreRank;
			}
		}

		/// <summary>
		/// Returns null for a null response; the response keys differ from the property names, e.g.
		/// "type" feeds memberType and "roundScore" feeds kingdomBattleRoundScore.
		/// </summary>
		public static KingdomUserData ConvertToData(HTTPResponse res)
		{
			if (res == null)
			{
				return null;
			}
			int memberType_ = res.DecodeInt("type");
			int dailyKingdomBattleCount_ = res.DecodeInt("dailyBattleCount");
			int weeklyKingdomBattleCount_ = res.DecodeInt("weeklyBattleCount");
			int kingdomBattleRoundScore_ = res.DecodeInt("roundScore");
			int kingdomBattleTotalScore_ = res.DecodeInt("totalScore");
			string kingdomJoinTime_ = res.DecodeStr("joinTime");
			int kingdomDonationQuantity_ = res.DecodeInt("kingdomDonationQuantity");
			int userDonationQuantity_ = res.DecodeInt("userDonationQuantity");
			return new KingdomUserData(memberType_, dailyKingdomBattleCount_, weeklyKingdomBattleCount_, kingdomBattleRoundScore_, kingdomBattleTotalScore_, kingdomJoinTime_, kingdomDonationQuantity_, userDonationQuantity_);
		}

		/// <summary>
		/// Replaces the member type in place without re-reading any other field.
		/// </summary>
		public void SetKingdomMemberType(QUADABEX.KingdomMemberType memberType_)
		{
			this._memberType = memberType_;
		}

		/// <summary>
		/// The only way the rank gets a value; no range is checked.
		/// </summary>
		public void SetKingdomMemberKingdomScoreRank(int rank)
		{
			this._kingdomMemberKingdomScoreRank = rank;
		}

		/// <summary>
		/// Starts as the empty string, but the constructor overwrites it with whatever it is given,
		/// null included.
		/// </summary>
		private string _kingdomJoinTime = string.Empty;

		private QUADABEX.KingdomMemberType _memberType;

		private int _dailyKingdomBattleCount;

		private int _weeklyKingdomBattleCount;

		private int _kingdomBattleRoundScore;

		private int _kingdomBattleTotalScore;

		private int _kingdomDonationQuantity;

		private int _userDonationQuantity;

		private int _kingdomMemberKingdomScoreRank;
	}
}
