/*
 * Builds the case catalogue in Start and serves lookups over it. Each case is created from a
 * display name, a short name that selects its sprite, key sprite and info TextAsset by asset name,
 * a float, and optionally a KnifeType and two flags; createList runs on every case once all are
 * added. Other methods route a chosen case to the opening tab or the mystery tab, show a result,
 * map a skin id to its case through globalSkins, pick a random case and return the holder sprite
 * for a rarity. The lookups depend on scene objects found by name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using MiniJSON;

public class CaseManager : MonoBehaviour
{
    /// <summary>
    /// Holder sprites are chosen by rarity through getHolder.
    /// </summary>
    [Header("Holders")]
    [Space(12)]
    public Sprite goldHolder;

    public Sprite redHolder;
    public Sprite pinkHolder;
    public Sprite violetHolder;
    public Sprite blueHolder;
    public Sprite lightBlueHolder;
    public Sprite whiteHolder;

    [Header("Cases")]
    public List<Case> cases = new List<Case>();

    [Header("Case parts")]
    [Space(12)]
    public List<Sprite> images = new List<Sprite>();

    /// <summary>
    /// Key sprites and info files are matched by asset name, so renaming an asset makes its lookup
    /// return null for that case.
    /// </summary>
    public List<Sprite> keyImages = new List<Sprite>();
    public List<TextAsset> infoFiles = new List<TextAsset>();

    /// <summary>
    /// Maps a skin id to the case that contains it; it is filled only through addSkinToGlobalList.
    /// </summary>
    private Dictionary<string, Case> globalSkins = new Dictionary<string, Case>();

    private void Start()
    {
        RareSkins.initList();

        // After clearing, index 0 is the mystery case, which getCaseByName and getCaseByLongName
        // return when nothing matches.
        cases.Clear();

        string name = "mysteryCase";
        // The mystery case uses the "gift" image and the "falchionKey" sprite, not assets named
        // after its short name.
        cases.Add(new Case("Mystery Case", name, getImage("gift"), getKeyImage("falchionKey"), getInfoAsset(name), 0f, KnifeType.NORMAL_CHROMA));

        name = "gamma";
        cases.Add(new Case("Gamma Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 8f, KnifeType.NORMAL_GAMMA));

        name = "chroma3";
        cases.Add(new Case("Chroma 3 Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.5f, KnifeType.NORMAL_CHROMA));

        name = "wildfire";
        cases.Add(new Case("Operation Wildfire Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f, KnifeType.BOWIE));

        name = "revolver";
        cases.Add(new Case("Revolver Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f));

        name = "shadow";
        cases.Add(new Case("Shadow Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f, KnifeType.SHADOW_DAGGERS));

        name = "falchion";
        cases.Add(new Case("Falchion Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f, KnifeType.FALCHION));

        name = "chroma2";
        cases.Add(new Case("Chroma 2 Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f, KnifeType.NORMAL_CHROMA));

        name = "chroma";
        cases.Add(new Case("Chroma Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f, KnifeType.NORMAL_CHROMA));

        name = "vanguard";
        cases.Add(new Case("Operation Vanguard Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f));

        name = "breakout";
        cases.Add(new Case("Operation Breakout Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f, KnifeType.BUTTERFLY));

        name = "huntsman";
        cases.Add(new Case("Huntsman Weapon Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.72f, KnifeType.HUNTSMAN, false, false));

        name = "phoenix";
        cases.Add(new Case("Operation Phoenix Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 2.35f));

        name = "winterOffensive";
        cases.Add(new Case("Winter Offensive Case", name, getImage(name), getKeyImage(name + "Key"), getInfoAsset(name), 3.3f));

        name = "esports2014";
        // The three eSports cases share the "esportsKey" sprite, and the four cases below share
        // "key".
        cases.Add(new Case("eSports 2014 Summer Case", name, getImage(name), getKeyImage("esportsKey"), getInfoAsset(name), 2.4f));

        name = "esports2013winter";
        cases.Add(new Case("eSports 2013 Winter Case", name, getImage(name), getKeyImage("esportsKey"), getInfoAsset(name), 2.5f));

        name = "esports2013";
        cases.Add(new Case("eSports 2013 Case", name, getImage(name), getKeyImage("esportsKey"), getInfoAsset(name), 8f));

        name = "bravo";
        cases.Add(new Case("Operation Bravo Case", name, getImage(name), getKeyImage("key"), getInfoAsset(name), 9.5f));

        name = "weaponcase3";
        cases.Add(new Case("CS:GO Weapon Case 3", name, getImage(name), getKeyImage("key"), getInfoAsset(name), 2.45f));

        name = "weaponcase2";
        cases.Add(new Case("CS:GO Weapon Case 2", name, getImage(name), getKeyImage("key"), getInfoAsset(name), 3f));

        name = "weaponcase1";
        cases.Add(new Case("CS:GO Weapon Case", name, getImage(name), getKeyImage("key"), getInfoAsset(name), 6.4f));

        name = "cobblestone";
        // The souvenir packages use a map icon as their key sprite and pass NO_KNIVES with both
        // flags given explicitly.
        cases.Add(new Case("Cobblestone Souvenir Package", name, getImage(name), getKeyImage("cobblestoneIcon"), getInfoAsset(name), 25f, KnifeType.NO_KNIVES, true, false));

        name = "overpass";
        cases.Add(new Case("Overpass Souvenir Package", name, getImage(name), getKeyImage("overpassIcon"), getInfoAsset(name), 10f, KnifeType.NO_KNIVES, true, false));

        name = "cache";
        cases.Add(new Case("Cache Souvenir Package", name, getImage(name), getKeyImage("cacheIcon"), getInfoAsset(name), 5.5f, KnifeType.NO_KNIVES, true, false));

        name = "mirage";
        cases.Add(new Case("Mirage Souvenir Package", name, getImage(name), getKeyImage("mirageIcon"), getInfoAsset(name), 2.3f, KnifeType.NO_KNIVES, true, false));

        name = "dust2";
        cases.Add(new Case("Dust II Souvenir Package", name, getImage(name), getKeyImage("dust2Icon"), getInfoAsset(name), 6f, KnifeType.NO_KNIVES, true, false));

        name = "nuke";
        cases.Add(new Case("Nuke Souvenir Package", name, getImage(name), getKeyImage("nukeIcon"), getInfoAsset(name), 18f, KnifeType.NO_KNIVES, true, false));

        // createList runs only after every case has been added, so all cases exist by the time any
        // list is built.
        foreach (Case cs in cases)
        {
            cs.createList();
        }
    }

    public void addSkinToGlobalList(string id, Case cs)
    {
        // Dictionary.Add throws ArgumentException on a duplicate id, so each skin id can be
        // registered only once.
        globalSkins.Add(id, cs);
    }

    /// <summary>
    /// Returns null for an unknown id, unlike the name lookups, which fall back to the first case.
    /// </summary>
    public Case getCaseBySkinID(string id)
    {
        if (globalSkins.ContainsKey(id))
        {
            return globalSkins[id];
        }

        return null;
    }

    /// <summary>
    /// Linear scan that returns the first sprite whose asset name matches, skipping empty slots; it
    /// returns null when nothing matches, and that null goes straight into the Case.
    /// </summary>
    private Sprite getImage(string name)
    {
        for (int i = 0; i < images.Count; i++)
        {
            if (images[i] != null && name == images[i].name)
            {
                return images[i];
            }
        }

        return null;
    }

    private Sprite getKeyImage(string name)
    {
        for (int i = 0; i < keyImages.Count; i++)
        {
            if (keyImages[i] != null && name == keyImages[i].name)
            {
                return keyImages[i];
            }
        }

        return null;
    }

    private TextAsset getInfoAsset(string name)
    {
        for (int i = 0; i < infoFiles.Count; i++)
        {
            if (infoFiles[i] != null && name == infoFiles[i].name)
            {
                return infoFiles[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Searches the scene on every call and requires an active object named GameManager that
    /// carries this component.
    /// </summary>
    public static CaseManager getInstance()
    {
        return GameObject.Find("GameManager").GetComponent<CaseManager>();
    }

    public void setupOpening(int id)
    {
        // id indexes the list directly, so it must be between 0 and Count - 1, or an
        // ArgumentOutOfRangeException is thrown.
        Case cs = cases[id];
        setupOpening(cs);
    }

    public void setupOpening(Case cs)
    {
        // The mystery case is routed by its short name to its own tab and preparer; every other
        // case uses the common opening preparation tab.
        if (cs.shortName == "mysteryCase")
        {
            gameObject.GetComponent<TabManager>().openTab(TabManager.MYSTERY);
            // GameObject.Find returns only active objects, so this lookup relies on the named
            // preparer being active once openTab has run.
            GameObject.Find("MysteryOpeningPrepare").GetComponent<MysteryOpeningPrepare>().setupTab(cs);
        }
        else
        {
            gameObject.GetComponent<TabManager>().openTab(TabManager.OPENING_PREPARE);
            GameObject.Find("OpeningPrepare").GetComponent<OpeningPrepare>().setupTab(cs);
        }
    }

    public void showResult(Skin skin, Case cs)
    {
        gameObject.GetComponent<TabManager>().openTab(TabManager.OPENING_RESULT);
        GameObject.Find("OpeningResult").GetComponent<ResultsManager>().setupResult(skin, cs);
    }

    /// <summary>
    /// Lowercases both sides and strips spaces from the query. "Chroma 2", for example, becomes
    /// "chroma2" and matches that case, while an unmatched name returns the mystery case at index
    /// 0.
    /// </summary>
    public Case getCaseByName(string name)
    {
        foreach (Case cs in cases)
        {
            if (cs.shortName.ToLower() == name.ToLower().Replace(" ", string.Empty))
            {
                return cs;
            }
        }

        return cases[0];
    }

    /// <summary>
    /// Compares the full display name exactly, including case and spaces, and falls back to index
    /// 0.
    /// </summary>
    private Case getCaseByLongName(string name)
    {
        print("long name searching...");
        foreach (Case cs in cases)
        {
            if (cs.name == name)
            {
                return cs;
            }
        }

        return cases[0];
    }

    public Case getRandomCase()
    {
        // Random.Range with ints excludes its upper bound. With the 27 cases Start builds, the
        // index runs from 0 to 22, so the last four cases in the list are never picked.
        return cases[UnityEngine.Random.Range(0, cases.Count - 4)];
    }

    /// <summary>
    /// Rarity values without a case here return null.
    /// </summary>
    public Sprite getHolder(SkinRarity r)
    {
        switch (r)
        {
            case SkinRarity.WHITE:
                return whiteHolder;

            case SkinRarity.LIGHT_BLUE:
                return lightBlueHolder;

            case SkinRarity.BLUE:
                return blueHolder;

            case SkinRarity.VIOLET:
                return violetHolder;

            case SkinRarity.PINK:
                return pinkHolder;

            case SkinRarity.RED:
                return redHolder;

            case SkinRarity.GOLD:
                return goldHolder;
        }

        return null;
    }
}
