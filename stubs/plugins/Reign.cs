// Stand-in for the Reign plugin's services: the native message box (answered through the player
// program), in-app purchases (a billing service: product infos from the IDs given, nothing is ever
// paid), Windows ads (created, cached, shown: logged), e-mail and share sheets (logged), the file
// dialog (the player program's `pick PATH`), screen capture (a blank PNG) and file writes into the
// data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public delegate void ScreenShotCaptureCallbackMethod(byte[] data);

public static class ReignServices
{
    // There is no screen: the capture is a blank PNG of the screen's size, given at the frame's end.
    public static void CaptureScreenShot(ScreenShotCaptureCallbackMethod callback, bool unknownFlag)
    {
        Engine.schedule(0, () => callback(new Texture2D(360, 640).EncodeToPNG()));
    }
}

namespace UnifiedIO
{
    public static class File
    {
        public static void WriteBytes(string path, byte[] data)
        {
            string full = Path.Combine(Application.persistentDataPath, path);
            System.IO.File.WriteAllBytes(full, data);
            Debug.Log("[UnifiedIO] wrote " + data.Length + " bytes to " + full);
        }
    }
}

namespace Reign
{
    public enum MessageBoxTypes
    {
        Ok,
        OkCancel
    }

    public enum MessageBoxResult
    {
        Ok,
        Cancel
    }

    public delegate void MessageBoxCallback(MessageBoxResult result);

    public class MessageBoxOptions
    {
        public string OkButtonName = "Ok";
        public string CancelButtonText = "Cancel";
    }

    public static class MessageBoxManager
    {
        private static MessageBoxCallback pending;

        public static string title { get; private set; }
        public static string message { get; private set; }
        public static string[] buttons { get; private set; }

        public static bool isOpen
        {
            get { return buttons != null; }
        }

        public static void Show(string title, string message)
        {
            Show(title, message, MessageBoxTypes.Ok, new MessageBoxOptions(), null);
        }

        public static void Show(string title, string message, MessageBoxTypes type, MessageBoxOptions options, MessageBoxCallback callback)
        {
            MessageBoxManager.title = title;
            MessageBoxManager.message = message;
            buttons = type == MessageBoxTypes.Ok ? new[] { options.OkButtonName } : new[] { options.OkButtonName, options.CancelButtonText };
            pending = callback;
            Debug.Log("[MessageBox] \"" + title + "\": " + message.Replace("\n", " / ") + " [" + string.Join(", ", buttons) + "]");
        }

        // The player's answer to the native box: Ok or Cancel.
        public static void answer(MessageBoxResult result)
        {
            MessageBoxCallback callback = pending;
            buttons = null;
            pending = null;
            Debug.Log("[MessageBox] answered " + result);
            if (callback != null)
                callback(result);
        }
    }

    public static class EmailManager
    {
        public static void Send(string to, string subject, string body)
        {
            Debug.Log("[Email] to " + to + ", subject \"" + subject + "\": " + body.Replace("\n", " "));
        }
    }

    public static class SocialManager
    {
        public static void Share(byte[] data, string dataFilename, string text, string title, string desc)
        {
            Debug.Log("[Share] \"" + title + "\": " + text + " (image " + dataFilename + ", " + data.Length + " bytes)");
        }
    }

    public enum FolderLocations
    {
        PICTURES_ROOT_FOLDER
    }

    public delegate void StreamLoadedCallbackMethod(Stream stream, bool succeeded);

    public static class StreamManager
    {
        private static StreamLoadedCallbackMethod pending;

        public static bool isOpen
        {
            get { return pending != null; }
        }

        public static void LoadFileDialog(FolderLocations folderLocation, int maxWidth, int maxHeight, string[] fileTypes, StreamLoadedCallbackMethod streamLoadedCallback)
        {
            pending = streamLoadedCallback;
            Debug.Log("[FileDialog] choose a file (" + string.Join(", ", fileTypes) + ") in " + folderLocation);
        }

        // The player's choice in the open dialog; a null path cancels it.
        public static void choose(string path)
        {
            StreamLoadedCallbackMethod callback = pending;
            pending = null;
            if (path == null || !System.IO.File.Exists(path))
                callback(null, false);
            else
                callback(System.IO.File.OpenRead(path), true);
        }
    }

    public enum InAppPurchaseAPIs
    {
        MicrosoftStore
    }

    public enum InAppPurchaseTypes
    {
        NonConsumable,
        Consumable
    }

    public class InAppPurchaseID
    {
        public string ID;
        public decimal Price;
        public string CurrencySymbol;
        public InAppPurchaseTypes Type;

        public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
        {
            ID = id;
            Price = price;
            CurrencySymbol = currencySymbol;
            Type = type;
        }
    }

    public class InAppPurchaseInfo
    {
        public string ID;
        public string FormattedPrice;
    }

    public class InAppPurchaseDesc
    {
        public bool Testing;
        public InAppPurchaseID[] Editor_InAppIDs;
        public InAppPurchaseAPIs WinRT_InAppPurchaseAPI;
        public InAppPurchaseID[] WinRT_MicrosoftStore_InAppIDs;
        public InAppPurchaseAPIs WP8_InAppPurchaseAPI;
        public InAppPurchaseID[] WP8_MicrosoftStore_InAppIDs;
    }

    public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);

    public delegate void InAppPurchaseRestoreCallbackMethod(string inAppID, bool succeeded);

    public delegate void InAppPurchaseBuyCallbackMethod(string inAppID, string receipt, bool succeeded);

    public delegate void InAppPurchaseGetProductInfoCallbackMethod(InAppPurchaseInfo[] priceInfos, bool succeeded);

    // The store's side of purchases. Nothing is ever paid here: every purchase answers unpaid.
    public class InAppPurchaseAPI
    {
        protected readonly InAppPurchaseID[] ids;

        public InAppPurchaseAPI(InAppPurchaseDesc desc)
        {
            // The list is the first non-null of the WinRT, WP8 and Editor arrays, whatever the
            // platform, whereas the real plugin uses the array for the platform it runs on.
            ids = desc.WinRT_MicrosoftStore_InAppIDs ?? desc.WP8_MicrosoftStore_InAppIDs ?? desc.Editor_InAppIDs ?? new InAppPurchaseID[0];
        }

        public virtual bool IsPurchased(string inAppID)
        {
            return false;
        }

        public int GetAppIndexForAppID(string appID)
        {
            return Array.FindIndex(ids, id => id.ID == appID);
        }

        public InAppPurchaseID GetAppID(string appID)
        {
            return Array.Find(ids, id => id.ID == appID);
        }

        // No purchase was left unfinished, so nothing is awarded.
        public void AwardInterruptedPurchases(InAppPurchaseRestoreCallbackMethod restoreCallback)
        {
            Debug.Log("[Billing] no interrupted purchases to award");
        }

        public void GetProductInfo(InAppPurchaseGetProductInfoCallbackMethod callback)
        {
            // Prices come from the IDs' own Price and CurrencySymbol, with two decimals and a dot
            // (symbol $ and price 0.99 give $0.99), and the callback runs at once; the real plugin
            // asks the store for them.
            callback(Array.ConvertAll(ids, id => new InAppPurchaseInfo { ID = id.ID, FormattedPrice = id.CurrencySymbol + id.Price.ToString("0.00", CultureInfo.InvariantCulture) }), true);
        }

        public void Buy(int appIndex, InAppPurchaseBuyCallbackMethod purchasedCallback)
        {
            Buy(appIndex >= 0 && appIndex < ids.Length ? ids[appIndex].ID : appIndex.ToString(), purchasedCallback);
        }

        public virtual void Buy(string inAppID, InAppPurchaseBuyCallbackMethod purchasedCallback)
        {
            Debug.Log("[Billing] purchase of " + inAppID + " not paid");
            purchasedCallback(inAppID, null, false);
        }
    }

    public static class InAppPurchaseManager
    {
        public static InAppPurchaseAPI MainInAppAPI { get; set; }

        public static void Init(InAppPurchaseDesc desc, InAppPurchaseCreatedCallbackMethod createdCallback)
        {
            MainInAppAPI = new InAppPurchaseAPI(desc);
            createdCallback(true);
        }
    }

    public enum AdAPIs
    {
        Editor_Fake,
        MicrosoftAdvertising
    }

    public enum AdGravity
    {
        TopCenter,
        BottomCenter
    }

    public enum WinRT_MicrosoftAdvertising_AdSize
    {
        _90x768
    }

    public enum WP8_MicrosoftAdvertising_AdSize
    {
        Size90x768
    }

    public enum AdEvents
    {
        Refreshed,
        Clicked,
        Error
    }

    public delegate void AdEventCallbackMethod(AdEvents adEvent, string eventMessage);

    public delegate void AdCreatedCallbackMethod(bool succeeded);

    public class AdDesc
    {
        public bool Visible;
        public AdEventCallbackMethod EventCallback;
        public AdAPIs Editor_AdAPI;
        public AdGravity Editor_AdGravity;
        public AdAPIs WinRT_AdAPI;
        public string WinRT_MicrosoftAdvertising_ApplicationID;
        public string WinRT_MicrosoftAdvertising_UnitID;
        public AdGravity WinRT_MicrosoftAdvertising_AdGravity;
        public WinRT_MicrosoftAdvertising_AdSize WinRT_MicrosoftAdvertising_AdSize;
        public AdAPIs WP8_AdAPI;
        public string WP8_MicrosoftAdvertising_ApplicationID;
        public string WP8_MicrosoftAdvertising_UnitID;
        public AdGravity WP8_MicrosoftAdvertising_AdGravity;
        public WP8_MicrosoftAdvertising_AdSize WP8_MicrosoftAdvertising_AdSize;
    }

    // A Windows banner: no ad network is reached, its state is logged.
    public class Ad
    {
        private readonly AdDesc desc;
        private bool visible;

        internal Ad(AdDesc desc)
        {
            this.desc = desc;
            Visible = desc.Visible;
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Debug.Log("[ReignAds] banner " + desc.WinRT_MicrosoftAdvertising_UnitID + (value ? " shown" : " hidden"));
            }
        }

        public void Refresh()
        {
            Debug.Log("[ReignAds] banner refreshed");
            if (desc.EventCallback != null)
                desc.EventCallback(AdEvents.Refreshed, string.Empty);
        }
    }

    public static class AdManager
    {
        public static Ad CreateAd(AdDesc desc, AdCreatedCallbackMethod createdCallback)
        {
            Ad ad = new Ad(desc);
            Engine.schedule(0, () => createdCallback(true));
            return ad;
        }
    }

    public enum InterstitialAdAPIs
    {
        WP8_AdMob
    }

    public enum InterstitialAdEvents
    {
        Cached,
        LoadFailed
    }

    public delegate void InterstitialAdEventCallbackMethod(InterstitialAdEvents adEvent, string eventMessage);

    public delegate void InterstitialAdCreatedCallbackMethod(bool succeeded);

    public class InterstitialAdDesc
    {
        public InterstitialAdEventCallbackMethod EventCallback;
        public InterstitialAdAPIs WP8_AdAPI;
        public string WP8_AdMob_UnitID;
    }

    public class InterstitialAd
    {
        private readonly InterstitialAdDesc desc;

        internal InterstitialAd(InterstitialAdDesc desc)
        {
            this.desc = desc;
        }

        public void Cache()
        {
            Debug.Log("[ReignAds] interstitial " + desc.WP8_AdMob_UnitID + " cached");
            Engine.schedule(0, () => desc.EventCallback(InterstitialAdEvents.Cached, string.Empty));
        }

        public void Show()
        {
            Debug.Log("[ReignAds] interstitial " + desc.WP8_AdMob_UnitID + " shown");
        }
    }

    public static class InterstitialAdManager
    {
        public static InterstitialAd CreateAd(InterstitialAdDesc desc, InterstitialAdCreatedCallbackMethod createdCallback)
        {
            InterstitialAd ad = new InterstitialAd(desc);
            Engine.schedule(0, () => createdCallback(true));
            return ad;
        }
    }
}
