/// <summary>
/// Holds shared constants: timing values, tag and layer names, and the home scene name. The tag and
/// layer strings must match the names set up in the Unity project exactly, including case.
/// </summary>
public class GameConst 
{
    public const int timeDelay_GameOver = 10; // thời gian chờ hiển thị màn hình Game Over
    public const int timeWaitWin = 2; // thời gian chờ chuyển màn hình Win
    public const float timerAnimation = 0.3f;
    public const float timeDecrease = 0.5f;
    public const float timeDefault = 1.25f;

    /// <summary>
    /// This is declared as int, so unlike the float timing values above it can only hold whole
    /// numbers.
    /// </summary>
    public const int timeDelayCheckPhysic = 2;
    public const float timeStarFly = 1f;
    public const string tag_Character_Dog = "Character_Dog";
    public const string tag_Character_Cat = "Character_Cat";
    public const string tag_Character_Ball = "Character_Ball";
    public const string tag_Character_Cage = "Character_Cage";
    public const string tag_Character_Cake = "Character_Cake";
    public const string tag_Character_SmallMissBoss = "Character_SmallMissBoss";
    public const string tag_Item_Fire = "Item_Fire";
    public const string tag_Item_Laser = "Item_Laser";
    public const string tag_Item_Springs = "Item_Springs";
    public const string tag_Item_Saw = "Item_Saw";
    public const string tag_Item_Rectangle_Thorn = "Item_Rectangle_Thorn";
    public const string tag_Item = "Item";
    public const string tag_DrawingManager = "DrawingManager";
    public const string tag_Ground = "Ground";
    public const string tag_CantCut = "CantCut";
    public const string tag_Rope = "rope2D";
    public const string tag_RopeNew = "RopeNew";
    public const string tag_target_Rope = "target_Rope";
    public const string tag_MousePointer = "MousePointer";
    public const string star = "star";
    /// <summary>
    /// The value is spelled differently from the constant's name, so the project tag has to use the
    /// value exactly as written here.
    /// </summary>
    public const string tag_Item_Transferport = "Item_Tranforport";

    public const string layer_SmallMissBoss = "SmallMissBoss";
    public const string layer_Character = "Character";
    public const string layer_UI = "UI";
    public const string sceneHome = "ScreenHome";
  
}
