/*
 * Maps weapon names to category labels and draws a random skin condition with fixed odds.
 */
using UnityEngine;

public class WeaponUtils {

	public WeaponUtils() { }

	public static string getWeaponType( string w) {
		if ( w == "CZ75-Auto" || w == "Desert Eagle" ||  w == "Dual Berettas" 
			|| w == "Five-SeveN" || w == "Glock-18" || w == "P2000" || w == "P250"  
			|| w == "Tec-9" || w == "USP-S" || w == "R8 Revolver" ) return "Pistol";

		if ( w == "AK-47" || w == "AUG" || w == "FAMAS" || w == "Galil AR" 
			|| w == "M4A1-S" || w == "M4A4" || w == "SG 553") return "Rifle";

		if ( w == "AWP" || w == "G3SG1" || w == "SCAR-20" || w == "SSG 08" ) return "Sniper Rifle";

		if ( w == "MAC-10" || w == "MP7" || w == "MP9" 
			|| w == "PP-Bizon" || w == "P90" || w == "UMP-45" ) return "SMG";

		if ( w == "MAG-7" || w == "Nova" || w == "Sawed-Off" || w == "XM1014" ) return "Shotgun";

		if ( w == "M249" || w == "Negev" ) return "Machinegun";

		// Knives are matched by substring after all exact names, so "M9 Bayonet" or "Butterfly
		// Knife" give "Knife"; any other unknown name gives "Weapon".
		if ( w.Contains( "Karambit" ) || w.Contains( "Knife" ) 
			|| w.Contains( "Bayonet" ) || w.Contains( "Daggers" ) ) return "Knife";

		return "Weapon";
	}

	public static SkinCondition getRandomCondition() {
		// Random.value lies in 0..1, so chance spans 0..100 and the cumulative thresholds give
		// Factory New 12%, Battle-Scarred 12%, Well-Worn 18%, Minimal Wear 24% and Field-Tested
		// the remaining 34%.
		var chance = Random.value * 100f;

		if (chance < 12)
			return SkinCondition.FACTORY_NEW;
		if (chance < 24)
			return SkinCondition.BATTLE_SCARRED;
		if (chance < 42)
			return SkinCondition.WELL_WORN;
		if (chance < 66)
			return SkinCondition.MINIMAL_WEAR;

		return SkinCondition.FIELD_TESTED;
	}
}
