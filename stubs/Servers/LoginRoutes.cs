// Stand-in for the game's login server (port 8181): the version check, guest sign-up, and log-in by guest id,
// by Google or Apple id, or (debug builds) by nick, which creates or finds the user and issues a fresh key.
// Where the server would decide, the plainest choice the client accepts: every client version is current (the
// reply names the caller's own GameVersion), every OS gets the same asset download address, a Google auth code
// or Apple player id is taken as the account's id, unchecked, as bind/google|apple take it.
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
            Http.Add(Http.Login, "login/google", r => LoginPlatform(r, "google:", r.Str("authCode"), MainServerErrorCode.GoogleAuthCodeRequired));
            Http.Add(Http.Login, "login/apple", r => LoginPlatform(r, "apple:", r.Str("playerID"), MainServerErrorCode.AppleGameCenterIDRequired));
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

        // A platform's id names the user bound to it (bind/google|apple); an unknown one a new user, bound to it.
        static object LoginPlatform(Req req, string platform, string id, MainServerErrorCode required)
        {
            NeedOs(req);
            if (string.IsNullOrEmpty(id)) throw new ApiError(required);
            if (!LobbyRoutes.PlatformIds.TryGetValue(platform + id, out long userNo))
                LobbyRoutes.PlatformIds[platform + id] = userNo = Store.NewUser(platform + id).UserNo;
            return LoggedIn(Store.Users[userNo]);
        }

        static object LoggedIn(User u)
        {
            Store.IssueKey(u);
            return new { userNo = u.UserNo, key = u.Key, requireToSetNick = string.IsNullOrEmpty(u.Nick) };
        }
    }
}
