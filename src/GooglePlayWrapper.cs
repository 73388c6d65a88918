/*
 * Wraps Google Play Games sign-in, achievements, leaderboards, and the player's name and avatar
 * for the rest of the game. It is a component on the GameManager object. The achievement,
 * leaderboard and UI calls check the platform's authenticated flag first. When the player is not
 * signed in they return quietly or show a sign-in invitation. A successful Authenticate stores a
 * PlayerPrefs flag so that autoSignIn signs in again on later launches, and SignOut deletes it.
 * Sign-in also starts the avatar download, whose result arrives through setAvatar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


using UnityEngine;
using UnityEngine.SocialPlatforms;

using PoqXert.MessageBox;

public class GooglePlayWrapper : MonoBehaviour
{

    private bool authenticating = false;
    /// <summary>
    /// Holds IDs already unlocked during this component's lifetime, so unlockAchievement does not
    /// re-report the same achievement on every drop. The list is not saved, so each launch reports
    /// each achievement once more.
    /// </summary>
    private List<string> cachedAchievements = new List<string>();
    /// <summary>
    /// Set only in Start, so SignOut relies on Start having run. The other methods fetch the
    /// Translator directly.
    /// </summary>
    private Translator translator;

    public Sprite defaultAvatar;
    private Sprite avatar;

    private readonly string loginTag = "loggedIn";

    private void Start()
    {
        translator = Translator.getInstance();
    }

    public static GooglePlayWrapper getInstance()
    {
        // Finds the object by name on every call, so callers get whatever GooglePlayWrapper is on
        // GameManager at that moment.
        return GameObject.Find("GameManager").GetComponent<GooglePlayWrapper>();
    }

    public string getNick()
    {
        if (authenticated)
            return Social.localUser.userName;

        return ("Player");
    }

    public void downloadAvatar()
    {
        if(authenticated)
        {
            string url = GooglePlayGames.PlayGamesPlatform.Instance.GetUserImageUrl();
            print("avatarURL:" + url);

            // One path segment is substituted before the download, and a URL without it passes
            // through unchanged. The download does not block on other queries, so it is not
            // skipped while another query is running.
            url = url.Replace("/s96-ns/", "/s150-ns/");
            WebQuery.getInstance().downloadSprite(url, setAvatar, null, false);
        }
        else
        {
            print("Error: user not logged in after login callback");
        }
    }

    public void setAvatar(Sprite sprite)
    {
        avatar = sprite;
    }

    public Sprite getAvatar()
    {
        if (avatar != null)
            return avatar;

        return defaultAvatar;
    }


    public bool authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }
    

    public void unlockAchievement(string achId)
    {
        if (!authenticated)
            return;

        if (!cachedAchievements.Contains(achId))
        {
            // Full progress (100) unlocks the achievement. Because the callback is empty, a failed
            // report is cached anyway and is not retried this session.
            Social.ReportProgress(achId, 100.0, (bool success) => { });
            cachedAchievements.Add(achId);
        }
    }

    public void increaseAchievement(string achId)
    {
        if (!authenticated)
            return;
        
        // This is not cached: every call adds one step, so every qualifying drop counts.
        PlayGamesPlatform.Instance.IncrementAchievement(achId, 1, (bool success) => { });
    }

    public void postToLeaderboard(string boardId, int score)
    {
        print("Updating score to " + score);

        if (!authenticated)
            return;

        Social.ReportScore(score, boardId, (bool success) =>
        {
            if (success) {
                Debug.Log("Successfully updated score!");
            } else {
                Debug.LogWarning("Cant update score!");
            }
        });
    }

    public void autoSignIn()
    {
        // authenticating is true between Authenticate and its callback, so this also ignores calls
        // made while a sign-in is in progress.
        if (authenticated || authenticating)
        {
            Debug.LogWarning("Ignoring repeated call to SignIn().");
            return;
        }

        // Only players who once signed in successfully are signed in automatically. Everyone else
        // gets a four-second invitation toast.
        if (PlayerPrefs.HasKey(loginTag))
            Authenticate();
        else
            InfoToast.showToast(Translator.getInstance().getTranslation(Strings.LOGIN_INVITATION), 4);
    }

    public void SignOut()
    {
        if(authenticated)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            MsgBox.Show(0,translator.getTranslation(Strings.LOGGED_OUT_SUCCESS),string.Empty, click,false);
            // Removing the flag stops autoSignIn from signing in on the next launch.
            PlayerPrefs.DeleteKey(loginTag);
        }
        else
        {
            MsgBox.Show(0, translator.getTranslation(Strings.NOT_LOGGED_IN), translator.getTranslation(Strings.ERROR), click, false);
        }
    }

    public void ShowLeaderboardUI()
    {
        if (authenticated)
        {
            Debug.Log("Showing UI");
            Social.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("Not authenticated!");
            InfoToast.showToast(Translator.getInstance().getTranslation(Strings.LOGIN_INVITATION), 3);
        }
    }

    public void ShowAchievementsUI()
    {
        if (authenticated)
        {
            Debug.Log("Showing UI");
            Social.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("Not authenticated!");
            InfoToast.showToast(Translator.getInstance().getTranslation(Strings.LOGIN_INVITATION), 3);
        }
    }

    public void click(int id, DialogResult btn)
    {
        MsgBox.Close();
    }

    public void fetchInfo()
    {
        ((PlayGamesLocalUser)Social.localUser).GetStats((rc, stats) =>
        {
            if (rc <= GooglePlayGames.BasicApi.CommonStatusCodes.Success)
            {
                if (stats.HasDaysSinceLastPlayed())
                    Debug.Log("It has been " + stats.DaysSinceLastPlayed + " days");
            }
        });
    }

    public void Authenticate()
    {
        Debug.Log("authenticating...");
        if (authenticated || authenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // Enable/disable logs on the PlayGamesPlatform
        PlayGamesPlatform.DebugLogEnabled = false;

        // Build config
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        
            // Activate the Play Games platform
        PlayGamesPlatform.Activate();
        

        // This is set before the platform call so that a second Authenticate or autoSignIn during
        // sign-in is ignored. The callback clears it on both success and failure.
        authenticating = true;

        

        // Sign in to Google Play Games

        Social.localUser.Authenticate((bool success) =>
        {
            authenticating = false;

            if (success)
            {
                Debug.Log("Login successful!");
                AnalyticsWrapper.logEvent("googlePlayLogin");
                // The % in the welcome text is replaced with the Play Games name, and delayedInfo
                // shows the toast two seconds later.
                StartCoroutine(delayedInfo(Translator.getInstance().getTranslation(Strings.WELCOME).Replace("%", getNick())));
                PlayerPrefs.SetInt(loginTag, 1);
                downloadAvatar();
                PlayerPrefs.Save();
                MenuManager.loginMenu();
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
                StartCoroutine(delayedInfo(Translator.getInstance().getTranslation(Strings.SIGN_IN_FAILED)));
            }
        });
    }


    public IEnumerator delayedInfo(string info)
    {
        yield return new WaitForSeconds(2);

        InfoToast.showToast(info, 3.5f);
    }
}
