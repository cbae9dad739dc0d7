// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): nobody is signed in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public class LocalUserStandIn : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            // Never signs anyone in: the callback only gets the current state, which only
            // TestSignIn changes, unlike a real platform, which tries to sign the user in.
            Debug.Log(authenticated ? "[Social] signed in as " + userName : "[Social] sign-in refused: nobody signs in");
            callback(authenticated);
        }

        /// <summary>Only tests call this: signs the named user in.</summary>
        public void TestSignIn(string name)
        {
            userName = name;
            authenticated = true;
        }
    }

    public class SocialPlatformStandIn : ISocialPlatform
    {
        readonly string platformName;
        readonly LocalUserStandIn user = new LocalUserStandIn();

        /// <summary>The last score reported to each leaderboard.</summary>
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public SocialPlatformStandIn(string platformName)
        {
            this.platformName = platformName;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Scores[board] = score;
            }
            Debug.Log("[Social] score " + score + " to " + board + (user.authenticated ? " reported" : " refused: not signed in"));
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            // Only logs here, unlike a real platform, which opens its leaderboard screen.
            Debug.Log("[Social] " + platformName + " leaderboard shown");
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform in use; a local one until a package activates its own.</summary>
        public static ISocialPlatform Active { get; set; } = new SocialPlatformStandIn("Local");

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
