/*
 * An asset holding a list of GameObjects, made from the Characters/Skeleton/BallSkeleton menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BallSkeleton", menuName = "Characters/Skeleton/BallSkeleton", order = 1)]
public class BallSkeleton : ScriptableObject
{
    public List<GameObject> list_SkeletonObject;
}
