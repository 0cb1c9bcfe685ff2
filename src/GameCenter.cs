using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenter
{
    /// <summary>
    /// Enum values run 0 to 9. unlockAchievement maps only case1 to case6 to platform IDs.
    /// </summary>
    public enum Achiv
    {
        case1 = 0, // "빛을 잠시 되찾다.",
        case2 = 1, // "어둠과 밝음이 조화롭다.",
        case3 = 2, // "아직은 상상할 수 있다.",
        case4 = 3, // "아 직 상 상 할 수 있 다.",
        case5 = 4, // "암흑 속 점만 맴돌다.",
        case6 = 5, // "나는 상상한다. 고로 존재한다.",
        case7 = 6, // "여명.",
        case8 = 7, // "여명2",
        case9 = 8, // "여명3",
        case10 = 9,// "여명4"
    }

    //---------------------
    public bool Authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    /// <summary>
    /// Set while an Authenticate call is in progress, and cleared in its callback whether it
    /// succeeds or fails. This blocks overlapping logins.
    /// </summary>
    private bool mAuth_ing = false;

    public bool hasLogin()
    {
        return Authenticated;
    }

    //---------------
    public void login()
    {
        // Calls are ignored while already signed in or while a login is still running.
        if (Authenticated || mAuth_ing)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // Enable S.
        var config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .RequestServerAuthCode(false)
            .Build();

        // The configuration must be passed in before Activate. After that, Social.Active is the
        // Play Games platform, which Authenticated and the casts below rely on.
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // This overrides the line above, so gameConfig decides whether debug logging is on.
        PlayGamesPlatform.DebugLogEnabled = gameConfig.PlayGamesDebugLogsEnabled;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        // showLeaderboard opens the UI without an ID, so it depends on this default.
        PlayGamesPlatform.Instance.SetDefaultLeaderboardForUI("YOUR_GPGS_LEADERBOARD_ID");  // Need this
        tryLogin();
    }

    private void tryLogin()
    {
        mAuth_ing = true;
        Action<bool, string> onAuthentication = (success_, msg_) =>
        {
            mAuth_ing = false;
            if (success_)
            {
                uiReact.applog (string.Format ("Login successful! :: {0}", msg_));
                loginAfterProcess();
            }
            else
            {
                Debug.LogWarningFormat("!! Failed to sign in with Google Play Games.: {0}", msg_);
            }
        };
        // The second argument requests a silent sign-in, which shows no sign-in prompt.
        PlayGamesPlatform.Instance.Authenticate(onAuthentication, true);
    }

    private void loginAfterProcess()
    {
        ((GooglePlayGames.PlayGamesLocalUser) Social.localUser).GetStats((CommonStatusCodes rc, PlayerStats stats) =>
        {
            // status codes above zero mean failure
            if ((int)rc <= 0)
            {
                // Stats are logged only when the status code is zero or below.
                uiReact.applog("It has been " + stats.DaysSinceLastPlayed + " days");
            }
        });
    }

    //---------------
    public void logout()
    {
        ((PlayGamesPlatform) Social.Active).SignOut();
    }

    /// <summary>
    /// The key is the enum name, e.g. "case1". Entries last only for this session and are lost on
    /// restart.
    /// </summary>
    public Dictionary<string, bool> UnlockedAchivDict = new Dictionary<string, bool>();

    //---------------
    public void unlockAchievement(Achiv achiv)
    {
        // An achievement already reported this session is not sent again.
        if (UnlockedAchivDict.ContainsKey(achiv.ToString()))
        {
            if (UnlockedAchivDict[achiv.ToString()])
                return;
        }

        // Achiv values with no case below leave this empty.
        string achiv_str = string.Empty;
        switch (achiv)
        {
            case Achiv.case1:
                achiv_str = "YOUR_GPGS_ACHIEVEMENT_CASE1_ID";
                break; // "빛을 잠시 되찾다.",
            case Achiv.case2:
                achiv_str = "YOUR_GPGS_ACHIEVEMENT_CASE2_ID";
                break; // "어둠과 밝음이 조화롭다.",
            case Achiv.case3:
                achiv_str = "YOUR_GPGS_ACHIEVEMENT_CASE3_ID";
                break; // "아직은 상상할 수 있다.",
            case Achiv.case4:
                achiv_str = "YOUR_GPGS_ACHIEVEMENT_CASE4_ID";
                break; // "아 직 상 상 할 수 있 다.",
            case Achiv.case5:
                achiv_str = "YOUR_GPGS_ACHIEVEMENT_CASE5_ID";
                break; // "암흑 속 점만 맴돌다.",
            case Achiv.case6:
                achiv_str = "YOUR_GPGS_ACHIEVEMENT_CASE6_ID";
                break; // "나는 상상한다. 고로 존재한다.",
        }

        Debug.Log("TRY send, :: " + achiv + ", " + achiv_str);

        // A progress of 100 marks the achievement as fully unlocked. The callback logs whether or
        // not the report succeeded.
        Social.ReportProgress(achiv_str, 100d, ((bool success) =>
        {
            uiReact.applog(achiv_str + ", reported");
        }));

        // The achievement is marked before the report result is known, so a failed report is not
        // retried this session.
        UnlockedAchivDict[achiv.ToString()] = true;
    }

    //---------------
    public void reportProgress(string achievementId, double progress)
    {
    }

    //---------------
    //달성도 목록 표시
    public void showAchievements()
    {
        uiReact.applog("showAchievements() run");
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    //-------- score report
    public void reportBestScore(long score)
    {
        // Scores are sent only while signed in. Otherwise the score is just logged.
        if (Authenticated)
        {
            // This is the same leaderboard ID that login sets as the default for the leaderboard
            // UI.
            Social.ReportScore(score, "YOUR_GPGS_LEADERBOARD_ID", ((bool success) =>
            {
                uiReact.applog("Best score reported");
            }));
        }
        else
        {
            uiReact.applog("Not reporting score, auth = " + Authenticated + " " + score);
        }
    }

    public void onScoreReported(bool success)
    {
    }

    //---------------
    //랭킹을 일차원 그래프로 표시
    public void showLeaderboard()
    {
        uiReact.applog (string.Format ("showLeaderboard() enter"));
        PlayGamesPlatform.Instance.ShowLeaderboardUI();  // <-- If we provide it no parameters, then it'll show Leaderboard UI with Default LeaderBoard
    }
}
