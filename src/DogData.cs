using UnityEngine;

/// <summary>
/// An asset wrapping one CharacterData, made from the Characters/Dog menu.
/// </summary>
[CreateAssetMenu(fileName = "DogData", menuName = "Characters/Dog", order = 1)]
public class DogData : ScriptableObject
{
    public CharacterData characterData;
}
