// Stand-ins for the two ad SDKs, nend (NendAdInterstitial) and i-mobile (IMobileSdkAdsUnityPlugin,
// IMobileIconParams): no ad network is reached; each prints the ad the device would show.
using System;

namespace NendUnityPlugin.AD
{
    public class NendAdInterstitial
    {
        public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();

        string loadedSpot;

        public void Load(string apiKey, string spotId)
        {
            loadedSpot = spotId;
            Console.WriteLine("[nend] interstitial loaded for spot " + spotId);
        }

        /// <summary>Shows only a spot that was loaded.</summary>
        public void Show(string spotId) =>
            Console.WriteLine(spotId == loadedSpot ? "[nend] interstitial shown for spot " + spotId : "[nend] no interstitial loaded for spot " + spotId);
    }
}

public class IMobileIconParams
{
    public int iconNumber;
}

public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType { NORMAL_BANNER, ICON }
    public enum AdAlignPosition { LEFT, MIDDLE, RIGHT }
    public enum AdValignPosition { TOP, MIDDLE, LOWER }

    static int lastViewId;

    public static void registerInline(string publisherId, string mediaId, string spotId) => Console.WriteLine("[i-mobile] inline spot " + spotId + " registered");

    public static void registerFullScreen(string publisherId, string mediaId, string spotId) => Console.WriteLine("[i-mobile] full screen spot " + spotId + " registered");

    public static void start(string spotId) => Console.WriteLine("[i-mobile] spot " + spotId + " started");

    /// <summary>Shows an ad of the spot and returns the id of its new view.</summary>
    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, IMobileIconParams iconParams = null)
    {
        int id = ++lastViewId;
        string icons = iconParams == null ? "" : ", " + iconParams.iconNumber + " icon(s)";
        Console.WriteLine($"[i-mobile] view {id}: {type} of spot {spotId} at {align} {valign}{icons}");
        return id;
    }

    public static void setVisibility(int viewId, bool visible) => Console.WriteLine($"[i-mobile] view {viewId} {(visible ? "shown" : "hidden")}");
}
