// The update prompt, the banner campaign, the back key and exit, the failed
// genuine check, offline, and the Windows platform; with the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    /// <summary>
    /// Writes settings JSON with the given newest version and one campaign for the given day
    /// ("dd/MM"), language and image. "&amp;n" in the version lore becomes a line break in the
    /// update dialog. The ad delay is 60 seconds.
    /// </summary>
    private static string settings(string version, string date, string lang, string image = "nine.png")
    {
        return Game.settingsFile("{\"newest_version\":\"" + version + "\",\"newest_version_lore\":\"Big update.&nNew cases.\",\"ad_delay\":60.0,\"vungle\":0,"
            + "\"ads\":[{\"campaignID\":\"9\",\"date\":\"" + date + "\",\"lang\":\"" + lang + "\",\"img_url\":\"http://www.obrivio.com/banners/" + image + "\",\"url\":\"http://www.obrivio.com/nine\"}]}");
    }

    /// <summary>
    /// Each device gets its own data folder named by a fresh GUID under the temp path, so saved
    /// state never carries between tests. The change is applied afterwards.
    /// </summary>
    private static Settings device(Action<Settings> change)
    {
        Settings s = new Settings { dataFolder = Path.Combine(Path.GetTempPath(), "caseopener-tests", Guid.NewGuid().ToString("N")) };
        change(s);
        return s;
    }

    [Fact]
    public void ANewerVersionIsOfferedWithItsLoreAndOkOpensTheStore()
    {
        Game game = new Game(settingsFile: settings("1.2", "01/01", "all")).run("wait 3");
        // The app is at 1.0 (the credits show that version), so 1.2 is offered.
        Assert.Equal("Version 1.2 is available", Reign.MessageBoxManager.title);
        Assert.Equal("Big update.\nNew cases.", Reign.MessageBoxManager.message);
        game.run("answer ok");
        Assert.True(game.saw("[OpenURL] https://play.google.com/store/apps/details?id=com.obrivio.casesimulator"));
        // An equal version opens no dialog.
        Assert.False(new Game(settingsFile: settings("1.0", "01/01", "all")).run("wait 3").saw("[MessageBox]"));
    }

    [Fact]
    public void VersionsCompareNumerically()
    {
        AppManager app = new AppManager();
        // 1.10 is newer than 1.9, so version parts are compared as numbers rather than as text.
        // Equal versions are not newer.
        Assert.True(app.isNewVersionAvailable("1.9", "1.10"));
        Assert.False(app.isNewVersionAvailable("1.10", "1.9"));
        Assert.False(app.isNewVersionAvailable("2.0", "2.0"));
    }

    [Fact]
    public void TodaysCampaignForThisLanguageReplacesTheAdBannerAndAnotherDaysDoesNot()
    {
        // A campaign for today in English replaces the ad banner. Its downloaded image, 16 pixels
        // wide, is shown and the AdMob banner is hidden.
        Game game = new Game(settingsFile: settings("1.0", DateTime.Now.ToString("dd/MM"), "english")).run("wait 3");
        Assert.True(game.saw("Downloading image from http://www.obrivio.com/banners/nine.png"));
        Assert.Equal(16, Game.find<UnityEngine.UI.Image>("bannerAd").sprite.texture.width);
        Assert.Contains("hidden", game.log.Last(l => l.Contains("[AdMob] banner")));
        // Clicking the custom banner opens the campaign's link.
        game.run("call bannerAd customAdClick");
        Assert.True(game.saw("[OpenURL] http://www.obrivio.com/nine"));
        // Tomorrow's date, another language or an image that cannot be downloaded each leave the
        // AdMob banner shown.
        game = new Game(settingsFile: settings("1.0", DateTime.Now.AddDays(1).ToString("dd/MM"), "english")).run("wait 3");
        Assert.True(game.saw("No matching campaign found"));
        Assert.Contains("shown", game.log.Last(l => l.Contains("[AdMob] banner")));
        Assert.True(new Game(settingsFile: settings("1.0", DateTime.Now.ToString("dd/MM"), "polish")).run("wait 3").saw("No matching campaign found"));
        game = new Game(settingsFile: settings("1.0", DateTime.Now.ToString("dd/MM"), "english", "missing.gif")).run("wait 3");
        Assert.Contains("shown", game.log.Last(l => l.Contains("[AdMob] banner")));
    }

    [Fact]
    public void BackClosesADialogOrWindowFirstThenGoesToTheParentTabAndOnTheMenuAsksToQuit()
    {
        Game game = new Game().run("wait 3");
        // Each pair is a tab to open and the tab that "back" must lead to. For example, tab 4 goes
        // back to 5 and tab 5 to 2.
        int[][] map = { new[] { 1, 0 }, new[] { 2, 0 }, new[] { 14, 0 }, new[] { 5, 2 }, new[] { 8, 2 }, new[] { 4, 5 }, new[] { 11, 5 }, new[] { 12, 14 }, new[] { 7, 14 }, new[] { 13, 1 } };
        foreach (int[] pair in map)
        {
            TabManager.getInstance().openTab(pair[0]);
            game.run("back");
            Assert.Equal(pair[1], TabManager.getInstance().getActiveTab());
        }
        // With a dialog open, "back" only closes it, and the tab the loop ended on stays active.
        PoqXert.MessageBox.MsgBox.Show(0, "text", "caption", (id, r) => { });
        game.run("back");
        Assert.False(PoqXert.MessageBox.MsgBox.isActive());
        Assert.Equal(TabManager.OPTIONS, TabManager.getInstance().getActiveTab());
        // On the menu, "back" asks to quit: cancel keeps the game running and ok requests the
        // quit.
        game.run("call GameManager openTab 0", "back");
        Assert.Equal("Do you want to quit the game?", Reign.MessageBoxManager.message);
        game.run("answer cancel");
        Assert.False(Application.quitRequested);
        game.run("back", "answer ok");
        Assert.True(Application.quitRequested);
        // Once the quit has been requested, the command runner refuses further commands.
        Assert.False(game.commands.execute("show"));
    }

    [Fact]
    public void AFailedGenuineCheckWarnsStopsTimeAndNoTabOpensAnyMore()
    {
        // A failed genuine check shows a warning, stops time, leaves no tab active and skips the
        // settings that set the ad delay.
        Game game = new Game(device(s => s.genuineFails = true)).run("wait 3");
        Assert.Equal("Cheat suspicion", PoqXert.MessageBox.MsgBox.caption);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(-1, TabManager.getInstance().getActiveTab());
        Assert.False(game.saw("Setting new adDelay"));
        // Answering the warning does not unlock anything: the tab stays unopened and a message box
        // is active again.
        game.run("answer ok", "call GameManager openTab 2");
        Assert.Equal(-1, TabManager.getInstance().getActiveTab());
        Assert.True(PoqXert.MessageBox.MsgBox.isActive());
    }

    [Fact]
    public void OfflineThePriceStaysTimeIsLocalSettingsAreNotFetchedAndTheBannerIsNotReady()
    {
        // Offline, the settings query is never sent, a toast reports it and the AdMob banner is
        // shown.
        Game game = new Game(device(s => s.offline = true)).run("wait 3");
        Assert.False(game.saw("Sending query http://www.obrivio.com/RoboticaBallWeb/opener.json"));
        Assert.True(game.saw("[toast] No internet connection"));
        Assert.True(game.saw("[AdMob] banner YOUR_ADMOB_BANNER_UNIT_ID at Top shown"));
        // The game time is the device's local time, within two seconds.
        Assert.True((DateTime.Now - TimeManager.getInstance().getTime()).Duration() < TimeSpan.FromSeconds(2));
        Skin skin = new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, false, "phoenix", 4.2f);
        Inventory.getInstance().addSkin(skin);
        // Opens the inventory (tab 6), selects the added skin by its unique ID and asks for its
        // price.
        game.run("call GameManager openTab 6", "click \"skin_" + skin.getUniqueID() + "\"", "call SkinInspect checkPrices", "wait 1");
        // The stored 4.2 survives the offline check and is shown as "4.2 €".
        Assert.Equal(4.2f, skin.getPrice());
        Assert.Equal("4.2 €", Game.find<UnityEngine.UI.Text>("STEAM_PRICE").text);
    }

    [Fact]
    public void OnWindowsTheWindowsSettingsAdsAndAnalyticsAreUsed()
    {
        // On Windows, settings come from the Windows file and the Windows banner and ad library
        // are used. An analytics event is sent.
        Game game = new Game(device(s => s.platform = RuntimePlatform.WSAPlayerX64), settings("1.0", "01/01", "all")).run("wait 3");
        Assert.True(game.saw("Sending query http://www.obrivio.com/RoboticaBallWeb/openerWindows.json"));
        Assert.True(game.saw("Windows Banner: Ads Succeded"));
        Assert.True(game.saw("[ReignAds] interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID cached"));
        Assert.True(game.saw("[GoogleAnalytics] hit t=event&ec=googlePlayLogin"));
        Assert.True(game.saw("No matching campaign found"));
        Assert.Contains("shown", game.log.Last(l => l.StartsWith("[ReignAds] banner YOUR_MICROSOFT")));
        game.run("call GameManager openTab 2");
        Assert.Contains("hidden", game.log.Last(l => l.StartsWith("[ReignAds] banner YOUR_MICROSOFT")));
        // The settings helper sets a 60-second ad delay, after which returning to the menu shows
        // an interstitial.
        game.run("wait 60", "call GameManager openTab 0");
        Assert.True(game.saw("[ReignAds] interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown"));
    }
}
