/*
 * Passes analytics events on to Analytics, keeping the last awakened instance in a static field
 * that survives scene loads. The user-type event sends the stored pro value.
 */
using UnityEngine;

public class GoogleAnalyticsScript : MonoBehaviour {

    public static GoogleAnalyticsScript instance;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogEvent(string category, string action, string label, long value) => Analytics.LogEvent(category, action, label, value);

    public void LogFirebaseEvent(string eventName, string parameter, float value) => Analytics.LogEvent(eventName, parameter, value);

    public void LogUserTypeFirebase() => Analytics.LogEvent("userType", PlayerPrefsManager.GetRealPro());
}
