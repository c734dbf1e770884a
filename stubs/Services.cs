// Stand-ins for the services the game calls, none of which is reachable here: UnityEngine.UI.Text,
// Unity Analytics and Firebase Analytics (they log the event), Unity Ads and AdMob (no ad is ever ready
// or loaded), and Google Play Games (never signed in; every sign-in is refused).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Console.WriteLine("Analytics: " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> p in eventData) parts.Add(p.Key + "=" + p.Value);
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(",", parts));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return false; }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            // The callback runs at once inside Show with Failed; Unity Ads calls it only after an
            // ad finishes.
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            // The failure event fires inside LoadAd itself, where AdMob raises it later, after the
            // request.
            if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad network" });
        }

        public bool IsLoaded() { return false; }
        public void Show() { }
        public void Destroy() { }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Console.WriteLine("Firebase: " + name); }
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Console.WriteLine("Firebase: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public bool IsAuthenticated() { return false; }
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Google Play Games: sign-in refused (no Google services here)");
            callback(false);
        }
        public void ShowLeaderboardUI() { Console.WriteLine("Google Play Games: leaderboard"); }
        /// <summary>
        /// Every score report is refused at once through the callback, without a log line.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
    }
}
