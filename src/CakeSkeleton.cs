/*
 * An asset holding a list of GameObjects, made from the Characters/Skeleton/CakeSkeleton menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CakeSkeleton", menuName = "Characters/Skeleton/CakeSkeleton", order = 1)]
public class CakeSkeleton : ScriptableObject
{
    public List<GameObject> list_SkeletonObject;
}
