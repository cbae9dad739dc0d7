/*
 * An asset wrapping one CharacterData, made from the Characters/Cochunho menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CochunhoData", menuName = "Characters/Cochunho", order = 1)]
public class CochunhoData : ScriptableObject
{
    public CharacterData characterData;
}
