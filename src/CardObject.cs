/*
 * Serializable card data: a type, an icon sprite, a value and two floats.
 */
using DG.Tweening;
using UnityEngine;

[System.Serializable]

public class CardObject
{
    public CardManager.TYPE_CARD type_card;
    public Sprite imgGold;
    public int @value;
    public float @with;
    public float hieght;
    
    
}
