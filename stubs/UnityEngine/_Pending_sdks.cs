// Pending from sdks for the engine stand-in's SocialPlatforms: Unity's ISocialPlatform, which Google Play Games' PlayGamesPlatform implements.
// To fold in with Social: `public static ISocialPlatform Active { get; set; }`, localUser answering Active.localUser once Active is set,
// and PlayGamesPlatform.Activate setting Social.Active = Instance (GoogleLoginPlatform reads Social.localUser as PlayGamesLocalUser).
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
