using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An asset holding a list of GameObjects, made from the Characters/Skeleton/DogSkeleton menu.
/// </summary>
[CreateAssetMenu(fileName = "DogSkeleton", menuName = "Characters/Skeleton/DogSkeleton", order = 1)]
public class DogSkeleton : ScriptableObject
{
    public List<GameObject> list_SkeletonObject;
}
