/*
 * Sets the attached camera's orthographic size from the screen's height-to-width ratio, using one
 * inspector value per known ratio. Awake measures the view width from the camera's starting size
 * and aspect. Start then rounds the screen ratio to two decimals, derives the static tileCam from
 * half that measured width, and matches the ratio against a fixed list, falling back to a default
 * size.
 */
using UnityEngine;

[System.Serializable]
public class CameraSize {
    [Header("320x480")]
    public float x320x480;

    [Header("480x800")]
    public float x480x800;

    [Header("480x854")]
    public float x480x854;

    [Header("600x1024")]
    public float x600x1024;

    [Header("800x1280")]
    public float x800x1280;

    [Header("2160x1080")]
    public float x2160x1080;

    [Header("2960x1440")]
    public float x2960x1440;

    [Header("3040x1440")]
    public float x3040x1440;

    [Header("3x4")]
    public float x3x4;

    [Header("Default")]
    public float xDefault;
}

public class CameraScreen : MonoBehaviour
{
    /// <summary>
    /// Orthographic sizes set in the inspector, one for each ratio matched in EnableCamera, plus
    /// the fallback used for any other ratio.
    /// </summary>
    public CameraSize camSize;

    /// <summary>
    /// Written in Start from the width measured in Awake; it reads zero before any CameraScreen has
    /// started, and the last one to start sets it.
    /// </summary>
    public static float tileCam;
    /// <summary>
    /// posChangeBg is half the view width in world units, taken from the camera's starting size.
    /// </summary>
    private float width, height, posChangeBg;

    /// <summary>
    /// Runs before Start changes orthographicSize, so the width reflects the size set in the scene;
    /// the object needs a Camera. Example: size 5 at aspect 1.6 gives height 10, width 16,
    /// posChangeBg 8.
    /// </summary>
    void Awake()
    {
        Camera cam = GetComponent<Camera>();
        height = 2f * cam.orthographicSize;
        width = height * cam.aspect;
        posChangeBg = width / 2;
    }

    // Use this for initialization
    void Start()
    {
        EnableCamera();
    }

    void EnableCamera()
    {
        // take device sreen heigh width ratio
        float screenRatio = Mathf.Round(((float)Screen.height / Screen.width) * 100) / 100;
        // The ratio is height over width rounded to two decimals, e.g. 1080 / 1920 = 0.5625
        // becomes 0.56. tileCam scales half the view width by 0.67 / ratio: with posChangeBg 8 and
        // ratio 0.56 it is about 9.57.
        tileCam = posChangeBg * (0.67f / screenRatio);

        // A rounded ratio of 0.56 picks the x480x854 size, while a ratio missing from the list,
        // such as 0.8, uses xDefault.
        switch (screenRatio)
        {
            case 0.67f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x320x480;
                    break;
                }
            case 0.6f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x480x800;
                    break;
                }
            case 0.56f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x480x854;
                    break;
                }
            case 0.59f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x600x1024;
                    break;
                }
            case 0.62f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x800x1280;
                    break;
                }
            case 0.75f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x3x4;
                    break;
                }
            case 0.5f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x2160x1080;
                    break;
                }
            case 0.49f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x2960x1440;
                    break;
                }
            case 0.47f:
                {
                    GetComponent<Camera>().orthographicSize = camSize.x3040x1440;
                    break;
                }
            default:
                {
                    GetComponent<Camera>().orthographicSize = camSize.xDefault;
                    break;

                }
        }
    }
}
