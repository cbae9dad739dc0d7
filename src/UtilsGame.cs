/*
 * Keeps the game's saved player state in PlayerPrefs: progress and stars per level and mode,
 * coins, settings, shop purchases and selections, boosters, spin and reward flags, tutorial steps
 * and daily missions. Almost every value has a matching get and set method, and each setter calls
 * PlayerPrefs.Save right away. Most keys end with Application.identifier; the star, open-level and
 * tutorial keys do not. The static type_mode picks which mode's slot the star and open-level
 * methods use, so it must be set before they are called. The shop methods store enum names as
 * strings and compare them on read, and the defaults make each group's first item bought and
 * selected when nothing is stored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Only static members: a thin layer over PlayerPrefs, where every key string is built in one
/// getter and its setter, so both must build the same text for the value to round-trip.
/// </summary>
public class UtilsGame
{
    public const string KEY_BOOSTER_INK = "KEY_BOOSTER_INK";
    public const string KEY_BOOSTER_TIMER = "KEY_BOOSTER_TIMER";
    public const string KEY_BOOSTER_CUT = "KEY_BOOSTER_CUT";
    public const string KEY_BOOSTER_CUT_USED = "KEY_BOOSTER_CUT_USED";

    /// <summary>
    /// Used as whole keys or as key prefixes by the tutorial methods below, with no
    /// Application.identifier suffix.
    /// </summary>
    public const string KEY_TUTORIAL_CURRENT        = "KEY_TUTORIAL_CURRENT";
    public const string KEY_TUTORIAL_MANAGER        = "KEY_TUTORIAL_MANAGER";
    public const string KEY_TUTORIAL_AFTER_INTRO    = "KEY_TUTORIAL_AFTER_INTRO";
    public const string KEY_TUTORIAL_MODE_DRAW      = "KEY_TUTORIAL_MODE_DRAW";
    public const string KEY_TUTORIAL_MODE_CUT       = "KEY_TUTORIAL_MODE_CUT";


    //data ve mission
    public static int[] mission_01 = { 10, 20, 30 };//play level;
    /// <summary>
    /// Each array holds three rising targets for one daily mission; the id constants below are the
    /// matching ids by their trailing comments.
    /// </summary>
    public static int[] mission_02 = { 10, 20, 30 };//star to level;
    public static int[] mission_03 = { 2000, 5000, 8000 };//spend coin;
    public static int[] mission_04 = { 5, 10, 15 };//lucky spin;
    public static int[] mission_05 = { 2000, 5000, 10000 };//collect;

    /// <summary>
    /// These ids, 1 to 5, are passed as the id in the mission index and value keys; ClearData
    /// resets both keys for each of the five.
    /// </summary>
    public static int id_level_mission_count = 1;//play level;
    public static int id_level_star_mision_count = 2;//star to level;
    public static int id_spend_coin_mision = 3;//spend coin;
    public static int id_lucky_spin_mission = 4;//lucky spin;
    public static int id_collect_mission = 5;//collect;


    public static string key_data = "GAME_LOVEPET_KEY_DATA_MISSION";

    public enum TYPE_LANGUAGE
    {
        LANG_ENGLISH = 0,
        LANG_VIETNAMESE = 1,
    }

    public static TYPE_LANGUAGE type_lang = TYPE_LANGUAGE.LANG_ENGLISH;

    public enum TYPE_MODE
    {
        TYPE_DRAW = 0,
        TYPE_CUT = 1,
        ALL = 2,
    }
    /// <summary>
    /// Read by the star and open-level methods at call time, so changing it switches which mode's
    /// saved data they see. Its ToString name, such as "TYPE_DRAW", becomes part of the key.
    /// </summary>
    public static TYPE_MODE type_mode = TYPE_MODE.TYPE_DRAW;
    
    public enum TYPE_SCENE
    {
        SCENE_HOME = 0,
        SCENE_MAP = 1,
        SCENE_PLAY = 2,
    }

    public static TYPE_SCENE type_scene = TYPE_SCENE.SCENE_HOME;
    //play
    public static int GetStarForLevel(int level)
    {
        // With type_mode TYPE_CUT and level 7 the key is "LOVE_MODE_TYPE_CUT_7_STARFORLEVEL"; a
        // level never saved reads as 0 stars.
        return PlayerPrefs.GetInt("LOVE_MODE_" + type_mode.ToString() + "_" + level + "_STARFORLEVEL", 0);
    }
    /// <summary>
    /// Writes the value as given with no range or best-of check, so a lower star count overwrites a
    /// higher one.
    /// </summary>
    public static void SetStarForLevel(int level, int star)
    {
        //Set Level Value to Star
        PlayerPrefs.SetInt("LOVE_MODE_" + type_mode.ToString() + "_" + level + "_STARFORLEVEL", star);
        PlayerPrefs.Save();
    }


    //play
    public static int LV_MODE_LOVE_MAX = 600;
    /// <summary>
    /// Read by GetStarALLGAME and GetMaxStar as the number of levels in each mode.
    /// </summary>
    public static int LV_MODE_CUT_MAX = 600;
    public static int GetOpenLevelToMode()
    {
        // Defaults to 1, so on a fresh install the first level of the current mode counts as open.
        return PlayerPrefs.GetInt("LOVE_MODE_" + type_mode.ToString() + "_TOMODE_LEVEL", 1);
    }

    public static void SetOpenLevelToMode(int level)
    {
        PlayerPrefs.SetInt("LOVE_MODE_" + type_mode.ToString() + "_TOMODE_LEVEL", level);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 0 until SetOpenLevelToMode_FirstPlay has run for the current level in the current
    /// mode, then 1.
    /// </summary>
    public static int GetOpenLevelToMode_FirstPlay()
    {
        // The key is suffixed with the level being played, the one SetOpenLevelToMode_FirstPlay
        // is called with.
        return PlayerPrefs.GetInt("LOVE_MODE_" + type_mode.ToString() + "_TOMODE_LEVEL_FIRST_" + UserObject.current_level, 0);
    }

    public static void SetOpenLevelToMode_FirstPlay(int level)
    {
        // Always stores 1; nothing in this class sets the flag back to 0.
        PlayerPrefs.SetInt("LOVE_MODE_" + type_mode.ToString() + "_TOMODE_LEVEL_FIRST_" + level, 1);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Totals stars across both modes regardless of type_mode, reading levels 1 to LV_MODE_LOVE_MAX
    /// and 1 to LV_MODE_CUT_MAX. The keys must match the format in SetStarForLevel, so a change to
    /// one needs the other. With the limits at 600 this makes 1200 PlayerPrefs reads per call.
    /// </summary>
    public static int GetStarALLGAME()
    {
        int stars = 0;
        for (int lv = 0; lv < LV_MODE_LOVE_MAX; lv++)
        {
            // lv runs from 0, so lv + 1 gives the 1-based level numbers used in the stored keys.
            stars += PlayerPrefs.GetInt("LOVE_MODE_" + TYPE_MODE.TYPE_DRAW.ToString() + "_" + (lv + 1) + "_STARFORLEVEL", 0);
        }

        for (int lv = 0; lv < LV_MODE_CUT_MAX; lv++)
        {
            stars += PlayerPrefs.GetInt("LOVE_MODE_" + TYPE_MODE.TYPE_CUT.ToString() + "_" + (lv + 1) + "_STARFORLEVEL", 0);
        }


        return stars;
    }

    public static int GetMaxStar()
    {
        // Counts three stars for each level in each mode: 600 * 3 + 600 * 3 = 3600 with the
        // current limits.
        return  LV_MODE_LOVE_MAX * 3 + LV_MODE_CUT_MAX * 3;
    }
    
    public static void SetIndexBounds(int index)
    {
        // This key differs from the GetDateBouns key by the "_01" part, so the two are separate
        // values.
        PlayerPrefs.SetInt("GAME_LOVEPEST_SHOWDATE_01_" + Application.identifier, index);
        PlayerPrefs.Save();
    }

    public static int getIndexBounds()
    {
        return PlayerPrefs.GetInt("GAME_LOVEPEST_SHOWDATE_01_" + Application.identifier, 0);
    }



    // se ngay voi value theo th?i gian c?a user
    public static int GetDateBouns()
    {
        return PlayerPrefs.GetInt("GAME_LOVEPEST_SHOWDATE__" + Application.identifier, 0);
    }
    public static void SetDateBouns(int valuedate)
    {
        PlayerPrefs.SetInt("GAME_LOVEPEST_SHOWDATE__" + Application.identifier, valuedate);
        PlayerPrefs.Save();
    }
    // k?t qu? co ram sao { SetBonusesState } gia tr? ng?u nhien ?? check xem coi dang show so may dang nay
    public static void setValueBouns(int value)
    {
        PlayerPrefs.SetInt("GAME_LOVEPEST_SHOWDATE_VALUE_BOUNS__" + Application.identifier, value);
        PlayerPrefs.Save();
    }
    // check xem duoc get thuong chua 
    public static int GetValueBouns()
    {
        return PlayerPrefs.GetInt("GAME_LOVEPEST_SHOWDATE_VALUE_BOUNS__" + Application.identifier, 0);
    }

    public static bool isCheckShowBouns()
    {
        // Any stored value other than 1 reads as false, and so does a missing key.
        if (PlayerPrefs.GetInt("GAME_LOVEPEST_SHOWDATE_SHOW__" + Application.identifier, 0) == 1)
        {
            return true;
        }
        return false;
    }
    public static void SetCheckShowBouns(bool isShow)
    {
        if (isShow)
        {
            PlayerPrefs.SetInt("GAME_LOVEPEST_SHOWDATE_SHOW__" + Application.identifier, 1);
        }
        else
        {
            PlayerPrefs.SetInt("GAME_LOVEPEST_SHOWDATE_SHOW__" + Application.identifier, 0);
        }
        PlayerPrefs.Save();
    }


    public static bool isInstall()
    {
        // Missing key reads as 0, so isInstall is false until setInstall(true) has run.
        if (PlayerPrefs.GetInt("GAME_LOVEPET_INSTALL_" + Application.identifier, 0) == 1)
        {
            return true;
        }
        return false;
    }

    public static void setInstall(bool isInstall)
    {
        int _setInstall = 0;
        if (isInstall)
        {
            _setInstall = 1;
        }
        else
        {
            _setInstall = 0;
        }

        PlayerPrefs.SetInt("GAME_LOVEPET_INSTALL_" + Application.identifier, _setInstall);
        PlayerPrefs.Save();
    }


    public static int isLoginFace()
    {
        return PlayerPrefs.GetInt("GAME_LOVEPET_LOGIN_FACE_" + Application.identifier, 0);
    }

    public static void setLoginFace(int value)
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_LOGIN_FACE_" + Application.identifier, value);
        PlayerPrefs.Save();
    }



    public static int Sound()
    {
        // Defaults to 50 on a fresh install; the stored int is returned with no clamping.
        return PlayerPrefs.GetInt("GAME_LOVEPET_SOUND_" + Application.identifier, 50);
    }

    public static void setSound(int value)
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_SOUND_" + Application.identifier, value);
        PlayerPrefs.Save();
    }

    public static int Music()
    {
        return PlayerPrefs.GetInt("GAME_LOVEPET_MUSIC_" + Application.identifier, 50);
    }

    public static void setMusic(int value)
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_MUSIC_" + Application.identifier, value);
        PlayerPrefs.Save();
    }

    public static bool GetTutorial()
    {
        // Defaults to 1, so the tutorial flag reads true until setTutorial(false) is stored.
        if (PlayerPrefs.GetInt("GAME_LOVEPET_TuTORIAL_" + Application.identifier, 1) == 1)
        {
            return true;
        }
        return false;
    }

    public static void setTutorial(bool isChecked)
    {
        int _setIschecked = 0;
        if (isChecked)
        {
            _setIschecked = 1;
        }
        else
        {
            _setIschecked = 0;
        }

        PlayerPrefs.SetInt("GAME_LOVEPET_TuTORIAL_" + Application.identifier, _setIschecked);
        PlayerPrefs.Save();
    }


    public static float Language()
    {
        // The stored int is widened to float on return; the default 0 matches LANG_ENGLISH's
        // value. Nothing here copies it into type_lang.
        return PlayerPrefs.GetInt("GAME_LOVEPET_LANGUAGE_" + Application.identifier, 0);
    }

    public static void setLanguage(int lang)
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_LANGUAGE_" + Application.identifier, lang);
        PlayerPrefs.Save();
    }


    public static int GetUserCoin()
    {
        // A player with no saved coins starts with 500.
        return PlayerPrefs.GetInt("GAME_LOVEPET_USER_COIN" + Application.identifier, 500);
    }

    /// <summary>
    /// Takes no argument and stores UserObject.Coin, so that field must already hold the new total
    /// before this is called.
    /// </summary>
    public static void SetUserCoin()
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_USER_COIN" + Application.identifier, UserObject.Coin);
        PlayerPrefs.Save();
    }
    //cut

    public static void SetBestCut(int level, int value)
    {
        // Keyed by level only, with no mode in the key, unlike the star keys.
        PlayerPrefs.SetInt("GAME_LOVEPET_BEST_" + level + "_" + Application.identifier, value);
        PlayerPrefs.Save();
    }
    public static int GetBestCut(int level)//high score
    {
        return PlayerPrefs.GetInt("GAME_LOVEPET_BEST_" + level + "_" + Application.identifier, 0);
    }
    public static void SetUserStarForL(int star)
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_USER_STAR" + Application.identifier, star);
        PlayerPrefs.Save();
    }

    public static string GetUserName()
    {
        // With no stored name, the device name from SystemInfo is returned.
        return PlayerPrefs.GetString("GAME_LOVEPET_USER_NAME" + Application.identifier, SystemInfo.deviceName);
    }

    public static void SetUserName(string nameUser)
    {
        PlayerPrefs.SetString("GAME_LOVEPET_USER_NAME" + Application.identifier, nameUser);
        PlayerPrefs.Save();
    }

    public static bool GetRemovesAds()//0 = can show quang cao // 1 = da mua false ad
    {
        // True only once SetRemoveAds(true) has stored 1; a missing key gives false.
        if (PlayerPrefs.GetInt("GAME_LOVEPET_USER_REMOVE_ADS" + Application.identifier, 0) == 1)
        {
            return true;
        }
        return false;
    }

    public static void SetRemoveAds(bool isAds)
    {

        int _setAds = 0;
        if (isAds)
        {
            _setAds = 1;
        }
        else
        {
            _setAds = 0;
        }

        PlayerPrefs.SetInt("GAME_LOVEPET_USER_REMOVE_ADS" + Application.identifier, _setAds);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each item has its own key, and SetBuyItemShop stores the item's own name there, so a match
    /// means it was bought. The default for each group is that group's 00 item, so CAT_00, DOG_00,
    /// PEN_00, PIE_00, BALL_00 and KNIFE_00 read as bought with nothing stored. For example, an
    /// unsaved CAT_03 reads "CAT_00", which is not "CAT_03", so it gives false.
    /// </summary>
    public static bool GetBuyItemShop(UserObject.SHOP_VALUE key)
    {


        // The enum value in the key string is written through its ToString name, so keys look like
        // "GAME_LOVEPET_USER_ITEMSHOP_CAT_02_BUYITEM_" plus the application id.
        if (key == UserObject.SHOP_VALUE.CAT_00 || key == UserObject.SHOP_VALUE.CAT_01 ||
         key == UserObject.SHOP_VALUE.CAT_02 || key == UserObject.SHOP_VALUE.CAT_03 ||
          key == UserObject.SHOP_VALUE.CAT_04 || key == UserObject.SHOP_VALUE.CAT_05)
        {
            if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, UserObject.SHOP_VALUE.CAT_00.ToString()) == key.ToString())
            {
                return true;
            }
        }
        else
         if (key == UserObject.SHOP_VALUE.DOG_00 || key == UserObject.SHOP_VALUE.DOG_01 ||
          key == UserObject.SHOP_VALUE.DOG_02 || key == UserObject.SHOP_VALUE.DOG_03 ||
          key == UserObject.SHOP_VALUE.DOG_04 || key == UserObject.SHOP_VALUE.DOG_05)
        {
            if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, UserObject.SHOP_VALUE.DOG_00.ToString()) == key.ToString())
            {
                return true;
            }
        }
        else
         if (key == UserObject.SHOP_VALUE.PEN_00 || key == UserObject.SHOP_VALUE.PEN_01 ||
          key == UserObject.SHOP_VALUE.PEN_02 || key == UserObject.SHOP_VALUE.PEN_03 ||
          key == UserObject.SHOP_VALUE.PEN_04 || key == UserObject.SHOP_VALUE.PEN_05 ||
          key == UserObject.SHOP_VALUE.PEN_06 || key == UserObject.SHOP_VALUE.PEN_07 ||
          key == UserObject.SHOP_VALUE.PEN_08 || key == UserObject.SHOP_VALUE.PEN_09 ||
          key == UserObject.SHOP_VALUE.PEN_10 || key == UserObject.SHOP_VALUE.PEN_11 ||
          key == UserObject.SHOP_VALUE.PEN_12
          )
        {
            if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, UserObject.SHOP_VALUE.PEN_00.ToString()) == key.ToString())
            {
                return true;
            }
        }
        else
         if (key == UserObject.SHOP_VALUE.PIE_00 || key == UserObject.SHOP_VALUE.PIE_01 ||
           key == UserObject.SHOP_VALUE.PIE_02 || key == UserObject.SHOP_VALUE.PIE_03
           || key == UserObject.SHOP_VALUE.PIE_04
           )
        {
            if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, UserObject.SHOP_VALUE.PIE_00.ToString()) == key.ToString())
            {
                return true;
            }
        }
        else
          if (key == UserObject.SHOP_VALUE.BALL_00 || key == UserObject.SHOP_VALUE.BALL_01 ||
           key == UserObject.SHOP_VALUE.BALL_02 || key == UserObject.SHOP_VALUE.BALL_03
           || key == UserObject.SHOP_VALUE.BALL_04)
        {
            if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, UserObject.SHOP_VALUE.BALL_00.ToString()) == key.ToString())
            {
                return true;
            }
        }
        else
         if (key == UserObject.SHOP_VALUE.KNIFE_00 || key == UserObject.SHOP_VALUE.KNIFE_01 ||
           key == UserObject.SHOP_VALUE.KNIFE_02 || key == UserObject.SHOP_VALUE.KNIFE_03
           || key == UserObject.SHOP_VALUE.KNIFE_04
           )
        {
            if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, UserObject.SHOP_VALUE.KNIFE_00.ToString()) == key.ToString())
            {
                return true;
            }
        }
        else
            if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, UserObject.SHOP_VALUE.NODE.ToString()) == key.ToString())
        {
            return true;
        }
        return false;
    }

    public static void SetBuyItemShop(UserObject.SHOP_VALUE key)
    {
        // The key and the stored value both use the enum name; changing either breaks the equality
        // test in GetBuyItemShop.
        PlayerPrefs.SetString("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier, key.ToString());

        PlayerPrefs.Save();
    }


    /// <summary>
    /// Takes a string, so the caller must pass the enum's ToString name for the key to match the
    /// one SetBuyItemShop built. No Save follows, so the deletion reaches disk at the next
    /// PlayerPrefs.Save, such as any setter in this class. After deletion a group's 00 item still
    /// reads as bought through the default.
    /// </summary>
    public static void setRemoveBuyItem(string key)
    {
        PlayerPrefs.DeleteKey("GAME_LOVEPET_USER_ITEMSHOP_" + key + "_BUYITEM_" + Application.identifier);
    }



    /// <summary>
    /// One key per root group holds the selected item's name. With nothing stored, GetDefaultItem
    /// supplies the group's 00 item, so that item counts as selected.
    /// </summary>
    public static bool GetItemSelected(UserObject.ROOT_SHOP_VALUE key, UserObject.SHOP_VALUE childShop)
    {
        if (PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_SELECTED" + key + "_SELECTED_" + Application.identifier, GetDefaultItem(key).ToString()) == childShop.ToString())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries CAT_01 to CAT_05 in turn and falls back to CAT_00. The group key holds one name, so at
    /// most one test matches. A stored name outside these reaches the fallback too.
    /// </summary>
    public static UserObject.SHOP_VALUE GetCatSelected()
    {
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_01))
        {
            return UserObject.SHOP_VALUE.CAT_01;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_02))
        {
            return UserObject.SHOP_VALUE.CAT_02;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_03))
        {
            return UserObject.SHOP_VALUE.CAT_03;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_04))
        {
            return UserObject.SHOP_VALUE.CAT_04;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_05))
        {
            return UserObject.SHOP_VALUE.CAT_05;
        }
        return UserObject.SHOP_VALUE.CAT_00;
    }
    /// <summary>
    /// Same order as GetCatSelected, over DOG_01 to DOG_05 with DOG_00 as fallback.
    /// </summary>
    public static UserObject.SHOP_VALUE GetDogSelected()
    {
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.DOG, UserObject.SHOP_VALUE.DOG_01))
        {
            return UserObject.SHOP_VALUE.DOG_01;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.DOG, UserObject.SHOP_VALUE.DOG_02))
        {
            return UserObject.SHOP_VALUE.DOG_02;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.DOG, UserObject.SHOP_VALUE.DOG_03))
        {
            return UserObject.SHOP_VALUE.DOG_03;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.DOG, UserObject.SHOP_VALUE.DOG_04))
        {
            return UserObject.SHOP_VALUE.DOG_04;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.DOG, UserObject.SHOP_VALUE.DOG_05))
        {
            return UserObject.SHOP_VALUE.DOG_05;
        }
        return UserObject.SHOP_VALUE.DOG_00;
    }
    /// <summary>
    /// Tests PEN_01 to PEN_12 in order, one PlayerPrefs read each, and falls back to PEN_00 when
    /// none match.
    /// </summary>
    public static UserObject.SHOP_VALUE GetPenSelected()
    {
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_01))
        {
            return UserObject.SHOP_VALUE.PEN_01;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_02))
        {
            return UserObject.SHOP_VALUE.PEN_02;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_03))
        {
            return UserObject.SHOP_VALUE.PEN_03;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_04))
        {
            return UserObject.SHOP_VALUE.PEN_04;
        }


        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_05))
        {
            return UserObject.SHOP_VALUE.PEN_05;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_06))
        {
            return UserObject.SHOP_VALUE.PEN_06;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_07))
        {
            return UserObject.SHOP_VALUE.PEN_07;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_08))
        {
            return UserObject.SHOP_VALUE.PEN_08;
        }

        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_09))
        {
            return UserObject.SHOP_VALUE.PEN_09;
        }

        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_10))
        {
            return UserObject.SHOP_VALUE.PEN_10;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_11))
        {
            return UserObject.SHOP_VALUE.PEN_11;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_12))
        {
            return UserObject.SHOP_VALUE.PEN_12;
        }
        return UserObject.SHOP_VALUE.PEN_00;
    }
    public static UserObject.SHOP_VALUE GetBallSelected()
    {
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.BALL, UserObject.SHOP_VALUE.BALL_01))
        {
            return UserObject.SHOP_VALUE.BALL_01;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.BALL, UserObject.SHOP_VALUE.BALL_02))
        {
            return UserObject.SHOP_VALUE.BALL_02;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.BALL, UserObject.SHOP_VALUE.BALL_03))
        {
            return UserObject.SHOP_VALUE.BALL_03;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.BALL, UserObject.SHOP_VALUE.BALL_04))
        {
            return UserObject.SHOP_VALUE.BALL_04;
        }
        return UserObject.SHOP_VALUE.BALL_00;
    }
    /// <summary>
    /// The root value is spelled KINIFE while the items are KNIFE_xx; GetDefaultItem maps KINIFE to
    /// KNIFE_00.
    /// </summary>
    public static UserObject.SHOP_VALUE GetKinfeSelected()
    {
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.KINIFE, UserObject.SHOP_VALUE.KNIFE_01))
        {
            return UserObject.SHOP_VALUE.KNIFE_01;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.KINIFE, UserObject.SHOP_VALUE.KNIFE_02))
        {
            return UserObject.SHOP_VALUE.KNIFE_02;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.KINIFE, UserObject.SHOP_VALUE.KNIFE_03))
        {
            return UserObject.SHOP_VALUE.KNIFE_03;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.KINIFE, UserObject.SHOP_VALUE.KNIFE_04))
        {
            return UserObject.SHOP_VALUE.KNIFE_04;
        }
        return UserObject.SHOP_VALUE.KNIFE_00;
    }
    public static UserObject.SHOP_VALUE GetPieSelected()
    {
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PIE, UserObject.SHOP_VALUE.PIE_01))
        {
            return UserObject.SHOP_VALUE.PIE_01;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PIE, UserObject.SHOP_VALUE.PIE_02))
        {
            return UserObject.SHOP_VALUE.PIE_02;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PIE, UserObject.SHOP_VALUE.PIE_03))
        {
            return UserObject.SHOP_VALUE.PIE_03;
        }
        if (GetItemSelected(UserObject.ROOT_SHOP_VALUE.PIE, UserObject.SHOP_VALUE.PIE_04))
        {
            return UserObject.SHOP_VALUE.PIE_04;
        }
        return UserObject.SHOP_VALUE.PIE_00;
    }

    public static void SetItemSelected(UserObject.ROOT_SHOP_VALUE key, UserObject.SHOP_VALUE valueChild)
    {
        // Overwrites the group's single selection key; it does not check that the item belongs to
        // that group or has been bought.
        PlayerPrefs.SetString("GAME_LOVEPET_USER_ITEMSHOP_SELECTED" + key.ToString() + "_SELECTED_" + Application.identifier, valueChild.ToString());
        PlayerPrefs.Save();
    }

    public static string GetDayItemUnlock(UserObject.SHOP_VALUE key)
    {

        // Returns null when the item has no stored time, so callers must check for null before
        // parsing.
        return PlayerPrefs.GetString("GAME_LOVEPET_USER_ITEMSHOP_BUY_DAY" + key.ToString() + "_SELECTED_" + Application.identifier, null);
    }

    public static void SetDayItemUnlock(UserObject.SHOP_VALUE key, string timer)
    {
        PlayerPrefs.SetString("GAME_LOVEPET_USER_ITEMSHOP_BUY_DAY" + key.ToString() + "_SELECTED_" + Application.identifier, timer);
        PlayerPrefs.Save();
    }



    public static int GetItemBooster(string key)
    {
        // The key text is put into the stored key as is, such as one of the KEY_BOOSTER_
        // constants; a missing booster reads as 0.
        return PlayerPrefs.GetInt("GAME_LOVEPET_USER_ITEMSHOP_BOOSTER_" + key + "_" + Application.identifier, 0);
    }

    public static void SetItemBooster(string key, int value)
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_USER_ITEMSHOP_BOOSTER_" + key + "_" + Application.identifier, value);
        PlayerPrefs.Save();
    }
    //spin


    public static void SetBounsSpin(int level)
    {
        // Marks the level's gift as taken by storing 1; nothing in this class sets it back to 0.
        PlayerPrefs.SetInt("GAME_LOVEPET_BOUNS_GIFT" + level + "_" + Application.identifier, 1);
        PlayerPrefs.Save();
    }

    public static bool isBounsSpin(int level)
    {
        if (PlayerPrefs.GetInt("GAME_LOVEPET_BOUNS_GIFT" + level + "_" + Application.identifier, 0) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One-way flag: only 1 is ever written here, so isRate stays true once set.
    /// </summary>
    public static void SetRate()
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_BOUNS_RATE" + Application.identifier, 1);
        PlayerPrefs.Save();
    }

    public static bool isRate()
    {
        if (PlayerPrefs.GetInt("GAME_LOVEPET_BOUNS_RATE" + Application.identifier, 0) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One-way flag like SetRate; isTeamOfServies is false until this runs.
    /// </summary>
    public static void SetTeamOfServies()
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_BOUNS_TEAMOFSERVIES" + Application.identifier, 1);
        PlayerPrefs.Save();
    }

    public static bool isTeamOfServies()
    {
        if (PlayerPrefs.GetInt("GAME_LOVEPET_BOUNS_TEAMOFSERVIES" + Application.identifier, 0) == 0)
        {
            return false;
        }
        return true;
    }

    public static int GetSpinFree()
    {
        // A fresh install starts with one free spin.
        return PlayerPrefs.GetInt("GAME_LOVEPET_BOUNS_SPIN_FREE_" + Application.identifier, 1);
    }

    /// <summary>
    /// Stores UserObject.spinFree, so that field must hold the new count before the call.
    /// </summary>
    public static void SetSpinFree()
    {
        PlayerPrefs.SetInt("GAME_LOVEPET_BOUNS_SPIN_FREE_" + Application.identifier, UserObject.spinFree);
        PlayerPrefs.Save();
    }

    public static string GetSpinFree_Time()
    {
        // Builds the current local time to the second and uses its text as the default, so a
        // missing key reads as "now". DateTime.ToString follows the current culture, so code that
        // parses this string must use the same culture.
        DateTime myDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        return PlayerPrefs.GetString("GAME_LOVEPET_BOUNS_SPIN_FREE_TIME" + Application.identifier, myDate.ToString());
    }

    public static void SetSpinFree_Time(string dateTime)
    {
        PlayerPrefs.SetString("GAME_LOVEPET_BOUNS_SPIN_FREE_TIME" + Application.identifier, dateTime);
        PlayerPrefs.Save();
    }

    //for new tutorial
    public static int GetTutorialManager(TYPE_MODE _typeMode, int idTutorial)
    {
        // Key is the prefix, the mode name and the id run together; for TYPE_DRAW and id 3 it is
        // "KEY_TUTORIAL_MANAGERTYPE_DRAW3".
        return PlayerPrefs.GetInt(KEY_TUTORIAL_MANAGER + _typeMode + idTutorial, 0);
    }

    /// <summary>
    /// With the default value 0 this stores 0, which also matches what GetTutorialManager returns
    /// for a missing key.
    /// </summary>
    public static void SetTutorialManager(TYPE_MODE _typeMode, int idTutorial, int value = 0)
    {
        PlayerPrefs.SetInt(KEY_TUTORIAL_MANAGER + _typeMode + idTutorial, value);
        PlayerPrefs.Save();
    }

    public static int GetTutorialCurrent(TYPE_MODE _typeMode, TYPE_SCENE _typeScene)
    {
        // One value per mode and scene pair, such as "KEY_TUTORIAL_CURRENTTYPE_CUTSCENE_PLAY";
        // unset pairs read as 0.
        return PlayerPrefs.GetInt(KEY_TUTORIAL_CURRENT + _typeMode + _typeScene, 0);
    }

    public static void SetTutorialCurrent(int valueCur, TYPE_MODE _typeMode, TYPE_SCENE _typeScene)
    {
        PlayerPrefs.SetInt(KEY_TUTORIAL_CURRENT + _typeMode + _typeScene, valueCur);
        PlayerPrefs.Save();
    }

    public static int GetTutorial_After_Intro()
    {
        return PlayerPrefs.GetInt(KEY_TUTORIAL_AFTER_INTRO, 0);
    }

    public static void SetTutorial_After_Intro(int value = 0)
    {
        PlayerPrefs.SetInt(KEY_TUTORIAL_AFTER_INTRO, value);
        PlayerPrefs.Save();
    }

    public static void SaveDataTutorial_Draw(string myData)
    {
        PlayerPrefs.SetString(KEY_TUTORIAL_MODE_DRAW, myData);
        PlayerPrefs.Save();
    }

    public static void SaveDataTutorial_Cut(string myData)
    {
        PlayerPrefs.SetString(KEY_TUTORIAL_MODE_CUT, myData);
        PlayerPrefs.Save();
    }

    public static string GetDataTutorial_Draw()
    {
        // Returns an empty string, not null, when nothing was saved for draw mode.
        return PlayerPrefs.GetString(KEY_TUTORIAL_MODE_DRAW, "");
    }

    public static string GetDataTutorial_Cut()
    {
        return PlayerPrefs.GetString(KEY_TUTORIAL_MODE_CUT, "");
    }

    public static DayOfWeek DayForWeek()
    {
        // Uses the device's local clock, so the result changes with the device time and time zone.
        DateTime date = DateTime.Now;
        return date.DayOfWeek;
    }

    public static int DayForMonth()
    {
        DateTime date = DateTime.Now;
        return date.Day;
    }

    public static int MaxDayOfMonth()
    {
        DateTime date = DateTime.Now;
        // Gives the number of days in the current month, for example 29 for February of a leap
        // year.
        int daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
        return daysInMonth;
    }

    // save day for mission;
    public static void setDayMission(int day)
    {
        // Stores the day number given; getDayMission returns 0 before the first save.
        PlayerPrefs.SetInt("GAME_LOVEPET_DAY_MESSION" + Application.identifier, day);
        PlayerPrefs.Save();
    }

    public static int getDayMission()
    {
        return PlayerPrefs.GetInt("GAME_LOVEPET_DAY_MESSION" + Application.identifier, 0);
    }

    public static void setIndexMission(int id, int indexReward)
    {
        // indexReward is stored per mission id; ClearData sets it back to 0 for all five ids.
        PlayerPrefs.SetInt("GAME_LOVEPET_INDEX_MISSION_" + id + "_" + Application.identifier, indexReward);
        PlayerPrefs.Save();
    }

    public static int GetIndexMission(int id)
    {
        return PlayerPrefs.GetInt("GAME_LOVEPET_INDEX_MISSION_" + id + "_" + Application.identifier, 0);
    }

    public static void setValueMission(int id, int levelmission)
    {
        // The progress count for one mission id, set back to 0 by ClearData.
        PlayerPrefs.SetInt("GAME_LOVEPET_LEVElPLAY_MISSION_" + id + "_" + Application.identifier, levelmission);
        PlayerPrefs.Save();
    }

    public static int getValueMission(int id)
    {
        return PlayerPrefs.GetInt("GAME_LOVEPET_LEVElPLAY_MISSION_" + id + "_" + Application.identifier, 0);
    }

    public static void setSaveForGame(string key, string data)
    {
        // The key gets an underscore and the application id appended, so getSaveForGame must be
        // called with the same key text.
        PlayerPrefs.SetString(key + "_" + Application.identifier, data);
        PlayerPrefs.Save();
    }


    public static string getSaveForGame(string key)
    {
        // Returns null when nothing is stored; iCheckedData relies on that to skip parsing.
        return PlayerPrefs.GetString(key + "_" + Application.identifier, null);
    }

    /// <summary>
    /// Wrapper so JsonUtility can fill a list; JsonUtility needs the type marked Serializable to
    /// populate its field.
    /// </summary>
    [Serializable]
    class SavedItems
    {
        public List<string> items;
    }

    /// <summary>
    /// True when any stored string contains valueEquas as a substring, so "A1" also matches a
    /// stored "A12". Missing data, a null list or no match give false.
    /// </summary>
    public static bool iCheckedData(string key, string valueEquas)
    {
        var data = UtilsGame.getSaveForGame(key);
        if (data != null)
        {
            // The stored string is a JSON list of strings. JsonUtility reads only objects, so the list
            // is read as the field of one. A null list also counts as nothing collected.
            var _winnerItems = JsonUtility.FromJson<SavedItems>("{\"items\":" + data + "}").items;
            if (_winnerItems != null)
            {
                // Contains does an ordinal match, so case must agree; FirstOrDefault gives null
                // when no string matches.
                var _check = _winnerItems.Where(x => x.Contains(valueEquas)).FirstOrDefault();
                if (_check != null)//da lay roi
                {
                    return true;
                }

            }

        }
        return false;
    }

    /// <summary>
    /// Splits seconds into minutes and seconds with truncation. For 125.7: 125.7 % 60 = 5.7 gives 5
    /// seconds, 125.7 / 60 = 2.095 gives 2 minutes, so the text is "02:05". D2 pads to two digits
    /// but does not cap, so 6000 seconds gives "100:00".
    /// </summary>
    public static string FormatTimerMinutes(float totalSeconds)
    {
        int seconds = (int)(totalSeconds % 60);//get the seconds remaining from total number of seconds left
        int minutes = (int)(totalSeconds / 60);//get the remaining minutes by dividing total with 60 
        string counterText = string.Format("{0:D2}:{1:D2}", minutes, seconds);
        return counterText;
    }


    /// <summary>
    /// Resets only the mission index and value keys for the five mission ids; stars, coins, shop
    /// and other saved data stay as they are.
    /// </summary>
    public static void ClearData()
    {
        UtilsGame.setIndexMission(UtilsGame.id_collect_mission, 0);
        UtilsGame.setIndexMission(UtilsGame.id_level_mission_count, 0);
        UtilsGame.setIndexMission(UtilsGame.id_level_star_mision_count, 0);
        UtilsGame.setIndexMission(UtilsGame.id_lucky_spin_mission, 0);
        UtilsGame.setIndexMission(UtilsGame.id_spend_coin_mision, 0);

        UtilsGame.setValueMission(UtilsGame.id_collect_mission, 0);
        UtilsGame.setValueMission(UtilsGame.id_level_mission_count, 0);
        UtilsGame.setValueMission(UtilsGame.id_level_star_mision_count, 0);
        UtilsGame.setValueMission(UtilsGame.id_lucky_spin_mission, 0);
        UtilsGame.setValueMission(UtilsGame.id_spend_coin_mision, 0);
    }


    //po up
    public static void SetIndexBonusWinner(string key, int value)
    {
        // The key text is put into the stored key as given; an unset entry reads back as 0.
        PlayerPrefs.SetInt("KEY_BNO_" + key + "_" + Application.identifier, value);
        PlayerPrefs.Save();
    }

    public static int GetIndexBonusWinner(string key)
    {
        return PlayerPrefs.GetInt("KEY_BNO_" + key + "_" + Application.identifier, 0);
    }


    /// <summary>
    /// Gives the first item of each root group, used as the selection default in GetItemSelected.
    /// Any root value without its own case falls to default and gets CAT_00.
    /// </summary>
    public static UserObject.SHOP_VALUE GetDefaultItem(UserObject.ROOT_SHOP_VALUE key)
    {
        switch (key)
        {
            default:
                return UserObject.SHOP_VALUE.CAT_00;
            case UserObject.ROOT_SHOP_VALUE.CAT:
                return UserObject.SHOP_VALUE.CAT_00;
            case UserObject.ROOT_SHOP_VALUE.DOG:
                return UserObject.SHOP_VALUE.DOG_00;
            case UserObject.ROOT_SHOP_VALUE.PEN:
                return UserObject.SHOP_VALUE.PEN_00;
            case UserObject.ROOT_SHOP_VALUE.BALL:
                return UserObject.SHOP_VALUE.BALL_00;
            case UserObject.ROOT_SHOP_VALUE.PIE:
                return UserObject.SHOP_VALUE.PIE_00;
            case UserObject.ROOT_SHOP_VALUE.KINIFE:
                return UserObject.SHOP_VALUE.KNIFE_00;
        }
    }
}
