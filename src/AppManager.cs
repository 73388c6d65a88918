/*
 * Starts the app in Start. It initialises the shared singletons and the skin supply, turns off
 * every Outline under the Canvas, and flags and freezes a build that fails Unity's genuine check.
 * It then fetches a JSON settings file chosen by platform. A successful fetch reaches respond,
 * which waits 1.75 seconds in a coroutine before the platform's analyze method passes the update,
 * ad and network values to AdHub, AppSettings and the banner operator. A failed fetch only marks
 * the banner operator not ready. The other public methods are UI entry points that open external
 * pages, buy ad removal or confirm quitting through a Reign message box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AppManager : MonoBehaviour
{
    /// <summary>
    /// May be left unassigned; Start checks it for null before supplying skins.
    /// </summary>
    public InventorySupplier eqSupplier;
    /// <summary>
    /// Both analyze methods call this without a null check, so it has to be assigned whenever a
    /// settings fetch can succeed.
    /// </summary>
    public BannerOperator bannerOperator;
    public Translator translator;

    /// <summary>
    /// Settings file fetched on Android; the Windows file below is fetched on Windows and fewer of
    /// its keys are read.
    /// </summary>
    private readonly string queryURLAndroid = "http://www.obrivio.com/RoboticaBallWeb/opener.json";
    private readonly string queryURLWindows = "http://www.obrivio.com/RoboticaBallWeb/openerWindows.json";

    // Use this for initialization
    void Start()
    {
        LeanTween.init();
        print("Platform:" + Application.platform);
        CurrencyManager.init();
        AdHub.getInstance();
        RareSkins.initList();
        RateUs.getInstance();
        AnalyticsWrapper.init();
        // Cached here because checkVersion reads it; an update prompt therefore relies on Start
        // having run first.
        translator = Translator.getInstance();

        if (eqSupplier != null)
        {
            eqSupplier.supplySkins(true);
        }

        Application.targetFrameRate = 60;

        // Passing true includes inactive children, so every Outline under the object named Canvas
        // is disabled; Find returns null when no such object exists, and this line would then
        // throw.
        foreach (Outline outline in GameObject.Find("Canvas").GetComponentsInChildren<Outline>(true))
        {
            outline.enabled = false;
        }

        print("Device Model: " + SystemInfo.deviceModel);

        // genuineCheckAvailable is false where Unity cannot run the check, so this branch is taken
        // only when a supported check actually fails.
        if (Application.genuineCheckAvailable && !Application.genuine)
        {
            Debug.LogError("APPLICATION IS NOT GENUINE!");
            Debug.LogError("Hacked application suspicion. Model: " + SystemInfo.deviceModel + ", version: " + Application.version + ", system: " + SystemInfo.operatingSystem + ", IP: " + getIP());
            // Nothing in this class resets the flag, so it stays set for the rest of the session.
            AppSettings.hackDetected = true;

            // The close callback is empty, so dismissing this dialog changes nothing and the game
            // stays paused.
            PoqXert.MessageBox.MsgBox.Show(0, "Modified application detected. Try to reinstall game. If you believe that application files on this device were not manually modified contact us at contact@ralmelia.com", "Cheat suspicion", PoqXert.MessageBox.MsgBoxButtons.OK, PoqXert.MessageBox.MsgBoxStyle.Warning, new PoqXert.MessageBox.DialogResultMethod(close), true, "OK");
            // A timeScale of 0 halts scaled time. That also stalls the WaitForSeconds in query, so
            // remote settings fetched below are never applied in this state.
            Time.timeScale = 0f;
        }

        else
        {
            print("Application is genuine");
        }

        // Platforms other than Android and Windows send no query, so AppSettings keeps its
        // defaults and the banner operator gets no result.
        if (Application.platform == RuntimePlatform.Android)
        {
            WebQuery.getInstance().sendQuery(queryURLAndroid, respond, queryFail, false);
        }
        else if (PlatformUtils.isWindows())
        {
            WebQuery.getInstance().sendQuery(queryURLWindows, respond, queryFail, false);
            GoogleAnalytics.StartTracking();
        }

        IAPManager.getInstance();

        // Test mode skips the sign-in call entirely.
        if (!AppSettings.testMode)
        {
            GooglePlayWrapper.getInstance().Authenticate();
        }
        else
        {
            Debug.LogWarning("OPENING APP IN TEST MODE! FOR TESTING ONLY!");
        }
    }

    public void close(int id, PoqXert.MessageBox.DialogResult btn)
    {

    }

    /// <summary>
    /// Resolves the local host name and returns the last address the resolver lists, which may be
    /// IPv4 or IPv6; the only caller here is the log line in Start.
    /// </summary>
    private string getIP()
    {
        string strHostName = string.Empty;

        // Getting Ip address of local machine...
        // First get the host name of local machine.
        strHostName = System.Net.Dns.GetHostName();
        // Then using host name, get the IP address list..
        System.Net.IPHostEntry iphostentry = System.Net.Dns.GetHostEntry(strHostName);
        System.Net.IPAddress[] arrIP = iphostentry.AddressList;

        return arrIP[arrIP.Length - 1].ToString();
    }

    public void respond(string text)
    {
        StartCoroutine(query(text));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay is 1.75 s at normal speed and never ends
    /// while timeScale is 0.
    /// </summary>
    private IEnumerator query(string text)
    {
        yield return new WaitForSeconds(1.75f);

        if (Application.platform == RuntimePlatform.Android)
        {
            analyzeAndroid(text);
        }
        else if (PlatformUtils.isWindows())
        {
            analyzeWindows(text);
        }
    }

    public void analyzeAndroid(string text)
    {
        // An empty or null reply returns early, leaving the ad delay, flags and banners unchanged.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        print("CURRENT VERSION: " + Application.version);
        // MiniJSON returns a JSON object as Dictionary<string, object>; the as-cast yields null
        // when the top-level value is not an object.
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;

        checkVersion(JsonHelper.fetchString(data, "newest_version"), JsonHelper.fetchString(data, "newest_version_lore"));
        // Uses 90 seconds when the reply has no ad_delay key.
        AdHub.getInstance().setAdDelay(JsonHelper.fetchFloat(data, "ad_delay", 90f));
        AppSettings.fbNetwork = JsonHelper.fetchBool(data, "fb_network");
        AppSettings.admobRewardedVideo = JsonHelper.fetchBool(data, "admobRewardedVideo");
        AppSettings.clearMemory = JsonHelper.fetchBool(data, "clearMemory");
        AppSettings.vungle = JsonHelper.fetchBool(data, "vungle");

        // The ad manager's initVungle is called only when the remote flag is true; a false flag
        // leaves it uninitialised.
        if (AppSettings.vungle)
        {
            AndroidAdsManager.getInstance().initVungle();
        }

        // The banner operator receives the raw JSON text and parses it itself.
        bannerOperator.analyzeAds(text);

        print("Facebook Audience Network: " + AppSettings.fbNetwork);
    }

    /// <summary>
    /// Reads only the version fields and the ad delay, so on Windows the network and memory flags
    /// in AppSettings keep their defaults.
    /// </summary>
    public void analyzeWindows(string text)
    {
        print("CURRENT VERSION: " + Application.version);
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;

        checkVersion(JsonHelper.fetchString(data, "newest_version"), JsonHelper.fetchString(data, "newest_version_lore"));
        AdHub.getInstance().setAdDelay(JsonHelper.fetchFloat(data, "ad_delay", 90f));
        bannerOperator.analyzeAds(text);
    }

    public void checkVersion(string version, string lore)
    {
        // The prompt appears only when the remote version is non-empty, differs as a string and is
        // numerically higher. For example, "1.2" against a current "1.2" stops at the string check
        // without parsing.
        if (version != string.Empty && version != Application.version && isNewVersionAvailable(Application.version, version))
        {
            Reign.MessageBoxOptions options = new Reign.MessageBoxOptions();
            options.OkButtonName = translator.getTranslation(Strings.UPDATE_DOWNLOAD);
            options.CancelButtonText = translator.getTranslation(Strings.UPDATE_SKIP);

            // The title's {version} placeholder is filled with the remote version, and each "&n"
            // in the remote text becomes a real line break.
            Reign.MessageBoxManager.Show(translator.getTranslation(Strings.UPDATE_TITLE).Replace("{version}", version), lore.Replace("&n", "\n"), Reign.MessageBoxTypes.OkCancel, options, callback);
        }
    }

    /// <summary>
    /// Only Ok opens the store page; Cancel just closes the prompt.
    /// </summary>
    private void callback(Reign.MessageBoxResult result)
    {
        if (result == Reign.MessageBoxResult.Ok)
        {
            openStore();
        }
    }

    public void destoryGameObject(GameObject go)
    {
        Destroy(go);
    }

    /// <summary>
    /// System.Version compares each component as a number. A current "1.9" against a remote "1.10"
    /// therefore returns true, because 10 &gt; 9, where a plain string comparison would rank "1.10"
    /// lower. Both strings must hold two to four dot-separated integers for the constructor to
    /// accept them.
    /// </summary>
    public bool isNewVersionAvailable(string currentVersion, string versionFromQuery)
    {
        System.Version currentSystemVersion = new System.Version(currentVersion);
        System.Version queryVersion = new System.Version(versionFromQuery);

        if (currentSystemVersion != null && queryVersion != null && queryVersion > currentSystemVersion)
        {
            print("Version " + versionFromQuery + " is higher than " + currentVersion);
            return true;
        }
        else
        {
            print("Version " + versionFromQuery + " is NOT higher than " + currentVersion);
            return false;
        }
    }

    /// <summary>
    /// Closes the PoqXert box first, then opens the store only when OK was pressed.
    /// </summary>
    public void userAnswer(int id, PoqXert.MessageBox.DialogResult btn)
    {
        PoqXert.MessageBox.MsgBox.Close();

        if (btn == PoqXert.MessageBox.DialogResult.OK)
        {
            openStore();
        }
    }

    /// <summary>
    /// Failure only marks the banner operator not ready; the ad delay and flags keep their current
    /// values.
    /// </summary>
    public void queryFail(string text)
    {
        // Fetched through getInstance here, not through the inspector field.
        BannerOperator.getInstance().setReady(false);
    }

    public void donate()
    {
        Application.OpenURL("https://steamcommunity.com/tradeoffer/new/?partner=PARTNER_ID&token=TRADE_TOKEN");
    }

    public void openFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ralmelia");
    }

    public void openInstagram()
    {
        Application.OpenURL("https://www.instagram.com/dravonia_games/");
    }

    public void openSteam()
    {
        Application.OpenURL("http://steamcommunity.com/groups/case_opener");
    }

    public void openShop()
    {
        openStore();
    }

    /// <summary>
    /// Static, so the update prompt's callback, openShop and any other caller reach the same store
    /// page without an instance.
    /// </summary>
    public static void openStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.obrivio.casesimulator");
    }

    public void removeAds()
    {
        IAPManager.getInstance().buyProduct(IAPType.REMOVEADS);
    }

    /// <summary>
    /// Static, so it cannot use the translator field and fetches the Translator singleton itself.
    /// </summary>
    public static void exitGame()
    {
        Translator translator = Translator.getInstance();
        Reign.MessageBoxOptions options = new Reign.MessageBoxOptions();
        options.OkButtonName = translator.getTranslation(Strings.YES);
        options.CancelButtonText = translator.getTranslation(Strings.NO);

        Reign.MessageBoxManager.Show("Case Opener", translator.getTranslation(Strings.EXIT_QUESTION), Reign.MessageBoxTypes.OkCancel, options, exitCallback);
    }

    /// <summary>
    /// Only Ok quits; any other result leaves the app running.
    /// </summary>
    private static void exitCallback(Reign.MessageBoxResult result)
    {
        if (result == Reign.MessageBoxResult.Ok)
        {
            Application.Quit();
        }
    }
}
