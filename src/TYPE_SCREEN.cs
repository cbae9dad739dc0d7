/// <summary>
/// The screen the shop was opened from, and goes back to when it closes.
/// </summary>
public enum TYPE_SCREEN
{
    HOME,
    SHOP,
    SHOP_FORM_SPIN,
    ACHIEVEMENT
}
