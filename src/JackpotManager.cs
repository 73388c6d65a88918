/*
 * Runs the jackpot lobby. Before the player joins, FixedUpdate adds a bot about every 13 seconds
 * until the pool approaches its 25-skin size; endPhase then tops it up and starts the round.
 * joinToPool turns the player's chosen deposit into a bot, and fillBots queues generated bots to
 * fill the rest. startJackpot adds those bots five seconds apart, counts down, takes the deposit
 * from the inventory and hands the bot list to JackpotDraw. reset clears the round on Start and
 * when the panel is re-enabled after a round, while the static streak and daily-count fields carry
 * over between rounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class JackpotManager : MonoBehaviour {

    /// <summary>
    /// Pool capacity, counted in skins rather than bots.
    /// </summary>
    public readonly int poolSize = 25;
    public GameObject poolCircle;
    public GameObject playerPanel;
    public Text valueRange;
    public List<JackpotBot> bots = new List<JackpotBot>();
    /// <summary>
    /// endingPhase stops FixedUpdate from starting endPhase twice. Together with joined, it makes
    /// OnEnable reset a finished or interrupted round.
    /// </summary>
    private bool ready = false, endingPhase = false;
    public bool joined = false;
    private SoundPlayer sounds;
    private Inventory eq;
    /// <summary>
    /// joinToPool refuses deposits worth less than this.
    /// </summary>
    private readonly float minimalBetValue = 10f;
    private JackpotBot playerBot;
    public bool dragonloreAdded = false;
    public GameObject[] disabledGameobjects;

    /// <summary>
    /// Running total added to in addBot and zeroed by reset. getPoolValue recomputes the total from
    /// bots instead of reading this field.
    /// </summary>
    public float poolValue;
    public static int botsCount;
    /// <summary>
    /// Accumulates Time.deltaTime in FixedUpdate and paces automatic bot arrivals.
    /// </summary>
    private float internalTimer = 0;

    /// <summary>
    /// Skin counts for automatically added bots, indexed by the current number of bots. The list is
    /// reshuffled on each reset.
    /// </summary>
    private List<int> countList = new List<int>() { 5,5,4,3,2 };
    public static float maximumBet = 7500f;
    /// <summary>
    /// Number of jackpots joined today, saved to PlayerPrefs and reloaded by initDate.
    /// </summary>
    public static int todayJackpots = 0;

    private static int wStreak = 0;
    private static int lStreak = 0;

    private static readonly string dailyJackpotsLabel = "todayJackpots";
    private static readonly string todayLabel = "today";

    public static readonly int jackpotDailyLimit = 1000;
    
    private static System.Action sr;

	// Use this for initialization
	void Start () {
        ready = true;
        sounds = SoundPlayer.getInstance();
        reset();
        CustomProfile.getInstance().getAvatar();
	}

    public static JackpotManager getInstance()
    {
        // GameObject.Find returns only active objects, so this yields null while the Jackpot panel
        // is inactive.
        GameObject panel = GameObject.Find("Jackpot");
        if (panel == null)
        {
            Debug.LogWarning("Jackpot object is not active!");
            return null;
        }
        return panel.GetComponent<JackpotManager>();
    }

    public static int loseStreak {
        get { return lStreak; }
        set { lStreak = value; }
    }

    public static int winStreak
    {
        get { return wStreak; }
        set { wStreak = value; }
    }

    /// <summary>
    /// Compares today's date string with the stored one. On the same day it reloads the saved
    /// count, and on a new day it zeroes the count. If no date is stored yet, todayJackpots keeps
    /// its current value. Either way, the date is written at the end.
    /// </summary>
    public static void initDate(){
        System.DateTime time = TimeManager.getInstance().getTime();
        string today = time.ToString("d-MMM-yyyy");
        print("Today is " + today);
        if (PlayerPrefs.HasKey(todayLabel)) { 
            if (PlayerPrefs.GetString(todayLabel) == today){
                if(PlayerPrefs.HasKey(dailyJackpotsLabel)){
                    todayJackpots = PlayerPrefs.GetInt(dailyJackpotsLabel);
                    print("Today jackpots: " + todayJackpots);
                }
                else{
                    todayJackpots = 0;
                }
            }
            else{
                todayJackpots = 0;
                PlayerPrefs.SetInt(dailyJackpotsLabel, 0);
            }
        }
        PlayerPrefs.SetString(todayLabel, today);
        PlayerPrefs.Save();
    }

    void FixedUpdate() {
        // Acts only before the player joins. Each time the timer passes 13 seconds, it resets and
        // takes one step.
        if (gameObject.activeSelf && !joined && internalTimer > 13.0f) {
            internalTimer = 0;
            // Below 18 skins, a bot sized from countList is added. At exactly 18, nothing happens
            // on this tick. From 19 on, the ending phase starts, but only once.
            if (getSkinsCount() < 18)
            {
                addBot(countList[getBotsCount()]);
            }

            else if (getSkinsCount() >= 19 && !endingPhase)
            {
                print("Jackpot: ending phase");
                endingPhase = true;
                StartCoroutine(endPhase());
            }
        }
        internalTimer += Time.deltaTime;
    }

    public IEnumerator endPhase() {
        // Integer Random.Range gives a wait of 3, 4 or 5 seconds.
        yield return new WaitForSeconds(Random.Range(3, 6));
        // At exactly 19 skins, a five-skin bot brings the pool to 24.
        if (getSkinsCount() == 19)
        {
            addBot(5);
        }
        yield return new WaitForSeconds(1);
        // If the pool is still short and the player hasn't joined, one bot takes the remainder (24
        // skins gives a one-skin bot). The round then starts with no extra bots queued.
        if (getSkinsCount()<poolSize && !joined){
            addBot(poolSize - getSkinsCount());
			List<JackpotBot> botsToAdd = new List<JackpotBot>();
			StartCoroutine(startJackpot(botsToAdd));
        }
    }

	void OnEnable(){
		//reset jackpot
		if (joined || endingPhase) {
			reset ();
		}

        eq = Inventory.getInstance();
        showWindow(false);
        transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = eq.getJackpotList().Count + "";
        transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = CurrencyManager.getPrice(eq.getJackpotDepositValue()) + CurrencyManager.getSign();
        valueRange.text = "Min: "+CurrencyManager.getPrice(minimalBetValue) + CurrencyManager.getSign()
        + "  Max: " + CurrencyManager.getPrice(maximumBet) + CurrencyManager.getSign();
        transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.SHOW_PLAYERS) + "(" + bots.Count + ")";
	}

    public void addBot() {
        JackpotBot bot = GetComponent<BotCreator>().generateBot();
        addBot(bot);
    }

    public void addBot(int items) {
        JackpotBot bot = GetComponent<BotCreator>().generateBot(items);
        addBot(bot);
    }

    public void addBot(JackpotBot bot) {
        // Every bot, the player's included, enters through here, which keeps the count, panels,
        // circle and pool value in step.
        bots.Add(bot);
        transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.SHOW_PLAYERS) + "(" + bots.Count + ")";
        playerPanel.GetComponent<BotDisplay>().addBotPanel(bot);
        updateCircle();
        botsCount = bots.Count;
        sounds.playContract(1);

        foreach (Skin skin in bot.skins)
        {
            // Gold skins priced below 30 have their price multiplied by six. This runs before
            // poolValue is increased, so the running total uses the new price.
            if (skin.getSkinRarity() == SkinRarity.GOLD && skin.getPrice() < 30f)
            {
                Debug.LogError("Bugged knife price. Fixing...");
                skin.setPrice(skin.getPrice() * 6);
            }
        }

        if (joined)
        {
            string botJoinInfo = Translator.getInstance().getTranslation(Strings.JACKPOT_JOIN_INFO);
            string botInfo = botJoinInfo.Replace("%", bot.getNick());

            InfoToast.showToast(botInfo+ " "+CurrencyManager.getPrice(bot.getSkinsValue()) + CurrencyManager.getSign(), 2f);
            // Refreshes the player's displayed chance as further bots join.
            transform.GetChild(2).GetChild(3).GetChild(0).GetComponent<Text>().text = getChanceForBot(playerBot) + "%";
        }

        poolValue += bot.getSkinsValue();

        GameObject showBtn = GameObject.Find("ShowPlayers");
        // Skips the pulse while the button is still tweening, so quick arrivals don't stack
        // animations. The pulse scales the button to 1.25 and back.
        if (!LeanTween.isTweening(showBtn))
        {
            LeanTween.scale(showBtn, Vector2.one * 1.25f, 0.25f).setEase(LeanTweenType.easeOutBounce);
            LeanTween.scale(showBtn, Vector2.one, 0.25f).setEase(LeanTweenType.easeOutBounce).setDelay(0.25f);
        }
    }

    public float getChanceForBot(JackpotBot bot) {
        // Bots not in the list get 0. Otherwise the chance is rounded to two decimals, as in the
        // draw.
        if (bots.Contains(bot))
        {
            float chance = bot.getSkinsValue() / getPoolValue() * 100;
            return Mathf.Round(chance * 100) / 100f;
        }
        return 0;
    }

    public void fillBots() {
        // Bots requested with 2 to 4 skins are generated until their actual skin counts reach the
        // shortfall. For example, 9 skins in the pool means 16 are needed, so the final pool can
        // exceed 25.
        int neededToFill = poolSize - getSkinsCount();

        List<JackpotBot> botsToAdd = new List<JackpotBot>();
        int generated = 0;
        while (neededToFill > generated)
        {
            JackpotBot bot = GetComponent<BotCreator>().generateBot(Random.Range(2,5));
            generated += bot.skins.Count;
            botsToAdd.Add(bot);
        }
        StartCoroutine(startJackpot(botsToAdd));
    }

    IEnumerator startJackpot(List<JackpotBot> botsToAdd)
    {

        // Waits one second, then adds each queued bot after a further five seconds. A two-second
        // pause and a ten-step countdown of one-second toasts follow.
        yield return new WaitForSeconds(1);
        foreach(JackpotBot bot in botsToAdd)
        {
            yield return new WaitForSeconds(5);
            addBot(bot);
        }
        print("Startowanie jackpota!");
        InfoToast.showToast(Translator.getInstance().getTranslation(Strings.JACKPOT_STARTING), 2);
        CasinoSkinDownloader.getInstance().downloadList();
        yield return new WaitForSeconds(2);
        int time = 10;
        while (time > 0)
        {
            InfoToast.showToast(time + "", 1);
            time--;
            yield return new WaitForSeconds(1);
        }
        showWindow(false);
        // The player's deposited skins leave the inventory only here, just before the draw, and
        // are saved once. JackpotDraw adds them back if the player wins.
        if (playerBot != null && joined)
        {
            int removed = 0;
            foreach (Skin skin in playerBot.skins)
            {
                removed++;
                eq.removeSkin(skin, false);
            }
            eq.saveToFile();
            print("Usunieto " + removed + " skinow");
        }
        GetComponent<BotCreator>().resetReservedAvatars();
        // The draw tab is opened before "roller" is looked up, because GameObject.Find sees only
        // active objects.
        TabManager.getInstance().openTab(TabManager.JACKPOT_DRAW);
        GameObject roller = GameObject.Find("roller");
        roller.GetComponent<JackpotDraw>().startDraw(bots);
    }

    /// <summary>
    /// Clears the round and re-enables the controls hidden on joining. It then seeds 0 to 3 bots,
    /// sized from the freshly shuffled countList.
    /// </summary>
    public void reset() {
        bots.Clear();
        botsCount = 0;
        poolValue = 0;
        playerBot = null;
        shuffleCountList();
        playerPanel.GetComponent<BotDisplay>().clearPanels();
        foreach (GameObject g in disabledGameobjects) {
            g.SetActive(true);
        }
        joined = false;
        dragonloreAdded = false;
        endingPhase = false;
        //Add random Bots
        updateCircle();
        int initialBots = Random.Range(0, 4);
        for (int i = 0; i < initialBots; ++i)
        {
            addBot(countList[getBotsCount()]);
        }  
    }

    public float getPlayerBet() {
        if (playerBot != null){
            return playerBot.getSkinsValue();
        }
        return 0;
    }

    /// <summary>
    /// Null until joinToPool has run for this round.
    /// </summary>
    public JackpotBot getPlayerBot() {
        if (playerBot != null)
        {
            return playerBot;
        }
        return null;
    }

    public int getSkinsCount() {
        int count = 0;
        foreach (JackpotBot bot in bots) { 
            foreach(Skin skin in bot.skins){
                ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// Only bots with a positive stake are summed.
    /// </summary>
    public float getPoolValue() {
        float price = 0;
        foreach (JackpotBot bot in bots) {
            if (bot.getSkinsValue() > 0) {
                price += bot.getSkinsValue();
            }
        }
        return price;
    }

    public void changeDeposit(){
        eq.eqOpenedFromJackpot = true;
        TabManager.getInstance().openTab(TabManager.INVENTORY);
    }

    public bool isNickAvailable(string nick) {
        foreach (JackpotBot b in bots) { 
            if(b.getNick() == nick)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: already joined, pool full, more than five deposited skins (refused
    /// without a message), then value below the minimum. A bet within 100 of maximumBet unlocks an
    /// achievement. After that, the player bot is built and added, controls are hidden, and
    /// fillBots starts the round.
    /// </summary>
    public void joinToPool() {
        if (joined)
        {
            return;
        }

        if (getSkinsCount() >= poolSize)
        {
            InfoToast.showToast(Translator.getInstance().getTranslation(Strings.JACKPOT_POOL_FULL), 2f);
            return;
        }

        List<Skin> depositedList = eq.getJackpotList();

        if (depositedList.Count > 5)
        {
            return;
        }

        if (eq.getJackpotDepositValue() < minimalBetValue)
        {
            string minimal = CurrencyManager.getPrice(minimalBetValue) + CurrencyManager.getSign();
            InfoToast.showToast(Translator.getInstance().getTranslation(Strings.JACKPOT_DEPOSIT_TOO_CHEAP) + " " + minimal, 2f);
            return;
        }

        if (eq.getJackpotDepositValue() > (maximumBet - 100f))
        {
            GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_MAX_BET");
        }

        joined = true;

        JackpotBot playerBot = new JackpotBot();
        playerBot.setNick(CustomProfile.getInstance().getNick());
        playerBot.avatar = CustomProfile.getInstance().getAvatar();
        playerBot.playerDeputy = true;
        foreach (Skin skin in eq.getJackpotList())
        {
            playerBot.addSkin(skin);
        }
        this.playerBot = playerBot;
        addBot(playerBot);
        foreach (GameObject g in disabledGameobjects) {
            g.SetActive(false);
        }

        // A player holding over half the pool sets bigBotEnter on BotCreator.
        if (getChanceForBot(playerBot) > 50)
        {
            GetComponent<BotCreator>().bigBotEnter = true;
        }

        fillBots();

        // The daily count rises and is saved as soon as the player joins.
        todayJackpots++;
        PlayerPrefs.SetInt(dailyJackpotsLabel, todayJackpots);
        PlayerPrefs.Save();
        StatsManager.getInstance().jackpotEnter(playerBot.getSkinsValue(), getChanceForBot(playerBot));
    }

    public void showWindow(bool b) {
        // Shows or hides two children of child 4. Showing also scrolls the player list to the top.
        transform.GetChild(4).GetChild(0).gameObject.SetActive(b);
        transform.GetChild(4).GetChild(1).gameObject.SetActive(b);
        if (b) {
            playerPanel.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }
    }

    public void updateCircle() {
        int skins = getSkinsCount();
        poolCircle.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = skins + "/" + poolSize + " "+ Translator.getInstance().getTranslation(Strings.SKINS);
        poolCircle.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "~" + CurrencyManager.getPrice(getPoolValue())+CurrencyManager.getSign();
        Image slider = poolCircle.transform.GetChild(0).GetComponent<Image>();
        // For example, 10 of 25 skins gives 0.4. If the fill is already above that target, as
        // after a reset, it drops to 0 and then animates up over one second.
        float skinsRatio = ((float)skins / poolSize);
        if (slider.fillAmount > skinsRatio)
        {
            slider.fillAmount = 0;
        }
        LeanTween.value(gameObject, slider.fillAmount, skinsRatio, 1).setEase(LeanTweenType.easeInOutBounce).setOnUpdate((val) =>
        {
            slider.fillAmount = val;
        }).setOnComplete(() =>
        {

        });
    }

    public void updatePrice(float value)
    {
        string price = "~" + CurrencyManager.getPrice(value) + CurrencyManager.getSign();
        poolCircle.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = price;
    }

    public int getBotsCount()
    {
        return bots.Count;
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle: each position from the end swaps with a random index at or
    /// before it.
    /// </summary>
    public void shuffleCountList()
    {
        System.Random r = new System.Random();
        for (int i = countList.Count; i > 1; )
        {
            i--;
            int rnd = r.Next(i + 1);

            int value = countList[rnd];
            countList[rnd] = countList[i];
            countList[i] = value;
        }
    }
}
