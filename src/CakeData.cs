using UnityEngine;

/// <summary>
/// Asset that holds the physics data for the cake.
/// </summary>
[CreateAssetMenu(fileName = "CakeData", menuName = "Characters/Cake", order = 1)]
public class CakeData : ScriptableObject
{
    public CharacterData characterData;
}
