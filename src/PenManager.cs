/*
 * Shows the selected pen by switching a Spine skeleton's skin to a numeric name derived from
 * UserObject.type_pen.
 */
using UnityEngine;
using Spine.Unity;

public class PenManager : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;

    public void showPenManager()
    {
        int id = 0;
        // PEN_00 to PEN_11 map to skins 1 to 12, PEN_12 maps back to 1, and any other value leaves
        // id at 0, which selects skin "0".
        switch (UserObject.type_pen)
        {
            case UserObject.SHOP_VALUE.PEN_00:
                id = 1;
                break;
            case UserObject.SHOP_VALUE.PEN_01:
                id = 2;
                break;
            case UserObject.SHOP_VALUE.PEN_02:
                id = 3;
                break;
            case UserObject.SHOP_VALUE.PEN_03:
                id = 4;
                break;
            case UserObject.SHOP_VALUE.PEN_04:
                id = 5;
                break;
            case UserObject.SHOP_VALUE.PEN_05:
                id = 6;
                break;
            case UserObject.SHOP_VALUE.PEN_06:
                id = 7;
                break;
            case UserObject.SHOP_VALUE.PEN_07:
                id = 8;
                break;
            case UserObject.SHOP_VALUE.PEN_08:
                id = 9;

                break;
            case UserObject.SHOP_VALUE.PEN_09:
                id = 10;

                break;
            case UserObject.SHOP_VALUE.PEN_10:
                id = 11;
                break;
            case UserObject.SHOP_VALUE.PEN_11:
                id = 12;
                break;
            case UserObject.SHOP_VALUE.PEN_12:
                id = 1;
                break;
        }
        if (skeletonAnimation != null)
        {
            // The number is turned into a string because SetSkin looks skins up by name.
            skeletonAnimation.skeleton.SetSkin(id + "");
        }
    }

   
}
