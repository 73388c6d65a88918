// The mystery case, rewarded and interstitial ads, banners, buying cases and ad removal (unpaid;
// paid only through a store written here).
using System.Linq;
using Reign;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MysteryTests
{
    // A store that takes the payment: test code only.
    private class PaidStore : InAppPurchaseAPI
    {
        /// <summary>
        /// The catalogue lists the two product IDs these tests use. One is a non-consumable ad
        /// removal at 1.99 and the other a consumable case bundle at 0.99, both priced in "$".
        /// </summary>
        public PaidStore() : base(new InAppPurchaseDesc { Editor_InAppIDs = new[] { new InAppPurchaseID("removeAds", 1.99m, "$", InAppPurchaseTypes.NonConsumable), new InAppPurchaseID("mystery10", 0.99m, "$", InAppPurchaseTypes.Consumable) } })
        {
        }

        public override void Buy(string inAppID, InAppPurchaseBuyCallbackMethod purchasedCallback)
        {
            // The callback runs synchronously with success true and a receipt built from the ID.
            // Because of that, the case count can be asserted right after the "run" call returns.
            purchasedCallback(inAppID, "receipt-" + inAppID, true);
        }
    }

    /// <summary>
    /// Waits three seconds for startup, opens tab 2 (the case list) and clicks the mystery case
    /// entry. The optional settings file is passed straight to Game.
    /// </summary>
    private static Game mysteryTab(string settingsFile = null)
    {
        return new Game(settingsFile: settingsFile).run("wait 3", "call GameManager openTab 2", "click \"case_Mystery Case\"");
    }

    [Fact]
    public void AFreshInstallHasTwoMysteryCasesEachOpeningTakesOneAndNoneLeftIsRefused()
    {
        Game game = mysteryTab();
        // The label is matched on ">2<", so the count has to sit directly between two tag
        // delimiters in its text.
        Assert.Contains(">2<", Game.find<Text>("MysteryCount").text);
        // No cooldown object exists until an ad has been watched.
        Assert.Null(GameObject.Find("Cooldown"));
        game.run("call MysteryOpeningPrepare openPanel");
        // Starts at 0 of 150 because the 150th opening adds cases, as the last test shows.
        Assert.EndsWith("Progress: 0/150", Game.find<Text>("FreeCasesProgress").text);
        // The count drops when the opening starts. Waiting 11 seconds lets the animation finish,
        // after which the result tab is active.
        game.run("call MysteryOpeningPrepare startOpening", "wait 11");
        Assert.Equal(1, MysteryOpeningPrepare.getCasesCount());
        Assert.Equal(TabManager.OPENING_RESULT, TabManager.getInstance().getActiveTab());
        // The second opening uses the last case, and the third finds none left.
        game.run("call OpeningResult discard", "call MysteryOpeningPrepare startOpening", "wait 11", "call OpeningResult discard", "call MysteryOpeningPrepare startOpening");
        Assert.Equal(0, MysteryOpeningPrepare.getCasesCount());
        // A refused opening leaves the mystery tab active instead of moving to the result.
        Assert.Equal(TabManager.MYSTERY, TabManager.getInstance().getActiveTab());
        Assert.True(game.saw("[toast] You have no mystery cases"));
    }

    [Fact]
    public void AWatchedAdAddsACaseStartsTheCooldownAndAsksForNotificationsOnce()
    {
        Game game = mysteryTab();
        // A result reported as not successful adds nothing, so the count stays at 2.
        AdColony.OnV4VCResult(false, "case", 0);
        Assert.Equal(2, MysteryOpeningPrepare.getCasesCount());
        game.run("call MysteryOpeningPrepare showAd", "wait 1");
        Assert.Equal(3, MysteryOpeningPrepare.getCasesCount());
        // Any one of three log phrasings counts as proof that the ad completed.
        Assert.True(game.saw("played to the end") || game.saw("OnV4VCResult") || game.saw("Ad finished"));
        // The 15-minute cooldown shown here matches the 900-second notification scheduled once the
        // prompt is answered yes.
        Assert.Equal("Next reward in 00:15", Game.find<Text>("CooldownText").text);
        // The notification prompt appears once, right after the first rewarded ad.
        Assert.Equal(1, game.count("[MsgBox] Question"));
        game.run("answer yes");
        Assert.True(game.saw("[Notification] #1 in 900 s"));
        // A second ad during the cooldown adds no case, shows the remaining time in a toast and
        // does not ask about notifications again.
        game.run("call MysteryOpeningPrepare showAd", "wait 1");
        Assert.Equal(3, MysteryOpeningPrepare.getCasesCount());
        Assert.True(game.saw("[toast] Next reward in"));
        Assert.Equal(1, game.count("[MsgBox] Question"));
    }

    [Fact]
    public void PurchasesAreUnpaidSoNothingIsAddedAndAdsStay()
    {
        // With the default store, buying a 10-case bundle fails with a toast, and the count is
        // unchanged.
        Game game = mysteryTab().run("call MysteryOpeningPrepare buyProduct 10");
        Assert.True(game.saw("[toast] Purchase failed"));
        Assert.Equal(2, MysteryOpeningPrepare.getCasesCount());
        // Seven is not an offered bundle size, so it is rejected before any purchase.
        game.run("call MysteryOpeningPrepare buyProduct 7");
        Assert.True(game.saw("Cases count not valid!"));
        // Each of the two attempts logs exactly one line: "BUY PRODUCT" for 10 and the
        // invalid-count message for 7.
        Assert.Equal(2, game.count("BUY PRODUCT") + game.count("Cases count not valid!"));
        game.run("call GameManager removeAds");
        // An unpaid ad removal leaves ads enabled.
        Assert.True(AppSettings.showAds);
        game.run("call GameManager openTab 1");
        // Walks from the remove-ads button through its children down to the price label, which
        // shows the store price of the ad removal.
        Assert.Equal("$1.99", Game.find<Text>("RemoveAdsButton").transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void PaidPurchasesAddTheBundleAndRemoveAds()
    {
        Game game = mysteryTab();
        // The store is swapped after startup, so only the purchases below go through the paying
        // store.
        InAppPurchaseManager.MainInAppAPI = new PaidStore();
        game.run("call MysteryOpeningPrepare buyProduct 10");
        // The starting 2 cases plus the 10-case bundle gives 12.
        Assert.Equal(12, MysteryOpeningPrepare.getCasesCount());
        game.run("call GameManager removeAds");
        // A paid removal is recorded both in the app settings and in the purchase manager.
        Assert.False(AppSettings.showAds);
        Assert.True(IAPManager.getInstance().isAdsRemoved());
    }

    [Fact]
    public void InterstitialsComeAfterTheAdDelayNotOverADialogAndBannersShowOnTheMenuOnly()
    {
        // An ad delay of 20 seconds and an empty campaign list, so no custom banner can replace
        // the ad banner.
        string settings = Game.settingsFile("{\"newest_version\":\"1.0\",\"ad_delay\":20.0,\"vungle\":0,\"ads\":[]}");
        Game game = new Game(settingsFile: settings).run("wait 3");
        Assert.True(game.saw("No matching campaign found"));
        // The last banner line decides the banner's current state: on the menu it is shown at the
        // top.
        Assert.Contains("banner YOUR_ADMOB_BANNER_UNIT_ID at Top shown", game.log.Last(l => l.Contains("[AdMob] banner")));
        game.run("call GameManager openTab 2");
        // Leaving the menu hides the banner, and no interstitial appears before the ad delay has
        // passed.
        Assert.Contains("hidden", game.log.Last(l => l.Contains("[AdMob] banner")));
        Assert.Equal(0, game.count("[AdMob] interstitial"));
        // Keeps the count of "shown" lines so a later re-show can be detected as exactly one more.
        int shown = game.count("at Top shown");
        // Waiting 20 seconds lets the ad delay elapse; returning to the menu shows the banner
        // again.
        game.run("wait 20", "call GameManager openTab 0");
        Assert.Equal(shown + 1, game.count("at Top shown"));
        game.run("call GameManager openTab 2");
        // By the time tab 2 is opened after the delay, exactly one interstitial has been logged.
        Assert.Equal(1, game.count("[AdMob] interstitial"));
        game.run("wait 25");
        // A message box opened after a further 25 seconds must block the interstitial on the next
        // tab change.
        PoqXert.MessageBox.MsgBox.Show(0, "text", "caption", (id, result) => { });
        game.run("call GameManager openTab 0");
        Assert.Equal(1, game.count("[AdMob] interstitial"));
        // Once the dialog is closed, the next tab change shows the second interstitial.
        PoqXert.MessageBox.MsgBox.Close();
        game.run("call GameManager openTab 2");
        Assert.Equal(2, game.count("[AdMob] interstitial"));
    }

    [Fact]
    public void EveryHundredFiftiethOpeningAndEachLevelUpAddMysteryCases()
    {
        Game game = mysteryTab();
        // Setting the counter to 149 makes the next opening the 150th.
        PlayerPrefs.SetInt("cases_opened", 149);
        game.run("call MysteryOpeningPrepare startOpening");
        // The opening takes one case and the milestone adds one back: 2 - 1 + 1 = 2.
        Assert.Equal(2, MysteryOpeningPrepare.getCasesCount());
        Assert.True(game.saw("[toast] Mystery cases added!"));
        // 30 XP reaches level 1, and the level-up adds two cases, taking the count from 2 to 4.
        LevelSystem.getInstance().addExp(30);
        Assert.Equal(4, MysteryOpeningPrepare.getCasesCount());
        // The level-up toast appears only after a short delay, hence the 0.2-second wait.
        game.run("wait 0.2");
        Assert.True(game.saw("[toast] Level up - Silver II! 2 Mystery Cases added!"));
    }
}
