/*
 * Keeps one persistent set of audio sources and clips, indexed by the constants below, and applies
 * a volume setting saved in PlayerPrefs to every source. The setting runs from 0 to 100 and
 * defaults to 50. Awake loads it into the sources, setSound changes and saves it, and PlaySound
 * skips playback while it is 0.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Indexes into _ClipSound.
    /// </summary>
    public const int CLICK = 0;
    public const int COIN = 1;
    public const int REWARD_COIN = 2;
    public const int SPIN_ROTATE = 3;
    public const int GAME_OVER = 4;
    public const int STAR = 5;
    public const int LEVEL_COMPLETE = 6;
    public const int CAT = 7;
    public const int PAGE_LEVEL = 8;
    public const int FireWork_0 = 9;
    public const int FireWork_1 = 10;
    public const int FireWork_2 = 11;
    public const int CUT = 12;
    public const int DOG = 13;
    public const int STARTGAME = 14;
    public const int DROP = 15;

    /// <summary>Channels (indexes of _SoundSource): 0 plays the clicks, EFFECT the effects, CAT and DOG the pets.</summary>
    public static class TYPE_SOUND
    {
        public const int EFFECT = 1;
        public const int CAT = 2;
        public const int DOG = 3;
    }

    public static SoundManager Instance;
    public AudioSource[] _SoundSource;
    public AudioClip[] _ClipSound;

    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
            initSound();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void initSound()
    {
        // The setting is stored as 0 to 100, so 50 gives a volume of 0.5; 0 or less mutes every
        // source.
        var sound = isSound();
        foreach (var audioSource in _SoundSource)
        {
            audioSource.volume = sound/100f;
            if (sound <= 0)
            {
                audioSource.mute = true;
            }
            else
            {
                audioSource.mute = false;
            }
        }
    }
        
    public void setSound(float sound)
    {
        // Takes the same 0 to 100 scale and saves it truncated to int. Example: 75 saves 75 and
        // sets the volume to 0.75, while 0 mutes.
        PlayerPrefs.SetInt("onSound_"+Application.identifier, (int)sound);
        PlayerPrefs.Save();
        foreach (var audioSource in _SoundSource)
        {
            audioSource.volume = sound;
            if (sound <= 0)
            {
                audioSource.mute = true;
            }
            else
            {
                audioSource.mute = false;
                audioSource.volume = sound/100;
            }
        }
    }
        
    public int isSound()
    {
        // Returns the saved volume, or 50 when never set; any positive value counts as sound on.
        return PlayerPrefs.GetInt("onSound_"+Application.identifier, 50);
    }

    /// <summary>
    /// Plays clip sound on source id; if it is busy, check drops the sound, otherwise the first
    /// other idle source is used, and if none is idle nothing plays. With no clip given it plays the
    /// click on channel id.
    /// </summary>
    public void PlaySound(int id = 0, int sound = CLICK, bool check = false)
    {
        if (isSound() > 0)
        {
            if (_SoundSource[id].isPlaying && check)
            {
                return;
            }
            if (_SoundSource[id].isPlaying)
            {
                for (int i = 0; i < _SoundSource.Length; i++)
                {
                    if (i != id && !_SoundSource[i].isPlaying)
                    {
                        _SoundSource[i].clip = _ClipSound[sound];
                        _SoundSource[i].Play();
                        // The volume is reapplied from the setting on every play.
                        _SoundSource[i].volume = (float)isSound()/100;
                        break;
                    }
                }
            }
            else
            {
                _SoundSource[id].clip = _ClipSound[sound];
                _SoundSource[id].Play();
                _SoundSource[id].volume = (float)isSound()/100;
            }
        }
    }
    public void StopSound(int id)
    {
        _SoundSource[id].Stop();
    }
    
    /// <summary>
    /// Plays regardless of the saved setting and leaves the source's volume and mute state as they
    /// are, so a source muted by a 0 setting stays silent.
    /// </summary>
    public void PlaySoundWhenOff(int id, int sound)
    {
        _SoundSource[id].clip = _ClipSound[sound];
        _SoundSource[id].Play();
    }
}
