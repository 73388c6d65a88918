// The game data the scripts load: every case built as CaseManager.Start builds it, the knife sets,
// and both languages.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Both tests start a full scene and wait 0.1 s before reading the managers' data.
/// </summary>
public class DataTests
{
    /// <summary>
    /// The rarities each named case's opening draws, each of which that case must hold at least
    /// once; any case not named here must hold BLUE, VIOLET, PINK and RED instead.
    /// </summary>
    private static readonly Dictionary<string, SkinRarity[]> drawn = new Dictionary<string, SkinRarity[]>
    {
        { "cobblestone", new[] { SkinRarity.WHITE, SkinRarity.LIGHT_BLUE, SkinRarity.BLUE, SkinRarity.VIOLET, SkinRarity.PINK, SkinRarity.RED } },
        { "overpass", new[] { SkinRarity.WHITE, SkinRarity.LIGHT_BLUE, SkinRarity.BLUE, SkinRarity.VIOLET, SkinRarity.PINK } },
        { "dust2", new[] { SkinRarity.WHITE, SkinRarity.LIGHT_BLUE, SkinRarity.BLUE, SkinRarity.VIOLET, SkinRarity.PINK } },
        { "cache", new[] { SkinRarity.LIGHT_BLUE, SkinRarity.BLUE, SkinRarity.VIOLET } },
        { "mirage", new[] { SkinRarity.WHITE, SkinRarity.LIGHT_BLUE, SkinRarity.BLUE, SkinRarity.VIOLET } },
        { "nuke", new[] { SkinRarity.WHITE, SkinRarity.LIGHT_BLUE, SkinRarity.BLUE, SkinRarity.VIOLET } },
        { "mysteryCase", new[] { SkinRarity.LIGHT_BLUE, SkinRarity.BLUE, SkinRarity.VIOLET, SkinRarity.PINK, SkinRarity.RED } }
    };

    [Fact]
    public void EveryCaseIsBuiltWithEachRarityItsOpeningDrawsAndUniqueSkins()
    {
        Game game = new Game().run("wait 0.1");
        List<Case> cases = CaseManager.getInstance().cases;
        Assert.Equal(27, cases.Count);
        // The whole log becomes the failure message, so an exception raised while the cases were
        // built is shown.
        Assert.False(game.saw("Exception"), string.Join("\n", game.log));
        foreach (Case cs in cases)
        {
            SkinRarity[] rarities = drawn.ContainsKey(cs.shortName) ? drawn[cs.shortName] : new[] { SkinRarity.BLUE, SkinRarity.VIOLET, SkinRarity.PINK, SkinRarity.RED };
            foreach (SkinRarity r in rarities)
                Assert.True(cs.getSkins().Any(s => s.getSkinRarity() == r), cs.shortName + " has no " + r);
            // Looking a skin up by its ID must give back this very case instance, not just an
            // equal one.
            Assert.All(cs.getSkins(), s => Assert.Same(cs, CaseManager.getInstance().getCaseBySkinID(s.getID())));
        }
        // The total of skins over all cases must equal the count of distinct IDs, so no ID appears
        // twice, within a case or across cases; otherwise the lookup above could return the wrong
        // case.
        Assert.Equal(cases.Sum(c => c.getSkins().Count), cases.SelectMany(c => c.getSkins()).Select(s => s.getID()).Distinct().Count());
        Assert.Equal(SkinRarity.RED, CaseManager.getInstance().getCaseBySkinID("awp_dragonlore").getSkinByID("awp_dragonlore").getSkinRarity());
        Assert.Equal("mysteryCase", CaseManager.getInstance().getCaseBySkinID("m4a4_howl").shortName);

        KnivesManager knives = KnivesManager.getInstance();
        foreach (KnifeType type in new[] { KnifeType.NORMAL, KnifeType.NORMAL_CHROMA, KnifeType.NORMAL_GAMMA, KnifeType.HUNTSMAN, KnifeType.BUTTERFLY, KnifeType.FALCHION, KnifeType.SHADOW_DAGGERS, KnifeType.BOWIE })
        {
            // Knives are drawn at random, so twenty draws per type give repeated chances to catch
            // one that is not GOLD.
            for (int i = 0; i < 20; i++)
                Assert.Equal(SkinRarity.GOLD, knives.getRandomKnifeByType(type).getSkinRarity());
        }
        // There are five NORMAL sets, and each must also yield a chroma and a gamma knife.
        Assert.Equal(5, knives.getKnifeSetsByType(KnifeType.NORMAL).Count);
        Assert.All(knives.getKnifeSetsByType(KnifeType.NORMAL), set =>
        {
            Assert.NotNull(set.getRandomKnife(KnifeType.NORMAL_CHROMA));
            Assert.NotNull(set.getRandomKnife(KnifeType.NORMAL_GAMMA));
        });
    }

    [Fact]
    public void BothLanguagesHoldEveryKeyAndPolishReplacesEnglish()
    {
        new Game().run("wait 0.1");
        Translator translator = Translator.getInstance();
        // One translation per member of the Strings enum, both in English and again after
        // switching to Polish.
        int keys = Enum.GetValues(typeof(Strings)).Length;
        Assert.Equal(keys, translator.strings.Count);
        Assert.Equal("Field-Tested", translator.getTranslatedCondition(SkinCondition.FIELD_TESTED));
        string english = translator.getTranslation(Strings.OPEN_CASE);
        translator.setLanguage("Polski");
        Assert.Equal(keys, translator.strings.Count);
        Assert.NotEqual(english, translator.getTranslation(Strings.OPEN_CASE));
        // The Polish texts must keep the placeholders {version} and %1.
        Assert.Contains("{version}", translator.getTranslation(Strings.UPDATE_TITLE));
        Assert.Contains("%1", translator.getTranslation(Strings.JACKPOT_WINNER_INFO));
        // An unsupported language falls back to English and stores "English" under the lang pref.
        translator.setLanguage("Deutsch");
        Assert.Equal(english, translator.getTranslation(Strings.OPEN_CASE));
        Assert.Equal("English", UnityEngine.PlayerPrefs.GetString("lang"));
    }
}
