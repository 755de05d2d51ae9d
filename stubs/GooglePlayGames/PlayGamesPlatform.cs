// Stand-in for Google Play Games' PlayGamesPlatform (GooglePlayGames): a local sign-in service that records achievements.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// Activate makes it Social.Active. Sign-in succeeds as a local player; ReportProgress (once
    /// signed in) records the achievement's progress and answers true; ShowAchievementsUI prints them.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        readonly List<string> order = new List<string>();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform(); // a fresh service: nobody signed in, nothing recorded
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public string userName => authenticated ? "Local Player" : "";
        public string id => authenticated ? "local" : "";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (DebugLogEnabled) Debug.Log("PlayGames: signed in as " + userName);
            callback?.Invoke(true);
        }

        public void Authenticate(Action<bool, string> callback) => Authenticate(ok => callback?.Invoke(ok, ""));

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!authenticated) { callback?.Invoke(false); return; }
            if (!this.progress.ContainsKey(achievementID)) order.Add(achievementID);
            this.progress[achievementID] = Math.Max(progress, this.progress.TryGetValue(achievementID, out double old) ? old : 0);
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements (" + order.Count + "):");
            foreach (string id in order)
                Debug.Log("  " + id + " " + progress[id] + "%" + (progress[id] >= 100 ? " unlocked" : ""));
        }
    }
}
