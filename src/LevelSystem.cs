/*
 * Tracks experience points, stores them encrypted in PlayerPrefs and maps them to one of 18 ranks
 * through a threshold table. Start loads the saved total and derives currentLevel. After that only
 * addExp changes it, saving the total and announcing a level change with two mystery cases.
 */
using UnityEngine;

public class LevelSystem : MonoBehaviour {

    private int exp = 0;
    private int currentLevel = 0;

    private readonly string expTag = "xp";

    /// <summary>
    /// Ascending minimum XP per level index, paired by index with levelsName; both need 18 entries
    /// to match the loop bound and the checks against 17.
    /// </summary>
    private int[] levels = new int[]
        {0, 30, 100, 200, 350, 550, 800, 1100, 1500, 2000, 3000, 4500, 7000, 10000, 15000, 20000, 27500, 40000};

    private string[] levelsName = new string[]
        {"Silver I", "Silver II", "Silver III", "Silver IV", "Silver V", "Silver VI", "Gold I", "Gold II",
        "Gold III", "Gold IV", "Gold V", "Gold VI", "Captain", "Major", "Commander", "Colonel", "Supreme General", "Global General"};

    public static LevelSystem getInstance()
    {
        return GameObject.Find("GameManager").GetComponent<LevelSystem>();
    }

	// Use this for initialization
	void Start () {
        // Odczytywanie punktow z systemu
        exp = getSavedExp();
        currentLevel = getLevel(exp);


    }

    /// <summary>
    /// Returns the highest index whose threshold xp reaches and stops at the first it misses: 120
    /// passes 0, 30 and 100 and fails 200, giving 2. Negative values give 0.
    /// </summary>
    public int getLevel(int xp)
    {
        int level = 0;
        for(int i = 0; i < 18; i++)
        {
            if(xp >= levels[i])
            {
                level = i;
            } else
            {
                break;
            }
        }

        return level;
    }

    public void addExp(int count)
    {
        if(count > 100)
        {
            print("nope.exe");
            return;
        }
        exp += count;

        // Zapisywanie do systemu
        saveExp();
        int level = getLevel(exp);
        // A change counts only once, so a grant that crosses two thresholds still shows one toast
        // and adds two cases.
        if(level != currentLevel)
        {
            currentLevel = level;
            InfoToast.showToast("Level up - " + getLevelName() + "! 2 Mystery Cases added!", 3f);
            MysteryOpeningPrepare.addCases(2);
        }
    }

    public int getExp()
    {
        return exp;
    }


    public int getRemainingExp()
    {
        if (exp >= levels[17] || currentLevel == 17) return 0;
        // Example: level 2 with 120 XP leaves 200 - 120 = 80.
        return levels[currentLevel + 1] - exp;
    }

    public string getLevelName()
    {
        return levelsName[currentLevel];
    }

    public string getLevelName(int querylevel)
    {
        return levelsName[querylevel];
    }


    public int getCurrentReachedTreshold()
    {
        return levels[currentLevel];
    }

    public int nextLevelTreshold()
    {
        if (currentLevel >= 17) return 0;
        return levels[currentLevel + 1];
    }

    public int getCurrentLevel()
    {
        return currentLevel;
    }

    #region Data System


    private int getSavedExp()
    {
        string expKey = SecuredData.toBase(expTag);
        if (PlayerPrefs.HasKey(expKey))
        {
            string savedExp = SecuredData.simpleDecrypt(PlayerPrefs.GetString(expKey));
            int res = StringUtils.parseInt(savedExp);

            // Decrypted values above 50,000,000 load as 0; a missing key is seeded with an
            // encrypted "0".
            if (res > 50000000) return 0;
            return res;
        }
        else
        {
            PlayerPrefs.SetString(expKey, SecuredData.simpleEncrypt("0"));
            PlayerPrefs.Save();
        }

        return 0;
    }

    private void saveExp()
    {
        PlayerPrefs.SetString(SecuredData.toBase(expTag), SecuredData.simpleEncrypt(exp.ToString()));

        PlayerPrefs.Save();
    }
    #endregion
}
