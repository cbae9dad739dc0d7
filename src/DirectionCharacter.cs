/*
 * Holds a left flag and a right flag for a character; both are false after construction and after
 * Reset.
 */
using UnityEngine;

public class DirectionCharacter
{
    public bool isLeft = false;
    public bool isRight = false;
    public void Reset()
    {
        isLeft = false;
        isRight = false;
    }
    public DirectionCharacter()
    {
        isLeft = false;
        isRight = false;
    }
}
