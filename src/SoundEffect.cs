/*
 * Plays clip numberSound on the effect channel each time the object is enabled, if a SoundManager
 * exists.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    public int numberSound;
    private void OnEnable()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, numberSound, false);
        }
    }
}
