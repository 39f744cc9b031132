using UnityEngine;

public static class AdManager {

    public static int RewardAmount;
    public static int interstitialPeriod;

    public static void HideBanner() => AdNetwork.HideBanner();

    public static bool IsRewardedAvailable() => AdNetwork.IsRewardedReady();

    public static void ShowRewarded() => AdNetwork.ShowRewarded(OnRewarded);

    // The ad network calls this when a rewarded ad pays out.
    static void OnRewarded() {
        PlayerPrefsManager.SetSilverPro(PlayerPrefsManager.GetSilverPro() + RewardAmount);
        MenuAnimationManager.instance.RewardAnimation();
    }
}
