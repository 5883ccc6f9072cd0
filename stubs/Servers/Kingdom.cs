// Stand-in for the game's servers: a kingdom as the store keeps it (Store.Kingdoms), and what the kingdom part
// keeps of each user whether or not they belong to one (donations, rewards, a pending application).
// KingdomRoutes.cs reads and changes both.
using System.Collections.Generic;
using System.Linq;
using QUADABEX;

namespace Servers
{
    public class KingdomMember
    {
        public long UserNo;
        public KingdomMemberType Type;
        public long JoinTime;
        public int KingdomDonationQuantity, UserDonationQuantity, DailyBattleCount, WeeklyBattleCount, RoundScore, TotalScore;
        public int LeftLikeCount = 1, LastDailyRewardTableNo;
        public readonly HashSet<int> Likes = new HashSet<int>();   // kingdom card tableNos this member likes
    }

    public class KingdomCard { public int TableNo; public int Level = 1; public int Quantity; public int Like; public int SlotCount; }

    public class Kingdom
    {
        public long No, CreatedTime;
        public string Name = "", Description = "";
        public int Level = 1, Exp, Location, JoinTypeIdx, JoinConditionLvIdx, JoinConditionTierIdx, MaxMemberCountIdx, RoundScore, SeasonScore;
        public readonly Dictionary<long, KingdomMember> Members = new Dictionary<long, KingdomMember>();
        public readonly Dictionary<long, long> Waiting = new Dictionary<long, long>();          // applicant userNo → applied time
        public readonly Dictionary<int, KingdomCard> Cards = new Dictionary<int, KingdomCard>(); // by card tableNo
        public readonly SortedDictionary<int, int> Deck = new SortedDictionary<int, int>();     // slot (from 1) → card tableNo
        public readonly Dictionary<int, int> Costumes = new Dictionary<int, int>();             // costume card tableNo → slot worn in (0: none)
        public readonly Dictionary<int, int> NonUnits = new Dictionary<int, int>();             // UnitSummonType (camp 2, guardian 3) → level
        public readonly Dictionary<(int Type, int TableNo), bool> Marks = new Dictionary<(int, int), bool>(); // (LogoType, 518 row) → in use
        public readonly Dictionary<int, long> Wealth = new Dictionary<int, long>();             // WealthType → quantity
        public readonly List<Dictionary<string, object>> History = new List<Dictionary<string, object>>(); // newest first
        public readonly Dictionary<int, long> Rewarded = new Dictionary<int, long>();           // schedule type → last ranking no rewarded

        public KingdomMember King => Members.Values.First(m => m.Type == KingdomMemberType.King);

        public long Points { get => Wealth.TryGetValue((int)WealthType.KingdomPoint, out long p) ? p : 0; set => Wealth[(int)WealthType.KingdomPoint] = value; }
    }

    // One member's request for cards, open until its end time or until it is filled.
    public class IndividualDonation
    {
        public ulong Sequence;
        public long CardNo, RegisterTime, EndTime;
        public int TableNo, Limit, Count;
        public string Message = "";
        public readonly Dictionary<long, int> Given = new Dictionary<long, int>();   // donor userNo → cards given
    }

    public class KingdomUser
    {
        public long Day;                                   // the UTC day the daily counts below are for
        public long AppliedKingdomNo, LastDonationRequestTime;
        public readonly Dictionary<int, int> DonatedToday = new Dictionary<int, int>();      // card tableNo → given to the kingdom today
        public readonly Dictionary<int, int> DailyByType = new Dictionary<int, int>();       // DonationType → cards given today
        public readonly Dictionary<int, int> TotalByType = new Dictionary<int, int>();       // DonationType → cards given in all
        public readonly Dictionary<int, int> RarityToday = new Dictionary<int, int>();       // card rarity → given to members today
        public readonly Dictionary<int, long> Rewarded = new Dictionary<int, long>();        // schedule type → last ranking no rewarded
        public IndividualDonation Donation;
    }
}
