/*
 * Reveals the win panel's stars: StartEffect hides every star and stops any reveal still running,
 * then turns on the first ea stars, capped at stars.Length, one at a time through a coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Stars of the win panel: StartEffect shows the first ea stars one after another.
/// </summary>
public class StarFxController : MonoBehaviour
{
    public int ea;
    public GameObject[] stars;
    public float timeStar = 0.3f;

    private Coroutine coroutine;

    public void Reset()
    {
        HidenStar();
    }

    public void HidenStar()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        if (stars == null)
        {
            return;
        }
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
    }

    public void StartEffect()
    {
        HidenStar();
        if (stars == null)
        {
            return;
        }
        // An inactive object cannot start a coroutine, so the stars are shown all at once instead.
        if (!gameObject.activeInHierarchy)
        {
            for (int i = 0; i < ea && i < stars.Length; i++)
            {
                stars[i].SetActive(true);
            }
            return;
        }
        coroutine = StartCoroutine(ShowStars());
    }

    IEnumerator ShowStars()
    {
        for (int i = 0; i < ea && i < stars.Length; i++)
        {
            // The wait comes before each star, so with timeStar 0.3 and ea 3 the third star shows
            // after 0.9 seconds.
            yield return new WaitForSeconds(timeStar);
            stars[i].SetActive(true);
        }
        coroutine = null;
    }
}
