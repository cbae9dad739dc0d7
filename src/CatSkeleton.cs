/*
 * An asset holding a list of GameObjects, made from the Characters/Skeleton/CatSkeleton menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CatSkeleton", menuName = "Characters/Skeleton/CatSkeleton", order = 1)]
public class CatSkeleton : ScriptableObject
{
    public List<GameObject> list_SkeletonObject;
}
