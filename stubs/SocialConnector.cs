// Stand-in for the SimpleSocial share plug-in: no app is opened; it prints what would be posted.
using System;

namespace SimpleSocial
{
    public static class SocialConnector
    {
        public enum ServiceType { Twitter, Facebook }

        public static void PostMessage(ServiceType service, string message, string url) => Console.WriteLine($"[share] {service}: {message} {url}");

        /// <summary>The device's share sheet, where the user picks the app.</summary>
        public static void Share(string text, string url) => Console.WriteLine($"[share] {text} {url}");
    }
}
