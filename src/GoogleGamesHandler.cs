using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Static helpers for Play Games sign-in, the cats leaderboard and achievements; the component only
/// keeps one copy alive across scene loads.
/// </summary>
public class GoogleGamesHandler : MonoBehaviour {

    private static string leaderboard = "YOUR_LEADERBOARD_CATS_ID";
    private static string achievement_cats_5 = "YOUR_ACHIEVEMENT_5_CATS_ID";
    private static string achievement_cats_50 = "YOUR_ACHIEVEMENT_50_CATS_ID";
    private static string achievement_cats_150 = "YOUR_ACHIEVEMENT_150_CATS_ID";
    private static string achievement_tablets_5 = "YOUR_ACHIEVEMENT_5_TABLETS_ID";
    private static string achievement_tablets_100 = "YOUR_ACHIEVEMENT_100_TABLETS_ID";
    
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // Only the newest copy is still running Start when this check fires, so the duplicate
        // brought in by a reloaded scene is the one destroyed.
        if (FindObjectsOfType(GetType()).Length > 1)
            Destroy(gameObject);
    }
    public static void AuthenticateGoogleServices()
    {
        PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate makes Play Games the Social.Active platform, which the cast in ShowLeaderboard
        // depends on.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((success) =>
        {
            Debug.Log("Authenticate = " + success);
            if (success)
            {
                // The wait panel is released with a tag on both outcomes, so the interface never
                // stays waiting.
                EventHideInterfacePanel.Publish(Interface.Panels.Wait, "googleauth", true);             
            }
            else
            {
                EventHideInterfacePanel.Publish(Interface.Panels.Wait, "googleauth", false);
            }
        });
    }
    public static void ShowLeaderboard()
    {
        Social.localUser.Authenticate((authenticated) =>
        {
            if (!authenticated || !Social.localUser.authenticated)
            {
                Debug.Log("Authenticate ShowLeaderboard = " + authenticated);
                EventHideInterfacePanel.Publish(Interface.Panels.Wait, "googleconnect", false);

                return;
            }

            // The posted score is the player's cat count, and the leaderboard opens only after
            // that report succeeds.
            Social.ReportScore(GlobalManager.GetPlayerCats(), leaderboard, (success) =>
            {
                if (success)
                {
                    Debug.Log("Authenticate ReportScore = " + success);

                    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
                    EventHideInterfacePanel.Publish(Interface.Panels.Wait, "leaderboard", true);
                }
                else if (!success)
                {
                    EventHideInterfacePanel.Publish(Interface.Panels.Wait, "googleconnect", false);
                    return;
                } 
            });
        });
    }
    public static void IncrementAchievement(string type, int steps)
    {
        // Steps advance only for a player already signed in; otherwise no sign-in is attempted and
        // the steps are dropped.
        if (Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((authenticated) =>
            {
                if (!authenticated || !Social.localUser.authenticated)
                {
                    return;
                }
                // One pickup advances every tier together: 3 cats add 3 steps to the 5, 50 and 150
                // achievements. Any other type changes nothing.
                if (type == "cat")
                {
                    Increment(achievement_cats_5, steps);
                    Increment(achievement_cats_50, steps);
                    Increment(achievement_cats_150, steps);
                    print("Cat Achiev steps = " + steps);
                }
                else if (type == "tablet")
                {
                    Increment(achievement_tablets_5, steps);
                    Increment(achievement_tablets_100, steps);
                    print("Tablet Achiev steps = " + steps);
                }
            });

        }
    }
    static void Increment(String achievement, int steps)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(achievement, steps, (success) => {
            if (success)
            {

            }
            else return;
        });
    }
}
