// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a social platform where nobody signs in.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : SocialPlatformStandIn
    {
        static PlayGamesPlatform instance;

        PlayGamesPlatform() : base("Play Games")
        {
        }

        public static bool DebugLogEnabled { get; set; }

        /// <summary>
        /// The configuration argument is ignored here, while Play Games uses it to set up its
        /// client.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
        }

        /// <summary>Makes Social use this platform and its local user.</summary>
        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(new BasicApi.PlayGamesClientConfiguration());
            Social.Active = instance;
            if (DebugLogEnabled)
            {
                Debug.Log("[Social] Play Games activated");
            }
            return instance;
        }
    }
}
