/*
 * Runs a countdown lasting timeCountDown, draining imgScale's fill and showing the rounded time
 * left. At zero it increments the static loseCount and asks the UI manager to show the old-hint
 * button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoseManager : MonoBehaviour
{
    public float timeCountDown;

    public Text txtTimeCountDown;
    public Image imgScale;

    Coroutine coroutine;

    public static int loseCount = 0;
    public void StartTimer()
    {
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
        // Stops any running countdown first, so two coroutines never drive the same labels at
        // once.
        StopCountTime();
        coroutine = StartCoroutine(DelayCountTime());
    }
    public void StopCountTime()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
    public IEnumerator DelayCountTime()
    {
        float time = timeCountDown;
        txtTimeCountDown.text = timeCountDown + "";
        // Fixed updates, which drive this loop, follow the time scale, so the time scale is reset
        // to 1 before counting.
        Time.timeScale = 1;
        while (time > 0)
        {
            // Subtracts 0.02 per fixed update, so a timeCountDown of 10 takes 500 steps, which is
            // 10 s only with a 0.02 s fixed timestep. A timeCountDown of 0 skips the loop and
            // counts a loss at once.
            time -= 0.02f;
            imgScale.fillAmount = time / timeCountDown;
            yield return new WaitForFixedUpdate();
            txtTimeCountDown.text = time > 0 ? Mathf.Round(time) + "" : 0 + "";
        }
        LoseManager.loseCount++;
        GameManager.instance.uIManager.Show_Button_Old_Hint();
    }

}
