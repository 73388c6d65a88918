/*
 * Turns case drops and contracts into achievement unlocks, incremental achievement steps and a
 * leaderboard score, all sent through the GooglePlayWrapper captured at construction. reportDrop
 * works from three things: StatsManager's running totals, a comma-joined list of every skin ID
 * seen so far, and an in-memory flag for whether the previous drop was high rarity. The list is
 * kept in PlayerPrefs and survives restarts; the flag does not. The wrapper ignores these calls
 * while the player is not signed in, so a set completed offline unlocks only when a later new drop
 * of the right rarity rechecks it.
 */
using System;
using UnityEngine;

public class AchievementsManager
{
    private GooglePlayWrapper wrapper;
    /// <summary>
    /// True when the previous reportDrop had a rarity enum value of 4 or more. It starts false each
    /// session, so both drops of a pair must happen within one run.
    /// </summary>
    private bool lastGood = false;
    
    private readonly string droppedSkinsLabel = "droppedSkins";
    /// <summary>
    /// Each ID is stored with a comma in front of it, e.g. ",awp_asiimov,p90_asiimov". When the key
    /// is missing at construction, the list starts as an empty string.
    /// </summary>
    private string droppedSkins = string.Empty;


    public AchievementsManager()
    {
        // The wrapper is looked up only once, here, so the GameManager object must already exist
        // when getInstance is first called.
        wrapper = GooglePlayWrapper.getInstance();
        droppedSkins = PlayerPrefs.GetString(droppedSkinsLabel);
    }

    private static AchievementsManager instance = null;

    public static AchievementsManager getInstance()
    {
        if (instance == null)
            instance = new AchievementsManager();

        return instance;
    }

    public void reportContract(SkinRarity rarity, bool stattrak)
    {
        wrapper.unlockAchievement(Achievements2.achievementArmsDealer);

        if (rarity == SkinRarity.RED && stattrak)
        {
            wrapper.unlockAchievement(Achievements2.achievementSeriousBusiness);
        }
    }

    public void reportDrop(Skin skin)
    {
        int casesOpened = StatsManager.getInstance().getTotalCasesDropped();


        // Only the highest tier reached is reported per drop: at 5200 cases only Opening Addiction
        // is sent. Lower tiers rely on having been reported on earlier drops as the total passed
        // them.
        if (casesOpened >= 10000)
            wrapper.unlockAchievement(Achievements2.achievementManiacWithTheKey);
        else if(casesOpened >= 5000)
            wrapper.unlockAchievement(Achievements2.achievementOpeningAddiction);
        else if (casesOpened >= 1500)
            wrapper.unlockAchievement(Achievements2.achievementGabesMinion);
        else if (casesOpened >= 250)
            wrapper.unlockAchievement(Achievements2.achievementCollector);
        else if (casesOpened >= 10)
            wrapper.unlockAchievement(Achievements2.achievementBeginner);


        #region achievements based on lists of skins

        // The sets are rechecked and the list saved only when this ID is new, so a repeat drop
        // causes no PlayerPrefs write.
        if (!droppedSkins.Contains(skin.getID()))
        {
            // The ID is appended before the checks so that the current drop can complete a set.
            // The tests are substring matches on the whole list. The leading comma in ",bayonet_"
            // therefore matches only IDs that start with bayonet_, which keeps an "m9bayonet_" ID
            // from satisfying it.
            droppedSkins += "," + skin.getID();
                

            // knives
            if(skin.getSkinRarity() == SkinRarity.GOLD && 
                (droppedSkins.Contains(",bayonet_" )
                && droppedSkins.Contains("butterflyknife_" )
                && droppedSkins.Contains("falchionknife_" )
                && droppedSkins.Contains("flipknife_" )
                && droppedSkins.Contains("gutknife_" )
                && droppedSkins.Contains("huntsmanknife_" )
                && droppedSkins.Contains("karambit_" )
                && droppedSkins.Contains("m9bayonet_")
            ))
                wrapper.unlockAchievement(Achievements2.achievementKnifeCollecting);

            // skin sets
            if (skin.getSkinRarity() == SkinRarity.RED)
            {
                if (droppedSkins.Contains("awp_asiimov") 
                    && droppedSkins.Contains("p90_asiimov")
                    && droppedSkins.Contains("m4a4_asiimov")
                    && droppedSkins.Contains("p250_asiimov"))
                    wrapper.unlockAchievement(Achievements2.achievementModernMinimalism);

                if (droppedSkins.Contains("m4a1s_hyperbeast")
                    && droppedSkins.Contains("awp_hyperbeast")
                    && droppedSkins.Contains("nova_hyperbeast"))
                    wrapper.unlockAchievement(Achievements2.achievementHypeOnHyperbeast);

                if (droppedSkins.Contains("scar20_cyrex")
                    && droppedSkins.Contains("m4a1s_cyrex")
                    && droppedSkins.Contains("sg553_cyrex"))
                    wrapper.unlockAchievement(Achievements2.achievementFuturisticSoldier);
            }
            
            // The sets from here on are tested when the new drop's rarity enum value is above 2.
            // The three sets above are tested only for RED drops, and the knife set only for GOLD.
            if((int)skin.getSkinRarity() > 2)
            {
                if (droppedSkins.Contains("ump45_grandprix")
                    && droppedSkins.Contains("cz75auto_poleposition"))
                    wrapper.unlockAchievement(Achievements2.achievementFormulaDriver);

                if (droppedSkins.Contains("m4a1s_basilisk")
                    && droppedSkins.Contains("sawedoff_thekraken")
                    && droppedSkins.Contains("m4a4_griffin")
                    && droppedSkins.Contains("galilar_cerberus"))
                    wrapper.unlockAchievement(Achievements2.achievementLegendaryMonsters);

                if (droppedSkins.Contains("aug_bengaltiger")
                    && droppedSkins.Contains("aug_chameleon")
                    && droppedSkins.Contains("ak47_jaguar")
                    && droppedSkins.Contains("usps_caiman"))
                    wrapper.unlockAchievement(Achievements2.achievementJungleKing);

                if (droppedSkins.Contains("p90_emeralddragon")
                    && droppedSkins.Contains("(dragonking)")
                    && droppedSkins.Contains("glock18_dragontattoo"))
                    wrapper.unlockAchievement(Achievements2.achievementDragonsTrainer);
            }

            PlayerPrefs.SetString(droppedSkinsLabel, droppedSkins);
            PlayerPrefs.Save();
        }

        #endregion


        // gold drop
        if (skin.getSkinRarity() == SkinRarity.GOLD)
        {
            // The knives board receives StatsManager's total of GOLD drops, not a per-drop value,
            // so the posted score always equals that stat.
            int gold = StatsManager.getInstance().getDroppedByRarity(SkinRarity.GOLD);

            wrapper.postToLeaderboard(Achievements2.leaderboardKnivesDropped, gold);
            wrapper.unlockAchievement(Achievements2.achievementCutler);

            if (skin.isStatTrak())
                wrapper.unlockAchievement(Achievements2.achievementDreamsComeTrue);
        }

        // red drop
        if (skin.getSkinRarity() == SkinRarity.RED)
        {
            wrapper.unlockAchievement(Achievements2.achievementRedAndLucky);
        }

        // stattrak drop
        if(skin.isStatTrak())
        {
            wrapper.unlockAchievement(Achievements2.achievementVictimsCounter);
        }

        // double luck
        if((int)skin.getSkinRarity() >= 4)
        {
            // Example: a drop with rarity value 4 sets the flag, and a second such drop then
            // unlocks Double Luck. Any lower-rarity drop in between resets the flag.
            if (lastGood)
                wrapper.unlockAchievement(Achievements2.achievementDoubleLuck);
            lastGood = true;
        }
        else
        {
            lastGood = false;
        }


        // skin name specific

        // weapons achievements
        
        if (skin.getWeapon()=="M4A1-S" || skin.getWeapon()=="M4A4")
        {
            // The weapon chain and the skin-name chain are independent, so one drop can add a step
            // to one achievement from each. Names are compared exactly, including case.
            wrapper.increaseAchievement(Achievements2.achievementFreedomDelivery);
        }
        else if(skin.getWeapon()=="AK-47")
        {
            wrapper.increaseAchievement(Achievements2.achievementFromRussiaWithLove);
        }
        else if(skin.getWeapon()=="AWP")
        {
            wrapper.increaseAchievement(Achievements2.achievementProfessionalSniper);
        }
        
        // skin achievements

        if (skin.getSkinName() == "Grotto")
        {
            wrapper.increaseAchievement(Achievements2.achievementTheCurseOfIzak);
        }
        else if(skin.getSkinName()=="Cartel")
        {
            wrapper.increaseAchievement(Achievements2.achievementMexicanCartels);
        }
        else if (skin.getSkinName() == "Sandstorm")
        {
            wrapper.increaseAchievement(Achievements2.achievementSongName);
        }
        else if (skin.getSkinName() == "Antique")
        {
            wrapper.increaseAchievement(Achievements2.achievementAntiquesCollector);
        }
        else if (skin.getSkinName() == "Dragon Lore")
        {
            wrapper.unlockAchievement(Achievements2.achievementDesirableLore);
        }
        else if (skin.getSkinName() == "Howl")
        {
            wrapper.unlockAchievement(Achievements2.achievementLimitedEdition);
        }
    }
}
