/*
 * An asset made from the DataShop/ShopDatabase menu that lists shop entries in three groups (gold,
 * boosters and skins); the skin list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DatabaseShop", menuName = "DataShop/ShopDatabase", order = 1)]
public class DatabaseShop : ScriptableObject
{
    public DataItemShop[] dataGold;
    public DataItemShop[] dataBooster;
    public List<DataItemShop> dataItemSkin = new List<DataItemShop>();
}
