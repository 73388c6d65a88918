/*
 * Keeps the player's skins in memory and saves them as a binary-serialized List<Skin> file; Awake
 * picks the file path and loads the file. Add and remove calls change the list and save by
 * default, and each removed skin leaves its unique ID in toRemove. A separate deposit list holds
 * the skins picked for the jackpot, and quickRemoveDeposit takes them out of the inventory with a
 * single save.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;

public class Inventory : MonoBehaviour
{
    private string path;
    private string backupPath;
    /// <summary>
    /// Capacity used by isLimitReached and shown in the counter text.
    /// </summary>
    public static int limit = 350;
	/// <summary>
	/// When set, loadFromFile empties the inventory and writes the empty list back to the file.
	/// </summary>
	public bool CLEAR_EQ;
	public Text skinCounter;
	private List<Skin> skins = new List<Skin>();

	/// <summary>
	/// PlayerPrefs key whose presence makes Awake use the persistent-data path; saveToFile sets it
	/// after a storage permission failure.
	/// </summary>
	private string emergencyPathLabel = "emergencyPath";

    /// <summary>
    /// Unique IDs of removed skins; addSkin takes an ID back out when the same skin is added again.
    /// </summary>
    public List<string> toRemove = new List<string>();

    /// <summary>
    /// Skins picked for a jackpot deposit; they stay in skins until quickRemoveDeposit runs.
    /// </summary>
    private List<Skin> toJackpot = new List<Skin>();

    private InventoryWrap invWrap = new InventoryWrap();

    private string fileName = "eqdata.save";

	public bool eqOpenedFromJackpot;
	public bool eqOpenedFromRoulette;
    
    void Awake() {
		eqOpenedFromJackpot = false;
		eqOpenedFromRoulette = false;

		// Path choice order: a stored emergency key wins, then the editor, and otherwise a fixed
		// absolute app-data path.
		if (PlayerPrefs.HasKey(emergencyPathLabel)) {
			path = Application.persistentDataPath + "/eq.save";
			backupPath = Application.persistentDataPath + "/backup/eq.save";
			Debug.LogWarning("Using emergency path");
		} else if (Application.isEditor) {
			path = Application.persistentDataPath + "/eq.save";
			backupPath = Application.persistentDataPath + "/backup/eq.save";
		} else {
			path = "/data/data/com.obrivio.casesimulator/files/eq.save";
			backupPath = "/data/data/com.obrivio.casesimulator/files/backup/eq.save";
		}
		print (path);
		loadFromFile ();
			
		// If any knife-type skin has PINK rarity, every skin's rarity is moved two enum values up
		// and the result is saved.
		bool update = false;
		foreach (Skin s in skins) {
			if (WeaponUtils.getWeaponType(s.getWeapon ()) == "Knife" && s.getSkinRarity () == SkinRarity.PINK) {
				update = true;
			}
		}

		if (update) {
			Debug.LogWarning ("FIXING INVENTORY");
			foreach (Skin s in skins) {
				s.setSkinRarity (s.getSkinRarity () + 2);
			}
			saveToFile ();
		}
    }

    public static Inventory getInstance()
    {
        // Looks the object up on every call; if no GameManager object exists, Find returns null
        // and GetComponent throws.
        return GameObject.Find("GameManager").GetComponent<Inventory>();
    }
    
    public void loadFromFile() {
		try {
			// try read from file
			if (File.Exists(path)) {

				// file exists, read
				BinaryFormatter bf = new BinaryFormatter();
				using(FileStream fs = File.Open(path, FileMode.Open)) {
					skins = (List<Skin>)bf.Deserialize(fs);
					fs.Close();
				}
			}

		} catch (Exception ex) {
			Debug.LogError (ex.Message + " " + ex.StackTrace);
			InfoToast.showToast("Error while reading inventory from file. Backup created.", 3);
			// Keeps a copy of the unreadable file at backupPath; if a backup already exists,
			// File.Copy raises IOException and the failure is only logged.
			try {
				Directory.CreateDirectory (Path.GetDirectoryName (backupPath));
				File.Copy (path, backupPath);
				Debug.LogError ("backup created");
			}catch(System.IO.IOException err) {
				Debug.LogError ("failed to create backup");
				Debug.LogError (err.Message + " " + err.StackTrace);
			}
		}

		if (CLEAR_EQ) {
			skins.Clear ();
			saveToFile ();
		}
    }

    public void saveToFile() {

		// With nothing to write and no file yet, it returns instead of creating an empty save.
		if (skins.Count == 0 && !File.Exists(path)) {
			return;
		}
        // save
		try{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream fs = File.Create(path);
			bf.Serialize(fs, skins);
			fs.Close();
        } catch (IsolatedStorageException e) {
			// permissions denied
			Debug.LogWarning("IsolatedStorageException: " + e.ToString());
			// Switches to the persistent-data path and stores it so that later Awake calls use it
			// too; backupPath is left unchanged.
			path = Application.persistentDataPath + "/eq.save";
			PlayerPrefs.SetString(emergencyPathLabel, path);
			PlayerPrefs.Save();
			BinaryFormatter bf = new BinaryFormatter();
			FileStream fs = File.Create(path);
			bf.Serialize(fs, skins);
			fs.Close();
		}
    }

    /// <summary>
    /// Returns XML with root SkinList and Skins/Skin elements for the given wrapper.
    /// </summary>
    public string serializeSkins(InventoryWrap skin) {
        XmlSerializer serializer = new XmlSerializer(typeof(InventoryWrap));

        using(StringWriter writer = new StringWriter()) {
            serializer.Serialize(writer, skin);
            return writer.ToString();
        }
    }

	public void addSkin(Skin skin, bool save) {

		skins.Add(skin);
		skin.isNew = true;

		// Adding a skin whose unique ID is in toRemove clears that pending removal record.
		if (toRemove.Contains(skin.getUniqueID())) {
			print ("Ten skin zostal przeznaczony do usuniecia");
			toRemove.Remove(skin.getUniqueID());
		}
        
        if (save)
            saveToFile();

	}

	public void addSkin(Skin skin) {
		// default operation, saves to file
		addSkin (skin, true);
	}

	/// <summary>
	/// Adds a copy, which gets a fresh drop date and timestamp and therefore a different unique ID
	/// from the source.
	/// </summary>
	public void addNewSkin(Skin skin) {
		Skin newSkin = new Skin (skin);
		addSkin (newSkin);
	}
	
	public bool containsSkin(Skin skin) {
		return skins.Contains (skin);
	}

	public void removeSkin(Skin skin) {
		removeSkin (skin, true);
	}

	/// <summary>
	/// Steps run in this order: remove from the list, save if asked, refresh the counter, then
	/// record the ID and flag the skin object.
	/// </summary>
	public void removeSkin(Skin skin, bool save) {
		skins.Remove(skin);
		if(save)
			saveToFile();
		updateCounterInfo ();


		toRemove.Add(skin.getUniqueID());
        print("Dodanie do listy 'to remove' skina " + skin.getUniqueID());
		skin.shouldBeRemoved = true;

	}

	/// <summary>
	/// Removes the deposited skins without a save for each one, then saves once; removeSkin does
	/// not change toJackpot, so the loop can run over it.
	/// </summary>
	public void quickRemoveDeposit() {
		foreach (Skin s in toJackpot) {
			removeSkin (s, false);
		}
		toJackpot.Clear ();
		saveToFile ();
	}

	public float getInventoryValue() {
		
		float sum = 0;

		foreach (Skin skin in skins) {
			sum += skin.getPrice();
		}
		return sum;
	}

	/// <summary>
	/// Writes, for example, 12/350 followed by the translated skins word, and does nothing when no
	/// Text is bound.
	/// </summary>
	public void updateCounterInfo() {
		if(skinCounter != null)
			skinCounter.text = getSkins().Count + "/" + limit + " " + Translator.getInstance().getTranslation(Strings.SKINS);
	}

	public List<Skin> getSkins() {
		return skins;
	}

	public bool isLimitReached() {
		if (getSkins ().Count >= limit) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so the index falls between 0 and
	/// Count-1.
	/// </summary>
	public Skin getRandomSkin() {
		if (skins.Count < 1) {
			return null;
		}
		return skins[UnityEngine.Random.Range(0, skins.Count)];

	}

    public bool isSetToRemove(string id)
    {
        return toRemove.Contains(id);
    }

    public void addToJackpotList(Skin skin)
    {
        toJackpot.Add(skin);
    }

    public void removeFromJackpotList(Skin skin)
    {
        toJackpot.Remove(skin);
    }

    public void clearJackpotList()
    {
        toJackpot.Clear();
    }

    public List<Skin> getJackpotList()
    {
        return toJackpot;
    }

    public bool isInJackpotList(Skin skin)
    {
        return toJackpot.Contains(skin);
    }

    public float getJackpotDepositValue()
    {

        float sum = 0;

        foreach (Skin skin in toJackpot)
        {
            sum += skin.getPrice();
        }
        return sum;
    }

    /// <summary>
    /// True if any deposited skin is priced above 5000.
    /// </summary>
    public bool isLegendaryInDeposit() {
		bool result = false;
		foreach (Skin skin in toJackpot) {
            if (skin.getPrice() > 5000f)
            {
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// The jackpot flag wins over the roulette flag when both are set, and both flags are cleared
	/// afterwards.
	/// </summary>
	public void inventoryBackPressed() {
		if (eqOpenedFromJackpot) {
			TabManager.getInstance().openTab (TabManager.JACKPOT);
		}
		else if (eqOpenedFromRoulette) {
			TabManager.getInstance().openTab (TabManager.ROULETTE);
		}
		else {
			TabManager.getInstance().openTab (TabManager.PROFILE);
		}
		eqOpenedFromJackpot = false;
		eqOpenedFromRoulette = false;
	}
}

/// <summary>
/// XML wrapper read by serializeSkins; the save file itself uses the binary format.
/// </summary>
[XmlRoot("SkinList")]
public class InventoryWrap {
    [XmlArray("Skins")]
    [XmlArrayItem("Skin")]
    public List<Skin> skins = new List<Skin>();
}
