/*
 * Lets a button acknowledge a ready gift, restarting RootManager's countdown, and formats seconds
 * as hh:mm:ss.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TimerGit : MonoBehaviour
{
    public Text txt_time_gift;
    public SkeletonAnimation skeletonGift;
    public void ClickedReceiving()
    {
        if (RootManager.Instance != null)
        {
            if (RootManager.Instance.isGift)
            {
                RootManager.Instance.ClickBouns();
            }
        }
        
    }
    
    /// <summary>
    /// Hours are not wrapped at 24; 3725 gives 01:02:05.
    /// </summary>
    string FormatTimerHours(int totalSeconds)
    {
        var hours = totalSeconds / 3600;
        var seconds = totalSeconds % 60;
        var minutes = (totalSeconds / 60) % 60;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
    }
}
