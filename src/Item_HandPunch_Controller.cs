/*
 * Animates a punch by moving one Spine bone directly. Start finds the bone, briefly plays idle,
 * and then steps the bone each physics step toward a point distance_Punch units left of the
 * origin. It holds there for timeLoop, steps back, and snaps to rest. Finally it plays the punch
 * animation once and, if loop is set, starts itself again. targetBone and forcePunch are read by
 * the box controller on collision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Item_HandPunch_Controller : MonoBehaviour
{
    private Vector2 vector2Old;
    private Vector2 vector2New;

    public SkeletonAnimation skeletonAnimation;
    [SpineBone]
    public string boneChange;
    [SpineAnimation]
    public string animIdle;
    [SpineAnimation]
    public string animPunch;
    public Bone targetBone;

    [Header("Tầm xa")]
    public float distance_Punch = 10;

    [Header("Lặp theo chu kì")]
    public bool loop;

    [Header("Thời gian giữa các chu kì")]
    public float timeLoop = 0.5f;
    
    [Header("Tốc độ đấm")]
    public float speedPunch = 10f;
    [Header("Lực đấm")]
    public float forcePunch = 100;

    float distanceRoot;
    float distanceCur;

    [HideInInspector]
    public Vector2 vector2Direction;
    Vector2 vector2DirectionNew;
    Vector2 vector2Speed;
    Vector2 vector2OldCur;

    Coroutine coroutine;

    private void OnEnable()
    {
        // Set in OnEnable, which runs before Start, so the target uses the current distance_Punch.
        vector2New = new Vector2(-distance_Punch, 0);
    }

    IEnumerator Start()
    {
        targetBone = skeletonAnimation.skeleton.FindBone(boneChange);
        vector2Old = targetBone.GetLocalPosition();

        skeletonAnimation.ClearState();
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, animIdle, true);

        yield return new WaitForSeconds(1.33f/10);
        skeletonAnimation.ClearState();
        skeletonAnimation.state.ClearTracks();

        distanceRoot = Vector2.Distance(vector2New, vector2Old);

        distanceCur = 0;

        vector2Direction = vector2New - vector2Old;
        // The step per physics step is direction/100 × speedPunch. For example, rest (0,0),
        // distance 10 and speed 10 give a step of (−1,0).
        vector2DirectionNew = new Vector2(vector2Direction.x / 100, vector2Direction.y / 100);

        vector2Speed = new Vector2(vector2DirectionNew.x * speedPunch, vector2DirectionNew.y * speedPunch);

        vector2OldCur = vector2Old;
        // Distance is measured before each step, so the bone overshoots once. In the example, it
        // reaches −11 before the snap to −10.
        while (distanceCur < distanceRoot)
        {
            distanceCur = Vector2.Distance(vector2OldCur, vector2Old);

            yield return new WaitForFixedUpdate();
            vector2OldCur += vector2Speed;
            targetBone.SetPosition(vector2OldCur);
        }
        targetBone.SetPosition(vector2New);

        yield return new WaitForSeconds(timeLoop);

        vector2OldCur = vector2New;
        distanceCur = distanceRoot;
        // Returns until less than 0.1 units of the way back are left (or the rest position is
        // passed), then snaps back to the rest position.
        while (distanceCur > 0.1f)
        {
            distanceCur = distanceRoot - Vector2.Distance(vector2OldCur, vector2New);

            yield return new WaitForFixedUpdate();
            vector2OldCur -= vector2Speed;
            targetBone.SetPosition(vector2OldCur);
        }
        targetBone.SetPosition(vector2Old);

        skeletonAnimation.ClearState();
        skeletonAnimation.state.ClearTracks();
        // Waits until the one-shot punch animation on track 0 finishes.
        yield return new WaitForSpineAnimationComplete(skeletonAnimation.state.SetAnimation(0, animPunch, false));

        if (loop)
        {
            if (coroutine != null)
                StopCoroutine(coroutine);
            
            // Restarting re-finds the bone and takes its current local position as the new rest
            // point; the stored handle lets the previous run be stopped.
            coroutine = StartCoroutine(Start());
        }
    }
}
