// Statistics, profile and its customizing, options, credits and links, the games
// service, rate us; with the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void TheStatisticsTabShowsTheSavedStatistics()
    {
        Game game = new Game().run("wait 3");
        // Values are written after startup but before the statistics tab opens, so the tab reads
        // them when it opens.
        PlayerPrefs.SetInt("cases_opened", 12);
        PlayerPrefs.SetInt("dropped_blue", 9);
        PlayerPrefs.SetInt("stattraks_dropped", 2);
        PlayerPrefs.SetFloat("money_spend", 28.2f);
        PlayerPrefs.SetInt("contracts_created", 1);
        PlayerPrefs.SetInt("jackpotsPlayed", 4);
        // Jackpot wins are stored through SecuredData rather than plain PlayerPrefs.
        SecuredData.setSecuredData("jackpotsWon", 3);
        Inventory.getInstance().addSkin(new Skin("AWP", "Asiimov", SkinRarity.RED, SkinCondition.FIELD_TESTED, false, false, "phoenix", 15.5f));
        game.run("call GameManager openTab 7");
        // The tab has 14 rows; each label is read from the first child of each row under "Keys"
        // and "Values".
        string[] keys = Enumerable.Range(0, 14).Select(i => Game.find<Transform>("Keys").GetChild(i).GetChild(0).GetComponent<Text>().text).ToArray();
        string[] values = Enumerable.Range(0, 14).Select(i => Game.find<Transform>("Values").GetChild(i).GetChild(0).GetComponent<Text>().text).ToArray();
        Assert.Equal("Total cases opened:", keys[0]);
        // In order: 12 cases opened, 9 blue drops, four other rarities at 0, 2 StatTraks and 28.2€
        // spent.
        Assert.Equal(new[] { "12", "9", "0", "0", "0", "0", "2", "28.2€" }, values.Take(8));
        // The inventory value comes from the single skin priced at 15.5.
        Assert.Equal("15.5€", values[9]);
        Assert.Equal("1", values[10]);
        // Jackpots are shown as won/played: 3/4.
        Assert.Equal("3/4", values[11]);
    }

    [Fact]
    public void TheProfileShowsNickXPAndRankAndSignsOutAndInWithTheMenuLocks()
    {
        Game game = new Game().run("wait 3");
        LevelSystem.getInstance().addExp(45);
        game.run("call GameManager openTab 14");
        Assert.Equal("Player One", Game.find<Text>("Nick").text);
        // 45 XP sits in level 1, which spans 30 to 100 XP.
        Assert.Equal("45/100 XP", Game.find<Text>("ExpInfo").text);
        // The slider shows progress within the level: (45 - 30) / (100 - 30) = 15/70.
        Assert.Equal(15f / 70f, Game.find<Slider>("XPSlider").value, 3);
        Assert.Equal("2", Game.find<Image>("RankIcon").sprite.name);
        Assert.Equal("Sign out", Game.find<Text>("EditProfileButtonText").text);
        game.run("call Profile showLevelName");
        Assert.True(game.saw("[toast] Silver II"));
        game.run("call Profile logClick");
        Assert.True(game.saw("You have been signed out."));
        // Signed out, the achievements button shows its lock child and asks the player to sign in
        // in a toast.
        game.run("answer ok", "call GameManager openTab 2", "call GameManager openTab 0", "call GameManager ShowAchievementsUI");
        Assert.True(GameObject.Find("AchievementsButton").transform.GetChild(1).gameObject.activeSelf);
        Assert.True(game.saw("[toast] Sign in to save your achievements"));
        // Signing in again clears the lock on the leaderboards button.
        game.run("call GameManager openTab 14", "call Profile logClick");
        Assert.True(GooglePlayWrapper.getInstance().authenticated);
        Assert.False(GameObject.Find("LeaderboardsButton").transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void OnWindowsASetNickAndAPickedPictureShowOnTheProfileAndInTheJackpot()
    {
        string png = Path.Combine(Path.GetTempPath(), "caseopener-tests", "avatar.png");
        Directory.CreateDirectory(Path.GetDirectoryName(png));
        // A 6×4 picture is written as a PNG, so its width of 6 identifies it once it becomes the
        // avatar.
        Texture2D picture = new Texture2D(6, 4);
        File.WriteAllBytes(png, picture.EncodeToPNG());
        Game game = new Game(new Settings { platform = RuntimePlatform.WSAPlayerX64, dataFolder = Path.Combine(Path.GetTempPath(), "caseopener-tests", Guid.NewGuid().ToString("N")) });
        // Scripts editing the nick, saving it and picking the PNG as the avatar through the image
        // dialog.
        game.run("wait 3", "call GameManager openTab 14", "call Profile editClick", "type NickInput Bob", "call CustomizeProfile saveChanges", "call CustomizeProfile openImageDialog", "pick " + png);
        Assert.True(game.saw("[toast] Avatar has been set up"));
        // The picked picture is copied into the game's data folder as avatar.png.
        Assert.True(File.Exists(Path.Combine(game.settings.dataFolder, "avatar.png")));
        game.run("back");
        Assert.Equal(TabManager.PROFILE, TabManager.getInstance().getActiveTab());
        Assert.Equal("Bob", Game.find<Text>("Nick").text);
        Assert.Equal(6, Game.find<Image>("Avatar").sprite.texture.width);
        Assert.Equal("Bob", CustomProfile.getInstance().getNick());
        // The profile image and the stored profile share the same sprite instance.
        Assert.Same(Game.find<Image>("Avatar").sprite, CustomProfile.getInstance().getAvatar());
    }

    [Fact]
    public void SoundNotificationsLanguageAndCurrencyOptionsApplyAndAreKept()
    {
        Game game = new Game().run("wait 3", "call GameManager openTab 1", "call GameManager setSound false", "call GameManager setNotifications true");
        // Counts audio lines with sound off; opening a case must add none.
        int sounds = game.count("[audio]");
        game.run("call GameManager openTab 2", "click \"case_Chroma 2 Case\"");
        Assert.Equal(sounds, game.count("[audio]"));
        // Language item 1 changes the sound label's text.
        game.run("call GameManager openTab 1", "call LanguageDropdown OnItemClicked 1");
        Assert.Equal("Dźwięk", Game.find<Text>("SoundLabel").text);
        game.run("call CurrencyDropdown OnItemClicked 1");
        Assert.Equal(Currency.USD, CurrencyManager.cur);
        // The restart proves the language, sound, notification and currency options are kept.
        game = game.restart().run("wait 3", "call GameManager openTab 1");
        Assert.Equal("Dźwięk", Game.find<Text>("SoundLabel").text);
        Assert.False(StatsManager.getInstance().sound);
        Assert.True(StatsManager.getInstance().notifications && Game.find<Toggle>("NotificationsToggle").isOn);
        // Reaching level 1 sets the jackpot's value range, shown in dollars after the currency
        // change.
        LevelSystem.getInstance().addExp(30);
        game.run("call GameManager openJackpotTab");
        Assert.Equal("Min: 11.74$  Max: 8808.75$", Game.find<Text>("ValueRange").text);
    }

    [Fact]
    public void TheGamesServiceRecordsAchievementsAndScoresAndShowsThem()
    {
        Game game = new Game().run("wait 3");
        // Nine previous openings plus one more give 10. That completes the beginner achievement
        // and is the score sent to the cases-opened leaderboard.
        PlayerPrefs.SetInt("cases_opened", 9);
        game.run("call GameManager openTab 2", "click \"case_Chroma 2 Case\"", "call OpeningPrepare startOpening", "wait 11", "call GameManager ShowAchievementsUI", "call GameManager ShowLeaderboardUI");
        Assert.True(game.saw("[PlayGames] achievements: ") && game.log.Last(l => l.StartsWith("[PlayGames] achievements: ")).Contains("ACHIEVEMENT_BEGINNER_ID 100%"));
        Assert.Contains("YOUR_LEADERBOARD_CASES_OPENED_ID 10", game.log.Last(l => l.StartsWith("[PlayGames] leaderboards: ")));
    }

    [Fact]
    public void CreditsShowTheVersionAndTheLinksAndSupportMailAreSent()
    {
        Game game = new Game().run("wait 3", "call GameManager openTab 13");
        Assert.Equal("Case Opener version 1.0", Game.find<Text>("Version").text);
        // Seven actions; the support mail is logged as an email, so six of them open URLs.
        game.run("call Credits openPrivacy", "call Credits sendMail", "call GameManager donate", "call GameManager openFacebook", "call GameManager openInstagram", "call GameManager openSteam", "call GameManager openShop");
        Assert.True(game.saw("[OpenURL] http://studio.example/privacy.html"));
        Assert.Contains(game.log, l => l.StartsWith("[Email] to contact@studio.example, subject \"Case Opener Support. Ticket ID: ") && l.Contains("Cases opened: 0"));
        Assert.Equal(6, game.count("[OpenURL] "));
    }

    [Fact]
    public void RateUsAsksAfterAHundredCasesAndAGoldDropAndFollowsTheAnswer()
    {
        Game game = new Game().run("wait 3");
        // More than 100 openings together with a gold last drop trigger the rating dialog on the
        // next case preparation.
        PlayerPrefs.SetInt("cases_opened", 101);
        OpeningPrepare.lastRarity = SkinRarity.GOLD;
        game.run("call GameManager openTab 2", "click \"case_Chroma 2 Case\"");
        Assert.True(game.saw("\"Rate us\""));
        // Answering no stops the dialog for the rest of that day, even after another gold drop.
        game.run("answer no", "call GameManager openTab 2");
        // The gold rarity is set again before every attempt, so only the day and the previous
        // answer differ between attempts.
        OpeningPrepare.lastRarity = SkinRarity.GOLD;
        game.run("click \"case_Chroma 2 Case\"");
        Assert.Equal(1, game.count("\"Rate us\""));
        // Moving the stored day back by one allows the dialog again; answering yes opens the store
        // page.
        PlayerPrefs.SetInt("lastDay", DateTime.Now.DayOfYear - 1);
        OpeningPrepare.lastRarity = SkinRarity.GOLD;
        game.run("call GameManager openTab 2", "click \"case_Chroma 2 Case\"", "answer yes");
        Assert.Equal(2, game.count("\"Rate us\""));
        Assert.True(game.saw("[OpenURL] https://play.google.com/store/apps/details?id=com.obrivio.casesimulator"));
        // After a yes the dialog never returns, and the state is saved as 2.
        PlayerPrefs.SetInt("lastDay", DateTime.Now.DayOfYear - 1);
        OpeningPrepare.lastRarity = SkinRarity.GOLD;
        game.run("call GameManager openTab 2", "click \"case_Chroma 2 Case\"");
        Assert.Equal(2, game.count("\"Rate us\""));
        Assert.Equal(2, PlayerPrefs.GetInt("rateState"));
    }

    [Fact]
    public void LevelsFollowTheirThresholdsAndNames()
    {
        // A short wait is enough for the level system instance to exist.
        new Game().run("wait 0.1");
        LevelSystem levels = LevelSystem.getInstance();
        // Level 1 starts at exactly 30 XP. 200 XP is level 3, and 100000 reaches level 17, the
        // highest named rank.
        Assert.Equal(0, levels.getLevel(29));
        Assert.Equal(1, levels.getLevel(30));
        Assert.Equal(3, levels.getLevel(200));
        Assert.Equal(17, levels.getLevel(100000));
        Assert.Equal("Global General", levels.getLevelName(17));
        levels.addExp(101);
        Assert.Equal(0, levels.getExp());
    }
}
