/*
 * Keeps one persistent object that sets up Google Play Games as the Social platform and signs the
 * player in. Awake keeps the first instance across scene loads and destroys later copies. Start
 * builds a default client configuration, turns on the plugin's debug logging and activates it.
 * When the local user is not yet authenticated, it then starts a coroutine that waits six seconds
 * before asking to authenticate.
 */
using UnityEngine;

public class GPSManager : MonoBehaviour
{
    public static GPSManager Instance;
    private bool isOpenApp;
    private Coroutine coroutine;
    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
        else
        {
            if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void Start()
    {
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build());

        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

        GooglePlayGames.PlayGamesPlatform.Activate();

        if (!isOpenApp)
        {
            if (!UnityEngine.Social.localUser.authenticated)
            {
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                    coroutine = null;
                }
                coroutine = StartCoroutine(SignInAfterDelay());
            }
            isOpenApp = true;
        }
    }

    internal static System.Collections.IEnumerator SignInAfterDelay()
    {
        yield return new WaitForSeconds(6);
        // The callback only logs the outcome; nothing in this class reacts to a failed sign-in.
        UnityEngine.Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                Debug.Log("Login successful!");
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
    }
}
