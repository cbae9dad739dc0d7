/*
 * Plays a two-stage win effect. On enable, and on each showFxWinner call, the root effect is shown
 * and the heart particle hidden. After 1 s the root hides and the heart plays, and 1 s later the
 * action is invoked.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class WinFXController : MonoBehaviour
{
    public ParticleSystem heartParticle;

    public GameObject rootEffect;
    Coroutine coroutine;

    private void OnEnable()
    {
        if (rootEffect != null)
        {
            rootEffect.gameObject.SetActive(true);
        }
        if (rootEffect != null)
        {
            heartParticle.gameObject.SetActive(false);
        }
    }

    public void showFxWinner(Action action)
    {
        // A null action makes the call do nothing at all.
        if (action != null)
        {
            // Restarting cancels any pending sequence, so that sequence's action is dropped.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
            if (rootEffect != null)
            {
                rootEffect.gameObject.SetActive(true);
            }
            if (rootEffect != null)
            {
                heartParticle.gameObject.SetActive(false);
            }
            coroutine = StartCoroutine(starAnimation(1f, action));
        }
    }
    IEnumerator starAnimation(float time, Action action)
    {

        yield return new WaitForSeconds(time);
        if (rootEffect != null)
        {
            rootEffect.gameObject.SetActive(false);
        }
        if (rootEffect != null)
        {
            heartParticle.gameObject.SetActive(true);
        }
        heartParticle.Play();
        yield return new WaitForSeconds(1f);
        if (action != null)
        {
            action();
        }
    }
}
