// Stand-in for Firebase Analytics (service not rebuilt): events and user properties are written to the log.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string UserPropertySignUpMethod = "sign_up_method";

        static bool collecting = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collecting = enabled;
            Debug.Log("analytics: collection " + (enabled ? "on" : "off"));
        }

        public static void SetUserId(string id) { Log("user id " + id); }

        public static void SetUserProperty(string name, string value) { Log("user property " + name + " = " + value); }

        public static void LogEvent(string name) { Log("event " + name); }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Log("event " + name + " (" + parameterName + " = " + parameterValue + ")");
        }

        static void Log(string message)
        {
            // Events only reach the Unity log here, never Firebase's service.
            if (collecting) Debug.Log("analytics: " + message);
        }
    }
}
