/*
 * Plays a spring's Spine animations in order and launches a body. The sequence clears all tracks,
 * plays the compress clip to completion, pushes the body up by AddForce, plays the release clip to
 * completion, then loops idle. UseAnimSprings stops any running sequence before starting a new
 * one, so a second landing restarts from the compress step.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
// Animation anim.
public class Item_Springs_Controller : MonoBehaviour
{

    // Reference your SkeletonAnimation component.
    public SkeletonAnimation skeletonAnimation;

    [Header("Lực đẩy lò xo")]
    public float AddForce = 300;

    [SpineAnimation]
    public string animIdle;
    [SpineAnimation]
    public string animNhunxuong;
    [SpineAnimation]
    public string animNaylen;
    private Coroutine coroutine;
    public void ClearAnim()
    {
        skeletonAnimation.ClearState();
        skeletonAnimation.state.ClearTracks();
    }

    public void UseAnimSprings(Rigidbody2D rg2D)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(AnimSprings(rg2D));
    }

    IEnumerator AnimSprings(Rigidbody2D rg2D)
    {
        ClearAnim();
        yield return new WaitForSpineAnimationComplete(skeletonAnimation.state.SetAnimation(0, animNhunxuong, false));
        // The push happens only after the compress clip has finished, e.g. AddForce 300 gives an
        // upward force of 300.
        rg2D.AddForce(Vector2.up * AddForce);
        yield return new WaitForSpineAnimationComplete(skeletonAnimation.state.SetAnimation(0, animNaylen, false));
        skeletonAnimation.state.SetAnimation(0, animIdle, true);
    }
}
