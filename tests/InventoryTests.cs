// The inventory (list, sort, filter, inspect, price, remove, back) and the trade-up contract, with
// the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests start a full scene, wait 3 s, add skins through Inventory.addSkin and open tab 6;
/// restart() then checks what was saved.
/// </summary>
public class InventoryTests
{
    /// <summary>
    /// Every test skin is Field-Tested and from chroma2 unless told otherwise, with a price of 1 by
    /// default.
    /// </summary>
    private static Skin skin(string weapon, string name, SkinRarity rarity, float price = 1f, bool stattrak = false, bool souvenir = false, string caseName = "chroma2")
    {
        return new Skin(weapon, name, rarity, SkinCondition.FIELD_TESTED, stattrak, souvenir, caseName, price);
    }

    // A game with these skins saved in its inventory, on the inventory tab.
    private static Game inventory(params Skin[] skins)
    {
        Game game = new Game().run("wait 3");
        foreach (Skin s in skins)
            Inventory.getInstance().addSkin(s);
        return game.run("call GameManager openTab 6");
    }

    private static List<string> listed()
    {
        // GameObject.Find returns only active objects, so the panel must be showing; its active
        // children are read in display order, and buttons a filter hides are left out.
        Transform panel = GameObject.Find("skinPanel").transform;
        return Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).gameObject).Where(g => g.activeSelf).Select(g => g.GetComponent<SkinButton>().getSkin().getSkinName()).ToList();
    }

    private static void inspect(Game game, Skin s, string action = null)
    {
        // Buttons are named skin_ plus the unique ID, so skins with the same weapon and name are
        // told apart.
        game.run("click \"skin_" + s.getUniqueID() + "\"");
        if (action != null)
            game.run("call SkinInspect " + action);
    }

    [Fact]
    public void TheListShowsEverySavedSkinWithTheCounter()
    {
        Game game = inventory(skin("AK-47", "Elite Build", SkinRarity.BLUE), skin("P250", "Valence", SkinRarity.BLUE));
        List<string> shown = game.show();
        Skin first = Inventory.getInstance().getSkins()[0];
        // show() returns only the lines it printed, and the full hierarchy path of the first
        // skin's name text must be among them.
        Assert.Contains("Inventory/Scroll/skinPanel/skin_" + first.getUniqueID() + "/Holder/Lore: Elite Build", shown);
        // The counter shows the stored skins over a capacity of 350.
        Assert.Equal("2/350 skins", Game.find<Text>("SkinCounter").text);
    }

    [Fact]
    public void SortFollowsPriceQualityNameThenDate()
    {
        // The keys are set so each order can be recognised: price 9, 4, 2 gives Elite Build, Eco,
        // Heat; quality PINK, VIOLET, BLUE gives Eco, Heat, Elite Build; timestamps 3, 2, 1,
        // newest first, give Elite Build, Eco, Heat, the same as the price order.
        Skin a = skin("MAG-7", "Heat", SkinRarity.VIOLET, 2f), b = skin("AK-47", "Elite Build", SkinRarity.BLUE, 9f), c = skin("Galil AR", "Eco", SkinRarity.PINK, 4f);
        a.timestamp = "1/a";
        b.timestamp = "3/b";
        c.timestamp = "2/c";
        // The first click orders by price, highest first.
        Game game = inventory(a, b, c).run("call SortButton clicked", "wait 1");
        Assert.Equal(new[] { "Elite Build", "Eco", "Heat" }, listed());
        // The second click orders by quality, highest rarity first.
        game.run("call SortButton clicked", "wait 1");
        Assert.Equal(new[] { "Eco", "Heat", "Elite Build" }, listed());
        // After two more clicks with no wait between them the list reads Elite Build, Eco, Heat,
        // which is timestamps 3, 2, 1, newest first.
        game.run("call SortButton clicked", "call SortButton clicked");
        Assert.Equal(new[] { "Elite Build", "Eco", "Heat" }, listed());
        // One more click gives Heat, Eco, Elite Build, which is both oldest first and cheapest
        // first.
        game.run("wait 1", "call SortButton clicked", "wait 1");
        Assert.Equal(new[] { "Heat", "Eco", "Elite Build" }, listed());
    }

    [Fact]
    public void FiltersShowOnlyTheMatchingTypeWeaponOrQuality()
    {
        // Valence is the only StatTrak skin and Dragon Lore the only souvenir, so type entries 1
        // and 2 each show one skin and entry 3 shows the other three.
        Game game = inventory(skin("AK-47", "Elite Build", SkinRarity.BLUE), skin("P250", "Valence", SkinRarity.LIGHT_BLUE, stattrak: true),
            skin("AWP", "Dragon Lore", SkinRarity.RED, souvenir: true), skin("Karambit", "Fade", SkinRarity.GOLD), skin("SCAR-20", "Cardiac", SkinRarity.PINK));
        game.run("call TypeFilter OnItemClicked 1");
        Assert.Equal(new[] { "Valence" }, listed());
        game.run("call TypeFilter OnItemClicked 2");
        Assert.Equal(new[] { "Dragon Lore" }, listed());
        game.run("call TypeFilter OnItemClicked 3");
        Assert.Equal(new[] { "Elite Build", "Fade", "Cardiac" }, listed());
        // Each filter is set back to entry 0, which shows all, before the next filter is tried;
        // weapon entry 3 shows the AWP and the SCAR-20, entry 2 the AK-47 and entry 7 the
        // Karambit.
        game.run("call TypeFilter OnItemClicked 0", "call WeaponFilter OnItemClicked 3");
        Assert.Equal(new[] { "Dragon Lore", "Cardiac" }, listed());
        game.run("call WeaponFilter OnItemClicked 2");
        Assert.Equal(new[] { "Elite Build" }, listed());
        game.run("call WeaponFilter OnItemClicked 7");
        Assert.Equal(new[] { "Fade" }, listed());
        // Quality entries 3 and 2 select BLUE and LIGHT_BLUE, the rarities of Elite Build and
        // Valence.
        game.run("call WeaponFilter OnItemClicked 0", "call QualityFilter OnItemClicked 3");
        Assert.Equal(new[] { "Elite Build" }, listed());
        game.run("call QualityFilter OnItemClicked 2");
        Assert.Equal(new[] { "Valence" }, listed());
        game.run("call QualityFilter OnItemClicked 0");
        Assert.Equal(5, listed().Count);
    }

    [Fact]
    public void InspectShowsTheSkinCheckPricesSavesTheMarketPriceAndRemoveDeletesIt()
    {
        // A price of 0 shows as "0 €" until checkPrices fetches a price from the stub server.
        Skin s = skin("AK-47", "Elite Build", SkinRarity.BLUE, 0f);
        Game game = inventory(s, skin("P250", "Valence", SkinRarity.BLUE));
        inspect(game, s);
        Assert.Equal("Rifle", Game.find<Text>("TYPE").text);
        Assert.Equal("Field-Tested", Game.find<Text>("EXTERIOR").text);
        Assert.Equal(s.getDropDate(), Game.find<Text>("DROP_DATE").text);
        Assert.Equal("Chroma2", Game.find<Text>("COLLECTION").text);
        Assert.Equal("0 €", Game.find<Text>("STEAM_PRICE").text);
        game.run("call SkinInspect checkPrices", "wait 2");
        Assert.True(s.getPrice() > 0);
        // The shown price is the saved price passed through CurrencyManager.getPrice, followed by
        // the euro sign.
        Assert.Equal(CurrencyManager.getPrice(s.getPrice()) + " €", Game.find<Text>("STEAM_PRICE").text);
        float price = s.getPrice();
        // restart() saves PlayerPrefs and starts on the same data folder again, so the fetched
        // price must have been saved with the skin.
        game = game.restart().run("wait 3", "call GameManager openTab 6");
        Assert.Equal(price, Inventory.getInstance().getSkins()[0].getPrice());
        s = Inventory.getInstance().getSkins()[0];
        inspect(game, s, "removeSkin");
        // removeSkin asks for confirmation, and the next restart shows whether the removal was
        // saved.
        game.run("answer yes");
        Assert.DoesNotContain("Elite Build", listed());
        game = game.restart().run("wait 3", "call GameManager openTab 6");
        Assert.Equal(new[] { "Valence" }, Inventory.getInstance().getSkins().Select(k => k.getSkinName()));
        inspect(game, Inventory.getInstance().getSkins()[0], "removeSkin");
        game.run("answer yes").restart();
        Assert.Empty(Inventory.getInstance().getSkins());
    }

    [Fact]
    public void APriceAnsweredAfterAnotherSkinIsInspectedOrItsSkinRemovedStaysWithThatSkin()
    {
        // a and c have no price while b has 3, so a late answer can be told apart from the price
        // on screen.
        Skin a = skin("AK-47", "Elite Build", SkinRarity.BLUE, 0f), b = skin("P250", "Valence", SkinRarity.BLUE, 3f), c = skin("MAG-7", "Heat", SkinRarity.VIOLET, 0f);
        Game game = inventory(a, b, c);
        // The price for a is requested and b is inspected before the answer arrives; the answer
        // must go to a while the panel keeps showing b's 3 €.
        inspect(game, a, "checkPrices");
        inspect(game, b);
        game.run("wait 2");
        Assert.True(a.getPrice() > 0);
        Assert.Equal("3 €", Game.find<Text>("STEAM_PRICE").text);
        // c's price is requested and c is removed before the answer arrives; the late answer must
        // not raise an exception.
        inspect(game, c, "checkPrices");
        inspect(game, c, "removeSkin");
        game.run("answer yes", "wait 2");
        Assert.False(game.saw("Exception"), string.Join("\n", game.log.Where(l => l.Contains("Exception"))));
    }

    [Fact]
    public void AnUnreadableInventoryFileIsBackedUp()
    {
        Game game = new Game().run("wait 0.1");
        // eq.save in the app files folder is the inventory file, and this text cannot be read as
        // one.
        File.WriteAllText(Host.appFiles + "/eq.save", "not an inventory");
        game = game.restart().run("wait 0.2");
        Assert.True(game.saw("[toast] Error while reading inventory from file. Backup created."));
        // The unreadable file is copied unchanged to backup/eq.save, and the inventory starts
        // empty.
        Assert.Equal("not an inventory", File.ReadAllText(Host.appFiles + "/backup/eq.save"));
        Assert.Empty(Inventory.getInstance().getSkins());
    }

    [Fact]
    public void ContractsRefuseMixedSkinsAndAnEleventhThenTradeTenForOneHigherFromAnInputsCase()
    {
        Game game = new Game().run("wait 3");
        // Two BLUE chroma2 skins, six copies each, cut to eleven: ten fill a contract and the
        // eleventh tests the limit.
        List<Skin> blues = CaseManager.getInstance().getCaseByName("chroma2").getSkins().Where(k => k.getSkinRarity() == SkinRarity.BLUE).Take(2).SelectMany(k => Enumerable.Range(0, 6).Select(i => skin(k.getWeapon(), k.getSkinName(), SkinRarity.BLUE))).Take(11).ToList();
        // Each of these breaks one rule of a BLUE contract with no StatTrak or souvenir skins:
        // higher rarity, StatTrak, souvenir.
        Skin violet = skin("MAG-7", "Heat", SkinRarity.VIOLET), stattrak = skin("P250", "Valence", SkinRarity.BLUE, stattrak: true), souvenir = skin("MP9", "Dark Age", SkinRarity.BLUE, souvenir: true, caseName: "cobblestone");
        foreach (Skin s in blues.Concat(new[] { violet, stattrak, souvenir }))
            Inventory.getInstance().addSkin(s);
        game.run("call GameManager openTab 6");
        for (int i = 0; i < 10; i++)
            inspect(game, blues[i], "tradeup");
        Assert.Equal("Contract: 10/10 items", Game.find<Text>("ContractCount").text);
        inspect(game, blues[10], "tradeup");
        Assert.True(game.saw("\"Contract full\""));
        // After each refusal the dialog is answered; the filters are set back to entry 0 so the
        // remaining skins are active and can be found to be clicked.
        game.run("answer ok", "call QualityFilter OnItemClicked 0", "call TypeFilter OnItemClicked 0");
        inspect(game, violet, "tradeup");
        Assert.True(game.saw("\"Wrong rarity\""));
        game.run("answer ok");
        inspect(game, stattrak, "tradeup");
        Assert.True(game.saw("You cant add stattrak skin to non-stattrak contract"));
        game.run("answer ok");
        inspect(game, souvenir, "tradeup");
        Assert.True(game.saw("You cant add souvenir skin to non-souvenir contract"));
        // The ten BLUE inputs trade for one VIOLET chroma2 skin, found by the name shown in Lore;
        // of the 14 skins added, 10 were traded, which matches the count of 4.
        game.run("answer ok", "call contracts createContract", "wait 0.1");
        Assert.Equal(TabManager.OPENING_RESULT, TabManager.getInstance().getActiveTab());
        Skin made = CaseManager.getInstance().getCaseByName("chroma2").getSkins().Single(k => k.getSkinName() == Game.find<Text>("Lore").text);
        Assert.Equal(SkinRarity.VIOLET, made.getSkinRarity());
        Assert.Equal(4, Inventory.getInstance().getSkins().Count);
        Assert.Equal(1, StatsManager.getInstance().getInt("contracts_created"));

        game.run("call GameManager openTab 6");
        // The eleventh blue starts a new contract at 1/10, and after clearAll the contract panel
        // is gone or inactive.
        inspect(game, blues[10], "tradeup");
        Assert.Equal("Contract: 1/10 items", Game.find<Text>("ContractCount").text);
        game.run("call contracts clearAll");
        Assert.Null(GameObject.Find("ContractInfo"));
    }

    [Fact]
    public void AContractWithNoHigherRarityInItsCaseIsRefusedAndKeepsItsSkins()
    {
        // Ten souvenir VIOLET skins from cache, for which the game reports no higher quality; the
        // refusal must keep all ten in the inventory.
        List<Skin> violets = Enumerable.Range(0, 10).Select(i => skin("Galil AR", "Cerberus", SkinRarity.VIOLET, souvenir: true, caseName: "cache")).ToList();
        Game game = inventory(violets.ToArray());
        violets.ForEach(s => inspect(game, s, "tradeup"));
        game.run("call contracts createContract");
        Assert.True(game.saw("This collection has no item of a higher quality."));
        Assert.Equal(10, Inventory.getInstance().getSkins().Count);
    }

    [Fact]
    public void AContractResultsConditionFollowsTheModelsCondition()
    {
        new Game().run("wait 0.1", "call GameManager openTab 6");
        // getNewCondition is private, so it is called through reflection on the live
        // TradeupManager.
        MethodInfo newCondition = typeof(TradeupManager).GetMethod("getNewCondition", BindingFlags.NonPublic | BindingFlags.Instance);
        TradeupManager tradeup = TradeupManager.getInstance();
        // 300 calls per input collect every condition returned, and set equality fails on a
        // missing or extra one: Factory New gives FN or MW, Minimal Wear FN, MW or FT,
        // Field-Tested FT or MW, Battle-Scarred BS, WW or FT.
        Func<SkinCondition, HashSet<SkinCondition>> results = c => new HashSet<SkinCondition>(Enumerable.Range(0, 300).Select(i => (SkinCondition)newCondition.Invoke(tradeup, new object[] { c })));
        Assert.Equal(new HashSet<SkinCondition> { SkinCondition.MINIMAL_WEAR, SkinCondition.FACTORY_NEW }, results(SkinCondition.FACTORY_NEW));
        Assert.Equal(new HashSet<SkinCondition> { SkinCondition.FIELD_TESTED, SkinCondition.MINIMAL_WEAR }, results(SkinCondition.FIELD_TESTED));
        Assert.Equal(new HashSet<SkinCondition> { SkinCondition.FIELD_TESTED, SkinCondition.MINIMAL_WEAR, SkinCondition.FACTORY_NEW }, results(SkinCondition.MINIMAL_WEAR));
        Assert.Equal(new HashSet<SkinCondition> { SkinCondition.BATTLE_SCARRED, SkinCondition.WELL_WORN, SkinCondition.FIELD_TESTED }, results(SkinCondition.BATTLE_SCARRED));
    }

    [Fact]
    public void AKnifeLeftPinkByAnOldSaveIsFixedOnLoad()
    {
        Game game = new Game().run("wait 0.1");
        // A Karambit saved as PINK must load as GOLD after the restart.
        Inventory.getInstance().addSkin(skin("Karambit", "Fade", SkinRarity.PINK));
        game.restart();
        Assert.Equal(SkinRarity.GOLD, Inventory.getInstance().getSkins()[0].getSkinRarity());
    }

    [Fact]
    public void BackOnTheInventoryReturnsWhereItWasOpenedFrom()
    {
        // With no flag set, back leads to the profile; each flag set after the tab opens sends
        // back to the roulette or the jackpot.
        Game game = inventory().run("back");
        Assert.Equal(TabManager.PROFILE, TabManager.getInstance().getActiveTab());
        game.run("call GameManager openTab 6");
        Inventory.getInstance().eqOpenedFromRoulette = true;
        game.run("back");
        Assert.Equal(TabManager.ROULETTE, TabManager.getInstance().getActiveTab());
        game.run("call GameManager openTab 6");
        Inventory.getInstance().eqOpenedFromJackpot = true;
        game.run("back");
        Assert.Equal(TabManager.JACKPOT, TabManager.getInstance().getActiveTab());
    }
}
