// Stand-ins for the mobile ad network's SDK and the analytics services (Google Analytics, Firebase).
// The banner is only hidden; a rewarded ad is ready at start and again 10 s of engine time after one
// was shown, and showing a ready one pays out at once. Each analytics event becomes a log line.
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
    public static readonly List<string> events = new List<string>();

    public static void LogEvent(params object[] values) {
        events.Add(string.Join(" ", values));
        Debug.Log("Analytics: " + events[^1]);
    }
}
