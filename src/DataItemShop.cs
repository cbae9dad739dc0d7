/*
 * Describes one shop entry: its tab, the category and child skin it unlocks, usage type and mode,
 * price, sale percent, video count, name, state flags and help texts in two languages.
 */
using UnityEngine;

[System.Serializable]
public class DataItemShop
{
    public ShopManager.TYPE_TAB typeObject;
    public UserObject.ROOT_SHOP_VALUE root_child_skin;
    /// <summary>
    /// Defaults to NODE. DailyManager selects this skin under root_child_skin, and buys it and
    /// stores its unlock time only when typeObject is SKINFORREWARD.
    /// </summary>
    public UserObject.SHOP_VALUE _chid_Skin = UserObject.SHOP_VALUE.NODE;
    public UserObject.USING_TYPE using_type;
    public UtilsGame.TYPE_MODE mode_item = UtilsGame.TYPE_MODE.ALL;

    [Header("THông tin item ")]
    public int idItem;
    public int coinItem;
    public int pencentShop;
    public int maxVideo;
    public string nameItem = "";

    [Header("phan nay de tu tinh")]
    public int coinItemNew;
    public bool isUnlocked;
    public bool isSelected;
    public int saleValue;
    public int count_Reward;

    public string helpEng = "";
    public string helpVi = "";
}
