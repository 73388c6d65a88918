// The double (roulette), the exchange of the deposit into coins and the withdrawal of coins
// as skins, with the rules they rest on.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RouletteTests
{
    /// <summary>
    /// Opens the double tab once before the rank is reached to check the lock toast, adds 100
    /// experience twice so the second open succeeds, then changes the balance by the given coins
    /// before returning the game.
    /// </summary>
    private static Game roulette(int coins)
    {
        Game game = new Game().run("wait 3", "call GameManager openDoubleTab");
        Assert.True(game.saw("[toast] Double unlocks at rank Silver IV"));
        LevelSystem.getInstance().addExp(100);
        LevelSystem.getInstance().addExp(100);
        RouletteManager.getInstance().changeCoins(coins);
        return game.run("call GameManager openDoubleTab");
    }

    /// <summary>
    /// Reads the first run of digits between '&gt;' and '&lt;' in the Balance text, so the number
    /// is wrapped in rich-text tags; without a match int.Parse gets an empty string and throws.
    /// </summary>
    private static int balance()
    {
        return int.Parse(Regex.Match(Game.find<Text>("Balance").text, @">(\d+)<").Groups[1].Value);
    }

    [Fact]
    public void ARoundTakesTheBetsRollsPaysTheWinningColourAndKeepsTheBalanceAcrossARestart()
    {
        Game game = roulette(1000);
        Assert.Equal(TabManager.ROULETTE, TabManager.getInstance().getActiveTab());
        Assert.Equal(1000, balance());
        Assert.Equal(50, GameObject.Find("Wheel").transform.childCount);
        // Captures the ten history labels before the round so the shift after the roll can be
        // checked.
        string[] history = Enumerable.Range(0, 10).Select(i => Game.find<Transform>("History").GetChild(i).GetChild(0).GetComponent<Text>().text).ToArray();
        // Step 3 sets the bet to 100 for colour 0 (red), then step 2 gives 10 each for colours 1
        // (black) and 2 (green); the 10s show the bet input starts again from zero after each
        // join, and 1000 - 120 leaves 880.
        game.run("call Roulette changeBet 3", "call Roulette joinColor 0", "call Roulette changeBet 2", "call Roulette joinColor 1", "call Roulette changeBet 2", "call Roulette joinColor 2");
        Assert.Equal("100", Game.find<Text>("ColorBetRed").text);
        Assert.Equal("10", Game.find<Text>("ColorBetBlack").text);
        Assert.Equal("10", Game.find<Text>("ColorBetGreen").text);
        Assert.Equal(880, balance());
        game.run("wait 37");
        int number = int.Parse(game.log.Last(l => l.StartsWith("Number: ")).Substring(8));
        // Numbers 0 to 14 map to colours as checked in the bet-step test: green 0 pays 14 × 10 =
        // 140, red 1 to 7 pays 2 × 100 = 200, black 8 to 14 pays 2 × 10 = 20.
        int paid = number == 0 ? 140 : number <= 7 ? 200 : 20;
        Assert.Equal(880 + paid, balance());
        // The round counts as won only when the payout beats the 120 staked; for number 3, 200 -
        // 120 gives "You won 80 coins!", for number 9, 120 - 20 gives "You lost 100 coins".
        Assert.True(game.saw(paid > 120 ? "[toast] You won " + (paid - 120) + " coins!" : "[toast] You lost " + (120 - paid) + " coins"));
        Assert.Equal(number.ToString(), Game.find<Transform>("History").GetChild(9).GetChild(0).GetComponent<Text>().text);
        // The oldest entry drops off and the rest move one slot left, leaving the new number in
        // slot 9.
        Assert.Equal(history.Skip(1), Enumerable.Range(0, 9).Select(i => Game.find<Transform>("History").GetChild(i).GetChild(0).GetComponent<Text>().text));
        Assert.Equal(1, StatsManager.getInstance().getInt("doublesPlayed"));
        // The stored value under the key from SecuredData.toBase is not the plain balance, yet the
        // restart below still reads back the same amount.
        Assert.NotEqual((880 + paid).ToString(), PlayerPrefs.GetString(SecuredData.toBase("coins")));
        game.restart();
        Assert.Equal(880 + paid, RouletteManager.getInstance().getCoins());
    }

    [Fact]
    public void SkippingTheWaitSpeedsTimeUntilTheRoll()
    {
        Game game = roulette(0).run("wait 2", "call Roulette skipTime");
        Assert.Equal(3f, Time.timeScale);
        game.run("wait 21");
        Assert.True(game.saw("Number: "));
    }

    [Fact]
    public void BetStepsAddHalveDoubleAndNeverPassTheBalance()
    {
        Game game = roulette(1234);
        RouletteMenu menu = Game.find<RouletteMenu>("Roulette");
        // Steps 1 to 4 add 1, 10, 100 and 1000, step 5 halves (1111 to 555), step 6 doubles
        // (1110), step 7 takes the whole balance, and step 4 again stays capped at 1234; step 0
        // clears.
        int[] expected = { 0, 1, 11, 111, 1111, 555, 1110, 1234, 1234 };
        int[] steps = { 0, 1, 2, 3, 4, 5, 6, 7, 4 };
        for (int i = 0; i < steps.Length; i++)
        {
            menu.changeBet(steps[i]);
            Assert.Equal(expected[i].ToString(), Game.find<Text>("BetValue").text);
        }
        Assert.Equal(DoubleColor.GREEN, menu.getDoubleColor(0));
        Assert.All(Enumerable.Range(1, 7), n => Assert.Equal(DoubleColor.RED, menu.getDoubleColor(n)));
        Assert.All(Enumerable.Range(8, 7), n => Assert.Equal(DoubleColor.BLACK, menu.getDoubleColor(n)));
        // changeCoins adds a signed amount and floors at zero: 1234 - 5000 gives 0, not a negative
        // balance.
        RouletteManager.getInstance().changeCoins(-5000);
        Assert.Equal(0, RouletteManager.getInstance().getCoins());
    }

    [Fact]
    public void TheDepositIsExchangedIntoTenCoinsAEuroAfterAYesAndWithoutOneTheInventoryOpens()
    {
        // With no deposited skins there is nothing to exchange, so the inventory opens instead of
        // a question.
        Game game = roulette(0).run("call Roulette exchangeToCoins");
        Assert.Equal(TabManager.INVENTORY, TabManager.getInstance().getActiveTab());
        // A price of 12.5 at ten coins per unit gives the 125 coins asked for below.
        Skin skin = new Skin("AWP", "Asiimov", SkinRarity.RED, SkinCondition.FIELD_TESTED, false, false, "phoenix", 12.5f);
        Inventory.getInstance().addSkin(skin);
        Inventory.getInstance().addToJackpotList(skin);
        // Going back first returns from the inventory opened above before trying the exchange
        // again.
        game.run("back", "call Roulette exchangeToCoins");
        Assert.True(game.saw("Exchange your deposited skins for 125 coins?"));
        game.run("answer yes");
        Assert.Equal(125, RouletteManager.getInstance().getCoins());
        Assert.Empty(Inventory.getInstance().getSkins());
        Assert.Empty(Inventory.getInstance().getJackpotList());
    }

    [Fact]
    public void CoinsAreWithdrawnAsSkinsFromThePoolListWithinTheBalanceAndTheMinimum()
    {
        // Withdrawing with no amount chosen is refused with the 50-coin minimum.
        Game game = roulette(600).run("call Roulette openWithdrawWindow", "call WithdrawWindow withdraw");
        Assert.True(game.saw("[toast] You can withdraw at least 50 coins"));
        game.run("call WithdrawWindow modifyAmount 3");
        Assert.True(game.saw("[toast] You do not have enough coins"));
        // Each withdrawn skin's price costs ten coins per unit, rounded, so skins worth 48.3 in
        // total would take 483 of the 600.
        game.run("call WithdrawWindow modifyAmount 0", "call WithdrawWindow modifyAmount 2", "call WithdrawWindow withdraw");
        Assert.Equal(TabManager.INVENTORY, TabManager.getInstance().getActiveTab());
        float value = Inventory.getInstance().getSkins().Sum(s => s.getPrice());
        Assert.NotEmpty(Inventory.getInstance().getSkins());
        Assert.True(value <= 50f);
        Assert.Equal(600 - Mathf.RoundToInt(value * 10), RouletteManager.getInstance().getCoins());
        Assert.True(game.saw("[toast] New skins added to your inventory: " + Inventory.getInstance().getSkins().Count));
    }
}
