/*
 * Serializable records of a character's animation names. AnimCharacterData pairs one AnimCharacter
 * with per-WorldMap win animations, and SetAnimWin copies the matching map's win name into
 * animCharacter.animWin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimCharacter
{
    public string animIdle;
    public string animFear;
    public string animHope;
    public string animRun;

    public string animCry;
    public string animWin;
}

[Serializable]
public class AnimWinWorldMap
{
    public WorldMap worldMap;
    public string animWin;
}

[Serializable]
public class AnimCharacterData
{
    public AnimCharacter animCharacter;
    public List<AnimWinWorldMap> animWin_World;
    public void SetAnimWin(WorldMap worldMap)
    {
        for (int count = animWin_World.Count, n = 0; n < count; n++)
        {
            // The first entry whose map matches is used; with no match animWin keeps its previous
            // value.
            if (worldMap == animWin_World[n].worldMap)
            {
                animCharacter.animWin = animWin_World[n].animWin;
                break;
            }
        }
    }
}
