/*
 * An asset wrapping one CharacterData, made from the Characters/Cage menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CageData", menuName = "Characters/Cage", order = 1)]
public class CageData : ScriptableObject
{
    public CharacterData characterData;
}
