/*
 * Three parallel classes each pair a CODE enum with a static text table. Msg returns the table
 * text for a code, or falls back to code.ToString(). For a value with no enum name the fallback is
 * its number, e.g. (CODE)9 gives "9", so any integer cast to CODE still gets a printable message.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
    public class PJError
    {
        public enum CODE
        {
            UNHANDLED = 1,
            USER_BANNED = 2,
            TIMEOUT = 3
        }

        static private Dictionary<CODE, string> msgs = new Dictionary<CODE, string>()
        {
            {CODE.UNHANDLED, "Unhandled"},
            {CODE.USER_BANNED, "User Banned"},
            {CODE.TIMEOUT, "Timeout"},


        };

        /// <summary>
        /// Lookup is by key, so an enum member without a table entry prints its own member name.
        /// </summary>
        public static string Msg(CODE code)
        {
            if (msgs.ContainsKey(code))
                return msgs[code];
            else
                return code.ToString(); ;
        }
    }

    public class PJOAError
    {
        public enum CODE
        {
            UNHANDLED = 1,

        }

        static private Dictionary<CODE, string> msgs = new Dictionary<CODE, string>()
        {
            {CODE.UNHANDLED, "Unhandled"},


        };

        public static string Msg(CODE code)
        {
            if (msgs.ContainsKey(code))
                return msgs[code];
            else
                return code.ToString(); ;
        }
    }

    public class PJCouponError
    {
        /// <summary>
        /// CouponHTTPHandler_Clone casts the response's Err value to this enum. There 0 has no
        /// member and means success.
        /// </summary>
        public enum CODE
        {
            UNHANDLED = 1,
        }

        static private Dictionary<CODE, string> msgs = new Dictionary<CODE, string>()
        {
            {CODE.UNHANDLED, "Unhandled"},
        };

        public static string Msg(CODE code)
        {
            if (msgs.ContainsKey(code))
                return msgs[code];
            else
                return code.ToString(); ;
        }
    }
}
