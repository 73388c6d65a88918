/*
 * Holds one jackpot participant: its nick, avatar, a flag marking whether it stands for the
 * player, and its skins. The summed skin prices make up its stake in the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackpotBot {

    private string nick = "Bot";
    public Sprite avatar;
    public bool playerDeputy = false;

    public List<Skin> queuedSkins = new List<Skin>();
    public List<Skin> skins = new List<Skin>();

    private string id = "default";

    public void setNick(string nick) {
        this.nick = nick;
        // The random suffix keeps IDs distinct even when two bots share a nick. Until setNick
        // runs, the ID stays "default".
        id = nick + "_" + Random.Range(0,1000000000);
    }

    public string getNick() {
        return nick;
    }

    public string getID() {
        return id;
    }

    public float getSkinsValue() {
        float sum = 0;
        foreach (Skin s in skins) {
            sum += s.getPrice();
        }
        return sum;
    }

    public void update() {
        // Iterates over a copy because matching skins are removed from queuedSkins inside the
        // loop. Skins still priced at zero stay queued.
        foreach (Skin s in new List<Skin>(queuedSkins)) {
            if (s.getPrice() > 0)
            {
                skins.Add(s);
                queuedSkins.Remove(s);
            }
        }
    }

    public void addSkin(Skin skin)
    {
        if (skin != null)
        {
            if (skin.getPrice() == 0)
            {
                // An unpriced skin gets an integer price from 2 to 14, since integer Random.Range
                // excludes its upper bound.
                skin.setPrice(Random.Range(2, 15));
            }
            skins.Add(skin);
            Debug.Log("Bot "+nick+" got skin "+skin.toInfoString());
        }
    }
}
