/**
 * Lưu trữ thông tin người dùng
 **/
public class UserObject
{
    /// <summary>
    /// Defaults to 1 and is overwritten by UIMapManager.Button_Level before a play scene loads.
    /// </summary>
    public static int current_level = 1;
    public static string idFace = null;
    public static string nameFace = null;
    public static string urlAvatar = null;
    public static string email = null;
    public static int Coin = 0;
    /// <summary>
    /// Star is refreshed from UtilsGame.GetStarALLGAME when WinCanvasGroupController returns from
    /// the shop to the win panel. UIMapManager shows it against the total number of stars.
    /// </summary>
    public static int Star = 0;
    //các booster trò chơi
    public static int nBooster_Incer_ink = 0;
    public static int nBooster_Reduce_time = 0;
    public static int nBooster_Incer_cut = 0;
    public static int nBooster_Incre_Cut_USED = 0;
    public static bool isLogin = false;
    public static bool isTutourial = false;
    public static bool isOpenApp = true;
    public static int spinFree = 0;
    public static bool isLater = false;
    public static int numWatchVideo = 0;
    public static bool log_numWatchVideo_first = false;

    /// <summary>
    /// These selections are read from UtilsGame once, during static initialization before the class
    /// is first used, and are not reloaded later. Only type_bg is fixed to BG_00 instead of being
    /// read.
    /// </summary>
    public static SHOP_VALUE type_pen = UtilsGame.GetPenSelected();
    public static SHOP_VALUE type_cat = UtilsGame.GetCatSelected();
    public static SHOP_VALUE type_dog = UtilsGame.GetDogSelected();
    public static SHOP_VALUE type_skill_ball = UtilsGame.GetBallSelected();
    public static SHOP_VALUE type_skill_pie = UtilsGame.GetPieSelected();
    public static SHOP_VALUE type_knife = UtilsGame.GetKinfeSelected();
    public static SHOP_VALUE type_bg = SHOP_VALUE.BG_00;

    /// <summary>
    /// Shop categories, with NODE first at value 0.
    /// </summary>
    public enum ROOT_SHOP_VALUE
    {
        NODE,
        PEN,
        CAT,
        DOG,
        BALL,
        PIE,
        KINIFE,
        BG,
        CAGE,
        SMALLMISSBOSS
    }
    /// <summary>
    /// Values follow declaration order from 0, so REMOVE_ADS is 0, NODE is 5 and PEN_00 is 6.
    /// Inserting or reordering an entry shifts every later value, which matters wherever these
    /// values are stored or compared as integers.
    /// </summary>
    public enum SHOP_VALUE
    {
        REMOVE_ADS,
        GOLD_1,
        BOOSTER_INK,
        BOOSTER_TIMER ,
        BOOSTER_CUT,
        NODE,   

        PEN_00, //PEN
        PEN_01,
        PEN_02,
        PEN_03,
        PEN_04,
        PEN_05,
        PEN_06,
        PEN_07,
        PEN_08,
        PEN_09,
        PEN_10,
        PEN_11,
        PEN_12,

        CAT_00, //CAT
        CAT_01,
        CAT_02,
        CAT_03,
        CAT_04,
        CAT_05,

        DOG_00, //DOG
        DOG_01,
        DOG_02,
        DOG_03,
        DOG_04,
        DOG_05,

        BALL_00, //BALL
        BALL_01,
        BALL_02,
        BALL_03,
        BALL_04,

        PIE_00, //PIE
        PIE_01,
        PIE_02,
        PIE_03,
        PIE_04,

        KNIFE_00, //KNIFE
        KNIFE_01,
        KNIFE_02,
        KNIFE_03,
        KNIFE_04,
        
        BG_00, //BG
        BG_01,
        BG_02,
        BG_03,
        BG_04,
        BG_05,
        BG_06,
        BG_07,
        BG_08,

        /// <summary>
        /// GOLD_2 and the entries after it follow BG_08 (value 54), not GOLD_1, so GOLD_2 is 55.
        /// </summary>
        GOLD_2,
        GOLD_3,
        GOLD_4,
        GOLD_5,   
        WATCH_VIDEO,
        GOLD_6
    };
    public enum USING_TYPE
    {
        DAY,
        FOREVER
    };
}
