// The case list, a case's preparation, opening, the result and its price, save /
// discard / share, the preview; and the rules they rest on: drop odds, price checks, conditions.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OpeningTests
{
    /// <summary>
    /// Returns the text of the UI Text component found under the given name.
    /// </summary>
    private static string text(string name)
    {
        return Game.find<Text>(name).text;
    }

    /// <summary>
    /// Starts the game, opens the case list, selects the named case and starts an opening. The
    /// 11-second wait lets the animation end, so the result tab is showing on return.
    /// </summary>
    private static Game opened(string caseName)
    {
        return new Game().run("wait 3", "call GameManager openTab 2", "click \"case_" + caseName + "\"", "call OpeningPrepare startOpening", "wait 11");
    }

    [Fact]
    public void TheCaseListShowsEveryCaseAndACasePreparationShowsNamePriceAndOpenings()
    {
        Game game = new Game().run("wait 3", "call GameManager openTab 2");
        // Each line of "show" is an object path followed by its visible text.
        List<string> shown = game.show();
        // Counts one name label per case entry in the list: 27 cases.
        Assert.Equal(27, shown.Count(l => l.Contains("/Holder/Name: ")));
        Assert.Contains("Cases/Scroll/CasesList/case_Chroma 2 Case/Holder/Name: Chroma 2 Case", shown);
        game.run("click \"case_Chroma 2 Case\"");
        Assert.Equal(TabManager.OPENING_PREPARE, TabManager.getInstance().getActiveTab());
        Assert.Contains("Chroma 2 Case", text("Title"));
        // The key price is shown in euros with two decimals.
        Assert.Equal("2.35€", text("KeyPriceValue"));
        // Data is fresh, so this case has not been opened yet.
        Assert.Equal("0", text("OpenedValue"));
    }

    [Fact]
    public void AnOpeningShowsTheDropWithItsMarketPriceAndRecordsStatsAndXP()
    {
        Game game = opened("Chroma 2 Case");
        Assert.Equal(TabManager.OPENING_RESULT, TabManager.getInstance().getActiveTab());
        // Strips the 9-character "dropped: " prefix and splits on " | ". For example, "dropped:
        // AK-47 | Redline" gives ["AK-47", "Redline"]. The name label only has to end with the
        // first part, so a prefix such as "StatTrak™ " still matches.
        string[] drop = game.log.First(l => l.StartsWith("dropped: ")).Substring(9).Split(" | ");
        Assert.EndsWith(drop[0], text("Name"));
        Assert.Equal(drop[1], text("Lore"));
        // The market price comes from a query whose answer reports success.
        Assert.True(game.saw("Query info: {\"success\":true"));
        // The price reads as a number with optional decimals, a space and the euro sign, and it
        // must not be zero.
        Assert.Matches(@"^\d+(\.\d+)? €$", text("PriceText"));
        Assert.NotEqual("0 €", text("PriceText"));
        Assert.Equal(1, StatsManager.getInstance().getTotalCasesDropped());
        // The per-case counter is looked up by the case's internal name, "chroma2".
        Assert.Equal(1, StatsManager.getInstance().getCaseOpened(CaseManager.getInstance().getCaseByName("chroma2")));
        Assert.True(LevelSystem.getInstance().getExp() >= 1);
        // Any exception in the log fails the test and prints the whole log as the message.
        Assert.False(game.saw("Exception"), string.Join("\n", game.log));
    }

    [Fact]
    public void ASouvenirPackageDropsSouvenirs()
    {
        opened("Cobblestone Souvenir Package");
        Assert.StartsWith("Souvenir ", text("Name"));
    }

    [Fact]
    public void SaveKeepsTheDropAcrossARestartDiscardDoesNotAndShareSharesAndSaves()
    {
        // Saving returns to the case preparation and stores the drop in the inventory. The
        // inventory is written to eq.save in the app files folder.
        Game game = opened("Chroma 2 Case").run("call OpeningResult save");
        Assert.Equal(TabManager.OPENING_PREPARE, TabManager.getInstance().getActiveTab());
        Assert.Single(Inventory.getInstance().getSkins());
        Assert.True(File.Exists(Host.appFiles + "/eq.save"));
        // The restart keeps the data folder, so the saved skin is loaded again.
        game = game.restart().run("wait 3", "call GameManager openTab 2", "click \"case_Chroma 2 Case\"");
        Assert.Single(Inventory.getInstance().getSkins());
        game.run("call OpeningPrepare startOpening", "wait 11", "call OpeningResult discard");
        Assert.Single(Inventory.getInstance().getSkins());
        // Sharing adds the drop as the second inventory skin. The half-second wait lets the share
        // text reach the log.
        game.run("call OpeningPrepare startOpening", "wait 11", "call OpeningResult share", "wait 0.5");
        Skin shared = Inventory.getInstance().getSkins()[1];
        // The expected text is built from the shared skin itself; the StatTrak prefix is present
        // only when the skin is StatTrak.
        Assert.True(game.saw("I just got " + (shared.isStatTrak() ? "StatTrak " : "") + shared.getWeapon() + " | " + shared.getSkinName()));
        Assert.Equal(TabManager.OPENING_PREPARE, TabManager.getInstance().getActiveTab());
    }

    [Fact]
    public void ThePreviewShowsTheCaseSkinsAndTheHiddenKnifeAndBackReturnsToTheCase()
    {
        Game game = new Game().run("wait 3", "call GameManager openTab 2", "click \"case_Chroma 2 Case\"", "call OpeningPrepare previewSkins");
        List<string> shown = game.show();
        // The hidden knife appears as a placeholder entry with a fixed name.
        Assert.Contains("SkinsPreview/Scroll/PreviewList/knife/Holder/Name: ★ Rare Special Item ★", shown);
        // Counts one lore label per skin entry, so the preview must list exactly the case's skins.
        Assert.Equal(CaseManager.getInstance().getCaseByName("chroma2").getSkins().Count, shown.Count(l => l.Contains("/skin_") && l.Contains("/Holder/Lore: ")));
        game.run("back");
        Assert.Equal(TabManager.OPENING_PREPARE, TabManager.getInstance().getActiveTab());
        game.run("call GameManager openTab 2", "click \"case_Operation Wildfire Case\"", "call OpeningPrepare previewSkins");
        // A different case shows a different knife icon, so the knife entry follows the selected
        // case.
        Assert.Contains("SkinsPreview/Scroll/PreviewList/knife/Icon: [image] bowieKnife", game.show());
    }

    [Fact]
    public void RollsHoldStatTraksAndHiddenKnivesAtTheirOddsAndMysteryAndSouvenirDrawTheirOwn()
    {
        // Opens tab 3, which contains the object named "roller" used below.
        new Game().run("wait 3", "call GameManager openTab 3");
        OpeningManager roller = Game.find<OpeningManager>("roller");
        CaseManager cases = CaseManager.getInstance();
        // Runs 100 openings directly on the roller, without the animation wait.
        for (int i = 0; i < 100; i++)
            roller.startOpening(cases.getCaseByName("chroma2"));
        // Reads the label under child 2/0 of every item frame in the strip, including inactive
        // frames, skipping the first frame found.
        List<string> names = roller.transform.GetChild(0).GetChild(0).GetComponentsInChildren<ItemFrame>(true).Skip(1).Select(f => f.transform.GetChild(2).GetChild(0).GetComponent<Text>().text).ToList();
        // Frames accumulate across calls: 100 openings of 35 frames each gives 3500.
        Assert.Equal(3500, names.Count);
        // Between 180 and 450 StatTrak labels, that is roughly 5% to 13% of 3500.
        Assert.InRange(names.Count(n => n.StartsWith("StatTrak™")), 180, 450);
        // At least one hidden knife in 3500 frames but no more than 40.
        Assert.InRange(names.Count(n => n == "★ Rare Special Item ★"), 1, 40);
        // Draws from the private mystery and souvenir helpers through reflection.
        System.Reflection.MethodInfo mystery = typeof(OpeningManager).GetMethod("randomMystery", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        System.Reflection.MethodInfo cache = typeof(OpeningManager).GetMethod("randomCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        List<Skin> drops = Enumerable.Range(0, 3000).Select(i => (Skin)mystery.Invoke(roller, new object[] { cases.getCaseByName("mysteryCase") })).ToList();
        // Over 3000 mystery draws, gold items must occur and white items never.
        Assert.Contains(drops, s => s.getSkinRarity() == SkinRarity.GOLD);
        Assert.DoesNotContain(drops, s => s.getSkinRarity() == SkinRarity.WHITE);
        List<Skin> souvenirs = Enumerable.Range(0, 500).Select(i => (Skin)cache.Invoke(roller, new object[] { cases.getCaseByName("cache") })).ToList();
        // Every souvenir draw is a souvenir, with rarity between LIGHT_BLUE and VIOLET inclusive.
        // This relies on the order of the rarity enum.
        Assert.All(souvenirs, s => Assert.True(s.isSouvenir() && s.getSkinRarity() >= SkinRarity.LIGHT_BLUE && s.getSkinRarity() <= SkinRarity.VIOLET));
    }

    [Fact]
    public void PriceChecksUseTheCacheRetryInFieldTestedFallBackToRarePricesAndKeepThePriceOffline()
    {
        Game game = new Game().run("wait 3");
        PriceCheck check = PriceCheck.getInstance();
        List<float> prices = new List<float>();
        // The trailing constructor arguments are the case name and a stored price of 0.
        Skin redline = new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, false, "phoenix", 0);
        check.asyncCheck(redline, prices.Add, null);
        game.run("wait 2");
        // A separate Skin object with the same fields hits the cache, so cache lookups do not
        // depend on object identity.
        check.asyncCheck(new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, false, "phoenix", 0), prices.Add, null);
        game.run("wait 1");
        // The message matches the log text exactly. On failure the last 30 log lines are printed.
        Assert.True(game.saw("Returing cached value"), string.Join("\n", game.log.Skip(game.log.Count - 30)));
        Assert.Equal(2, prices.Count);
        Assert.Equal(prices[0], prices[1]);

        List<SkinCondition> conditions = new List<SkinCondition>();
        Skin unknown = new Skin("AK-47", "No Such Skin", SkinRarity.VIOLET, SkinCondition.FACTORY_NEW, false, false, "phoenix", 0);
        // An unknown skin fails in its own condition and then again after a retry in field-tested
        // condition. The 8-second wait covers both queries.
        check.asyncCheck(unknown, prices.Add, conditions.Add);
        game.run("wait 8");
        Assert.Equal(2, game.count("Safe error"));
        // The retry asks for the same name with "(FIELD-TESTED)", URL-encoded.
        Assert.Contains(game.log, l => l.Contains("No%20Such%20Skin%20%28FIELD-TESTED%29"));
        // After both failures the price reported is 0, and the condition callback is never called.
        Assert.Equal(0f, prices[2]);
        Assert.Empty(conditions);

        // An empty answer falls back to fixed prices: Dragon Lore 1500, Asiimov 400 and a white
        // skin 0.1. These follow the three prices already collected.
        check.analyseAnswer("{}", new Skin("AWP", "Dragon Lore", SkinRarity.RED), prices.Add, null, false);
        check.analyseAnswer("{}", new Skin("AWP", "Asiimov", SkinRarity.RED), prices.Add, null, false);
        check.analyseAnswer("{}", new Skin("P250", "Sand Dune", SkinRarity.WHITE), prices.Add, null, false);
        Assert.Equal(new[] { 1500f, 400f, 0.1f }, prices.Skip(3));

        // Without internet the check returns the skin's own stored price (3.5) and shows a toast.
        Application.internetReachability = NetworkReachability.NotReachable;
        check.asyncCheck(new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.WELL_WORN, false, false, "phoenix", 3.5f), prices.Add, null);
        game.run("wait 0.5");
        Assert.Equal(3.5f, prices.Last());
        Assert.True(game.saw("[toast] No internet connection"));
    }

    [Fact]
    public void AQueryStartedAsAnEarlierOneTimesOutStillGetsItsPrice()
    {
        Game game = new Game().run("wait 3");
        List<float> prices = new List<float>();
        PriceCheck.getInstance().asyncCheck(new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, false, "phoenix", 0), prices.Add, null);
        // Waiting 7.1 seconds starts the second query while the first one is timing out. Both
        // callbacks must still fire.
        game.run("wait 7.1");
        PriceCheck.getInstance().asyncCheck(new Skin("AWP", "Asiimov", SkinRarity.RED, SkinCondition.FIELD_TESTED, false, false, "phoenix", 0), prices.Add, null);
        game.run("wait 1");
        Assert.Equal(2, prices.Count);
    }

    [Fact]
    public void AResultPriceWithADecimalCommaIsReadInEveryCulture()
    {
        // toFloat is private, so it is reached through reflection.
        MethodInfo toFloat = typeof(ResultsManager).GetMethod("toFloat", BindingFlags.NonPublic | BindingFlags.Instance);
        CultureInfo culture = CultureInfo.CurrentCulture;
        // In German formatting the comma is the decimal separator, so "4,20€" must read as 4.2.
        // The previous culture is restored in finally so later tests keep theirs.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(4.2f, (float)toFloat.Invoke(new ResultsManager(), new object[] { "4,20€" }));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ConditionsFollowTheSkinsRules()
    {
        // Builds the game without loading a scene, which is enough for the skin rules.
        new Game(scene: false);
        Skin titanium = new Skin("Karambit", "Blue Titanium", SkinRarity.GOLD);
        // Blue Titanium is always factory new, whatever condition is set.
        titanium.setCondition(SkinCondition.BATTLE_SCARRED);
        Assert.Equal(SkinCondition.FACTORY_NEW, titanium.getCondition());
        titanium.setCondition(SkinCondition.WELL_WORN);
        Assert.Equal(SkinCondition.FACTORY_NEW, titanium.getCondition());
        Skin doppler = new Skin("Karambit", "Doppler", SkinRarity.GOLD);
        doppler.setCondition(SkinCondition.BATTLE_SCARRED);
        // Doppler is only ever factory new or minimal wear.
        Assert.Contains(doppler.getCondition(), new[] { SkinCondition.FACTORY_NEW, SkinCondition.MINIMAL_WEAR });
        Skin asiimov = new Skin("AWP", "Asiimov", SkinRarity.RED);
        asiimov.setCondition(SkinCondition.MINIMAL_WEAR);
        // Asiimov moves minimal wear up to field-tested but keeps well-worn as set.
        Assert.Equal(SkinCondition.FIELD_TESTED, asiimov.getCondition());
        Skin worn = new Skin("AWP", "Asiimov", SkinRarity.RED);
        worn.setCondition(SkinCondition.WELL_WORN);
        Assert.Equal(SkinCondition.WELL_WORN, worn.getCondition());
        Skin rust = new Skin("Sawed-Off", "Rust Coat", SkinRarity.LIGHT_BLUE);
        rust.setCondition(SkinCondition.FACTORY_NEW);
        // Rust Coat turns factory new into battle-scarred.
        Assert.Equal(SkinCondition.BATTLE_SCARRED, rust.getCondition());
    }
}
