/*
 * Plays a two-second winner effect. showFxWinner activates this object, its heart particles and
 * the canvas group, then a coroutine waits 2 s, pauses the particles, hides both objects and calls
 * the given action.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FireWorkController : MonoBehaviour
{
    public ParticleSystem[] heartParticle;

    public CanvasGroup canvasGroup;

    Coroutine coroutine;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void showFxWinner(Action action)
    {
        gameObject.SetActive(true);
        foreach(ParticleSystem p in heartParticle)
        {
            p.Play();
        }
        canvasGroup.gameObject.SetActive(true);
        // A second call within the 2 s cancels the pending timer, so only the newest action runs
        // and the earlier one is never invoked.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        coroutine = StartCoroutine(StopAfterDelay(action));
    }
    IEnumerator StopAfterDelay(Action action)
    {
        yield return new WaitForSeconds(2f);
        stopParticle();
        // The action is invoked without a null check, so it must be non-null.
        action();
    }
    void stopParticle()
    {
        foreach (ParticleSystem p in heartParticle)
        {
            p.Pause();
        }
        canvasGroup.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

}
