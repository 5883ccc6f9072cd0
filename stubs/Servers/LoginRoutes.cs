// Stand-in for the game's login server (port 8181): the version check, guest sign-up, and log-in by guest id
// or (debug builds) by nick, which creates or finds the user and issues a fresh key. Where the server would
// decide, the plainest choice the client accepts: every client version is current (the reply names the
// caller's own GameVersion), every OS gets the same asset download address.
using QUADABEX;

namespace Servers
{
    public static class LoginRoutes
    {
        public static void Register()
        {
            Http.Add(Http.Login, "version", Version);
            Http.Add(Http.Login, "version/bundle", Bundle);
            Http.Add(Http.Login, "signin/guest", SignInGuest);
            Http.Add(Http.Login, "login/guest", LoginGuest);
            Http.Add(Http.Login, "login/nick", LoginNick);
        }

        static void NeedOs(Req req)
        {
            if (!req.Has("osType")) throw new ApiError(MainServerErrorCode.OSTypeRequired);
        }

        static object Version(Req req)
        {
            NeedOs(req);
            return new { version = req.Str("GameVersion") ?? "", url = "" };
        }

        static object Bundle(Req req)
        {
            NeedOs(req);
            return new { url = AssetRoutes.BaseUrl(req.Str("osType")) };
        }

        static object SignInGuest(Req req) => new { id = Store.NewKey() };

        static object LoginGuest(Req req)
        {
            NeedOs(req);
            string id = req.Str("id");
            if (string.IsNullOrEmpty(id)) throw new ApiError(MainServerErrorCode.UserIDRequired);
            return LoggedIn(Store.ById(id) ?? Store.NewUser(id));
        }

        // Debug builds log in by nick alone: the nick names the user, a new one is created with it.
        static object LoginNick(Req req)
        {
            NeedOs(req);
            string nick = req.Str("nick");
            if (string.IsNullOrEmpty(nick)) throw new ApiError(MainServerErrorCode.NicknameRequired);
            User u = Store.ByNick(nick);
            if (u == null)
            {
                u = Store.NewUser(null);
                u.Nick = nick;
            }
            return LoggedIn(u);
        }

        static object LoggedIn(User u)
        {
            Store.IssueKey(u);
            return new { userNo = u.UserNo, key = u.Key, requireToSetNick = string.IsNullOrEmpty(u.Nick) };
        }
    }
}
