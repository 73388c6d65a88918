/*
 * Keeps exactly one screen (tab) active at a time, with each tab a canvas object mapped from an
 * integer id. Awake hides every tab except the menu and shows the loading screen. A coroutine
 * fades that screen after two seconds and then opens the menu. openTab closes the current tab,
 * enables the new tab's canvas components and records its id in openedTab. Update reads that id to
 * send the back key to a parent tab, to a tab's own handler, or to an app exit. openJackpotTab and
 * openDoubleTab check the level and availability before opening their tabs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TabManager : MonoBehaviour {
    public GameObject menu;
    public GameObject options;
    public GameObject cases;
    public GameObject opening;
    public GameObject opening_result;
    public GameObject opening_prepare;
    public GameObject mystery_opening_prepare;
    public GameObject inventory;
    public GameObject stats;
    public GameObject loadingScreen;
    public GameObject jackpot;
    public GameObject jackpotDraw;
    public GameObject skinsPreview;
    public GameObject customizeProfile;
    public GameObject credits;
    public GameObject profile;
    public GameObject roulette;

    /// <summary>
    /// Tab ids must match the cases in getTabById, and the loop in Awake assumes the highest id is
    /// 15.
    /// </summary>
    public static int 
        MENU = 0,
        OPTIONS = 1,
        CASES = 2,
        OPENING = 3,
        OPENING_RESULT = 4,
        OPENING_PREPARE = 5,
        INVENTORY = 6,
        STATS = 7,
        MYSTERY = 8,
        JACKPOT = 9,
        JACKPOT_DRAW = 10,
        SKINS_PREVIEW = 11,
        CUSTOMIZE_PROFILE = 12,
        CREDITS = 13,
        PROFILE = 14,
        ROULETTE = 15;

    /// <summary>
    /// -1 means no tab has been opened yet, so the first openTab closes nothing.
    /// </summary>
    private int openedTab = -1;
    /// <summary>
    /// Once set it stays set, so the daily-limit achievement is requested at most once per
    /// instance.
    /// </summary>
    private bool multiClickBlock;

    private AdHub adhub;

    private float lastUnloadTime;
    Transform canvas;

    LevelSystem levelSystem;
    Translator translator;

    private void Awake()
    {
        // Starts at 1, so the menu (id 0) stays as it is placed in the scene.
        for(int i = 1; i <= 15; i++)
        {
            GameObject go = getTabById(i);
            if(go != null)
            closeTab(go);
        }

        adhub = AdHub.getInstance();

        loadingScreen.SetActive(true);
        StartCoroutine(loading());
        canvas = GameObject.Find("Canvas").transform;
    }

    private void Start()
    {
        levelSystem = LevelSystem.getInstance();
        translator = Translator.getInstance();
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Back first closes an open message box or menu window, before any tab navigation.
            if(PoqXert.MessageBox.MsgBox.isActive())
            {
                PoqXert.MessageBox.MsgBox.Close();
                return;
            }
            MenuWindow mw = canvas.GetComponentInChildren<MenuWindow>();
            if(mw != null && mw.isOpened())
            {
                mw.close();
                return;
            }
            print("Opened tab: " + openedTab);
            if(openedTab == OPTIONS || openedTab == CASES || openedTab == OPTIONS || openedTab == PROFILE)
            {
                openTab(MENU);
            }
            else if(openedTab == OPENING_PREPARE || openedTab == MYSTERY)
            {
                openTab(CASES);
            }
            else if(openedTab == SKINS_PREVIEW || openedTab == OPENING_RESULT)
            {
                openTab(OPENING_PREPARE);
            }
            else if(openedTab == CUSTOMIZE_PROFILE || openedTab == STATS)
            {
                openTab(PROFILE);
            }
            else if(openedTab == CREDITS)
            {
                openTab(OPTIONS);
            }
            else if(openedTab == INVENTORY)
            {
                Inventory.getInstance().inventoryBackPressed();
            }
            else if(openedTab == JACKPOT)
            {
                // Back while joined to a jackpot exits the app instead of returning to the menu.
                if(JackpotManager.getInstance().joined)
                {
                    AppManager.exitGame();
                } 
                else
                {
                    openTab(MENU);
                }
               
            }
            else
            {
                // The menu, opening, jackpot draw and roulette tabs, and any tab not listed above,
                // exit the app.
                AppManager.exitGame();
            }
           
        }
    }

    IEnumerator loading()
    {
        yield return new WaitForSeconds(2.0f);
        loadingScreen.GetComponent<LoadingFader>().fadeOut();
        openTab(MENU);
    }

    /// <summary>
    /// Looks up the object named GameManager on every call; that object must carry this component.
    /// </summary>
    public static TabManager getInstance()
    {
        return GameObject.Find("GameManager").GetComponent<TabManager>();
    }

    public int getActiveTab()
    {
        return openedTab;
    }

    public void openTab(int id)
    {
        // While a hack is flagged, no tab switch happens at all.
        if (AppSettings.hackDetected)
            return;
        if (openedTab != -1)
        {
            closeTab(openedTab);
        }

        GameObject go = getTabById(id);
        // The tab must have GraphicRaycaster, CanvasScaler and Canvas components, or these calls
        // throw; closeTab disables the same three.
        go.GetComponent<GraphicRaycaster>().enabled = true;
        go.GetComponent<CanvasScaler>().enabled = true;
        go.GetComponent<Canvas>().enabled = true;
        go.SetActive(true);
        openedTab = id;


        if (id == MENU || id == CASES || id == OPENING_PREPARE || id == INVENTORY || id == JACKPOT || id == SKINS_PREVIEW )
        {
            adhub.reportInterstitalPlace();
        }

        
        

            // Entering the menu or cases resets the price provider. On Windows, or with
            // clearMemory set, unused assets are unloaded at most once per 45 seconds.
            // lastUnloadTime starts at 0, so opening the menu at 50 s unloads, opening cases at 80
            // s skips, and opening the menu at 96 s unloads again.
            if(id == MENU || id == CASES)
            {
                PriceProvider.getInstance().resetProvider();
                if(PlatformUtils.isWindows() || AppSettings.clearMemory)
                {
                    if(Time.time - lastUnloadTime > 45.0f)
                    {
                        lastUnloadTime = Time.time;
                        Resources.UnloadUnusedAssets();
                        print("Unloading unused assets...");
                    }
                }
            }
        

        // The banner is hidden on every other tab; opening the menu leaves it as it is.
        if(id != MENU)
        {
            adhub.showBanner(false);
        }
        // Every tab switch restores the normal time scale.
        Time.timeScale = 1;
    }

    public void closeTab(int id)
    {
        GameObject go = getTabById(id);
        closeTab(go);
    }

    public void closeTab(GameObject tab)
    {
        tab.GetComponent<GraphicRaycaster>().enabled = false;
        tab.GetComponent<CanvasScaler>().enabled = false;
        tab.GetComponent<Canvas>().enabled = false;
        tab.SetActive(false);
    }


    /// <summary>
    /// Unknown ids fall back to the menu.
    /// </summary>
    public GameObject getTabById(int id)
    {
        switch (id)
        {
            case 0: return menu;
            case 1: return options;
            case 2: return cases;
            case 3: return opening;
            case 4: return opening_result;
            case 5: return opening_prepare;
            case 6: return inventory;
            case 7: return stats;
            case 8: return mystery_opening_prepare;
            case 9: return jackpot;
            case 10: return jackpotDraw;
            case 11: return skinsPreview;
            case 12: return customizeProfile;
            case 13: return credits;
            case 14: return profile;
            case 15: return roulette;
            default: return menu;
        }
    }

    public void openJackpotTab()
    {

        // The level check is skipped in test mode or for one fixed nickname.
        int levelReq = 1;

        if(levelSystem.getCurrentLevel() < levelReq && !AppSettings.testMode && CustomProfile.getInstance().getNick() != "PLSUNLOCKDATCASINO")
        {
            InfoToast.showToast(translator.getTranslation(Strings.ACCESS_DENIED_JACKPOT).Replace("%", levelSystem.getLevelName(levelReq)), 3);
            return;
        }

        CasinoSkinDownloader.getInstance().checkDownloadError();

        // Jackpot is available only with more than 22 skins in the query or at least one bot. It
        // also closes once today's count reaches the daily limit.
        if(JackpotItemsQuery.Instance.getSkinsCount() > 22 || JackpotManager.botsCount > 0)
        {
            if(JackpotManager.todayJackpots >= JackpotManager.jackpotDailyLimit)
            {
                InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_DAILY_LIMIT), 3);
                if(!multiClickBlock)
                    GooglePlayWrapper.getInstance().unlockAchievement("YOUR_ACHIEVEMENT_ID");
                    multiClickBlock = true;
            }
            else
            {
                openTab(JACKPOT);
                SoundPlayer.getInstance().playClick();
            }
        }
        else
        {
            print("PRAWDZIWA ILOSC: " + JackpotItemsQuery.Instance.getSkinsCount());
            InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_CLOSED), 3);
        }

    }

    public void openDoubleTab()
    {
        int levelReq = 3;
        if (levelSystem.getCurrentLevel() < levelReq && !AppSettings.testMode && CustomProfile.getInstance().getNick() != "PLSUNLOCKDATCASINO")
        {
            InfoToast.showToast(translator.getTranslation(Strings.ACCESS_DENIED_DOUBLE).Replace("%", levelSystem.getLevelName(levelReq)), 3);
            return;
        }

        // After the level check, the tab opens only when rouletteUnlocked is set; otherwise a
        // fixed English message is shown.
        if (AppSettings.rouletteUnlocked)
        {
            openTab(ROULETTE);
        }
        else
        {
            InfoToast.showToast("Closed beta testing stage. You don't have access.",2.0f);
        }
    }
}
