/*
 * Holds the configured knife sets and their type icons on the GameManager object and draws random
 * knives by type. Start builds every set's list, and getRandomKnifeByType rebuilds the chosen
 * set's list before drawing from it. The hidden icon and name methods map a type to a sprite or a
 * display name, with a fallback for types they don't list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KnivesManager : MonoBehaviour {

    public KnifeSet[] knives;
    public Sprite normalIcon;
    public Sprite huntsmanIcon;
    public Sprite butterflyIcon;
    public Sprite falchionIcon;
    public Sprite bowieIcon;
    // Use this for initialization
    void Start () {
		foreach(var knife in knives)
        {
            knife.createList();
        }
	}
	
	public static KnivesManager getInstance () {
        return GameObject.Find("GameManager").GetComponent<KnivesManager>();
	}

    public List<KnifeSet> getKnifeSetsByType(KnifeType type)
    {
        List<KnifeSet> knifeSets = new List<KnifeSet>();
        foreach (var knife in knives)
        {
            if (knife.type == type)
                knifeSets.Add(knife);
        }
        return knifeSets;

    }

    /// <summary>
    /// Chroma and gamma requests choose among the NORMAL sets and then pass the variant type on;
    /// other types choose among their own sets. The integer Random.Range excludes its upper bound,
    /// so 3 sets give index 0 to 2. With no matching set it returns 0 and the indexing throws.
    /// </summary>
    public Skin getRandomKnifeByType(KnifeType type)
    {
        // Select random knife from type

        List<KnifeSet> knives = null;
        if(type == KnifeType.NORMAL_CHROMA)
        {
            knives = getKnifeSetsByType(KnifeType.NORMAL);
        } else if(type == KnifeType.NORMAL_GAMMA)
        {
            knives = getKnifeSetsByType(KnifeType.NORMAL);

        } else
            knives = getKnifeSetsByType(type);

        int random = UnityEngine.Random.Range(0, knives.Count);

        KnifeSet knife = knives[random];
        knife.createList();

        if (type == KnifeType.NORMAL_CHROMA)
        {
            return knife.getRandomKnife(KnifeType.NORMAL_CHROMA);
        } else if(type == KnifeType.NORMAL_GAMMA)
            return knife.getRandomKnife(KnifeType.NORMAL_GAMMA);
        return knife.getRandomKnife();
    }

    /// <summary>
    /// Types without an icon of their own, chroma and gamma included, get normalIcon.
    /// </summary>
    public Sprite getHiddenIcon(KnifeType type)
    {
        if (type == KnifeType.NORMAL) return normalIcon;
        if (type == KnifeType.HUNTSMAN) return huntsmanIcon;
        if (type == KnifeType.BUTTERFLY) return butterflyIcon;
        if (type == KnifeType.FALCHION) return falchionIcon;
        if (type == KnifeType.BOWIE) return bowieIcon;
        return normalIcon;
    }

    /// <summary>
    /// NORMAL has no entry here and falls through to the generic name, like any other unlisted
    /// type.
    /// </summary>
    public string getHiddenName(KnifeType type)
    {
        if (type == KnifeType.HUNTSMAN) return "★ Huntsman Knife ★";
        if (type == KnifeType.BUTTERFLY) return "★ Butterfly Knife ★";
        if (type == KnifeType.FALCHION) return "★ Falchion Knife ★";
        if (type == KnifeType.SHADOW_DAGGERS) return "★ Shadow Daggers ★";
        if (type == KnifeType.BOWIE) return "★ Bowie Knife ★";

        return "★ Rare Special Item ★"; 
    }
}
