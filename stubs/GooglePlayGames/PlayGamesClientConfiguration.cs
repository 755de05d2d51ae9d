// Stand-in for Google Play Games' PlayGamesClientConfiguration (GooglePlayGames.BasicApi): the client options.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
