using UnityEngine;

/// <summary>
/// An asset holding three knife materials, made from the Shop/Knifes menu.
/// </summary>
[CreateAssetMenu(fileName = "Knifes", menuName = "Shop/Knifes", order = 1)]
public class KnifesData : ScriptableObject
{
    public Material mat_Knife_00;
    public Material mat_Knife_01;
    public Material mat_Knife_02;
}
