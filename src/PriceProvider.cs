/*
 * Hands out the base URL for market price queries and moves to another entry when a query fails.
 * It allows one full pass over the list before refusing further changes.
 */
using UnityEngine;

public class PriceProvider
{
    private int providerID = 0, providerChanges = 0;
    /// <summary>
    /// Each entry ends with the market_hash_name parameter, so callers append the item's market
    /// name. With a single entry, changeProvider does nothing and canRepeatQuery returns false.
    /// </summary>
    private string[] servers = {"http://steamcommunity.com/market/priceoverview/?"
    + "appid=730" + "&"
    + "currency=3" + "&"
    + "market_hash_name="
    };
    private static PriceProvider instance = null;

    public static PriceProvider getInstance()
    {
        if (instance == null)
            instance = new PriceProvider();

        return instance;
    }

    public string getProvider()
    {
        return servers[providerID];
    }

    public void changeProvider()
    {
        if (servers.Length < 2)
            return;

        // Example with three servers: changes go to 1, then 2, then wrap to 0. Once back at 0
        // after changes, further changes stop until resetProvider is called.
        if (providerID == 0 && providerChanges > 0)
        {
            Debug.Log("Could not change provider too many times");
            return;
        }

        providerID++;
        if (providerID >= servers.Length)
            providerID = 0;
        providerChanges++;
        Debug.Log("Provider changed to: "+servers[providerID]);
    }

    public bool canRepeatQuery()
    {
        if (servers.Length < 2)
            return false;

        if (providerID == 0 && providerChanges > 0)
        {
            InfoToast.showToast("Can't connect to Steam servers", 2f);
            return false;
        }

        return true;
    }

    public void resetProvider()
    {
        providerID = 0;
        providerChanges = 0;
    }
}
