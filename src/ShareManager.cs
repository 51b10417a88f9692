/*
 * Posts one fixed promotional text with a separate link per channel through SimpleSocial's
 * SocialConnector: Twitter and Facebook go through PostMessage with a service type, while LINE
 * goes through Share.
 */
using UnityEngine;

using SimpleSocial;

public static class ShareManager
{

    private static readonly string ShareText = "勇者と魔法使いを育てて強くしろ！\nそして…ドラゴンを倒してギフトをGET!\n\n新登場『勇者＆ドラゴン』！！！";
    private static readonly string UrlTweet = "https://click.adzcore.com/1.0.YOUR_TRACKING_ID_TWEET";
    private static readonly string UrlFb = "https://click.adzcore.com/1.0.YOUR_TRACKING_ID_FB";
    private static readonly string UrlLine = "https://click.adzcore.com/1.0.YOUR_TRACKING_ID_LINE";

    public static void ShareTweet()
    {
        SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter, ShareText, UrlTweet);
    }

    public static void ShareFb()
    {
        SocialConnector.PostMessage(SocialConnector.ServiceType.Facebook, ShareText, UrlFb);
    }

    public static void ShareLine()
    {
        SocialConnector.Share(ShareText, UrlLine);
    }

}
