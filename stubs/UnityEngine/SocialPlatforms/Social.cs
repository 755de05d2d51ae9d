// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms): the default local platform cannot sign in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    /// <summary>Unity's default when no service is set: nobody is signed in.</summary>
    internal class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public string userName => "";
        public string id => "";
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) { Debug.Log("Social: no social platform available, sign-in failed"); callback?.Invoke(false); }
        public void Authenticate(Action<bool, string> callback) { Authenticate(ok => callback?.Invoke(ok, "no social platform")); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void ShowAchievementsUI() => Debug.Log("Social: no social platform available");
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get => active ??= new LocalPlatform(); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        internal static void Reset() { active = null; }
    }
}
