/*
 * Holds ink tuning (friction, a starting width kept between 0 and 10 in the inspector, and mass)
 * and wraps it in an asset made from the Shop/InkData menu.
 */
using UnityEngine;

[System.Serializable]
public class DataInkInfor
{
    [Header("Ma sát mực")]
    public float friction_Ink = 0.4f;

    [Header("Size mực")]
    [Range(0f, 10f)]
    public float widthStart;

    [Header("Khối lượng mực")]
    public float _Khoiluong = 1;
}

[CreateAssetMenu(fileName = "InkData", menuName = "Shop/InkData", order = 1)]
public class DataInk : ScriptableObject
{
    public DataInkInfor data;
}
