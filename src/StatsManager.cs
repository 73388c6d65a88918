/*
 * Keeps player statistics and settings in PlayerPrefs under the string keys declared below. It
 * feeds experience to LevelSystem and reports to Google Play leaderboards and achievements and to
 * analytics. Start loads the sound and notification settings into their toggles and caches the
 * Translator, LevelSystem and GooglePlayWrapper singletons, so the reporting methods rely on Start
 * having run. The getters create a missing key with value 0 and save it, so reads also write.
 */
using PoqXert.MessageBox;
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour
{

    public readonly string soundlabel = "settings_sound";

    public readonly string caselabel = "cases_opened";
    public readonly string stattraklabel = "stattraks_dropped";
    public readonly string moneySpend = "money_spend";
    public readonly string moneyEarned = "money_earned";
    public readonly string contractsCreated = "contracts_created";

    public readonly string jackpotsPlayed = "jackpotsPlayed";
    public readonly string jackpotsWon = "jackpotsWon";
    public readonly string doublesPlayed = "doublesPlayed";
    public readonly string doublesWon = "doublesWon";

    public readonly string highestBet = "highestBet";
    public readonly string highestDoubleBet = "highestDoubleBet";

    public readonly string notificationsSet = "notificationsSet";
    public readonly string notificationsLabel = "notifications";
    public readonly string tutorial = "tutorial";

    private Translator translator;
    private LevelSystem levelsystem;

    private bool tempTut = false;

    public bool sound;
    public Toggle soundtoggle;

    public bool notifications;
    public Toggle notificationsToggle;
    private GooglePlayWrapper googlePlay;

    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetString("vrsnCode", Application.version);
        sound = isSound();
        soundtoggle.isOn = sound;

        // The notification setting is restored only once a choice has been stored; otherwise the
        // field and toggle keep their defaults.
        if (PlayerPrefs.HasKey(notificationsSet))
        {
            notifications = getNotifications();
            notificationsToggle.isOn = notifications;
        }



        translator = Translator.getInstance();
        levelsystem = LevelSystem.getInstance();
        googlePlay = GooglePlayWrapper.getInstance();
        PlayerPrefs.Save();
    }

    public void addCaseOpened(Case cs)
    {
        // PlayerPrefs.GetInt yields 0 for a missing key, so the first opening of a case stores 1.
        string label = cs.getNameFormat() + "_opened";
        PlayerPrefs.SetInt(label, PlayerPrefs.GetInt(label) + 1);

        int casesOpened = getInt(caselabel) + 1;

        PlayerPrefs.SetInt(caselabel, casesOpened);

        // Every freeMysteryDelay-th opening grants an extra case: with a delay of 10, totals 10,
        // 20 and 30 do.
        if (casesOpened % MysteryOpeningPrepare.freeMysteryDelay == 0)
        {
            MysteryOpeningPrepare.addAdditionalCase();
        }

        PlayerPrefs.SetFloat(moneySpend, getFloat(moneySpend) + cs.keyPrice);

        PlayerPrefs.Save();
        googlePlay.postToLeaderboard("YOUR_LEADERBOARD_CASES_OPENED_ID", casesOpened);

        // Souvenir cases take precedence, so they never count toward the mystery-case achievement.
        if (cs.souvenir)
        {
            googlePlay.increaseAchievement("YOUR_ACHIEVEMENT_SOUVENIR_ID");
        }
        else if(cs.shortName == "mysteryCase")
        {
            googlePlay.increaseAchievement("YOUR_ACHIEVEMENT_MYSTERY_CASE_ID");
        }

        AnalyticsWrapper.logEvent("opened_" + cs.shortName);
    }

    public void reportDrop(Skin skin, Case cs)
    {

        // The key uses the lowercased enum name, the same form getDroppedByRarity reads.
        string label = "dropped_" + skin.getSkinRarity().ToString().ToLower();
        PlayerPrefs.SetInt(label, getInt(label) + 1);

        if (skin.isStatTrak())
            PlayerPrefs.SetInt(stattraklabel, getInt(stattraklabel) + 1);

        PlayerPrefs.Save();

        // XP by rarity: underlying values up to 2 give 1, VIOLET 3, PINK 5, RED 15 and GOLD 40;
        // any other rarity gives none.
        if(skin.getSkinRarity().GetHashCode() <= 2)
        {
            levelsystem.addExp(1);
        }
        else if(skin.getSkinRarity() == SkinRarity.VIOLET)
        {
            levelsystem.addExp(3);
        }
        else if(skin.getSkinRarity() == SkinRarity.PINK)
        {
            levelsystem.addExp(5);
        }
        else if (skin.getSkinRarity() == SkinRarity.RED)
        {
            levelsystem.addExp(15);
        }
        else if (skin.getSkinRarity() == SkinRarity.GOLD)
        {
            levelsystem.addExp(40);
        }
    }

    public void jackpotWinner(float value)
    {
       levelsystem.addExp(5);
       googlePlay.unlockAchievement("YOUR_ACHIEVEMENT_ONE_IN_A_MILLION_ID");

        AnalyticsWrapper.logEvent("jackpotWinner", value);

        // A secured value of 0 is seeded from the plain PlayerPrefs count under the same key. won
        // is then raised locally for the leaderboard post, while increaseSecuredData updates
        // storage. Example: secured 0 and plain 4 seed 4 and post 5.
        int won = SecuredData.getSecuredData(jackpotsWon);

        if (won == 0)
        {
            won = getInt(jackpotsWon);

            SecuredData.setSecuredData(jackpotsWon, won);
        }

      
        won++;
            

        SecuredData.increaseSecuredData(jackpotsWon);
        googlePlay.postToLeaderboard("YOUR_LEADERBOARD_JACKPOT_WON_ID", won);
    }

    public void jackpotEnter(float value, float chances)
    {
        PlayerPrefs.SetInt(jackpotsPlayed, getInt(jackpotsPlayed) + 1);
        // The highest bet only ever rises; an equal bet leaves it unchanged.
        if (value > getHighestBet())
        {
            PlayerPrefs.SetFloat(highestBet, value);
        }
        PlayerPrefs.Save();

        levelsystem.addExp(1);

        AnalyticsWrapper.logEvent("jackpotEnter", value);
        AnalyticsWrapper.logEvent("jackpotEnterChances", chances);
    }

    public void doubleEnter(float value)
    {
        PlayerPrefs.SetInt(doublesPlayed, getInt(doublesPlayed) + 1);
        if (value > getHighesDoubleBet())
        {
            PlayerPrefs.SetFloat(highestDoubleBet, value);
        }

        PlayerPrefs.Save();

        levelsystem.addExp(1);

        AnalyticsWrapper.logEvent(doublesPlayed, value);
    }

    public  void doubleWinner(float value)
    {
        levelsystem.addExp(3);
        googlePlay.unlockAchievement("YOUR_ACHIEVEMENT_DOUBLE_YOUR_MONEY_ID");

        AnalyticsWrapper.logEvent(doublesWon, value);

        // Uses the same seeding and counting as jackpotWinner.
        int won = SecuredData.getSecuredData(doublesWon);

        if (won == 0)
        {
            won = getInt(doublesWon);

            SecuredData.setSecuredData(doublesWon, won);
        }

        

        won++;

        SecuredData.increaseSecuredData(doublesWon);
        googlePlay.postToLeaderboard("YOUR_LEADERBOARD_DOUBLE_WON_ID", won);
    }

    public void reportContract(SkinRarity r)
    {
        PlayerPrefs.SetInt(contractsCreated, getInt(contractsCreated) + 1);
        PlayerPrefs.Save();

        AnalyticsWrapper.logEvent("contractCreated", r.GetHashCode());
    }

    public int getDroppedByRarity(SkinRarity r)
    {
        string label = "dropped_" + r.ToString().ToLower();
        return getInt(label);
    }

    public int getTotalCasesDropped()
    {
        return getInt(caselabel);
    }

    public float getHighestBet()
    {
        return getFloat(highestBet);
    }

    public float getHighesDoubleBet()
    {
        return getFloat(highestDoubleBet);
    }

    public void addMoneyEarned(float cash)
    {
        PlayerPrefs.SetFloat(moneyEarned, getFloat(moneyEarned) + cash);
    }

    /// <summary>
    /// A missing key is created with 0 and saved before returning.
    /// </summary>
    public int getInt(string label)
    {
        if (PlayerPrefs.HasKey(label))
            return PlayerPrefs.GetInt(label);

        PlayerPrefs.SetInt(label, 0);
        PlayerPrefs.Save();
        return 0;
    }

    public float getFloat(string label)
    {
        if (PlayerPrefs.HasKey(label))
            return PlayerPrefs.GetFloat(label);


        PlayerPrefs.SetFloat(label, 0);
        PlayerPrefs.Save();
        return 0;
    }

    public int getCaseOpened(Case cs)
    {
        string label = cs.getNameFormat() + "_opened";

        if (PlayerPrefs.HasKey(label))
            return PlayerPrefs.GetInt(label);


        PlayerPrefs.SetInt(label, 0);
        PlayerPrefs.Save();
        return 0;
    }

    public bool isTutorialCompleted()
    {
        // Only a true result is cached, so while the tutorial is incomplete each call reads
        // PlayerPrefs again.
        if (tempTut) return true;
        bool res = getBool(tutorial);
        tempTut = res;
        return res;
    }

    public void setTutorialCompleted()
    {
        setBool(tutorial, true);
        tempTut = true;
    }

    public void setBool(string label, bool value)
    {
        int v = 0;
        if (value)
            v = 1;
        PlayerPrefs.SetInt(label, v);
        PlayerPrefs.Save();
    }

    public bool getBool(string label)
    {
        if (PlayerPrefs.HasKey(label))
        {
            int v = PlayerPrefs.GetInt(label);
            // Only a stored 1 counts as true; 0, -1 and missing keys all read false.
            if (v == 1) return true;
            return false;
        }
        return false;
    }

    public void setNotifications(bool b)
    {
        setBool(notificationsLabel, b);
        // notificationsSet gets the same value, but it is checked with HasKey, so storing false
        // still marks the choice as made.
        setBool(notificationsSet, b);
        print("Setting Notifications to " + b);
        notifications = b;
        notificationsToggle.isOn = b;
       
    }

    public void checkNotification()
    {

        
        if (!PlayerPrefs.HasKey(notificationsSet))
        {
            print("notyfikacje nie zostaly okreslone");

            string msg = translator.getTranslation(Strings.REMINDER_QUESTION);
            // Splits the message at half its length onto two lines: 41 characters give 20 before
            // the break and 21 after.
            int l = msg.Length / 2;

            string a = msg.Substring(0, l);
            string b = msg.Substring(l);

            
            PoqXert.MessageBox.MsgBox.Show(0, a + "\n" + b, translator.getTranslation(Strings.NOTIFICATIONS), PoqXert.MessageBox.MsgBoxButtons.YES_NO,
            PoqXert.MessageBox.MsgBoxStyle.Question, reminderDecision, true, translator.getTranslation(Strings.YES), translator.getTranslation(Strings.NO), String.Empty);
        }
        else
        {
            print("notyfikacje zostaly juz okreslone");
        }
    }

    /// <summary>
    /// Stores YES or NO; any other result stores nothing, so checkNotification prompts again on its
    /// next call.
    /// </summary>
    public void reminderDecision(int id, DialogResult btn)
    {
      PoqXert.MessageBox.MsgBox.Close();
        if (btn == DialogResult.YES)
        {
            setNotifications(true);
            MysteryOpeningPrepare.getInstance().showNotification();
        } 
        else if (btn == DialogResult.NO)
        {
            setNotifications(false);
        }
    }

    public bool getNotifications()
    {
        if (PlayerPrefs.HasKey(notificationsLabel))
        {
            int v = PlayerPrefs.GetInt(notificationsLabel);
            if (v == 1) return true;
            return false;
        }

        // A missing key is stored as -1, which still reads as false here and in getBool.
        PlayerPrefs.SetInt(notificationsLabel, -1);
        print("Setting Notifications to -1");
        PlayerPrefs.Save();
        return false;
    }

    public void setSound(bool b)
    {
        // Only the field and PlayerPrefs change; soundtoggle is not updated here.
        sound = b;
        int s = 0;
        if (b) s = 1;
        PlayerPrefs.SetInt(soundlabel, s);
        PlayerPrefs.Save();
    }

    public bool isSound()
    {
        if (PlayerPrefs.HasKey(soundlabel))
        {
            int v = PlayerPrefs.GetInt(soundlabel);
            if (v == 1) return true;
            return false;
        }
        // Sound defaults to on, and the default is written back as 1.
        PlayerPrefs.SetInt(soundlabel, 1);
        PlayerPrefs.Save();
        return true;
    }

    #region singleton

    public static StatsManager getInstance()
    {
        // The object is looked up by name on every call, and GameObject.Find returns only active
        // objects.
        return GameObject.Find("GameManager").GetComponent<StatsManager>();
    }

    #endregion

}
