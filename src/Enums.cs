/// <summary>
/// Defines the enumerations shared by inventory filtering and sorting, interface text, currencies,
/// skin data and the double game. Filter names the three kinds of inventory filter. Every enum here
/// takes default numbering from zero, so inserting a member in the middle shifts every later value.
/// That matters wherever these values are saved or used as indexes.
/// </summary>
public enum Filter
{
	TYPE,
	WEAPON,
	QUALITY
};

/// <summary>
/// Sort keys for the inventory list; DATE is value 0, so an uninitialised SortType reads as DATE.
/// </summary>
public enum SortType
{
	DATE,
	PRICE,
	QUALITY,
	NAME,
};

/// <summary>
/// Keys for localised interface text. The trailing comments record each member's implicit value and
/// stay right only while new members are appended at the end. For example, adding one before
/// OPEN_CASE would make INVENTORY 2 and put every comment off by one.
/// </summary>
public enum Strings
{
	OPEN_CASE,					// 0
	INVENTORY,					// 1
	STATISTICS,					// 2
	ACHIEVEMENTS,				// 3
	LEADERBOARDS,				// 4
	SOUND,						// 5
	LANGUAGE,					// 6
	LOGOUT,						// 7
	CREDITS,					// 8
	DONATE,						// 9
	INSPECTING,					// 10
	USE_KEY,					// 11
	CASE_STATS,					// 12
	OPENED,						// 13
	STEAM_PRICE,				// 14
	ITEMS_LORE,					// 15
	NEW_ITEM,					// 16
	DISCARD,					// 17
	SAVE,						// 18
	SHARE,						// 19
	FILTERS,					// 20
	ALL_TYPES,					// 21
	ALL_WEAPONS,				// 22
	ALL_QUALITIES,				// 23
	TYPE,						// 24
	EXTERIOR,					// 25
	DROP_DATE,					// 26
	COLLECTION,					// 27
	TRADEUP_ADD,				// 28
	TRADEUP_REMOVE,				// 29
	CHECK_PRICES,				// 30
	REMOVE,						// 31
	CONTRACT,					// 32
	ITEMS,						// 33
	CLEAR,						// 34
	CREATE,						// 35
	TOTAL_CASES_OPENED,			// 36
	BLUE_SKINS,					// 37
	VIOLET_SKINS,				// 38
	PINK_SKINS,					// 39
	RED_SKINS,					// 40
	GOLD_SKINS,					// 41
	STATTRAKS,					// 42
	MONEY_TOTAL_SPEND,			// 43
	MONEY_TOTAL_EARNED,			// 44
	REMOVE_CONFIRM,				// 45
	WARNING,					// 46
	CANCEL,						// 47
	CONTRACT_FULL,				// 48
	CONTRACT_FULL_INFO,			// 49
	CASE,						// 50
	KEY,						// 51
	OPERATION,					// 52
	OPEN_PACKAGE,				// 53
	EXPENSIVE_SKIN,				// 54
	NO_CONNECTION,				// 55
	ERROR,						// 56
	LOGIN,						// 57
	NOT_LOGGED_IN,				// 58
	LOGGED_OUT_SUCCESS,			// 59
	/// <summary>
	/// These five condition keys follow the same order as SkinCondition. BATTLE_SCARRED is 60 here
	/// and 0 there, a fixed offset of 60 across all five.
	/// </summary>
	BATTLE_SCARRED,				// 60
	WELL_WORN,					// 61
	FIELD_TESTED,				// 62
	MINIMAL_WEAR,				// 63
	FACTORY_NEW,				// 64
	CONTRACTS_CREATED,			// 65
	NO_HIGHER_TIER,				// 66
	SKINS,						// 67
	SKINS_LIMIT,				// 68
	SIGN_IN_FAILED,				// 69
	WATCH,						// 70
	NOTIFICATIONS,				// 71
	REMINDER_QUESTION,			// 72
	YES,						// 73
	NO,							// 74
	MYSTERY_INFO,				// 75
	ADD_CASES,					// 76
	WATCH_AD,					// 77
	COOLDOWN,					// 78
	NO_CASES,					// 79
	NOTIFICATION_TITLE,			// 80
	NOTIFICATION_TEXT,			// 81
	INVENTORY_VALUE,			// 82
	LOADOUT,					// 83
	REPLACE,					// 84
	CURRENCY,					// 85
	JACKPOT_ADD,				// 86
	JACKPOT_REMOVE,				// 87
	JACKPOT_REJECT_INFO,		// 88
	JACKPOT_LIST_FULL,			// 89
	JACKPOT_DEPOSIT_ADDED,		// 90
	JACKPOT_DEPOSIT_TOO_CHEAP,	// 91
	JACKPOT_WINNER_INFO,		// 92
	JACKPOT_WINNER_YOU,			// 93
	JACKPOT_STARTING,			// 94
	CHANGE_POOL, 				// 95
	CHANGE_DEPOSIT,				// 96
	JOIN,						// 97
	SHOW_PLAYERS,				// 98
	JACKPOT_SKINS_IN_DEPOSIT,	// 99
	JACKPOT_DEPOSIT_VALUE,		// 100
	JACKPOT_JOIN_INFO,			// 101
	JACKPOT_CLOSED,				// 102
	CREDITS_AUTHORS,			// 103
	CREDITS_ARTIST,				// 104
	CREDITS_ASSISTANCE,			// 105
	CREDITS_TRANSLATORS,		// 106
	STATS_JACKPOTS_WON,			// 107
	JACKPOT_CHANCE,				// 108
	JACKPOT_MAXIMUM_INFO,		// 109
	JACKPOT_DAILY_LIMIT,		// 110
	STATS_JACKPOTS_PLAYED,		// 111
	RATE_US_TITLE,				// 112
	RATE_US_TEXT,				// 113
	RATE_US_ANSWER_YES,			// 114
	RATE_US_ANSWER_LATER,		// 115
	RATE_US_ANSWER_NO,			// 116
	JACKPOT_POOL_FULL,			// 117
	UPDATE_TITLE,				// 118
	UPDATE_DOWNLOAD,			// 119
	UPDATE_SKIP,				// 120
	PREVIEW_SKINS, 				// 121
	FREE_MYSTERY_CASE,			// 122
	PROGRESS,					// 123
	BUY_MYSTERY_CASES,			// 124
	ITEM_BOUGHT,				// 125
	REMOVE_ADS,					// 126
	ITEM_ALREADY_PURCHASED, 	// 127
	PURCHASE_FAILED,			// 128
	MYSTERY_ADDED,				// 129
	CUSTOMIZE_PROFILE,			// 130
	PROFILE_NICK,				// 131
	PROFILE_AVATAR,				// 132
	CHOOSE_IMAGE,				// 133
	VERSION,					// 134
	PRIVACY,					// 135
	SUPPORT,					// 136
	EXIT_QUESTION,				// 137
	CASINO,						// 138
	PROFILE,					// 139
	NEXT_RANK,					// 140
	LOGIN_INVITATION,			// 141
	WELCOME,					// 142
	PLAYGAMES_TIP,				// 143
	LEARN_MORE,					// 144
	ROULETTE_EXCHANGE,			// 145
	ROULETTE_WON,				// 146
	ROULETTE_LOST,				// 147
	WITHDRAW_MINIMAL,			// 148
	WITHDRAW_NOT_ENOUGH,		// 149
	ROULETTE_NEW_SKINS,			// 150
	ROULETTE_CURRENT_BET,		// 151
	ROULETTE_SKINS_TO_COINS,	// 152
	ROULETTE_COINS_TO_SKINS,	// 153
	ROULETTE_WITHDRAW_THIS_AMOUNT, // 154
	ROULETTE_WITHDRAW,			// 155
	COINS,						// 156
	STATS_HIGHEST_BET,			// 157
	STATS_HIGHEST_BET_DOUBLE,	// 158
	ACCESS_DENIED_JACKPOT,		// 159
	ACCESS_DENIED_DOUBLE,		// 160
}

/// <summary>
/// Currency choices; EURO is value 0 and so the default for an unset field.
/// </summary>
public enum Currency
{
	EURO,
	USD,
	GBP,
	RUB,
}

/// <summary>
/// NO_KNIVES is value 4 and sits between knife kinds, so a numeric range check cannot separate it
/// from the real knife styles.
/// </summary>
public enum KnifeType
{
	NORMAL,
	HUNTSMAN,
	BUTTERFLY,
	FALCHION,
	NO_KNIVES,
	NORMAL_CHROMA,
	SHADOW_DAGGERS,
	BOWIE,
	NORMAL_GAMMA
}

/// <summary>
/// Rarity tiers are numbered in declaration order, WHITE 0 through GOLD 6, so numeric comparisons
/// follow that order.
/// </summary>
public enum SkinRarity
{
	WHITE,
	LIGHT_BLUE,
	BLUE,
	VIOLET,
	PINK,
	RED,
	GOLD
}

/// <summary>
/// Wear runs from BATTLE_SCARRED 0 to FACTORY_NEW 4, the same order as the condition text keys in
/// Strings.
/// </summary>
public enum SkinCondition
{
	BATTLE_SCARRED,
	WELL_WORN,
	FIELD_TESTED,
	MINIMAL_WEAR,
	FACTORY_NEW
}

/// <summary>
/// Colours a double bet can land on; RED is 0, so an unset DoubleColor reads as RED.
/// </summary>
public enum DoubleColor
{
	RED,
	BLACK,
	GREEN
}
