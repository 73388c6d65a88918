/*
 * Runs the jackpot draw. startDraw builds a weighted ticket list with one entry per rounded
 * percent of the pool that each bot holds. It fills a strip of 35 avatar copies with random picks,
 * takes the bot at index 31 as the winner, and tweens the strip for nine seconds. One second after
 * the tween, end removes the copies and updates the static streak counters. If the player's bot
 * won, it moves every pooled skin into the inventory; it then shows a result box and returns to
 * the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PoqXert.MessageBox;

public class JackpotDraw : MonoBehaviour {

    public GameObject example;
    /// <summary>
    /// Set in startDraw. getChanceForBot divides by it, so it must be assigned before any chance is
    /// computed.
    /// </summary>
    private float poolValue;
    private JackpotBot winner;
    private List<JackpotBot> poolBots = new List<JackpotBot>();
    private System.Random random = new System.Random();

    public JackpotManager jackpot;
    private Inventory eq;

    // Use this for initialization
    void Start () {
        eq = Inventory.getInstance();
	}

    /// <summary>
    /// Linear search by ID; returns null when no bot in the list matches.
    /// </summary>
    public JackpotBot getBotByID(List<JackpotBot> list, string id) {
        for (int i = 0; i < list.Count; ++i) {
            if (list[i].getID() == id) {
                return list[i];
            }
        }
        return null;
    }

    public void startDraw(List<JackpotBot> bots) {
        random = new System.Random();
        // Keeps the caller's list itself, which end later clears.
        poolBots = bots;
        poolValue = getPoolValue(bots);
        List<string> botPool = new List<string>();

        foreach (JackpotBot bot in bots)
        {
            // For example, bots holding 30 and 70 of a 100 pool get 30 and 70 tickets. A bot under
            // 0.5% rounds to zero tickets and can never be drawn from the ticket list.
            int chance = Mathf.RoundToInt(getChanceForBot(bot));
            print("Bot " + bot.getNick() + " entered Jackpot by chance " + chance + "%");
            for (int i = 0; i < chance; ++i)
            {
                botPool.Add(bot.getID());
            }
        }

        example.SetActive(true);
        for (int i = 0; i < 35; ++i)
        {
            GameObject avatar = Instantiate(example);
            avatar.transform.SetParent(example.transform.parent);
            avatar.name="avatar_"+i;
            string currentWinnerID = botPool[random.Next(0, botPool.Count)];
            JackpotBot currentWinner = getBotByID(bots, currentWinnerID);

            // After more than five player losses in a row, slot 31 shows the player's bot with 80%
            // probability, provided the player has joined and has a bot.
            if (i==31 && JackpotManager.loseStreak > 5 && Random.value > 0.2f && jackpot.joined && jackpot.getPlayerBot() != null)
            {
                currentWinner = jackpot.getPlayerBot();
            }

            avatar.GetComponent<Image>().sprite = currentWinner.avatar;
            avatar.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = currentWinner.getNick();
            avatar.transform.localScale = new Vector3(1, 1, 1);
            // Only slot 31 decides the winner; the other 34 avatars are for show.
            if (i == 31)
            {
                winner = currentWinner;
            }
        }

        example.SetActive(false);
        // Picks a random final x between -1300 and -1100, so the stop point varies slightly from
        // draw to draw.
        int randomX = Random.Range(-1100, -1300);
        RectTransform avatarPanel = transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>();
        // The strip starts far to the right at 5250 and slides left across the avatars.
        avatarPanel.anchoredPosition = new Vector2(5250, 0);
        SoundPlayer.getInstance().playOpening();
        LeanTween.move(avatarPanel, new Vector3(randomX, 0, 0), 9).setEase(LeanTweenType.easeOutQuad);
        // end fires one second after the nine-second tween finishes.
        LeanTween.delayedCall(10.0f, end);   
    }

	private void end(){
        Transform avatars = transform.GetChild(0).GetChild(0);
       
		// Starting at 1 keeps the template avatar at index 0 for the next draw.
		for(int i=1;i<avatars.childCount; ++i){
			Destroy(avatars.GetChild(i).gameObject);
		}
        // Periods become line breaks, and %1, %2 and %3 are replaced with the winner's nick,
        // chance and the pool value.
        string info = Translator.getInstance().getTranslation(Strings.JACKPOT_WINNER_INFO).Replace(".", ".\n").Replace("%1", winner.getNick()).Replace("%2", getChanceForBot(winner) + "%").Replace("%3", CurrencyManager.getPrice(poolValue) + CurrencyManager.getSign());
        float chance = getChanceForBot(winner);
        print("The winner had chance: " + chance + "%");
        if (winner.playerDeputy)
        {
            JackpotManager.loseStreak = 0;
            JackpotManager.winStreak++;

            print("Our player wins the pool!");

            int added = 0;
            int gold = 0;
            foreach (JackpotBot bot in poolBots)
            {
                foreach (Skin skin in bot.skins)
                {
                    // Bot-owned skins are flagged as jackpot winnings and counted if gold. The
                    // player's own returned deposit is not flagged or counted.
                    if (skin.isBotOwnership())
                    {
                        skin.setFromJackpot(true);
                        if (skin.getSkinRarity() == SkinRarity.GOLD)
                        {
                            ++gold;
                        }
                    }
                    skin.setBotOwnership(false);
                    // Every skin is added without saving, including the player's deposit that
                    // startJackpot removed from the inventory. A single saveToFile follows the
                    // loop.
                    eq.addSkin(skin, false);
                    ++added;
                }
            }
            eq.saveToFile();
            print("Added " + added + " skins");
            MsgBox.Show(0, info, Translator.getInstance().getTranslation(Strings.JACKPOT_WINNER_YOU), click, false, string.Empty, string.Empty, string.Empty);
            StatsManager.getInstance().jackpotWinner(poolValue);
            // One achievement unlocks for winning with a chance of 10% or less, and another for a
            // won pool holding at least 12 gold skins.
            if (chance <= 10)
            {
                GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_LOW_CHANCE_WIN");
            }
            if (gold >= 12)
            {
                GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_GOLD_SKINS_WIN");
            }
            SoundPlayer.getInstance().playWin();
        }
        else
        {
            // Streaks change only when the player took part; rounds with bots alone leave them
            // untouched.
            if (jackpot.getPlayerBot() != null)
            {
                JackpotManager.winStreak = 0;
                JackpotManager.loseStreak++;
            }
            MsgBox.Show(0, info, string.Empty, click, false, string.Empty, string.Empty, string.Empty);
        }
        print("ws: "+JackpotManager.winStreak+", ls:" + JackpotManager.loseStreak);
        poolBots.Clear();
        TabManager.getInstance().openTab(TabManager.MENU);
        Inventory.getInstance().clearJackpotList();
	}

    /// <summary>
    /// Close callback shared by both result boxes.
    /// </summary>
    public void click(int id, DialogResult btn) {
        MsgBox.Close();
        AdHub.getInstance().reportInterstitalPlace();
    }

    public float getPoolValue(List<JackpotBot> bots)
    {
        float price = 0;
        foreach (JackpotBot bot in bots)
        {
            price += bot.getSkinsValue();
        }
        return price;
    }

    public float getChanceForBot(JackpotBot bot) {
        float chance = bot.getSkinsValue() / poolValue * 100;
        // Rounds to two decimals, so 12.3456 becomes 12.35.
        return Mathf.Round(chance * 100) / 100f;
    }
}
