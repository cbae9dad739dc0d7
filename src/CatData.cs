/*
 * An asset wrapping one CharacterData, made from the Characters/Cat menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CatData", menuName = "Characters/Cat", order = 1)]
public class CatData : ScriptableObject
{
    public CharacterData characterData;
}
