/*
 * Describes one tutorial step: its display type, text, box position and size, and the arrow's
 * position, scale direction and show time.
 */
using UnityEngine;

[System.Serializable]
public class TutorialEmpty
{
    public TutorialLevel.TYPE_TUTORAIL type;
    public string content;
    public Vector2 position;
    public Vector2 size;

    public Vector2 posiArrow;
    public Vector2 direction = new Vector2(1f, 1f);
    public float timeShow = 1f;
}
