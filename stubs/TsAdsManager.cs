// Stand-in for the ad plug-ins (AdMob, Chartboost, Unity Ads): no ad is loaded or shown,
// each call prints which ad would show.
using System;

namespace Integrations.Admob {
}

public static class TsAdsManager {
    public static void InitializeAdmobInterstitial() {
        Console.WriteLine("Ad: AdMob interstitial loaded");
    }

    public static void ShowAdmobInterstitial() {
        Console.WriteLine("Ad: AdMob interstitial");
    }

    public static void ShowChartboost() {
        Console.WriteLine("Ad: Chartboost");
    }

    public static void ShowUnityAd() {
        Console.WriteLine("Ad: Unity Ads");
    }
}
