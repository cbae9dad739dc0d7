using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using Firebase;
using Firebase.RemoteConfig;

public class HandleFireBase : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and never cleared; if several instances exist, the last one to wake wins.
    /// </summary>
    public static HandleFireBase THIS;
    void Awake() {
        THIS = this;
    }
    // Use this for initialization
    void Start()
    {

        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            // InitializeFirebase runs only once dependencies resolve, possibly after Start has
            // returned; otherwise only an error is logged.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError(
                        "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }

    }


    void InitializeFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetUserProperty(
  FirebaseAnalytics.UserPropertySignUpMethod,
  "Google");
        // Analytics events are tied to this device's identifier as the user id.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);

        System.Collections.Generic.Dictionary<string, object> defaults =
  new System.Collections.Generic.Dictionary<string, object>();

        // These are the values that are used if we haven't fetched data from the
        // server
        // yet, or if we ask for values that the server doesn't have:
        defaults.Add(KEY_TIME, AdsManager.timerAds);

        // Only KEY_TIME gets a default, copied from the current AdsManager.timerAds; KEY_OPENGAME
        // has none.
        FirebaseRemoteConfig.SetDefaults(defaults);
        // Server values fetched at an earlier start are activated now; this start's fetch applies at the next one.
        FirebaseRemoteConfig.ActivateFetched();
        FirebaseRemoteConfig.FetchAsync();
        Debug.Log("RemoteConfig configured and ready!");
        // The fetch above is not awaited, so this read sees defaults or values already activated.
        LoadDataTimer();

        Debug.Log("VAO DAY NE: " + FirebaseRemoteConfig.GetValue(KEY_TIME).LongValue);
    }

    //This method will log the event with a floating point float input
    public void LogEventWithFloat(string eventName, string parameterName, float value)
    {
        FirebaseAnalytics.LogEvent(
          eventName,
          parameterName,
          value);
    }

    //This method will log the event
    public void LogEventWithString(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    //This method will log the current screen
    public void LogCurrentScreen(string nameScreen, string screenClass = "main")
    {
        FirebaseAnalytics.SetCurrentScreen(nameScreen, screenClass);
    }

    public void LoadDataTimer() {
        long val = FirebaseRemoteConfig.GetValue(KEY_TIME).LongValue;
        Debug.Log("TIMER_CONFIG :" + val);

        // The cast to int keeps only the low 32 bits, so values outside int range wrap.
        AdsManager.timerAds = (int)FirebaseRemoteConfig.GetValue(KEY_TIME).LongValue;
        AdsManager.timerOpenApp = FirebaseRemoteConfig.GetValue(KEY_OPENGAME).StringValue;
    }

    public const string KEY_TIME = "config_timer_ads";

    public const string KEY_OPENGAME = "config_timer_opengame";

    /// <summary>
    /// Stays UnavailableOther until Start assigns the checked status.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
}
