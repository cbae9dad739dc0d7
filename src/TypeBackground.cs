/// <summary>
/// Background of a level; its value is the index into BGManager.bg_sprites.
/// </summary>
public enum TypeBackground
{
    BG_0,
    BG_1,
    BG_2,
    BG_3,
    BG_4
}
