/*
 * Supplies the player's display name and avatar. A custom choice is used when there is one;
 * otherwise the Google Play profile is used. The nick is read lazily from PlayerPrefs. An avatar
 * picked from the pictures folder is decoded into a sprite held in memory and also written to a
 * PNG file.
 */
using Reign;
using System;
using System.IO;
using UnityEngine;

public class CustomProfile
{
    private Sprite avatar;

    private string nick = string.Empty;
    private readonly string defaultNick = "Player";
    private readonly string nickTag = "customNick";
    private readonly string avatarTag = "avatarPath";
    private readonly string fileName = "avatar.png";

    private static CustomProfile instance = null;

    public static CustomProfile getInstance()
    {
        if (instance == null)
            instance = new CustomProfile();

        return instance;
    }

    public string getNick()
    {
        // The nick is loaded only while the cached value is empty. With no saved key it becomes
        // "Player", which below means "defer to Google Play", and Google Play also falls back to
        // "Player". Saving "Player" as a custom nick therefore has the same effect.
        if(nick==string.Empty)
        {
            if (PlayerPrefs.HasKey(nickTag))
                nick = PlayerPrefs.GetString(nickTag);
            else
                nick = defaultNick;
        }

        if (nick != defaultNick)
            return nick;

        return GooglePlayWrapper.getInstance().getNick();
    }

    public void setNick(string nick)
    {
        PlayerPrefs.SetString(nickTag, nick);
        PlayerPrefs.Save();
        this.nick = nick;
        Debug.Log("Setting new nick: "+nick);
    }

    public void setAvatarPath(string avatarpath)
    {
        PlayerPrefs.SetString(avatarTag, avatarpath);
        PlayerPrefs.Save();
    }

    public Sprite getAvatar()
    {
        if (avatar != null)
            return avatar;

        return GooglePlayWrapper.getInstance().getAvatar();
    }

    public void openImageDialog()
    {
        StreamManager.LoadFileDialog(FolderLocations.PICTURES_ROOT_FOLDER, 500, 500, new string[] { ".png", ".jpg" }, imageLoadedCallback);
    }

    private void imageLoadedCallback(Stream stream, bool succeeded)
    {
        Debug.Log("Image Loaded: "+succeeded);

        // The stream is disposed on every path: here when loading failed, and otherwise in the
        // finally block.
        if (!succeeded)
        {
            if(stream != null)
                stream.Dispose();
            return;
        }

        try
        {
            byte[] buf = new byte[stream.Length];
            stream.Read(buf, 0, buf.Length);

            // The 4x4 size is only a placeholder, because LoadImage resizes the texture to the
            // decoded image.
            Texture2D tex = new Texture2D(4, 4);
            tex.LoadImage(buf);
            tex.Apply();
            avatar = ImageHelper.toSprite(tex);
            saveAvatar();

            // The toast appears only if the profile customization tab is still the active tab.
            // Errors go to a message box whatever tab is active.
            if (TabManager.getInstance().getActiveTab() == TabManager.CUSTOMIZE_PROFILE)
                InfoToast.showToast("Avatar has been set up", 3);
        }
        catch (Exception error)
        {

            MessageBoxManager.Show("Error", error.Message);
            Debug.LogError("Error: "+error.Message);
        }
        finally
        {
            if (stream != null)
                stream.Dispose();
        }

    }

    public void saveAvatar()
    {
        if(avatar!=null)
        {
            byte[] pngData = avatar.texture.EncodeToPNG();
            UnifiedIO.File.WriteBytes(fileName, pngData);
        }
    }

}
