// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics, Firebase.RemoteConfig): events are recorded and printed; remote config serves the defaults set (no server here: a fetch finds no values, so nothing is activated).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableDisabled,
        UnavailableInvalid,
        UnavailableMissing,
        UnavailablePermission,
        UnavailableUpdaterequired,
        UnavailableUpdating,
        UnavailableOther
    }

    public class FirebaseApp
    {
        public static DependencyStatus CheckDependencies()
        {
            // Always reports Available without checking the device, unlike Firebase, which returns
            // the real status of its dependencies.
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            // Completes at once and fixes nothing, unlike Firebase, which tries to install or
            // update missing dependencies.
            return Task.CompletedTask;
        }
    }
}

namespace Firebase.Analytics
{
    /// <summary>One logged event; Parameter is null for an event without one.</summary>
    public sealed class AnalyticsEvent
    {
        public string Name;
        public string Parameter;
        public double Value;

        public override string ToString()
        {
            return Parameter == null ? Name : Name + " " + Parameter + "=" + Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        /// <summary>Every event logged while collection is enabled, for tests to read.</summary>
        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
        public static string UserId;
        public static string CurrentScreen;
        static bool collectionEnabled = true;

        public static void LogEvent(string name)
        {
            Record(new AnalyticsEvent { Name = name });
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Record(new AnalyticsEvent { Name = name, Parameter = parameterName, Value = parameterValue });
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
            Debug.Log("[Analytics] collection " + (enabled ? "enabled" : "disabled"));
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            CurrentScreen = screenName;
            Debug.Log("[Analytics] screen " + screenName + " (" + screenClass + ")");
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Debug.Log("[Analytics] user id " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            UserProperties[name] = property;
            Debug.Log("[Analytics] user property " + name + "=" + property);
        }

        static void Record(AnalyticsEvent e)
        {
            if (!collectionEnabled)
            {
                return;
            }
            Events.Add(e);
            Debug.Log("[Analytics] " + e);
        }
    }
}

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        readonly object value;

        internal ConfigValue(object value)
        {
            this.value = value;
        }

        public long LongValue
        {
            get
            {
                if (value is string s)
                {
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (long)d : 0;
                }
                return value is IConvertible c ? Convert.ToInt64(c, CultureInfo.InvariantCulture) : 0;
            }
        }

        public string StringValue
        {
            get { return Convert.ToString(value, CultureInfo.InvariantCulture) ?? ""; }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults.Clear();
            foreach (KeyValuePair<string, object> pair in values)
            {
                defaults[pair.Key] = pair.Value;
            }
        }

        public static Task FetchAsync()
        {
            Debug.Log("[RemoteConfig] fetch: no server values");
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            Debug.Log("[RemoteConfig] activate: nothing fetched");
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue(defaults.TryGetValue(key, out object value) ? value : null);
        }
    }
}
