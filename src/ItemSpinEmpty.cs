/*
 * Tags a wheel item with its shop category and type, looked-up data and source prefab.
 */
using UnityEngine;

public class ItemSpinEmpty : MonoBehaviour
{
    public UserObject.ROOT_SHOP_VALUE root_type;
    public UserObject.SHOP_VALUE type_shop = UserObject.SHOP_VALUE.NODE;

    public DataItemShop dataItem;

    public GameObject prefabs;
}
