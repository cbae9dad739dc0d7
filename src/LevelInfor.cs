/*
 * Plain serializable level data with no behaviour; Unity serializes it inline inside any component
 * field that holds it.
 */
using System;
using UnityEngine;
[Serializable]
public class LevelInfor
{

    [Header("Level")]
    public int levelNumber;
    public UtilsGame.TYPE_MODE modeGame;

    public WorldMap worldMap;

    public bool showHint;
    public TypeBackground typeBg;

    [Header("Ink Sum")]
    public float Ink_Sum;

    [Header("Số đường hint")]
    public int numberLine = 1;


}
