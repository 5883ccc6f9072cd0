/*
 * Kingdom member entry that reuses KingdomUserSimpleInfoBase entirely and only adds a typed
 * current accessor.
 */
namespace FENNODEX
{
    using UnityEngine;
    using QUADABEX;

    public class KingdomUserDetailSimpleInfo : KingdomUserSimpleInfoBase
    {
        public static KingdomUserDetailSimpleInfo current { get { return _current as KingdomUserDetailSimpleInfo; } }
    }
}
