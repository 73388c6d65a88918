/*
 * Holds static skin lists used for bot deposits. getJackpotSkin draws and removes a random skin
 * from items. When items is empty, it falls back to a skin built from a random inventory skin.
 * getReserveSkin returns a random reserve skin without removing it, or null if there are none.
 * Start triggers the casino skin download and the daily jackpot date check.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackpotItemsQuery : MonoBehaviour {

    /// <summary>
    /// Static, so every instance and caller shares the same lists.
    /// </summary>
    public static List<Skin> items = new List<Skin>();
    public static List<Skin> reserveSkins = new List<Skin>();

    public int currentBotsCount = 0;

    private CasinoSkinDownloader casinoDownloader;
    // Use this for initialization
    void Start () {
        casinoDownloader = CasinoSkinDownloader.getInstance();
        casinoDownloader.downloadList();
        JackpotManager.initDate();
	}

    public static JackpotItemsQuery Instance
    {
        get
        {
            // Looked up on every access, which requires an object named "GameManager" carrying
            // this component.
            GameObject core = GameObject.Find("GameManager");
            return core.GetComponent<JackpotItemsQuery>();
        }
    }

    public Skin getReserveSkin() {
        if (reserveSkins.Count > 0) {
            return reserveSkins[Random.Range(0, reserveSkins.Count)];
        }
        return null;
    }

    public int getSkinsCount() {
        return items.Count;
    }

    public Skin getJackpotSkin() {
        if (items.Count < 1)
        {
            Debug.LogWarning("There is no items in skinQueue for Jackpot Bots. Taking from player's Inventory.");
            return new Skin(Inventory.getInstance().getRandomSkin());
        }

        Skin skin = items[Random.Range(0, items.Count)];
        // Removing the drawn skin keeps the same skin from being handed to two bots.
        items.Remove(skin);

        return skin;
    }
}
