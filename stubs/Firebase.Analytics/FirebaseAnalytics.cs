// Stand-in of Firebase Analytics (no network): each call prints one Debug line with the event and its parameters.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string EventJoinGroup = "join_group";
        public const string EventUnlockAchievement = "unlock_achievement";
        public const string EventLevelUp = "level_up";
        public const string EventSignUp = "sign_up";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";
        public const string ParameterValue = "value";
        public const string ParameterItemName = "item_name";
        public const string ParameterItemVariant = "item_variant";
        public const string ParameterGroupId = "group_id";
        public const string ParameterAchievementId = "achievement_id";
        public const string ParameterLevel = "level";
        public const string ParameterSignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            // The flag is only printed, so later LogEvent calls still print; in Firebase,
            // disabling collection stops events from being collected.
            Debug.Log("FirebaseAnalytics.SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void SetUserId(string userId)
        {
            Debug.Log("FirebaseAnalytics.SetUserId " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("FirebaseAnalytics.SetUserProperty " + name + "=" + property);
        }

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("FirebaseAnalytics.LogEvent " + name + " {" + string.Join(", ", (IEnumerable<Parameter>)parameters) + "}");
        }
    }
}
