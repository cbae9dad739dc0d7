/*
 * Shows a frames-per-second reading in the Text on the same object. A coroutine started in Start
 * loops forever and refreshes the reading every frequency seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour

{

    private Text txt_fps;
    public int FramesPerSec { get; protected set; }//thuộc tính chỉ đọc, write
    public float frequency = 0.5f;// tốc độ cập nhật
    void Start()
    {
        txt_fps = GetComponent<Text>();
        StartCoroutine(FPS());
    }
    private System.Collections.IEnumerator FPS()
    {
        for (;;)
        {
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;
            // Divides the frames elapsed by the real seconds elapsed, so 30 frames over 0.5 s
            // gives 60. The interval uses realtimeSinceStartup, which is unscaled, while the wait
            // itself uses scaled time.
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            txt_fps.text = "FPS: " + FramesPerSec;
        }
    }//dem level frame
}
