/*
 * Builds and keeps in sync a grid of skin buttons under this object, one child per unique skin ID
 * from the Inventory singleton, each named "skin_" plus that ID. supplySkins is the only sync
 * path. It clears jackpot ribbons when the jackpot list is empty and destroys objects for IDs
 * queued in Inventory.toRemove. It then creates the missing buttons and resizes the RectTransform
 * to fit the rows. Start runs the first sync and OnEnable repeats it on later activations, so each
 * sort method, which disables and re-enables this object, also triggers a sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InventorySupplier : MonoBehaviour
{
    public GameObject skinPrefab;

    private Inventory eq;
    private StatsManager statsManager;
    /// <summary>
    /// Set at the end of Start; Unity calls OnEnable before Start on first activation, so this flag
    /// stops that first OnEnable from syncing ahead of Start.
    /// </summary>
    bool ready = false;

    /// <summary>
    /// One-shot request: when true at the next OnEnable, the scroll view is moved to the bottom and
    /// the flag is reset.
    /// </summary>
    public static bool showDown = false;

    // Use this for initialization
    void Start()
    {
     
        supplySkins(false);
        ready = true;
        eq = Inventory.getInstance();
        statsManager = StatsManager.getInstance();
    }

    void OnEnable()
    {
        if (ready)
            supplySkins(false);
        if (showDown) {
            print("Show down");
            StartCoroutine(scrollDown());
            showDown = false;
        }
    }

    public void supplySkins(bool initial)
    {
        // The singletons are fetched again here because Start calls this method before assigning
        // eq and statsManager.
        List<Skin> skins = Inventory.getInstance().getSkins();
        statsManager = StatsManager.getInstance();

        List<string> addedNames = new List<string>();

        int jackpotSkins = Inventory.getInstance().getJackpotList().Count;
        if (jackpotSkins == 0)
        {
            // The true argument includes inactive children, so hidden buttons lose their ribbon as
            // well.
            SkinButton[] childScripts = gameObject.transform.GetComponentsInChildren<SkinButton>(true);

            foreach (SkinButton c in childScripts)
            {
                c.setJackpotRibbon(false);
            }
        }

        eq = Inventory.getInstance();
        // This first removal pass runs before the count check below, so queued removals happen
        // even when nothing needs adding; clearing the queue afterwards handles each ID once.
        foreach (var name in eq.toRemove)
        {

            if (GameObject.Find("skin_" + name) != null)
            {
                GameObject skin = GameObject.Find("skin_" + name);
                Destroy(skin);
                print("First wave - Destroying skin " + name);
            }
        }
        eq.toRemove.Clear();
       
        // Totals are compared, not IDs: 12 skins and 12 children skip building, and objects
        // destroyed just above still count as children until Destroy takes effect at the end of
        // the frame.
        if (skins.Count == gameObject.transform.childCount)
            return;

        print("Building inventory");

        // Counts only buttons created in this pass, so the tutorial highlight goes to the first
        // newly added skin.
        int index = 0;
        foreach (Skin skin in skins)
        {
           

            // The skin is already shown; recording its ID lets the check below catch a later
            // duplicate in the list.
            if (GameObject.Find("skin_" + skin.getUniqueID()) != null)
            {
                addedNames.Add(skin.getUniqueID());
                continue;
            }

            if (addedNames.Contains(skin.getUniqueID()))
            {
                Debug.LogWarning("Skin with same UUID already added");
                continue;
            }
            addedNames.Add(skin.getUniqueID());




            GameObject skinGameObject = Instantiate(skinPrefab);
            skinGameObject.transform.SetParent(gameObject.transform);

            // The name lets the removal passes and the lookup above find this button by ID.
            skinGameObject.name = ("skin_" + skin.getUniqueID());
            ItemFrame frame = skinGameObject.GetComponent<ItemFrame>();

            frame.setIcon(skin.getImage());
            frame.setName(skin.getFormattedTitle());
            frame.setLore(skin.getSkinName());

            frame.setHolder(CaseManager.getInstance().getHolder(skin.getSkinRarity()));

            skinGameObject.transform.localScale = Vector3.one;

            // While the tutorial is unfinished, the first new button pulses between its scale and
            // 1.09 times it, 0.55 s each way after a 0.5 s delay, and its child at index 3 is
            // shown.
            if (index == 0 && !statsManager.isTutorialCompleted())
            {
                RectTransform rectTransform = skinGameObject.GetComponent<RectTransform>();

                LeanTween.scale(rectTransform, rectTransform.localScale * 1.09f, 0.55f).setDelay(0.5f).setLoopPingPong();
                skinGameObject.transform.GetChild(3).gameObject.SetActive(true);
            }


            SkinButton button = skinGameObject.GetComponent<SkinButton>();

            button.setSkin(skin);

            button.registerClick();

            // With initial true every built skin is marked seen, so no new ribbon appears.
            if (initial)
                skin.isNew = false;

            if (skin.isNew)
            {
                button.setNewRibbon(true);
            }

            skinGameObject.SetActive(true);
            index++;
        }

        // The second removal pass runs only when the counts still differ after building, and
        // handles IDs queued since the first pass.
        if (skins.Count != gameObject.transform.childCount)
        {
            if (eq != null)
            {
                foreach (var name in eq.toRemove)
                {

                    if (GameObject.Find("skin_" + name) != null)
                    {
                        GameObject skin = GameObject.Find("skin_" + name);
                        Destroy(skin);
                        print("Secound wave - Destrying skin " + name);
                    }
                }
                eq.toRemove.Clear();
            }
        }

        // The first four children add no height: 10 children give ceil(6/4) = 2 rows and
        // offsetMin.y = -(2*205)+200 = -210, while 4 or fewer give 0 rows and 200. The top edge is
        // pinned to 0.
        int rows = Mathf.CeilToInt(((transform.childCount - 4) / 4f));

        RectTransform transf = GetComponent<RectTransform>();
        transf.offsetMax = new Vector2(transf.offsetMax.x, 0);
        transf.offsetMin = new Vector2(transf.offsetMin.x, -(rows * 205) + 200);

        Inventory.getInstance().updateCounterInfo();
        
       
    }

    public System.Collections.IEnumerator scrollDown() {
        yield return new WaitForSeconds(0.1f);
        // Position (0, 0) is the bottom-left of the content; a ScrollRect must sit on the direct
        // parent.
        transform.parent.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 0);
        
    }

    /// <summary>
    /// Orders children by price, highest first: the list is sorted ascending and each entry is
    /// moved to the last free slot, so prices 5, 1, 3 end as 5, 3, 1. Every child must carry a
    /// SkinButton with a skin.
    /// </summary>
    public void sortByPrice() {
        gameObject.SetActive(false);
        Dictionary<SkinButton, float> sortList = new Dictionary<SkinButton, float>();
        for (int i=0; i < transform.childCount; i++) {
            sortList.Add(transform.GetChild(i).GetComponent<SkinButton>(), transform.GetChild(i).GetComponent<SkinButton>().getSkin().getPrice());
        }

        int lastSkin = transform.childCount;
        List<KeyValuePair<SkinButton, float>> myList = sortList.ToList();

        myList.Sort(delegate (KeyValuePair<SkinButton, float> firstPair,
   KeyValuePair<SkinButton, float> nextPair)
        {
            return firstPair.Value.CompareTo(nextPair.Value);
        }
        );

        int inc = 0;
        foreach (KeyValuePair<SkinButton, float> pair in myList)
        {
            
            int key = lastSkin - inc-1;
            pair.Key.transform.SetSiblingIndex(key);
            inc += 1;
            
        }
        
       
        gameObject.SetActive(true);
        // Toggling SortButton off and on fires its disable and enable callbacks; Find locates it
        // only while it is active.
        GameObject sortButton = GameObject.Find("SortButton");
        sortButton.SetActive(false);
        sortButton.SetActive(true);
        
    }


    /// <summary>
    /// Uses the same scheme as sortByPrice, keyed on the rarity enum's underlying value, so higher
    /// values come first.
    /// </summary>
    public void sortByQuality()
    {
        gameObject.SetActive(false);
        Dictionary<SkinButton, int> sortList = new Dictionary<SkinButton, int>();
        for (int i = 0; i < transform.childCount; i++)
        {
            sortList.Add(transform.GetChild(i).GetComponent<SkinButton>(), transform.GetChild(i).GetComponent<SkinButton>().getSkin().getSkinRarity().GetHashCode());
        }

        int lastSkin = transform.childCount;
        List<KeyValuePair<SkinButton, int>> myList = sortList.ToList();

        myList.Sort(delegate (KeyValuePair<SkinButton, int> firstPair,
   KeyValuePair<SkinButton, int> nextPair)
        {
            return firstPair.Value.CompareTo(nextPair.Value);
        }
        );

        int inc = 0;
        foreach (KeyValuePair<SkinButton, int> pair in myList)
        {

            int key = lastSkin - inc - 1;
            pair.Key.transform.SetSiblingIndex(key);
            inc += 1;
           
        }

        gameObject.SetActive(true);
        GameObject sortButton = GameObject.Find("SortButton");
        sortButton.SetActive(false);
        sortButton.SetActive(true);
    }

    /// <summary>
    /// Sorts ascending by the getID string, each entry placed at its rank, so the lowest comes
    /// first.
    /// </summary>
    public void sortByName()
    {
        gameObject.SetActive(false);
        Dictionary<SkinButton, string> sortList = new Dictionary<SkinButton, string>();
        for (int i = 0; i < transform.childCount; i++)
        {
            sortList.Add(transform.GetChild(i).GetComponent<SkinButton>(), transform.GetChild(i).GetComponent<SkinButton>().getSkin().getID());
        }

        List<KeyValuePair<SkinButton, string>> myList = sortList.ToList();

        myList.Sort(delegate (KeyValuePair<SkinButton, string> firstPair,
   KeyValuePair<SkinButton, string> nextPair)
        {
            return firstPair.Value.CompareTo(nextPair.Value);
        }
        );

        int inc = 0;
        foreach (KeyValuePair<SkinButton, string> pair in myList)
        {

            int key = inc;
            pair.Key.transform.SetSiblingIndex(key);
            inc += 1;
            
        }

        gameObject.SetActive(true);
        GameObject sortButton = GameObject.Find("SortButton");
        sortButton.SetActive(false);
        sortButton.SetActive(true);
    }

    /// <summary>
    /// Sorts ascending by the part of getTimestamp before the first '/', compared as strings.
    /// </summary>
    public void sortByDate()
    {
        gameObject.SetActive(false);
        Dictionary<SkinButton, string> sortList = new Dictionary<SkinButton, string>();
        for (int i = 0; i < transform.childCount; i++)
        {
            sortList.Add(transform.GetChild(i).GetComponent<SkinButton>(), transform.GetChild(i).GetComponent<SkinButton>().getSkin().getTimestamp().Split('/')[0]);
        }

        List<KeyValuePair<SkinButton, string>> myList = sortList.ToList();

        myList.Sort(delegate (KeyValuePair<SkinButton, string> firstPair,
   KeyValuePair<SkinButton, string> nextPair)
        {
            return firstPair.Value.CompareTo(nextPair.Value);
        }
        );

        int inc = 0;
        foreach (KeyValuePair<SkinButton, string> pair in myList)
        {

            int key = inc;
            pair.Key.transform.SetSiblingIndex(key);
            inc += 1;
            
        }

        gameObject.SetActive(true);
        GameObject sortButton = GameObject.Find("SortButton");
        sortButton.SetActive(false);
        sortButton.SetActive(true);
    }
}
