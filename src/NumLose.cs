/*
 * Plain data pairing a level number with a failure count.
 */
using UnityEngine;

public class NumLose
{
    public int level;
    public int numfail;
}
