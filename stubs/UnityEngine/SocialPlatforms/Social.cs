// Stand-in for the Unity engine (not rebuilt): Social and its platform interfaces; reported scores and progress are logged.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Report("score " + board + " " + score, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report("progress " + achievementID + " " + progress, callback);
        }

        static void Report(string what, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            Debug.Log("Social: " + what + (ok ? " reported" : " not reported (not signed in)"));
            if (callback != null) callback(ok);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }

        /// <summary>
        /// Always false, with no Authenticate to change it, so every report fails, unlike Unity's
        /// local platform, which can sign in.
        /// </summary>
        public bool authenticated { get { return false; } }
    }
}
