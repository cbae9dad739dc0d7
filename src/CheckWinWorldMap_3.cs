/*
 * Reports a win only once both the cat flag and the dog flag are set; Reset clears both flags for
 * a new attempt.
 */
using UnityEngine;

[System.Serializable]
public class CheckWinWorldMap_3
{
    public bool Collision_Cat = false;
    public bool Collision_Dog = false;
    public CheckWinWorldMap_3()
    {
        Collision_Dog = false;
        Collision_Cat = false;
    }
    public void Reset()
    {
        Collision_Cat = false;
        Collision_Dog = false;
    }
    public bool CheckWin()
    {
        if(Collision_Cat && Collision_Dog)
        {
            return true;
        }
        return false;
    }
}
