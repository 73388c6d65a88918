/// <summary>
/// Process-wide static flags with their startup defaults. AppManager sets hackDetected and, on
/// Android, overwrites four of these flags from the remote settings.
/// </summary>
public class AppSettings
{
    public static bool showAds = true;
    public static bool rouletteUnlocked = true;
    public static bool hackDetected = false;
    public static int coinsInOneEuro = 10;
    public static bool fbNetwork = false;
    public static bool testMode = false;
    public static bool admobRewardedVideo = false;
    public static bool clearMemory = false;
    public static bool vungle = false;
}
