/// <summary>
/// Holds the Google Play Games identifiers for achievements and leaderboards as compile-time string
/// constants. Unlock, increment and score calls can then name an entry instead of repeating its raw
/// id. Achievement and leaderboard entries share this one class and are told apart only by the
/// prefix of the constant's name.
/// </summary>
public static class Achievements
{
    /// <summary>
    /// Each value is const, so the compiler copies the string into every place that uses it.
    /// Changing an id takes effect only after that calling code is rebuilt.
    /// </summary>
    public const string achievement_mystery_opening = "CggI2c-Q0B0QAhAg";
    public const string achievement_futuristic_soldier = "CggI2c-Q0B0QAhAa";
    public const string achievement_doubler = "CggI2c-Q0B0QAhAn";
    public const string achievement_modern_minimalism = "CggI2c-Q0B0QAhAU";
    public const string achievement_limited_edition = "CggI2c-Q0B0QAhAh";
    public const string achievement_victims_counter = "CggI2c-Q0B0QAhAI";
    public const string achievement_gabens_minion = "CggI2c-Q0B0QAhAD";
    public const string achievement_from_russia_with_love = "CggI2c-Q0B0QAhAP";
    public const string achievement_double_luck = "CggI2c-Q0B0QAhAM";
    public const string achievement_dragons_trainer = "CggI2c-Q0B0QAhAX";
    /// <summary>
    /// Leaderboard ids are mixed in with the achievement ids, and the class gives them no separate
    /// type. Only the name prefix keeps a leaderboard constant from being passed where an
    /// achievement id is expected, or the other way round.
    /// </summary>
    public const string leaderboard_knives_dropped = "CggI2c-Q0B0QAhAL";
    public const string achievement_antiques_collector = "CggI2c-Q0B0QAhAb";
    public const string achievement_unexpected_winner = "CggI2c-Q0B0QAhAm";
    public const string achievement_cutlery_from_pawnshop = "CggI2c-Q0B0QAhAl";
    public const string achievement_beginner = "CggI2c-Q0B0QAhAB";
    public const string achievement_red_and_lucky = "CggI2c-Q0B0QAhAH";
    public const string achievement_serious_business = "CggI2c-Q0B0QAhAf";
    public const string achievement_stream_hunter = "CggI2c-Q0B0QAhAe";
    public const string achievement_cutler = "CggI2c-Q0B0QAhAG";
    public const string achievement_break_the_bank = "CggI2c-Q0B0QAhAo";
    public const string achievement_enough_for_today = "CggI2c-Q0B0QAhAj";
    public const string achievement_dreams_come_true = "CggI2c-Q0B0QAhAJ";
    /// <summary>
    /// Another leaderboard id placed among the achievements.
    /// </summary>
    public const string leaderboard_cases_opened = "CggI2c-Q0B0QAhAK";
    public const string achievement_desirable_lore = "CggI2c-Q0B0QAhAc";
    public const string achievement_jungle_king = "CggI2c-Q0B0QAhAZ";
    public const string achievement_formula_driver = "CggI2c-Q0B0QAhAW";
    public const string achievement_mexican_cartels = "CggI2c-Q0B0QAhAS";
    public const string achievement_professional_sniper = "CggI2c-Q0B0QAhAQ";
    public const string achievement_collector = "CggI2c-Q0B0QAhAC";
    public const string achievement_hype_on_hyperbeast = "CggI2c-Q0B0QAhAV";
    public const string achievement_the_curse_of_izak = "CggI2c-Q0B0QAhAR";
    public const string achievement_cross_your_fingers = "CggI2c-Q0B0QAhAk";
    public const string achievement_freedom_delivery = "CggI2c-Q0B0QAhAO";
    public const string achievement_arms_dealer = "CggI2c-Q0B0QAhAN";
    public const string achievement_opening_addiction = "CggI2c-Q0B0QAhAE";
    public const string achievement_gambler = "CggI2c-Q0B0QAhAi";
    public const string achievement_song_name = "CggI2c-Q0B0QAhAT";
    public const string achievement_legendary_monsters = "CggI2c-Q0B0QAhAY";
    public const string achievement_green_hope = "CggI2c-Q0B0QAhAp";
    public const string achievement_maniac_with_the_key = "CggI2c-Q0B0QAhAF";
    public const string achievement_knife_collecting = "CggI2c-Q0B0QAhAd";
    /// <summary>
    /// This entry and the next are leaderboard ids, not achievements.
    /// </summary>
    public const string leaderboard_jackpots_won = "CggI2c-Q0B0QAhAq";
    public const string leaderboard_doubles_won = "CggI2c-Q0B0QAhAr";
}
