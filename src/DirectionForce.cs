/*
 * Holds a public flag and a 2D force direction that defaults to straight up; it has no behaviour
 * of its own.
 */
using UnityEngine;

public class DirectionForce : MonoBehaviour
{
	public bool bool_NCKDH;
	public Vector2 vector2Force = Vector2.up;
}
