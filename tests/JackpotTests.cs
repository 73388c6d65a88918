// The jackpot (pool list, bots, deposit, join, draw, winnings) and its rules.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Bots and draws run on game time, so these tests wait many seconds; a random draw is checked for
/// both outcomes.
/// </summary>
public class JackpotTests
{
    /// <summary>
    /// Every test skin is the same RED Field-Tested AWP Asiimov from phoenix, with only its price
    /// changed.
    /// </summary>
    private static Skin asiimov(float price)
    {
        return new Skin("AWP", "Asiimov", SkinRarity.RED, SkinCondition.FIELD_TESTED, false, false, "phoenix", price);
    }

    // The deposit made as a player does: from the jackpot to the inventory, each skin added, back.
    private static void deposit(Game game, IEnumerable<Skin> skins)
    {
        // changeDeposit leads to the inventory, where each skin is clicked and added, and back
        // returns to the jackpot.
        game.run("call Jackpot changeDeposit");
        foreach (Skin s in skins)
            game.run("click \"skin_" + s.getUniqueID() + "\"", "call SkinInspect addToJackpot");
        game.run("back");
    }

    [Fact]
    public void TheJackpotOpensAtLevelOneBotsJoinAndAJoinedPlayerEitherTakesThePoolOrLosesTheDeposit()
    {
        Game game = new Game().run("wait 3", "call GameManager openJackpotTab");
        // The first opening, with no experience yet, is refused with a rank toast, while the pool
        // list already holds more than 22 skins.
        Assert.True(game.saw("[toast] Jackpot unlocks at rank Silver II"));
        Assert.True(JackpotItemsQuery.Instance.getSkinsCount() > 22);
        // 30 experience unlocks the jackpot here; three 20 € skins make the 60 € deposit checked
        // below.
        LevelSystem.getInstance().addExp(30);
        List<Skin> mine = Enumerable.Range(0, 3).Select(i => asiimov(20f)).ToList();
        mine.ForEach(s => Inventory.getInstance().addSkin(s));
        game.run("call GameManager openJackpotTab");
        Assert.Equal(TabManager.JACKPOT, TabManager.getInstance().getActiveTab());
        Assert.Equal("Min: 10€  Max: 7500€", Game.find<Text>("ValueRange").text);
        int bots = JackpotManager.botsCount;
        // After 40 s of game time more bots must have joined, and the pool counter reads n of 25
        // skins.
        game.run("wait 40");
        Assert.True(JackpotManager.botsCount > bots);
        Assert.Matches(@"^\d+/25 skins$", Game.find<Text>("PoolSkins").text);
        deposit(game, mine);
        Assert.Equal("3", Game.find<Text>("DepositCountText").text);
        Assert.Equal("60€", Game.find<Text>("DepositValueText").text);
        game.run("call Jackpot joinToPool");
        // The bot skins are taken right after joining and before the draw, so a win can be checked
        // against this pool.
        List<Skin> pool = JackpotManager.getInstance().bots.SelectMany(b => b.skins).ToList();
        game.run("wait 100");
        Assert.Equal(TabManager.MENU, TabManager.getInstance().getActiveTab());
        Assert.True(PoqXert.MessageBox.MsgBox.isActive());
        Assert.Contains("won the jackpot", PoqXert.MessageBox.MsgBox.message);
        List<Skin> owned = Inventory.getInstance().getSkins();
        // Either outcome passes: a loss must leave none of the deposited skins, and a win must
        // bring every pool skin, at least one marked as from the jackpot, and one win in the
        // secured counter.
        Assert.DoesNotContain(owned, s => mine.Contains(s) && !game.saw("Our player wins the pool!"));
        if (game.saw("Our player wins the pool!"))
        {
            Assert.True(pool.All(owned.Contains));
            Assert.Contains(owned, s => s.isFromJackpot());
            Assert.Equal(1, SecuredData.getSecuredData("jackpotsWon"));
        }
        // Both the played count and today's count rise by one whatever the outcome.
        Assert.Equal(1, StatsManager.getInstance().getInt("jackpotsPlayed"));
        Assert.Equal(1, JackpotManager.todayJackpots);
        Assert.False(game.saw("Exception"), string.Join("\n", game.log.Where(l => l.Contains("Exception"))));
    }

    [Fact]
    public void JoiningInTheEndingPhaseStartsOneDraw()
    {
        Game game = new Game().run("wait 3");
        LevelSystem.getInstance().addExp(30);
        // The skins go straight into the jackpot list, skipping the deposit screens.
        Enumerable.Range(0, 3).Select(i => asiimov(20f)).ToList().ForEach(s => { Inventory.getInstance().addSkin(s); Inventory.getInstance().addToJackpotList(s); });
        game.run("call GameManager openJackpotTab");
        JackpotManager jackpot = JackpotManager.getInstance();
        JackpotBot filler = new JackpotBot();
        filler.setNick("Filler");
        // The filler bot tops the pool up to 19 skins; with 12 already in it, it adds 7.
        for (int i = jackpot.getSkinsCount(); i < 19; i++)
        {
            Skin s = asiimov(20f);
            s.setBotOwnership(true);
            filler.addSkin(s);
        }
        jackpot.addBot(filler);
        // Polls every 0.5 s, at most 40 times or 20 s, until the ending phase is logged.
        for (int i = 0; i < 40 && !game.saw("Jackpot: ending phase"); i++)
            game.run("wait 0.5");
        game.run("call Jackpot joinToPool", "wait 40");
        // Joining in the ending phase must not start a second draw, so the start message appears
        // once.
        Assert.Equal(1, game.count("Startowanie jackpota!"));
    }

    [Fact]
    public void WithoutThePoolListTheLocalListIsBuiltOnOpening()
    {
        // Offline settings leave the pool list empty; reachability is then set so the opening goes
        // ahead and builds a local list.
        Game game = new Game(new Settings { dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "caseopener-tests", System.Guid.NewGuid().ToString("N")), offline = true }).run("wait 3");
        Assert.Equal(0, JackpotItemsQuery.Instance.getSkinsCount());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        LevelSystem.getInstance().addExp(30);
        game.run("call GameManager openJackpotTab");
        Assert.True(game.saw("JACKPOT ERROR DETECTED - CREATING LOCAL LIST"));
        Assert.Equal(TabManager.JACKPOT, TabManager.getInstance().getActiveTab());
        Assert.True(JackpotManager.botsCount > 0 || JackpotItemsQuery.Instance.getSkinsCount() > 22);
    }

    [Fact]
    public void MarketNamesBecomeSkinsOfKnownCasesAndKnivesAndTheRestIsSkipped()
    {
        new Game().run("wait 0.1");
        CasinoSkinDownloader downloader = CasinoSkinDownloader.getInstance();
        int before = JackpotItemsQuery.items.Count;
        // The StatTrak prefix, weapon, name and condition are read from the market name, and the
        // skin is matched to its case, here phoenix with rarity PINK.
        downloader.convertSkin("StatTrak AK-47 | Redline (Minimal Wear)", 5f);
        // A knife gets GOLD, an empty case name and the given price.
        downloader.convertSkin("Karambit | Fade (Factory New)", 300f);
        // The sticker and the unknown skin are skipped, so two skins are added.
        downloader.convertSkin("Sticker | Titan (Holo)", 50f);
        downloader.convertSkin("AK-47 | No Such Skin (Field-Tested)", 5f);
        List<Skin> added = JackpotItemsQuery.items.Skip(before).ToList();
        Assert.Equal(2, added.Count);
        Assert.True(added[0].isStatTrak() && added[0].getWeapon() == "AK-47" && added[0].getCaseName() == "phoenix");
        Assert.Equal(SkinRarity.PINK, added[0].getSkinRarity());
        Assert.Equal(SkinCondition.MINIMAL_WEAR, added[0].getCondition());
        Assert.Equal(SkinRarity.GOLD, added[1].getSkinRarity());
        Assert.Equal(string.Empty, added[1].getCaseName());
        Assert.Equal(300f, added[1].getPrice());
        int listed = JackpotItemsQuery.items.Count;
        // The JSON holds cheap and expensive arrays of name-to-value objects; one skin is added
        // from each.
        downloader.parseSkins("{\"cheap\":[{\"AK-47 | Redline (Field-Tested)\":{\"value\":5}}],\"expensive\":[{\"AWP | Asiimov (Field-Tested)\":{\"value\":60.5}}]}");
        Assert.Equal(2, JackpotItemsQuery.items.Count - listed);
    }

    [Fact]
    public void ASkinsSetForCoinsTakesTheDearestThatFitFromThePoolList()
    {
        new Game().run("wait 3");
        CasinoSkinDownloader downloader = CasinoSkinDownloader.getInstance();
        // 300 coins allow at most 30 € here; the set starts with the dearest pool skin not over 30
        // € and goes down in price.
        List<Skin> set = downloader.getSkinsSet(300);
        Assert.NotEmpty(set);
        Assert.True(set.Sum(s => s.getPrice()) <= 30f);
        Assert.Equal(JackpotItemsQuery.items.Where(s => s.getPrice() <= 30f).Max(s => s.getPrice()), set[0].getPrice());
        Assert.Equal(set.OrderByDescending(s => s.getPrice()).Select(s => s.getPrice()), set.Select(s => s.getPrice()));
    }

    [Fact]
    public void TheDrawGivesEachBotItsValueShareAndAWinningPlayerTakesTheWholePool()
    {
        Game game = new Game().run("wait 3");
        LevelSystem.getInstance().addExp(30);
        game.run("call GameManager openJackpotTab");
        JackpotManager jackpot = JackpotManager.getInstance();
        // 300 € of a 400 € pool gives the deputy 75 %, and 100 € gives the bot 25 %.
        JackpotBot player = new JackpotBot { playerDeputy = true };
        player.setNick("Me");
        player.addSkin(asiimov(300f));
        JackpotBot bot = new JackpotBot();
        bot.setNick("Bot");
        Skin botSkin = asiimov(100f);
        botSkin.setBotOwnership(true);
        bot.addSkin(botSkin);
        // Tab 10 holds the roller object that runs the draw.
        game.run("call GameManager openTab 10");
        JackpotDraw draw = Game.find<JackpotDraw>("roller");
        draw.startDraw(new List<JackpotBot> { player, bot });
        Assert.Equal(75f, draw.getChanceForBot(player));
        Assert.Equal(25f, draw.getChanceForBot(bot));
        game.run("wait 11");
        // The bot's skin is in the inventory and marked as from the jackpot exactly when the
        // player won.
        Assert.Equal(game.saw("Our player wins the pool!"), Inventory.getInstance().getSkins().Contains(botSkin));
        Assert.Equal(game.saw("Our player wins the pool!"), botSkin.isFromJackpot());
        Assert.True(game.saw("Bot Me entered Jackpot by chance 75%"));
    }

    [Fact]
    public void DepositsAndJoiningAreRefusedOutsideTheirLimits()
    {
        Game game = new Game().run("wait 3");
        LevelSystem.getInstance().addExp(30);
        // Prices 0, 7499, 200 and five at 2 €, each chosen to hit one limit.
        List<Skin> skins = new List<Skin> { asiimov(0f), asiimov(7499f), asiimov(200f) }.Concat(Enumerable.Range(0, 5).Select(i => asiimov(2f))).ToList();
        skins.ForEach(s => Inventory.getInstance().addSkin(s));
        game.run("call GameManager openJackpotTab");
        deposit(game, skins.Take(1));
        Assert.True(game.saw("[toast] This item cannot be deposited"));
        // Two 2 € skins make 4 €, below the 10 € minimum for joining.
        deposit(game, skins.Skip(3).Take(2));
        game.run("call Jackpot joinToPool");
        Assert.True(game.saw("[toast] Deposit too low. The minimum is 10€"));
        // Adding 7499 € to the 4 € already in would make 7503 €, over the 7500 € maximum.
        deposit(game, skins.Skip(1).Take(1));
        Assert.True(game.saw("[toast] The maximum deposit value is 7500€"));
        // The 200 € skin and two 2 € skins bring the list to five, and the last 2 € skin is
        // refused, so a deposit holds at most five skins.
        deposit(game, new[] { skins[2], skins[5], skins[6], skins[7] });
        Assert.True(game.saw("[toast] Your deposit is full"));
        Assert.Equal(5, Inventory.getInstance().getJackpotList().Count);
        Assert.False(JackpotManager.getInstance().joined);
        // At the daily limit, the next opening stays on the menu and shows a toast.
        JackpotManager.todayJackpots = JackpotManager.jackpotDailyLimit;
        game.run("call GameManager openTab 0", "call GameManager openJackpotTab");
        Assert.Equal(TabManager.MENU, TabManager.getInstance().getActiveTab());
        Assert.True(game.saw("[toast] You have reached today's jackpot limit"));
    }
}
