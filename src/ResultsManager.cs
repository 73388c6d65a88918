/*
 * Shows one dropped skin on the result screen and decides what happens to it next. setupResult
 * fills the item frame, plays a sound chosen by rarity and records the drop in stats and
 * achievements. It then starts an asynchronous price lookup whose callbacks later set the price
 * and the condition. save and discard return either to the selected case's opening or to the menu,
 * and save also adds the skin to the inventory. checkForRare sets a price from a rare-skin lookup
 * or a fixed value, and the setPrice overloads swap the price placeholder for the formatted price
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class ResultsManager : MonoBehaviour {

    Skin dropped;
    Case selected;
    SoundPlayer player;
    ItemFrame frame;
    /// <summary>
    /// Set by save and cleared by setupResult, so repeated save clicks add the skin to the
    /// inventory only once per shown result.
    /// </summary>
    bool saving;

    public void setupResult(Skin skin, Case cs) {
        dropped = skin;
        selected = cs;
        saving = false;
        frame = transform.GetChild(0).GetComponent<ItemFrame>();
        frame.setName(skin.getFormattedTitle());
        frame.setLore(skin.getSkinName());
        frame.setHolder(CaseManager.getInstance().getHolder(skin.getSkinRarity()));


        showCondition(skin.getCondition());

        frame.setIcon(skin.getImage());
        transform.GetChild(0).localScale = Vector3.one;

        SkinRarity rar = skin.getSkinRarity();
        if(rar == SkinRarity.GOLD || rar == SkinRarity.RED || rar == SkinRarity.PINK) {
            SoundPlayer.getInstance().playResult(true);
        }
        else {
            SoundPlayer.getInstance().playResult(false);
        }
        // "?" parses to 0, so this shows a zero price text; the two SetActive calls below show the
        // placeholder again until the async check calls setPrice.
        setPrice("?");
        StatsManager.getInstance().reportDrop(skin, cs);
        AchievementsManager.getInstance().reportDrop(skin);

        player = SoundPlayer.getInstance();

        // Child 3 is shown only while the inventory limit is not reached.
        if (Inventory.getInstance().isLimitReached()) {
            transform.GetChild(3).gameObject.SetActive(false);
        }
        else {
            transform.GetChild(3).gameObject.SetActive(true);
        }

        transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild(0).gameObject.SetActive(false);

        // Stores the drop's rarity in OpeningPrepare.lastRarity before the price lookup starts.
        OpeningPrepare.lastRarity = rar;

        PriceCheck.getInstance().asyncCheck(skin,setPrice, showCondition);
    }

    public void showCondition(SkinCondition con)
    {
        frame.setSecondLore(Translator.getInstance().getTranslatedCondition(con));
    }

    /// <summary>
    /// Without a selected case, save returns to the menu instead of a new opening.
    /// </summary>
    public void save() {
        if (saving)
            return;
        saving = true;
        Inventory.getInstance().addSkin(dropped);
        if(selected != null) {
            CaseManager.getInstance().setupOpening(selected);
        }
        else {
            TabManager.getInstance().openTab(TabManager.MENU);
        }
        player.playClick();
    }

    public void discard() {
        if (selected != null) {
            CaseManager.getInstance().setupOpening(selected);
        }
        else {
            TabManager.getInstance().openTab(TabManager.MENU);
        }
        player.playClick();
    }

    public void share() {
        ShareDrop.getInstance().share(dropped);
        AnalyticsWrapper.logEvent("shareClicked", dropped.getSkinRarity().GetHashCode());
    }

    public void checkForRare() {
        float result = RareSkins.tryToGetPrice(dropped);
        // A rare price above 1 wins. Otherwise GOLD and RED get a fixed 400, and every other
        // rarity, PINK included, shows a toast and a price of 0. The rare price goes through the
        // string overload, so toFloat parses it back.
        if(result > 1.0f) { 
                    setPrice(result.ToString());
                    StatsManager.getInstance().addMoneyEarned(result);
                    dropped.setPrice(result);
        }
        else if(dropped.getSkinRarity() == SkinRarity.GOLD || dropped.getSkinRarity() == SkinRarity.RED) {
            result = 400;
            setPrice(result);
            StatsManager.getInstance().addMoneyEarned(result);
            dropped.setPrice(result);
        } else {
            InfoToast.showToast(Translator.getInstance().getTranslation(Strings.EXPENSIVE_SKIN),2.0f);
                    setPrice(0.0f);
        }
    }


    /// <summary>
    /// Parses a price string: it strips the euro sign and turns "--" into "00" and a comma into a
    /// dot, so "5,--€" becomes "5.00" and then 5. Any text that fails to parse, such as "?", gives
    /// 0.
    /// </summary>
    private float toFloat(string s)
    {
        s = s.Replace("€", string.Empty);
        s = s.Replace("--", "00");
        s = s.Replace(",", ".");
        float f = 0;
        bool res = float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
        if(res == false)
        {
            return 0.0f;
        }
        else
        {
            return f;
        }

    }

    private void setPrice(string str)
    {
        float f = toFloat(str);
        setPrice(f);
    }

    /// <summary>
    /// Formats the value through CurrencyManager, then hides the placeholder (child 1) and shows
    /// the price text (child 0).
    /// </summary>
    private void setPrice(float f)
    {
        string str = CurrencyManager.getPrice(f) + " " + CurrencyManager.getSign();

        transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = str;

        transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
    }
}
