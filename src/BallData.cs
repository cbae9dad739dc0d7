/*
 * Holds a character's physics tuning, namely bounciness, a 2D physics material, mass and friction,
 * inside a ScriptableObject asset made from the Characters/Ball menu.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData
{
    [Header("Độ nảy (Bounciness)")]
    public float bounciness_object;
    public PhysicsMaterial2D physicsMaterial2D_Object;

    [Header("Khối lượng character")]
    public float _KhoiLuong = 1;

    [Header("Ma sát (Friction)")]
    public float friction_object = 0.4f;
}

[CreateAssetMenu(fileName = "BallData", menuName = "Characters/Ball", order = 1)]
public class BallData : ScriptableObject
{
    public CharacterData characterData;
}
