/*
 * Shares a screenshot of a drop with a text naming the item, then saves the opening result. The
 * sharing flag is set before the capture and cleared in its callback. A second share requested
 * before the capture returns is ignored.
 */
using System;
using UnityEngine;

public class ShareDrop : MonoBehaviour
{
    private static ShareDrop instance;
    private bool sharing = false;
    private Texture2D screenImage;
    private string itemName = string.Empty;

    public static ShareDrop getInstance()
    {
        return GameObject.Find("GameManager").GetComponent<ShareDrop>();
    }

    
    public void share(Skin skin)
    {
        if (sharing)
            return;

        sharing = true;

        // Example: a StatTrak AK-47 named Redline becomes "StatTrak AK-47 | Redline".
        string item = skin.getWeapon() + " | " + skin.getSkinName();

        if (skin.isStatTrak())
            item = "StatTrak " + item;

        itemName = item;

        ReignServices.CaptureScreenShot(captureScreenShotCallback, true);

    }


    void captureScreenShotCallback(byte[] data)
    {
        Reign.SocialManager.Share(data, "caseopener" + DateTime.Now.ToFileTime().ToString(), "I just got "+itemName+" from CaseOpener #caseopener #csgo http://caseopener.example/download","My new drop: "+itemName, "My new drop: "+itemName);

        GameObject.Find("OpeningResult").GetComponent<ResultsManager>().save();

        sharing = false;
    }

}
