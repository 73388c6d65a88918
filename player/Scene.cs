// The game's scene, written in code: every object the scripts look up by name, the tabs and the
// templates they clone, each script on its object with the inspector fields it reads (text assets
// from data/, blank placeholder sprites and sounds). Children the scripts only reach by index are
// left to the engine stand-in, which makes them blank on first use.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene.build must run before Engine.loadScene, as Host.start orders it. Each object's children
/// take indexes in the order they are made here, which the index lookups below depend on.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Each name becomes one sprite named after it, in this order, as CaseManager.images.
    /// </summary>
    private static readonly string[] caseNames = { "gift", "gamma", "chroma3", "wildfire", "revolver", "shadow", "falchion", "chroma2", "chroma", "vanguard", "breakout", "huntsman", "phoenix", "winterOffensive", "esports2014", "esports2013winter", "esports2013", "bravo", "weaponcase3", "weaponcase2", "weaponcase1", "cobblestone", "overpass", "cache", "mirage", "dust2", "nuke" };
    /// <summary>
    /// Distinct drops the second "falchionKey", so from "chroma2Key" on each sprite's index in
    /// keyImages is one less than its position in this array.
    /// </summary>
    private static readonly string[] keyNames = { "falchionKey", "gammaKey", "chroma3Key", "wildfireKey", "revolverKey", "shadowKey", "falchionKey", "chroma2Key", "chromaKey", "vanguardKey", "breakoutKey", "huntsmanKey", "phoenixKey", "winterOffensiveKey", "esportsKey", "key", "cobblestoneIcon", "overpassIcon", "cacheIcon", "mirageIcon", "dust2Icon", "nukeIcon" };

    /// <summary>
    /// data is the game's data folder. Prefabs is made inactive, so every template under it is
    /// inactive in the hierarchy.
    /// </summary>
    public static void build(string data)
    {
        GameObject canvas = obj("Canvas", null);
        GameObject prefabs = obj("Prefabs", null, false);
        GameObject manager = obj("GameManager", null);

        Translator translator = manager.AddComponent<Translator>();
        // Sorted by path so the list's order doesn't depend on how the file system lists the
        // folder. Each asset is named after its file without the extension, e.g. english.txt gives
        // "english".
        translator.langAssets = Directory.GetFiles(Path.Combine(data, "lang"), "*.txt").OrderBy(f => f).Select(f => asset(f)).ToList();
        // Starts before the scripts that fill the rare-skin list, so the pool list holds what the
        // jackpot stub sends (or the local list when it fails).
        manager.AddComponent<JackpotItemsQuery>();
        // AppManager and TabManager are kept in locals because buttons and tab fields wired
        // further down point at them.
        AppManager app = manager.AddComponent<AppManager>();
        TabManager tabs = manager.AddComponent<TabManager>();
        CaseManager cases = manager.AddComponent<CaseManager>();
        // One blank sprite per holder colour, each named after its field.
        cases.goldHolder = sprite("goldHolder");
        cases.redHolder = sprite("redHolder");
        cases.pinkHolder = sprite("pinkHolder");
        cases.violetHolder = sprite("violetHolder");
        cases.blueHolder = sprite("blueHolder");
        cases.lightBlueHolder = sprite("lightBlueHolder");
        cases.whiteHolder = sprite("whiteHolder");
        cases.images = caseNames.Select(sprite).ToList();
        cases.keyImages = keyNames.Distinct().Select(sprite).ToList();
        // Sorted by path like the language files. A read failure here throws and stops build.
        cases.infoFiles = Directory.GetFiles(Path.Combine(data, "cases"), "*.json").OrderBy(f => f).Select(f => asset(f)).ToList();
        Inventory inventory = manager.AddComponent<Inventory>();
        StatsManager stats = manager.AddComponent<StatsManager>();
        manager.AddComponent<LevelSystem>();
        manager.AddComponent<TimeManager>();
        manager.AddComponent<WebQuery>();
        manager.AddComponent<PriceCheck>();
        KnivesManager knives = manager.AddComponent<KnivesManager>();
        // Reads a fixed list of knife files from data/knives; see knifeSets.
        knives.knives = knifeSets(Path.Combine(data, "knives"));
        knives.normalIcon = sprite("normalKnives");
        knives.huntsmanIcon = sprite("huntsmanKnife");
        knives.butterflyIcon = sprite("butterflyKnife");
        knives.falchionIcon = sprite("falchionKnife");
        knives.bowieIcon = sprite("bowieKnife");
        // The avatar shown when no other is set is a named blank sprite.
        manager.AddComponent<GooglePlayWrapper>().defaultAvatar = sprite("defaultAvatar");
        manager.AddComponent<ShareDrop>();
        manager.AddComponent<FacebookAdsWrapper>();
        manager.AddComponent<CurrencyQuery>();
        manager.AddComponent<NetInspection>();
        manager.AddComponent<WindowsWebQuery>();

        GameObject camera = obj("Main Camera", null);
        camera.AddComponent<AudioSource>();
        SoundPlayer sounds = camera.AddComponent<SoundPlayer>();
        // Each clip is an AudioClip made only with its name.
        sounds.openSound = new AudioClip("openSound");
        sounds.resultSound = new AudioClip("resultSound");
        sounds.goodResultSound = new AudioClip("goodResultSound");
        sounds.clickSound = new AudioClip("clickSound");
        sounds.contractSound = new AudioClip("contractSound");
        sounds.joinSound = new AudioClip("joinSound");
        sounds.timeSound = new AudioClip("timeSound");
        sounds.winSound = new AudioClip("winSound");
        GameObject adManager = obj("AdManager", null);
        adManager.AddComponent<MarketingCampaignManager>();
        adManager.AddComponent<CrossPromotionManager>();
        obj("TestingObject", null).AddComponent<SkinDownloader>();
        GameObject reporter = obj("Reporter", null);
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();
        // An object with no scripts; only its name is given.
        obj("GameAnalytics", null);

        // Every tab and the toast are direct children of the Canvas.
        Transform ui = canvas.transform;
        // The menu is the one screen made active at start; tabs made with tab() start hidden.
        GameObject menu = tabs.menu = obj("Menu", ui);
        menu.AddComponent<MenuManager>();
        label(menu.transform, "Title", Strings.CASE).AddComponent<TextPadding>().leftPadding = 1;
        // The Strings overload of button gives a translated label. The "Double" button uses the
        // string overload, so its caption stays as written.
        button(menu.transform, "CasesButton", Strings.OPEN_CASE, () => tabs.openTab(TabManager.CASES));
        button(menu.transform, "ProfileButton", Strings.PROFILE, () => tabs.openTab(TabManager.PROFILE));
        button(menu.transform, "JackpotButton", Strings.CASINO, tabs.openJackpotTab);
        button(menu.transform, "RouletteButton", "Double", tabs.openDoubleTab);
        button(menu.transform, "OptionsButton", Strings.LANGUAGE, () => tabs.openTab(TabManager.OPTIONS));
        GooglePlayWrapper games = manager.GetComponent<GooglePlayWrapper>();
        // locked adds a Lock child under the button, after its Label.
        locked(button(menu.transform, "AchievementsButton", Strings.ACHIEVEMENTS, games.ShowAchievementsUI));
        locked(button(menu.transform, "LeaderboardsButton", Strings.LEADERBOARDS, games.ShowLeaderboardUI));
        GameObject banner = obj("bannerAd", menu.transform);
        app.bannerOperator = banner.AddComponent<BannerOperator>();
        // A click on the banner goes to the BannerOperator that AppManager holds.
        banner.AddComponent<Button>().onClick.AddListener(app.bannerOperator.customAdClick);

        GameObject options = tabs.options = tab("Options", ui);
        label(options.transform, "SoundLabel", Strings.SOUND);
        // StatsManager holds the two toggles directly.
        stats.soundtoggle = obj("SoundToggle", options.transform).AddComponent<Toggle>();
        label(options.transform, "NotificationsLabel", Strings.NOTIFICATIONS);
        stats.notificationsToggle = obj("NotificationsToggle", options.transform).AddComponent<Toggle>();
        // Item ids follow the order given, so "English" is id 0 and "Română" id 6, and the shown
        // title starts as the first item.
        dropdown(options.transform, "LanguageDropdown", "English", "Polski", "Deutsch", "Русский", "Français", "Türkçe", "Română").lang = true;
        dropdown(options.transform, "CurrencyDropdown", "Euro (EUR)", "Dollar (USD)", "Pound (GBP)", "Ruble (RUB)").currency = true;
        // The RemoveAdsButton gets an IAPLabel and a price text; see iapButton.
        iapButton(button(options.transform, "RemoveAdsButton", Strings.REMOVE_ADS, app.removeAds), IAPType.REMOVEADS);
        button(options.transform, "CreditsButton", Strings.CREDITS, () => tabs.openTab(TabManager.CREDITS));
        button(options.transform, "DonateButton", Strings.DONATE, app.donate);

        GameObject casesTab = tabs.cases = tab("Cases", ui);
        // The case template is an active child of the list itself, unlike the preview template,
        // which sits under the inactive Prefabs.
        GameObject caseList = obj("CasesList", obj("Scroll", casesTab.transform).transform);
        caseList.AddComponent<CaseSupplier>();
        GameObject caseTemplate = frame("caseTemplate", caseList.transform);
        caseTemplate.AddComponent<Button>();
        caseTemplate.AddComponent<MenuCaseButton>();
        // SpecialBadge is the template's fourth child (index 3), after the frame's Background,
        // Icon and Holder, and it starts hidden.
        obj("SpecialBadge", caseTemplate.transform, false);

        GameObject previewTab = tabs.skinsPreview = tab("SkinsPreview", ui);
        PreviewSupplier preview = obj("PreviewList", obj("Scroll", previewTab.transform).transform).AddComponent<PreviewSupplier>();
        preview.skinPrefab = frame("previewTemplate", prefabs.transform);
        button(previewTab.transform, "BackButton", Strings.CANCEL, preview.back);

        GameObject prepare = tabs.opening_prepare = tab("OpeningPrepare", ui);
        OpeningPrepare opener = prepare.AddComponent<OpeningPrepare>();
        // Both case preparation tabs share this one PreviewSupplier.
        opener.previewSupplier = preview;
        prepareTab(prepare.transform);
        // OpenButton and PreviewButton become children 3 and 4, after prepareTab's three, so
        // caseStats lands at child 5. The empty caption is left for the scripts to set.
        button(prepare.transform, "OpenButton", string.Empty, opener.startOpening);
        button(prepare.transform, "PreviewButton", Strings.PREVIEW_SKINS, opener.previewSkins);
        caseStats(prepare.transform);

        GameObject mystery = tabs.mystery_opening_prepare = tab("MysteryOpeningPrepare", ui);
        MysteryOpeningPrepare mysteryOpener = mystery.AddComponent<MysteryOpeningPrepare>();
        mysteryOpener.previewSupplier = preview;
        prepareTab(mystery.transform);
        button(mystery.transform, "OpenButton", Strings.OPEN_CASE, mysteryOpener.startOpening);
        button(mystery.transform, "PreviewButton", Strings.PREVIEW_SKINS, mysteryOpener.previewSkins);
        caseStats(mystery.transform);
        // MysteryCount follows CaseStats, so it is child 6 of this tab.
        text(mystery.transform, "MysteryCount");
        Transform shop = obj("Shop", mystery.transform).transform;
        // Background and ShopPanel start hidden. FreeCases and Bundles are active themselves but
        // stay hidden until ShopPanel is shown.
        obj("Background", shop, false);
        Transform shopPanel = obj("ShopPanel", shop, false).transform;
        Transform progress = obj("FreeCases", shopPanel).transform;
        text(progress, "FreeCasesIcon");
        text(progress, "FreeCasesProgress");
        Transform bundles = obj("Bundles", shopPanel).transform;
        // Each lambda fixes its own bundle size (10, 30 or 100) for buyProduct.
        iapButton(button(bundles, "Buy10", string.Empty, () => mysteryOpener.buyProduct(10)), IAPType.MYSTERY10);
        iapButton(button(bundles, "Buy30", string.Empty, () => mysteryOpener.buyProduct(30)), IAPType.MYSTERY30);
        iapButton(button(bundles, "Buy100", string.Empty, () => mysteryOpener.buyProduct(100)), IAPType.MYSTERY100);
        // The WatchAd button is active and the Cooldown object is inactive, so the ad offer is
        // what shows first.
        mysteryOpener.canWatchContent = button(mystery.transform, "WatchAd", Strings.WATCH_AD, mysteryOpener.showAd);
        mysteryOpener.cantWatchContent = obj("Cooldown", mystery.transform, false);
        text(mysteryOpener.cantWatchContent.transform, "CooldownText");
        button(mystery.transform, "AddCases", Strings.ADD_CASES, mysteryOpener.openPanel);

        GameObject opening = tabs.opening = tab("Opening", ui);
        GameObject roller = obj("roller", opening.transform);
        Transform strip = obj("Strip", obj("Window", roller.transform).transform).transform;
        // The pattern frame starts inactive under Strip.
        roller.AddComponent<OpeningManager>().pattern = frame("pattern", strip, false);

        GameObject result = tabs.opening_result = tab("OpeningResult", ui);
        ResultsManager results = result.AddComponent<ResultsManager>();
        frame("ResultFrame", result.transform);
        Transform price = obj("Price", result.transform).transform;
        text(price, "PriceText");
        obj("PriceLoading", price).AddComponent<LoadingCircle>();
        button(result.transform, "DiscardButton", Strings.DISCARD, results.discard);
        button(result.transform, "SaveButton", Strings.SAVE, results.save);
        button(result.transform, "ShareButton", Strings.SHARE, results.share);
        label(result.transform, "NewItem", Strings.NEW_ITEM);

        inventoryTab(tabs, inventory, app, prefabs.transform, ui);

        GameObject statsTab = tabs.stats = tab("Stats", ui);
        StatsTab statsList = statsTab.AddComponent<StatsTab>();
        obj("Keys", statsTab.transform);
        obj("Values", statsTab.transform);
        statsList.example = obj("StatRow", statsTab.transform);
        text(statsList.example.transform, "Text");

        // Made inactive directly with obj; the effect is the same as tab().
        GameObject loading = tabs.loadingScreen = obj("LoadingScreen", ui, false);
        loading.AddComponent<RawImage>();
        loading.AddComponent<LoadingFader>();
        obj("Logo", loading.transform).AddComponent<Image>();
        text(loading.transform, "LoadingText").text = "Case Opener";
        obj("LoadingCircle", loading.transform).AddComponent<LoadingCircle>();

        // Reads data/nicks.txt for the bots; a missing file throws and stops build.
        jackpotTabs(tabs, data, ui);

        GameObject customize = tabs.customizeProfile = tab("CustomizeProfile", ui);
        CustomProfileTab profileEditor = customize.AddComponent<CustomProfileTab>();
        label(customize.transform, "Title", Strings.CUSTOMIZE_PROFILE);
        label(customize.transform, "NickLabel", Strings.PROFILE_NICK);
        // NickInput sits one level down, under Nick.
        obj("NickInput", obj("Nick", customize.transform).transform).AddComponent<InputField>();
        button(customize.transform, "SaveButton", Strings.SAVE, profileEditor.saveChanges);
        button(customize.transform, "ChooseImageButton", Strings.CHOOSE_IMAGE, profileEditor.openImageDialog);

        GameObject credits = tabs.credits = tab("Credits", ui);
        AuthorsTab authors = credits.AddComponent<AuthorsTab>();
        text(credits.transform, "Version").text = "Case Opener";
        Transform names = obj("Authors", credits.transform).transform;
        label(names, "Title", Strings.CREDITS_AUTHORS);
        text(names, "Names").text = "Artist, Assistance, Translators";
        GameObject authorsWindow = obj("AuthorsWindow", credits.transform);
        CreditsWindow creditsWindow = authorsWindow.AddComponent<CreditsWindow>();
        // No children are made under AuthorsWindow here. GetChild(1).GetChild(1) reaches the blank
        // children the engine gives on first use, and Title and Names go under that one.
        text(authorsWindow.transform.GetChild(1).GetChild(1), "Title");
        text(authorsWindow.transform.GetChild(1).GetChild(1), "Names").text = "Artist, Assistance, Translators";
        button(credits.transform, "AuthorsButton", Strings.CREDITS_AUTHORS, () => creditsWindow.show(true));
        button(credits.transform, "PrivacyButton", Strings.PRIVACY, authors.openPrivacy);
        button(credits.transform, "SupportButton", Strings.SUPPORT, authors.sendMail);

        GameObject profile = tabs.profile = tab("Profile", ui);
        ProfileTabOperator profileTab = profile.AddComponent<ProfileTabOperator>();
        profileTab.androidEditIcon = sprite("androidEditIcon");
        profileTab.windowsEditIcon = sprite("windowsEditIcon");
        obj("Avatar", profile.transform).AddComponent<Image>();
        text(profile.transform, "Nick");
        text(profile.transform, "ExpInfo");
        obj("XPSlider", profile.transform).AddComponent<Slider>();
        obj("RankIcon", profile.transform).AddComponent<Image>();
        GameObject edit = button(profile.transform, "EditButton", Strings.PROFILE, profileTab.editClick);
        obj("EditButtonIcon", edit.transform).AddComponent<Image>();
        text(edit.transform, "EditProfileButtonText");
        GameObject login = button(profile.transform, "LoginButton", Strings.LOGIN, profileTab.logClick);
        // allowEditor is set to false for the login button's SinglePlatfromObject.
        login.AddComponent<SinglePlatfromObject>().allowEditor = false;
        button(profile.transform, "InventoryButton", Strings.INVENTORY, () => tabs.openTab(TabManager.INVENTORY));
        button(profile.transform, "StatsButton", Strings.STATISTICS, () => tabs.openTab(TabManager.STATS));
        button(profile.transform, "RankButton", Strings.NEXT_RANK, profileTab.showLevelName);

        rouletteTab(tabs, ui);

        // The toast is made last, as a direct child of the Canvas, with alpha 0. Commands.step and
        // show print it only once its alpha rises above 0.01.
        GameObject toast = obj("Toast", ui);
        toast.AddComponent<Text>().color = new Color(1, 1, 1, 0);
    }

    private static void inventoryTab(TabManager tabs, Inventory inventory, AppManager app, Transform prefabs, Transform ui)
    {
        // The Scene qualifier is needed because the local named tab is already in scope in its own
        // initializer, and a bare tab(...) would refer to that GameObject.
        GameObject tab = tabs.inventory = Scene.tab("Inventory", ui);
        GameObject panel = obj("skinPanel", obj("Scroll", tab.transform).transform);
        // One InventorySupplier serves both AppManager and the sort button below.
        InventorySupplier supplier = app.eqSupplier = panel.AddComponent<InventorySupplier>();
        panel.AddComponent<ItemsFilter>();
        GameObject skin = supplier.skinPrefab = frame("skinTemplate", prefabs);
        skin.AddComponent<Button>();
        skin.AddComponent<SkinButton>();
        // Child 1 of a frame is its Icon, so the three ribbons are made hidden under the icon.
        Transform icon = skin.transform.GetChild(1);
        obj("ContractRibbon", icon, false);
        obj("JackpotRibbon", icon, false);
        obj("NewRibbon", icon, false);
        obj("TutorialHighlight", skin.transform, false);
        // The counter text is handed to Inventory directly.
        inventory.skinCounter = text(tab.transform, "SkinCounter");

        GameObject sort = obj("SortButton", tab.transform);
        SortButton sorter = sort.AddComponent<SortButton>();
        sorter.eqSupplier = supplier;
        sorter.dateIcon = sprite("dateIcon");
        sorter.priceIcon = sprite("priceIcon");
        sorter.qualityIcon = sprite("qualityIcon");
        sorter.nameIcon = sprite("nameIcon");
        sort.AddComponent<Button>().onClick.AddListener(sorter.clicked);

        Transform filters = obj("filters", tab.transform).transform;
        // Each filter's item ids run from 0 in the order given, so "All" is 0; see filter for the
        // reset text.
        filter(filters, "TypeFilter", Filter.TYPE, Strings.ALL_TYPES, "All", "StatTrak", "Souvenir", "Normal (nost)");
        filter(filters, "WeaponFilter", Filter.WEAPON, Strings.ALL_WEAPONS, "All", "Pistols", "Rifles", "Sniper Rifles", "SMGs", "Shotguns", "Machineguns", "Knives");
        filter(filters, "QualityFilter", Filter.QUALITY, Strings.ALL_QUALITIES, "All", "White", "Light Blue", "Blue", "Purple", "Pink", "Red", "Gold");

        GameObject contracts = obj("contracts", tab.transform);
        TradeupManager tradeup = contracts.AddComponent<TradeupManager>();
        Transform info = obj("ContractInfo", contracts.transform, false).transform;
        Transform count = text(info, "ContractCount").transform;
        button(info, "ClearButton", Strings.CLEAR, tradeup.clearAll);
        label(count, "ContractLabel", Strings.CONTRACT);
        // ContractInfo starts hidden, and CreateButton is hidden too, inside it.
        button(count, "CreateButton", Strings.CREATE, tradeup.createContract).SetActive(false);

        GameObject inspect = obj("SkinInspect", tab.transform);
        WeaponInspect inspector = inspect.AddComponent<WeaponInspect>();
        inspector.background = obj("Background", inspect.transform, false);
        GameObject window = inspector.window = obj("Window", inspect.transform, false);
        button(window.transform, "CloseButton", Strings.CANCEL, inspector.close);
        frame("SkinFrame", window.transform);
        Transform details = obj("Details", window.transform).transform;
        Strings[] keys = { Strings.TYPE, Strings.EXTERIOR, Strings.DROP_DATE, Strings.COLLECTION, Strings.STEAM_PRICE };
        foreach (Strings key in keys)
        {
            // The names come from the enum's ToString: Strings.TYPE gives a label "TYPELabel" and
            // a value text "TYPE". Each key adds two children in turn.
            label(details, key + "Label", key).GetComponent<TextTranslator>().addColon = true;
            text(details, key.ToString());
        }
        // The five keys make ten children, label then value, so child 9 is the STEAM_PRICE value
        // text. The loading circle goes under that text.
        inspector.loadingCircle = obj("PriceLoading", details.GetChild(9), false);
        inspector.loadingCircle.AddComponent<LoadingCircle>();
        Transform actions = obj("Actions", window.transform).transform;
        button(actions, "TradeupButton", string.Empty, inspector.tradeup);
        button(actions, "PriceButton", Strings.CHECK_PRICES, inspector.checkPrices);
        button(actions, "RemoveButton", Strings.REMOVE, inspector.removeSkin);
        button(actions, "JackpotButton", string.Empty, inspector.addToJackpot);
        label(window.transform, "FromJackpot", Strings.CASINO);
    }

    private static void jackpotTabs(TabManager tabs, string data, Transform ui)
    {
        GameObject tab = tabs.jackpot = Scene.tab("Jackpot", ui);
        JackpotManager jackpot = tab.AddComponent<JackpotManager>();
        BotCreator bots = tab.AddComponent<BotCreator>();
        // The nick list is read from data/nicks.txt as a TextAsset named "nicks".
        bots.nicksAsset = asset(Path.Combine(data, "nicks.txt"));
        bots.avatars = 40;
        label(tab.transform, "Title", Strings.CASINO);
        Transform top = obj("Top", tab.transform).transform;
        button(top, "ShowPlayers", "Show players", () => jackpot.showWindow(true));
        Transform deposit = obj("Deposit", tab.transform).transform;
        label(deposit, "DepositLabel", Strings.JACKPOT_SKINS_IN_DEPOSIT);
        // Each name gets an object with one text under it, e.g. DepositCount holding
        // DepositCountText.
        foreach (string name in new[] { "DepositCount", "DepositValue", "Chance" })
            text(obj(name, deposit).transform, name + "Text");
        Transform actions = obj("Actions", tab.transform).transform;
        // The two action buttons are handed over as one array, ChangeDeposit first and JoinButton
        // second.
        jackpot.disabledGameobjects = new[]
        {
            button(actions, "ChangeDeposit", Strings.CHANGE_DEPOSIT, jackpot.changeDeposit),
            button(actions, "JoinButton", Strings.JOIN, jackpot.joinToPool)
        };
        Transform players = obj("PlayersWindow", tab.transform).transform;
        // The close button sits under the hidden Background, so it is inactive in the hierarchy
        // until Background is shown.
        button(obj("Background", players, false).transform, "CloseButton", Strings.CANCEL, () => jackpot.showWindow(false));
        GameObject list = obj("PlayerList", obj("Scroll", obj("Panel", players, false).transform).transform);
        BotDisplay display = list.AddComponent<BotDisplay>();
        GameObject example = display.panelExample = obj("PlayerTemplate", list.transform, false);
        obj("Avatar", example.transform).AddComponent<Image>();
        text(example.transform, "Nick");
        obj("SkinIcon", obj("Skins", example.transform).transform).AddComponent<Image>();
        text(example.transform, "Value");
        // The bots and the jackpot share the same player list object.
        jackpot.playerPanel = bots.playerPanel = list;
        jackpot.poolCircle = obj("PoolCircle", tab.transform);
        GameObject fill = obj("Fill", jackpot.poolCircle.transform);
        // fillAmount 0 starts the pool circle empty.
        fill.AddComponent<Image>().fillAmount = 0;
        text(fill.transform, "PoolSkins");
        text(fill.transform, "PoolValue");
        jackpot.valueRange = text(tab.transform, "ValueRange");

        GameObject draw = tabs.jackpotDraw = Scene.tab("JackpotDraw", ui);
        GameObject roller = obj("roller", draw.transform);
        JackpotDraw drawer = roller.AddComponent<JackpotDraw>();
        drawer.jackpot = jackpot;
        // The avatar template starts hidden under Strip, with its Nick text under NickBar.
        drawer.example = obj("AvatarTemplate", obj("Strip", obj("Window", roller.transform).transform).transform, false);
        drawer.example.AddComponent<Image>();
        text(obj("NickBar", drawer.example.transform).transform, "Nick");
    }

    private static void rouletteTab(TabManager tabs, Transform ui)
    {
        GameObject tab = tabs.roulette = Scene.tab("Roulette", ui);
        RouletteMenu roulette = tab.AddComponent<RouletteMenu>();
        roulette.itemsGO = obj("Wheel", tab.transform).transform;
        GameObject field = obj("Field", roulette.itemsGO);
        field.AddComponent<RawImage>();
        text(field.transform, "Number");
        roulette.balanceGO = text(tab.transform, "Balance").transform;
        roulette.historyGO = obj("History", tab.transform).transform;
        // History gets Result0 to Result9, each with a Number text.
        for (int i = 0; i < 10; i++)
            text(obj("Result" + i, roulette.historyGO).transform, "Number");
        roulette.betGO = obj("Bet", tab.transform).transform;
        text(roulette.betGO, "BetValue");
        string[] steps = { "Clear", "Plus1", "Plus10", "Plus100", "Plus1000", "Half", "Double", "All" };
        for (int i = 0; i < steps.Length; i++)
        {
            // The copy is needed because every lambda in a C# for loop shares the one loop
            // variable; without it each button would call changeBet(8), the value i has after the
            // loop. Clear is 0 and All is 7.
            int id = i;
            obj("Bet" + steps[i], roulette.betGO).AddComponent<Button>().onClick.AddListener(() => roulette.changeBet(id));
        }
        roulette.colorsGO = obj("Colors", tab.transform).transform;
        // Red is 0, Black 1 and Green 2 for joinColor. Each bet text starts at "0", and each
        // selection starts hidden with the ColorSelection tag.
        string[] colors = { "Red", "Black", "Green" };
        for (int i = 0; i < colors.Length; i++)
        {
            int id = i;
            GameObject color = obj(colors[i] + "Button", roulette.colorsGO);
            color.AddComponent<Button>().onClick.AddListener(() => roulette.joinColor(id));
            text(color.transform, "ColorBet" + colors[i]).text = "0";
            GameObject selection = obj(colors[i] + "Selection", color.transform, false);
            selection.tag = "ColorSelection";
            selection.AddComponent<Image>();
            selection.AddComponent<FlashingElement>();
        }
        roulette.timerGO = obj("Timer", tab.transform).transform;
        obj("Fill", obj("Circle", roulette.timerGO).transform).AddComponent<Image>();
        text(roulette.timerGO, "Seconds");
        obj("SkipButton", roulette.timerGO).AddComponent<Button>().onClick.AddListener(roulette.skipTime);
        GameObject popup = obj("WithdrawPopup", tab.transform);
        roulette.withdrawPopup = popup.transform;
        popup.AddComponent<MenuWindow>();
        // The popup itself is active, while its Background and WithdrawWindow start hidden.
        obj("Background", popup.transform, false);
        GameObject window = obj("WithdrawWindow", popup.transform, false);
        WithdrawWindow withdraw = window.AddComponent<WithdrawWindow>();
        label(window.transform, "Title", Strings.ROULETTE_WITHDRAW_THIS_AMOUNT);
        text(obj("Amount", window.transform).transform, "AmountText");
        string[] amounts = { "Clear", "Plus50", "Plus500", "Plus5000", "All" };
        for (int i = 0; i < amounts.Length; i++)
        {
            // Same copy as for the bet buttons: Clear is 0 and All is 4 for modifyAmount.
            int id = i;
            obj("Amount" + amounts[i], window.transform).AddComponent<Button>().onClick.AddListener(() => withdraw.modifyAmount(id));
        }
        button(window.transform, "WithdrawButton", Strings.ROULETTE_WITHDRAW, withdraw.withdraw);
        // Both locks start hidden, BetLock first and ColorsLock second.
        roulette.locks = new[] { obj("BetLock", tab.transform, false), obj("ColorsLock", tab.transform, false) };
        GameObject exchange = obj("DepositToCoins", tab.transform);
        // The exchange button's text is given by the ROULETTE_SKINS_TO_COINS key, with Coins and
        // Label texts under it.
        exchange.AddComponent<ExchangeButton>().localizedString = Strings.ROULETTE_SKINS_TO_COINS;
        text(exchange.transform, "Coins");
        text(exchange.transform, "Label");
        exchange.AddComponent<Button>().onClick.AddListener(roulette.exchangeToCoins);
        text(tab.transform, "ExchangeInfo").gameObject.AddComponent<RouletteExchangeInfo>();
        button(tab.transform, "WithdrawButton", Strings.ROULETTE_COINS_TO_SKINS, roulette.openWithdrawWindow);
        button(tab.transform, "DepositButton", Strings.CHANGE_DEPOSIT, roulette.changeDeposit);
        button(tab.transform, "BackButton", Strings.CANCEL, roulette.back);
    }

    /// <summary>
    /// The active flag is the object's own; whether it shows also depends on its parents. A null
    /// parent makes it a root object. Each new child goes after its siblings, which fixes the
    /// GetChild indexes used above.
    /// </summary>
    private static GameObject obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Every tab starts hidden.
    /// </summary>
    private static GameObject tab(string name, Transform parent)
    {
        return obj(name, parent, false);
    }

    private static Text text(Transform parent, string name)
    {
        return obj(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// The text is left unset; the TextTranslator gets the key to translate.
    /// </summary>
    private static GameObject label(Transform parent, string name, Strings key)
    {
        GameObject go = text(parent, name).gameObject;
        go.AddComponent<TextTranslator>().enumString = key;
        return go;
    }

    // A button with its translated label as child 0, wired as the scene wires its onClick.
    private static GameObject button(Transform parent, string name, Strings key, UnityAction action)
    {
        // The Label is made right after the object, so it is child 0 and any child added later
        // comes after it.
        GameObject go = obj(name, parent);
        go.AddComponent<Button>().onClick.AddListener(action);
        label(go.transform, "Label", key);
        return go;
    }

    // A button whose caption the scripts set themselves.
    private static GameObject button(Transform parent, string name, string caption, UnityAction action)
    {
        GameObject go = obj(name, parent);
        go.AddComponent<Button>().onClick.AddListener(action);
        text(go.transform, "Label").text = caption;
        return go;
    }

    /// <summary>
    /// The Lock image uses a named blank sprite "lock".
    /// </summary>
    private static void locked(GameObject button)
    {
        obj("Lock", button.transform).AddComponent<Image>().sprite = sprite("lock");
    }

    // An item frame: child 1 the icon, child 2 the holder with name, lore and second lore.
    private static GameObject frame(string name, Transform parent, bool active = true)
    {
        // Background is child 0, Icon child 1 and Holder child 2, which SkinButton-style index
        // lookups such as inventoryTab's GetChild(1) depend on.
        GameObject go = obj(name, parent, active);
        go.AddComponent<ItemFrame>();
        obj("Background", go.transform).AddComponent<Image>();
        obj("Icon", go.transform).AddComponent<Image>();
        Transform holder = obj("Holder", go.transform).transform;
        holder.gameObject.AddComponent<Image>();
        text(holder, "Name");
        text(holder, "Lore");
        text(holder, "SecondLore");
        // Child 0 of the holder is Name, so only the name text gets a Shadow.
        holder.GetChild(0).gameObject.AddComponent<Shadow>();
        return go;
    }

    // Children 0 to 2 of a case preparation tab: title, key frame, case frame.
    private static void prepareTab(Transform tab)
    {
        // The order is what makes Title child 0, Key child 1 and Case child 2 of the tab.
        text(tab, "Title");
        frame("KeyFrame", obj("Key", tab).transform);
        frame("CaseFrame", obj("Case", tab).transform);
    }

    // Child 5 of a case preparation tab: the case's statistics.
    private static void caseStats(Transform tab)
    {
        Transform stats = obj("CaseStats", tab).transform;
        label(stats, "CaseStatsLabel", Strings.CASE_STATS);
        text(obj("Opened", stats).transform, "OpenedValue");
        // Child 0 of CaseStats is its label, so GetChild(1) is Opened and GetChild(2) below is
        // KeyPrice, each receiving its own translated label.
        label(stats.GetChild(1), "OpenedLabel", Strings.OPENED);
        text(obj("KeyPrice", stats).transform, "KeyPriceValue");
        label(stats.GetChild(2), "KeyPriceLabel", Strings.KEY);
    }

    private static void iapButton(GameObject go, IAPType type)
    {
        go.AddComponent<IAPLabel>().type = type;
        // The new Price object has no children made here, so GetChild(0) is the blank child the
        // engine gives on first use, and PriceText goes under it.
        text(obj("Price", go.transform).transform.GetChild(0), "PriceText");
    }

    private static CustomDropdownList dropdown(Transform parent, string name, params string[] titles)
    {
        GameObject go = obj(name, parent);
        CustomDropdownList list = go.AddComponent<CustomDropdownList>();
        // Ids follow the order of the titles, starting at 0.
        list.items = titles.Select((t, i) => new ListItem { title = t, id = i }).ToArray();
        text(obj("Selected", go.transform).transform, "Title").text = titles[0];
        // A click on the dropdown itself opens its panel. Its child 0 is Selected, whose Title
        // starts as the first item.
        go.AddComponent<Button>().onClick.AddListener(list.displayPanel);
        obj("Arrow", go.transform);
        text(obj("ItemTemplate", obj("Panel", go.transform).transform).transform, "ItemTitle");
        return list;
    }

    private static void filter(Transform parent, string name, Filter type, Strings reset, params string[] titles)
    {
        CustomDropdownList list = dropdown(parent, name, titles);
        list.filter = true;
        list.filterType = type;
        // The dropdown's child 0 is Selected, and Selected's child 0 is the Title text, which gets
        // the FilterReset with the reset key.
        list.transform.GetChild(0).GetChild(0).gameObject.AddComponent<FilterReset>().text = reset;
    }

    private static KnifeSet[] knifeSets(string folder)
    {
        // Each entry holds the file stem in data/knives, the display name and a KnifeType name.
        // Enum.Parse here doesn't ignore case, so the type must match exactly.
        string[][] sets =
        {
            new[] { "bayonet", "Bayonet", "NORMAL" }, new[] { "flipknife", "Flip Knife", "NORMAL" },
            new[] { "gutknife", "Gut Knife", "NORMAL" }, new[] { "karambit", "Karambit", "NORMAL" },
            new[] { "m9bayonet", "M9 Bayonet", "NORMAL" }, new[] { "huntsmanknife", "Huntsman Knife", "HUNTSMAN" },
            new[] { "butterflyknife", "Butterfly Knife", "BUTTERFLY" }, new[] { "falchionknife", "Falchion Knife", "FALCHION" },
            new[] { "shadowdaggers", "Shadow Daggers", "SHADOW_DAGGERS" }, new[] { "bowieknife", "Bowie Knife", "BOWIE" }
        };
        return sets.Select(s => new KnifeSet
        {
            knifeName = s[1],
            type = (KnifeType)Enum.Parse(typeof(KnifeType), s[2]),
            skinsRawInfo = asset(Path.Combine(folder, s[0] + ".json"))
        }).ToArray();
    }

    private static TextAsset asset(string file)
    {
        // Named after the file without its extension, holding the whole file's text. A missing
        // file throws FileNotFoundException, which stops build.
        return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
    }

    // The art is missing: a blank placeholder sprite under the asset's name.
    private static Sprite sprite(string name)
    {
        // Each call makes a new 1×1 sprite with pivot at zero and one pixel per unit, so two calls
        // with the same name give two distinct sprites.
        Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 1);
        s.name = name;
        return s;
    }
}
