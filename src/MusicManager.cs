/*
 * Holds the persistent background-music AudioSource and the music volume setting. The setting is a
 * whole-number percentage in PlayerPrefs under a key built from the app identifier, and reads as
 * 50 when unset; zero or less means muted. Only the first instance, kept across scenes, applies
 * the stored setting in Awake, without starting playback.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    #region Variables

    // Makes this class able to be called from any other class.
    public static MusicManager Instance;

    public AudioSource _MusicSource;
    #endregion

    #region MonoBehaviour CallBacks
    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
            initMusic();
        }
        else
        {
            if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }
    }
    #endregion
    public void initMusic()
    {
        int music = isMusic();
        if (music > 0)
        {
            _MusicSource.volume = music / 100f;
            _MusicSource.mute = false;
        }
        else
        {
            _MusicSource.mute = true;
        }
    }

    public void setMusic(float music)
    {
        // The stored value is truncated but the live volume uses the float: setMusic(35.7f) plays
        // at 0.357 and stores 35, so the next launch uses 0.35.
        PlayerPrefs.SetInt("onMusic_" + Application.identifier, (int)music);
        PlayerPrefs.Save();
        if (music > 0)
        {
            _MusicSource.volume = music / 100f;
            _MusicSource.mute = false;
            if (!_MusicSource.isPlaying)
            {
                _MusicSource.Play();
            }
        }
        else
        {
            _MusicSource.mute = true;
        }
    }
    public int isMusic()
    {
        return PlayerPrefs.GetInt("onMusic_" + Application.identifier, 50);
    }
    public void MusicPlay()
    {
        int music = isMusic();

        if (music > 0)
        {
            _MusicSource.Play();
            _MusicSource.mute = false;
        }
        else
        {
            _MusicSource.Pause();
            _MusicSource.mute = true;
        }
    }
}
