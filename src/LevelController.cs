/*
 * Controls a level's tutorial canvas. It is shown on enable only while the level has zero stars
 * recorded, and hidden as soon as the game is over, won or paused. The class also stores ink
 * override data with its switch and hint flags, which it does not read itself.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public LevelInfor levelInfor;

    [Header("_change = true: Áp dụng theo thông số bên dưới || _change = false: Áp dụng mặc định")]
    public bool _change;
    [Header("Data thay đổi")]
    public DataInkInfor data_Ink_Change;

    [Header("Có hiện Hint hay không")]
    public bool isHint;
    public bool isShowNowHint;

    public GameObject canvasTutorail;
    private int currentTutorial;
    private bool isMouseDown;

    void OnEnable()
    {
        if (canvasTutorail != null)
        {
            // The star lookup uses levelInfor.levelNumber, so levelInfor must be set whenever a
            // tutorial canvas is assigned.
            if (UtilsGame.GetStarForLevel(levelInfor.levelNumber) != 0)
            {
                canvasTutorail.SetActive(false);
            }
            else
            {
                canvasTutorail.SetActive(true);
            }
        }
    }

    void FixedUpdate()
    {
        if (canvasTutorail != null)
        {
            // Checked on every physics step while the canvas exists; once hidden, the canvas stays
            // hidden until the object is enabled again.
            if(GameManager.instance.stateGame == StateGame.GameOver || GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.Pause)
            {
                if (canvasTutorail.activeInHierarchy)
                {
                    canvasTutorail.SetActive(false);
                }
            }
        }
    }
}
