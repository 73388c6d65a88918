/// <summary>
/// Holds the string identifiers that AchievementsManager passes to GooglePlayWrapper when it
/// unlocks or increments achievements and posts leaderboard scores. Every member is a public const
/// string, so the values are compiled into each caller and the class needs no instance. Each
/// identifier is passed unchanged to the Play Games social calls, which look up the achievement or
/// leaderboard by this exact string.
/// </summary>
public class Achievements2
{
    /// <summary>
    /// The call an ID goes through matters. Tiered and one-off achievements use unlockAchievement,
    /// which reports full progress once per session. The weapon and skin-name achievements use
    /// increaseAchievement, which adds one step for each qualifying drop.
    /// </summary>
    public const string achievementBeginner = "ACHIEVEMENT_BEGINNER_ID";
    public const string achievementCollector = "ACHIEVEMENT_COLLECTOR_ID";
    public const string achievementGabesMinion = "ACHIEVEMENT_GABES_MINION_ID";
    public const string achievementOpeningAddiction = "ACHIEVEMENT_OPENING_ADDICTION_ID";
    public const string achievementManiacWithTheKey = "ACHIEVEMENT_MANIAC_WITH_THE_KEY_ID";
    public const string achievementCutler = "ACHIEVEMENT_CUTLER_ID";
    public const string achievementRedAndLucky = "ACHIEVEMENT_RED_AND_LUCKY_ID";
    public const string achievementVictimsCounter = "ACHIEVEMENT_VICTIMS_COUNTER_ID";
    public const string achievementDreamsComeTrue = "ACHIEVEMENT_DREAMS_COME_TRUE_ID";
    public const string achievementDoubleLuck = "ACHIEVEMENT_DOUBLE_LUCK_ID";
    public const string achievementArmsDealer = "ACHIEVEMENT_ARMS_DEALER_ID";
    public const string achievementFreedomDelivery = "ACHIEVEMENT_FREEDOM_DELIVERY_ID";
    public const string achievementFromRussiaWithLove = "ACHIEVEMENT_FROM_RUSSIA_WITH_LOVE_ID";
    public const string achievementProfessionalSniper = "ACHIEVEMENT_PROFESSIONAL_SNIPER_ID";
    public const string achievementTheCurseOfIzak = "ACHIEVEMENT_THE_CURSE_OF_IZAK_ID";
    public const string achievementMexicanCartels = "ACHIEVEMENT_MEXICAN_CARTELS_ID";
    public const string achievementSongName = "ACHIEVEMENT_SONG_NAME_ID";
    public const string achievementModernMinimalism = "ACHIEVEMENT_MODERN_MINIMALISM_ID";
    public const string achievementHypeOnHyperbeast = "ACHIEVEMENT_HYPE_ON_HYPERBEAST_ID";
    public const string achievementFormulaDriver = "ACHIEVEMENT_FORMULA_DRIVER_ID";
    public const string achievementDragonsTrainer = "ACHIEVEMENT_DRAGONS_TRAINER_ID";
    public const string achievementLegendaryMonsters = "ACHIEVEMENT_LEGENDARY_MONSTERS_ID";
    public const string achievementJungleKing = "ACHIEVEMENT_JUNGLE_KING_ID";
    public const string achievementFuturisticSoldier = "ACHIEVEMENT_FUTURISTIC_SOLDIER_ID";
    public const string achievementAntiquesCollector = "ACHIEVEMENT_ANTIQUES_COLLECTOR_ID";
    public const string achievementDesirableLore = "ACHIEVEMENT_DESIRABLE_LORE_ID";
    public const string achievementKnifeCollecting = "ACHIEVEMENT_KNIFE_COLLECTING_ID";
    public const string achievementSeriousBusiness = "ACHIEVEMENT_SERIOUS_BUSINESS_ID";
    public const string achievementStreamHunter = "ACHIEVEMENT_STREAM_HUNTER_ID";
    public const string achievementMysteryOpening = "ACHIEVEMENT_MYSTERY_OPENING_ID";
    public const string achievementLimitedEdition = "ACHIEVEMENT_LIMITED_EDITION_ID";

    /// <summary>
    /// Leaderboard IDs go to postToLeaderboard. Of the two, AchievementsManager posts only the
    /// knives board, using the running count of gold drops.
    /// </summary>
    public const string leaderboardCasesOpened = "LEADERBOARD_CASES_OPENED_ID";
    public const string leaderboardKnivesDropped = "LEADERBOARD_KNIVES_DROPPED_ID";
}
