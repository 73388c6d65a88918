/*
 * Keeps static price tables for regular and StatTrak items keyed by lowercase ids, plus a pool of
 * pre-built expensive Skin objects for jackpot draws. initList must run before any lookup or draw:
 * it clears and refills all three collections, so it can be called again without duplicate-key
 * exceptions. tryToGetPrice routes a Skin to one of the two tables by its StatTrak or souvenir
 * flags, and getRandomExpensiveSkin and getDragonLore read the pool by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class RareSkins {

	/// <summary>
	/// Regular prices by item id; lookups are exact and case-sensitive.
	/// </summary>
	public static Dictionary<string, float> prices = new Dictionary<string, float>();
	/// <summary>
	/// Prices used for both StatTrak and souvenir items, as chosen in tryToGetPrice.
	/// </summary>
	public static Dictionary<string, float> stattrakPrices = new Dictionary<string, float>();
	/// <summary>
	/// Draw pool whose order matters: getDragonLore reads index 0.
	/// </summary>
	public static List<Skin> jackpotExpensiveSkins = new List<Skin>();


	public static float getPrice( string id ) {
		if ( prices.ContainsKey( id ) ) {
			return prices[ id ];
		} else {
			// Ids missing from the table but containing one of these markers get a flat 400:
			// "karambit_lore" is listed at 750 and returns that, while an unlisted "bayonet_lore"
			// or any "_freehand" id returns 400.
			if ( id.Contains( "_lore" ) || id.Contains( "_gammadoppler" ) || id.Contains( "_freehand" ) ) {
				return 400f; // the rest
			}
			return 0f; // default
		}
	}

	/// <summary>
	/// Unlike getPrice there is no marker fallback, so an id such as "bayonet_doppler", listed only
	/// among regular prices, returns 0 here.
	/// </summary>
	public static float getStattrakPrice( string id ) {
		if ( stattrakPrices.ContainsKey( id  ) ) {
			return stattrakPrices[ id ];
		}
		return 0f;
	}

	public static float tryToGetPrice( Skin skin) {
		// Souvenir items share the StatTrak table; a skin with neither flag uses the regular table
		// and its fallbacks.
		if ( skin.isStatTrak() || skin.isSouvenir()) {
			return getStattrakPrice( skin.getID() );
		}
		return getPrice( skin.getID() );
	}

	//-----------------------------------------------------------------

	public static Skin getRandomExpensiveSkin( ) {
		// Random.Range with int bounds excludes the upper bound, so each of the 25 entries has a 1
		// in 25 chance; an empty list (before initList) makes this index throw.
		return jackpotExpensiveSkins[ Random.Range( 0, jackpotExpensiveSkins.Count) ];
	}

	public static Skin getDragonLore( ) {
		// Depends on the AWP Dragon Lore entry being added first in initList.
		return jackpotExpensiveSkins[0];
	}

	public static void initList() {
		// Clearing first keeps repeated calls from throwing on Dictionary.Add with an existing
		// key.
		stattrakPrices.Clear();
		prices.Clear();
		jackpotExpensiveSkins.Clear();

		//+++ stattrak

		stattrakPrices.Add( "ak47_fireserpent", 700f );
		stattrakPrices.Add( "awp_dragonlore", 7000f );
		stattrakPrices.Add( "m4a4_howl", 900f );
		stattrakPrices.Add( "m4a1s_knight", 600f );
		stattrakPrices.Add( "m4a1s_masterpiece", 400f );
		stattrakPrices.Add( "galilar_cerberus", 40f );

		// knives
		stattrakPrices.Add( "bayonet_tigertooth", 1000f );
		stattrakPrices.Add( "bayonet_fade", 650f );
		stattrakPrices.Add( "bayonet_casehardened", 200f );
		stattrakPrices.Add( "bayonet_damascussteel", 250f );

		stattrakPrices.Add( "karambit_doppler", 1700f );
		stattrakPrices.Add( "karambit_marblefade", 1500f );
		stattrakPrices.Add( "karambit_tigertooth", 1600f );
		stattrakPrices.Add( "karambit_fade", 1300f );
		stattrakPrices.Add( "karambit_slaughter", 850f );
		stattrakPrices.Add( "karambit_lore", 3000f );
		stattrakPrices.Add( "karambit_gammadoppler", 2000f );

		stattrakPrices.Add( "awp_boom", 120f  );
		stattrakPrices.Add( "deserteagle_handcannon", 60f  );
		stattrakPrices.Add( "usps_royalblue", 10f  );
		// Integer literals here convert implicitly to float, so 360 is stored as 360f.
		stattrakPrices.Add( "awp_pinkddpat", 360  );
		stattrakPrices.Add( "cz75auto_chalice", 20  );
		stattrakPrices.Add( "p2000_oceanfoam", 100  );
		stattrakPrices.Add( "p90_emeralddragon", 200  );
		stattrakPrices.Add( "p2000_chainmail", 5  );
		stattrakPrices.Add( "r8revolver_fade", 350  );

		stattrakPrices.Add( "m9bayonet_doppler", 800f );
		stattrakPrices.Add( "m9bayonet_marblefade", 1100f );
		stattrakPrices.Add( "m9bayonet_tigertooth", 1200f );
		stattrakPrices.Add( "m9bayonet_fade", 1100f );
		stattrakPrices.Add( "m9bayonet_slaughter", 650f  );
		stattrakPrices.Add( "flipknife_scorched", 200f  );


		//+++ normal
		prices.Add( "awp_dragonlore", 1500f );

		prices.Add( "bayonet_tigertooth", 350f );
		prices.Add( "bayonet_doppler", 250f );

		prices.Add( "karambit_doppler", 450f );
		prices.Add( "karambit_marblefade", 500f );
		prices.Add( "karambit_tigertooth", 450f );
		prices.Add( "karambit_fade", 450f );
		prices.Add( "karambit_slaughter", 350f );
		prices.Add( "karambit_gammadoppler", 500f );
		prices.Add( "karambit_lore", 750f );
		prices.Add( "karambit_autotronic", 450f );

		prices.Add( "m9bayonet_doppler", 400f );
		prices.Add( "m9bayonet_marblefade", 450f );
		prices.Add( "m9bayonet_tigertooth", 400f );
		prices.Add( "m9bayonet_fade", 400f );
		prices.Add( "m9bayonet_slaughter", 300f );
		prices.Add( "m9bayonet_gammadoppler", 500f );
		prices.Add( "m9bayonet_lore", 450f );

		prices.Add( "awp_medusa", 400f );
		prices.Add( "mp7_whiteout", 200f );
		prices.Add( "aug_akihabaraaccept", 400f );

		// not so
		prices.Add( "aug_hotrod", 45f );
		prices.Add( "m4a1s_hotrod", 120f );
		prices.Add( "glock18_fade", 250f );
		prices.Add( "ak47_hydroponic", 50f );

		// not so not so
		prices.Add( "m4a4_howl", 350f );
		prices.Add( "m4a4_zirka", 3f );
		prices.Add( "m4a1s_knight", 280f );
		prices.Add( "ak47_fireserpent", 400f );
		prices.Add( "m4a1s_goldencoil", 50f );
		prices.Add( "mac10_curse", 1f );
		prices.Add( "ak47_blacklaminate", 10f );
		prices.Add( "m4a4_poseidon", 150f );

		//--------------------
		jackpotExpensiveSkins.Add( new Skin( "AWP", "Dragon Lore", SkinRarity.RED, SkinCondition.MINIMAL_WEAR, false, true, "cobblestone", 7500f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Doppler", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 500f ) );
		// Karambit Fade appears here and on the next line with a different fifth argument; since
		// draws are uniform, that pair comes up in 2 of 25 draws, as do the doubled Bayonet Gamma
		// Doppler and M9 Bayonet Tiger Tooth.
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 450f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, true, false, string.Empty, 1050f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Marble Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, true, false, string.Empty, 1050f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Tiger Tooth", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 450f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Night", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 1100f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Gamma Doppler", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 600f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Lore", SkinRarity.GOLD, SkinCondition.FIELD_TESTED, false, false, string.Empty, 650f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Autotronic", SkinRarity.GOLD, SkinCondition.BATTLE_SCARRED, false, false, string.Empty, 400f ) );

		jackpotExpensiveSkins.Add( new Skin( "AWP", "Medusa", SkinRarity.RED, SkinCondition.MINIMAL_WEAR, false, false, "mysteryCase", 460f ) );
		jackpotExpensiveSkins.Add( new Skin( "M4A4", "Howl", SkinRarity.RED, SkinCondition.FACTORY_NEW, false, false, "mysteryCase", 460f ) );
		jackpotExpensiveSkins.Add( new Skin( "M4A1-S", "Master Piece", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, true, "overpass", 480f ) );
		jackpotExpensiveSkins.Add( new Skin( "Bayonet", "Marble Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 430f ) );
		jackpotExpensiveSkins.Add( new Skin( "Bayonet", "Gamma Doppler", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, true, false, string.Empty, 650f ) );
		jackpotExpensiveSkins.Add( new Skin( "Bayonet", "Gamma Doppler", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 380f ) );
		jackpotExpensiveSkins.Add( new Skin( "M9 Bayonet", "Marble Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 460f ) );
		jackpotExpensiveSkins.Add( new Skin( "M9 Bayonet", "Tiger Tooth", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 370f ) );
		jackpotExpensiveSkins.Add( new Skin( "M9 Bayonet", "Tiger Tooth", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, true, false, string.Empty, 500f ) );
		jackpotExpensiveSkins.Add( new Skin( "M9 Bayonet", "Slaughter", SkinRarity.GOLD, SkinCondition.MINIMAL_WEAR, true, false, string.Empty, 300f ) );
		jackpotExpensiveSkins.Add( new Skin( "M9 Bayonet", "Autotronic", SkinRarity.GOLD, SkinCondition.MINIMAL_WEAR, false, false, string.Empty, 330f ) );
		jackpotExpensiveSkins.Add( new Skin( "Karambit", "Case Hardened", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, true, false, string.Empty, 1000f ) );
		jackpotExpensiveSkins.Add( new Skin( "Butterfly Knife", "Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, true, false, string.Empty, 460f ) );
		jackpotExpensiveSkins.Add( new Skin( "Shadow Daggers", "Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, false, false, string.Empty, 380f ) );
		// Last entry; adding or removing entries changes the per-entry draw chance from 1 in 25.
		jackpotExpensiveSkins.Add( new Skin( "AK-47", "Fire Serpent", SkinRarity.RED, SkinCondition.FACTORY_NEW, true, false, string.Empty, 5038f ) );

	}
}
