// Stands in for the Play Games plug-in (GooglePlayGames.BasicApi), a sign-in and cloud service not
// rebuilt here: the client configuration and where saved games are read from.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool savedGames;

        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                config.savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() { return config; }
        }
    }

    public enum DataSource { ReadCacheOrNetwork }
}
