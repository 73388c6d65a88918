/*
 * Rebuilds a two-column statistics list each time the tab is shown. Keys go under child 0 and
 * values under child 1, and each row is cloned from the hidden example object. Start caches the
 * translator and stats and runs the first build, then sets ready. From then on OnEnable rebuilds
 * on later activations, but not on the first enable, which comes before Start. Rows alternate
 * their background shade because createValue flips a flag after each key–value pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsTab : MonoBehaviour {
    public GameObject example;

    StatsManager stats;
    Translator translator;

    /// <summary>
    /// Toggled after each value, so a key and its value share a shade and consecutive rows
    /// alternate. It is not reset between rebuilds, so the first row's shade can differ from one
    /// build to the next.
    /// </summary>
    bool color;

    /// <summary>
    /// Applied to every other row; the other rows keep the example's own color.
    /// </summary>
    Color color0 = new Color(0.074f, 0.109f, 0.149f);
    bool ready;

    void Start()
    {
        translator = Translator.getInstance();
        example.SetActive(false);
        stats = StatsManager.getInstance();
        insertStats();
        ready = true;
    }

    private void OnEnable()
    {
        if(ready)
        {
            insertStats();
        }
    }

    public void insertStats()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and indexing by i reaches every old row. The new rows are added next to them in this
        // same frame.
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            Destroy(transform.GetChild(0).GetChild(i).gameObject);
        }
        for (int i = 0; i < transform.GetChild(1).childCount; i++) {
            Destroy(transform.GetChild(1).GetChild(i).gameObject);
        }

        createKey(translator.getTranslation(Strings.TOTAL_CASES_OPENED));
        createValue(stats.getTotalCasesDropped());

        createKey(translator.getTranslation(Strings.BLUE_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.BLUE));

        createKey(translator.getTranslation(Strings.VIOLET_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.VIOLET));

        createKey(translator.getTranslation(Strings.PINK_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.PINK));

        createKey(translator.getTranslation(Strings.RED_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.RED));

        createKey(translator.getTranslation(Strings.GOLD_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.GOLD));

        createKey(translator.getTranslation(Strings.STATTRAKS));
        createValue(stats.getInt(stats.stattraklabel));

        createKey(translator.getTranslation(Strings.MONEY_TOTAL_SPEND));
        createValue(CurrencyManager.getPrice(stats.getFloat(stats.moneySpend)) + CurrencyManager.getSign());

        createKey(translator.getTranslation(Strings.MONEY_TOTAL_EARNED));
        createValue(CurrencyManager.getPrice(stats.getFloat(stats.moneyEarned)) + CurrencyManager.getSign());

        createKey(translator.getTranslation(Strings.INVENTORY_VALUE));
        createValue(CurrencyManager.getPrice(Inventory.getInstance().getInventoryValue()) + CurrencyManager.getSign());

        createKey(translator.getTranslation(Strings.CONTRACTS_CREATED));
        createValue(stats.getInt(stats.contractsCreated));

        createKey(translator.getTranslation(Strings.STATS_JACKPOTS_WON));
        // The won count is read through SecuredData and the played count from stats, and both are
        // shown as won/played, for example "3/10".
        createValue(SecuredData.getSecuredData(stats.jackpotsWon) + "/" +  stats.getInt(stats.jackpotsPlayed));

        createKey(translator.getTranslation(Strings.STATS_HIGHEST_BET));
        createValue(CurrencyManager.getPrice(stats.getHighestBet()) + CurrencyManager.getSign());

        createKey("Doubles won");
        createValue(SecuredData.getSecuredData(stats.doublesWon) + "/" + stats.getInt(stats.doublesPlayed));

        createKey(translator.getTranslation(Strings.STATS_HIGHEST_BET_DOUBLE));
        createValue(stats.getHighesDoubleBet() + "");
    }

    /// <summary>
    /// Writes to the first child of this tab's child at index, not to the generated rows.
    /// </summary>
    public void setValue(int index, string value)
    {
        transform.GetChild(index).GetChild(0).GetComponent<Text>().text = value;
    }

    public void setValue(int index, int value)
    {
        setValue(index, value.ToString());
    }

    public void createKey(string value)
    {
        GameObject go = Instantiate<GameObject>(example);
        go.name = "stat";
        go.transform.GetChild(0).GetComponent<Text>().text = value + ":";
        go.transform.SetParent(transform.GetChild(0));
        go.transform.localScale = Vector3.one;
        if (color)
            go.GetComponent<Image>().color = color0;
        go.SetActive(true);
    }

    public void createValue(string value)
    {
        GameObject go = Instantiate<GameObject>(example);
        go.name = "value";
        go.transform.GetChild(0).GetComponent<Text>().text = value;
        // Values are right-aligned so they read as the second column.
        go.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.UpperRight;
        go.transform.SetParent(transform.GetChild(1));
        go.transform.localScale = Vector3.one;
        if (color)
            go.GetComponent<Image>().color = color0;
        color = !color;
        go.SetActive(true);
    }

    public void createValue(int value)
    {
        createValue(value.ToString());
    }
}
