/*
 * Wraps Google Play Games services behind a lazily created singleton. Awake configures and
 * activates the Play Games platform with saved games enabled, after which Unity's Social API
 * routes through it. Achievements are reported at full progress and recorded in PlayerPrefs, so
 * after one successful report an achievement is not reported again.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayGameManager : MonoBehaviour {
    static GooglePlayGameManager instance;

    /// <summary>
    /// Finds an existing component in the scene or creates a new GameObject carrying one, so the
    /// getter never returns null.
    /// </summary>
    public static GooglePlayGameManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<GooglePlayGameManager>();
                if (instance == null) {
                    instance = new GameObject("Google Play Service").AddComponent<GooglePlayGameManager>();
                }
            }
            return instance;
        }
    }
    static Action<bool> ack;

    private void InitiatePlayGames() {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
    }
    void Awake() {
        InitiatePlayGames();
    }

    public void Login() {
        Social.localUser.Authenticate((bool success) => {
            if (!success) {
                Debug.Log("Login Fail");
            }
        });
    }

    public bool isAuthenticated {
        get { return Social.localUser.authenticated; }
    }

    /// <summary>
    /// Skips any achievement already stored as a PlayerPrefs key under its own id. The key is
    /// written only after a successful report, so a failed or unauthenticated attempt can be
    /// retried later.
    /// </summary>
    public void Complete(string achievement) {
        if (PlayerPrefs.HasKey(achievement)) {
            return;
        }
        if (isAuthenticated) {
            Social.ReportProgress(achievement, 100, (bool success) => {
                if (success) {
                    PlayerPrefs.SetInt(achievement, 1);
                }
                else {
                    Debug.Log("Report Failed");
                }
            });
        }
    }

    /// <summary>
    /// When the user is not signed in, this only starts a login; the achievements UI needs a second
    /// call after authentication.
    /// </summary>
    public void ShowAchivementUI() {
        if (!isAuthenticated) {
            Login();
            return;
        }
        Social.ShowAchievementsUI();
    }
}
