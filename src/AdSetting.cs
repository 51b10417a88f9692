/// <summary>
/// The ad network ids; placeholders until the app is registered with nend and i-mobile.
/// </summary>
public static class AdSetting
{
    public static string Nend_AppKey = "YOUR_NEND_APP_KEY";
    public static string Nend_SpotId = "YOUR_NEND_SPOT_ID";

    public static string Imobile_Pub = "YOUR_IMOBILE_PUBLISHER_ID";
    public static string Imobile_Media = "YOUR_IMOBILE_MEDIA_ID";
    public static string Imobile_Media_Android = "YOUR_IMOBILE_MEDIA_ID_ANDROID";
    public static string Imobile_Spot_Banner_Android = "YOUR_IMOBILE_BANNER_SPOT_ID_ANDROID";
    public static string Imobile_Spot_Icon_Android = "YOUR_IMOBILE_ICON_SPOT_ID_ANDROID";
    public static string Imobile_Spot_Inter = "YOUR_IMOBILE_INTERSTITIAL_SPOT_ID";
}
