/*
 * Lazily created singleton holding the player's coin balance. The balance is loaded from
 * PlayerPrefs on construction and written back, encoded through SecuredData, after every change.
 */
using System.Collections.Generic;
using UnityEngine;

public class RouletteManager {

    private static RouletteManager instance;

    private static readonly string coinsTag = "coins";
    private int coins = 0;
    private List<Skin> skins = new List<Skin>();

    public RouletteManager() {
        coins = getSavedCoinsCount();
    }

    public static RouletteManager getInstance() {
        if (instance == null)
        {
            instance = new RouletteManager();
        }
        return instance;
    }

    /// <summary>
    /// Reads the stored value under the encoded key and caps it at int.MaxValue / 10. If nothing is
    /// stored yet, it writes an encoded "0" and returns 0.
    /// </summary>
    public int getSavedCoinsCount() {
        string code = SecuredData.toBase(coinsTag);
        if (PlayerPrefs.HasKey(code)) {
            string data = SecuredData.simpleDecrypt(PlayerPrefs.GetString(code));
            int coins = StringUtils.parseInt(data);
            if (coins > (int.MaxValue / 10)) {
                return int.MaxValue / 10;
            }
            return coins;
        }
        PlayerPrefs.SetString(code, SecuredData.simpleEncrypt("0"));
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>
    /// A change that would go negative sets the balance to 0; for example, 30 coins and a change of
    /// -50 gives 0. Every change is saved immediately.
    /// </summary>
    public void changeCoins(int c) {
        if (coins + c < 0)
        {
            coins = 0;
        }
        else { 
            coins += c;
        }
        saveCoins();
    }

    public int getCoins()
    {
        // A negative balance is reset to 0 and reported with a toast before being returned.
        if (coins < 0) {
            coins = 0;
            InfoToast.showToast("Error - negative amount of coins. Setting to 0", 2);
        }
        return coins;
    }

    public void saveCoins()
    {
        PlayerPrefs.SetString(SecuredData.toBase(coinsTag), SecuredData.simpleEncrypt(coins.ToString()));
        PlayerPrefs.Save();
    }
}
