// Stand-in of the AppsFlyer SDK (no network): each call prints one Debug line with the event and its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("AppsFlyer.setAppsFlyerKey " + key);
    }

    public static void setAppID(string appleAppId)
    {
        Debug.Log("AppsFlyer.setAppID " + appleAppId);
    }

    public static void init(string devKey)
    {
        Debug.Log("AppsFlyer.init " + devKey);
    }

    public static void loadConversionData(string callbackObject)
    {
        Debug.Log("AppsFlyer.loadConversionData " + callbackObject);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer.trackRichEvent " + eventName + " {" + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)) + "}");
    }

    public static void trackAppLaunch()
    {
        Debug.Log("AppsFlyer.trackAppLaunch");
    }
}
