/// <summary>
/// Named sound-effect ids, passed to SoundManager.PlaySound; ClickButton is the click clip
/// (SoundManager.CLICK).
/// </summary>
public static class EffectSound
{
    public const int ClickButton = 0;
}
