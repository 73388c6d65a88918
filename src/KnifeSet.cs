/*
 * Turns a JSON text asset into GOLD-rarity knife Skins for one knife model, named knifeName. Skins
 * are split into regular, chroma and gamma lists by skin name. createList only parses while the
 * regular list is empty, and the random pickers read these lists, so it has to run first. It can
 * also send each skin's image source to a downloader.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Linq;
using System;

[Serializable]
public class KnifeSet{
    public string knifeName;
    private List<Skin> skins = new List<Skin>();
    private List<Skin> chromaSkins = new List<Skin>();
    private List<Skin> gammaSkins = new List<Skin>();

    public bool DOWNLOAD_IMAGES;
    public TextAsset skinsRawInfo;

    public KnifeType type;

    public void createList()
    {

		string testListOutput = string.Empty;

        if (skins.Count == 0)
        {
            // Expects a top-level "weapons" array whose entries hold a "skin" string and, for
            // downloads, an "imgsrc" string; any other shape makes the casts throw.
            var dict = Json.Deserialize(skinsRawInfo.text) as Dictionary<string, object>;
            List<object> list = (List<object>)dict["weapons"];

            for (int i = 0; i < list.Count; i++)
            {
                Dictionary<string, object> weapon = (Dictionary<string, object>)list[i];
                string skinName = (string)weapon["skin"];

                // Entries whose name contains ★ are skipped.
                if (skinName.Contains("★")) continue;

                Skin s = new Skin(knifeName, skinName, SkinRarity.GOLD);
                // Names in this group go to the chroma pool, names in the next group go to the
                // gamma pool, and all other names go to the regular pool.
                if (skinName == "Damascus Steel" || skinName == "Doppler" ||
                    skinName == "Marble Fade" || skinName == "Tiger Tooth" ||
                    skinName == "Rust Coat" || skinName == "Ultraviolet")
                {
                    chromaSkins.Add(s);
                }
                else if (skinName == "Freehand" || skinName == "Bright Water" ||
                    skinName == "Autotronic" || skinName == "Gamma Doppler" ||
                    skinName == "Black Laminate" || skinName == "Lore")
                {
                    gammaSkins.Add(s);
				}
				else {
					skins.Add(s);
				}



                if (DOWNLOAD_IMAGES)
                {
                    string url = ((string)weapon["imgsrc"]).Replace("https://", "http://");
                    // Images are keyed by getID, the same key Skin.getImage uses to load sprites
                    // from Resources.
                    GameObject.Find("TestingObject").GetComponent<SkinDownloader>().download(url, s.getID());
                }


				// In test mode, about 32% of skins get a random condition.
				if (AppSettings.testMode) {
					if (UnityEngine.Random.value < 0.32) {
						s.setCondition (WeaponUtils.getRandomCondition ());
						testListOutput += s.getQueryURL() + "\n";
					}

				}
            }
        }
    }

    public Skin getRandomKnife()
    {
        // Needs a filled regular list: when the list is empty, index 0 is out of range.
        int i = UnityEngine.Random.Range(0, skins.Count);
        return skins[i];
    }

    public Skin getRandomKnife(KnifeType type)
    {

        // Only chroma and gamma are served here; any other type gets null.
        if(type == KnifeType.NORMAL_CHROMA)
        {
            int i = UnityEngine.Random.Range(0, chromaSkins.Count);
            return chromaSkins[i];
        }

        if (type == KnifeType.NORMAL_GAMMA)
        {
            int i = UnityEngine.Random.Range(0, gammaSkins.Count);
            return gammaSkins[i];
        }

        return null;
    }



    public List<Skin> getSkins()
    {
        return skins;
    }
}
