// Stand-ins for the ad network (a rewarded ad is ready again 10 s after one is shown, and pays out at
// once) and the analytics services (Google Analytics, Firebase: each event is a log line).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class AdNetwork {
    static double rewardedReadyAt;

    public static void HideBanner() => Debug.Log("AdNetwork: banner hidden");
    public static bool IsRewardedReady() => Engine.now >= rewardedReadyAt;

    public static void ShowRewarded(Action onRewarded) {
        if (!IsRewardedReady()) return;
        rewardedReadyAt = Engine.now + 10.0;
        onRewarded();
    }
}

public static class Analytics {
    public static readonly List<string> events = new();

    public static void LogEvent(params object[] values) {
        events.Add(string.Join(" ", values));
        Debug.Log("Analytics: " + events[^1]);
    }
}
