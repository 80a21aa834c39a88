/*
 * Sends one named event with string parameters to both Flurry and Unity Analytics, adding the
 * running platform to the name so each platform's events stay apart.
 */
using UnityEngine;

public class AnalyticsManager {

    public static void Log(string eventName, System.Collections.Generic.Dictionary<string, string> dic) {
        FlurryAnalytics.Instance().LogEvent(eventName + "_" + Application.platform.ToString(), dic, false);

        System.Collections.Generic.Dictionary<string, object> aux = new System.Collections.Generic.Dictionary<string, object>();

        // CustomEvent takes object values, so the pairs are copied.
        foreach (System.Collections.Generic.KeyValuePair<string, string> a in dic) {
            aux.Add(a.Key, a.Value);
        }
        UnityEngine.Analytics.Analytics.CustomEvent(eventName + "_" + Application.platform.ToString(), aux);
    }
}
