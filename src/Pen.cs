/*
 * An asset made from the Shop/Pens menu holding line materials: one error material, default and
 * default-cut materials, and twelve numbered pen materials.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Pen", menuName = "Shop/Pens", order = 1)]
public class Pen : ScriptableObject
{
    public Material mat_Error;
    public Material mat_Default;
    public Material mat_Default_Cut;

    public Material mat_Pen_01;
    public Material mat_Pen_02;
    public Material mat_Pen_03;
    public Material mat_Pen_04;
    public Material mat_Pen_05;
    public Material mat_Pen_06;
    public Material mat_Pen_07;
    public Material mat_Pen_08;
    public Material mat_Pen_09;
    public Material mat_Pen_10;
    public Material mat_Pen_11;
    public Material mat_Pen_12;
}
