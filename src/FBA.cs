/*
 * Static helpers that print screen and event logs to the Unity console, log each URL before
 * opening it, and build a Google Play referrer fragment.
 */
using UnityEngine;

public static class FBA {


    public static void LogScreen(string title) {
        Debug.Log("### FBA.LogScreen: " + title);
    }

    public static void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
        Debug.LogFormat("### FBA.LogEvent: cat:{0} act:{1} L:{2}",eventCategory,eventAction,eventLabel);
    }

    public static string GetGooglePlayParamString(string content_LinkName = "", string keyword = "")
    {

        // %3D and %26 encode '=' and '&', so every utm field stays inside the single referrer
        // parameter value.
        string googlePlayReferrer = "&referrer=utm_source%3Dtorvotor-app";
        googlePlayReferrer += "%26utm_medium%3D" + AppInfo.AppNameExt;
        if (string.IsNullOrEmpty(content_LinkName) == false)
        {
            googlePlayReferrer += "%26utm_content%3D" + content_LinkName;
        }

        if (string.IsNullOrEmpty(keyword) == false) {
            googlePlayReferrer += "%26utm_term%3D" + keyword;
        } else {
            // Without a keyword, utm_term falls back to the days-since-install string.
            googlePlayReferrer += "%26utm_term%3D" + DaysFromInstall.GetDaysStr();
        }
        return googlePlayReferrer;
    }

    public static void OpenURL(string url, string eventAction )
    {
        LogEvent("OpenURL", eventAction, url, 0);
        Application.OpenURL(url);
    }
}
