// Stand-in for Google Play Games' client configuration (GooglePlayGames.BasicApi); the stand-in sign-in needs no options.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder RequestIdToken() { return this; }
			public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
