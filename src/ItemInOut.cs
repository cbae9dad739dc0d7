/*
 * On Start, plays the "outin" Spine clip when isIn is set, otherwise "Inout".
 */
using UnityEngine;

public class ItemInOut : MonoBehaviour
{
    public bool isIn;
    public Animator animator;
    private void Start()
    {
        if (!isIn)
        {
            animator.Play("Inout");
        }
        else
        {
            animator.Play("outin");
        }
    }
}
