/*
 * Serializable description of one tutorial: the level and mode it runs in, its ordered steps, and
 * an optional shop item whose selection marks the tutorial as finished.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class TutorialController
{
    public int idTutorial;
    public int level;
    public UtilsGame.TYPE_MODE typeMode;

    public int idTut_Cur;
    public bool isCheckUse;
    public UserObject.ROOT_SHOP_VALUE root_item;
    public UserObject.SHOP_VALUE child_type = UserObject.SHOP_VALUE.NODE;
    public List<TutorialElement> tutorialList = new List<TutorialElement>();

    public bool CheckSelected()
    {
        return isCheckUse && RootManager.Instance.GetDataItem(root_item, child_type).isSelected ? true : false;
    }
}
