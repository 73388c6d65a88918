// Rules that need no scene: saved secured values, currency conversion, market price strings.
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void CoinsAndMysteryCasesAreStoredEncryptedAndReadBackByAFreshStart()
    {
        Game game = new Game(scene: false);
        // Coins never drop below zero: 250 less 1000 ends at 0, not -750, so adding 40 leaves
        // exactly 40.
        RouletteManager.getInstance().changeCoins(250);
        RouletteManager.getInstance().changeCoins(-1000);
        RouletteManager.getInstance().changeCoins(40);
        // The fresh start below expects 5 cases, two more than the three added after this reset.
        MysteryOpeningPrepare.resetCases();
        MysteryOpeningPrepare.addCases(3);
        // Both the key, through toBase, and the value are transformed; the raw value must differ
        // from "40" yet decrypt to it.
        string stored = PlayerPrefs.GetString(SecuredData.toBase("coins"));
        Assert.NotEqual("40", stored);
        Assert.Equal("40", SecuredData.simpleDecrypt(stored));

        // Same settings mean the same data folder, so this start must read the saved values back.
        new Game(game.settings, scene: false);
        Assert.Equal(40, new RouletteManager().getCoins());
        Assert.Equal(5, MysteryOpeningPrepare.getCasesCount());
        Assert.Equal(0, SecuredData.getSecuredData("jackpotsWon"));
        SecuredData.increaseSecuredData("jackpotsWon");
        SecuredData.increaseSecuredData("jackpotsWon");
        Assert.Equal(2, SecuredData.getSecuredData("jackpotsWon"));
    }

    [Fact]
    public void PricesAreConvertedRoundedAndSignedInTheChosenCurrency()
    {
        new Game(scene: false);
        CurrencyManager.init();
        Assert.Equal(12.35f, CurrencyManager.getPrice(12.346f), 3);
        CurrencyManager.setCurrency("Dollar (USD)");
        // At a USD rate of 1.5, 10 becomes 15, and dollarToEuro divides back, so 15 gives 10; a
        // negative price gives 0.
        CurrencyManager.updateCurrency(Currency.USD, 1.5);
        Assert.Equal(15f, CurrencyManager.getPrice(10f), 3);
        Assert.Equal("$", CurrencyManager.getSign());
        Assert.Equal(10f, CurrencyManager.dollarToEuro(15f), 3);
        Assert.Equal(0f, CurrencyManager.getPrice(-3f));
        CurrencyManager.setCurrency("Ruble (RUB)");
        Assert.Equal("pуб.", CurrencyManager.getSign());
        // An unknown currency name falls back to EURO and saves "EURO" under the currency pref.
        CurrencyManager.setCurrency("nonsense");
        Assert.Equal(Currency.EURO, CurrencyManager.cur);
        Assert.Equal("EURO", PlayerPrefs.GetString("currency"));
    }

    [Fact]
    public void MarketPriceStringsAreParsed()
    {
        new Game(scene: false);
        // The comma is the decimal mark and the € sign is dropped; ",--" means whole units, text
        // that is no price gives 0, and parseInt gives 0 for "12x" rather than reading 12.
        Assert.Equal(1.23f, StringUtils.priceToFloat("1,23€"), 3);
        Assert.Equal(5f, StringUtils.priceToFloat("5,--€"), 3);
        Assert.Equal(0f, StringUtils.priceToFloat("n/a"));
        Assert.Equal(0, StringUtils.parseInt("12x"));
    }
}
