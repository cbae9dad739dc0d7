/*
 * Holds a SpriteRenderer and a Sprite array, with no logic of its own.
 */
using UnityEngine;

public class BGManager : MonoBehaviour
{
    public SpriteRenderer bg;
    public Sprite[] bg_sprites;
}
