/*
 * Holds per-level cut settings, and a component that shows the tutorial canvas on levels not yet
 * starred and hides it when play stops.
 */
using System;
using UnityEngine;

// Thông tin Level
[Serializable]
public class Level_Cut_Infor
{
    [Header("Level")]
    public int levelNumber;
    public WorldMap worldMap;
    public TypeBackground typeBg;
    public bool showHint;

    [Header("Số lượt cắt")]
    public int line_Sum;

    [Header("Số sao")]
    public int numStar = 1;

    [Header("Số đường hint")]
    public int numberLine = 1;
}

public class Level_Cut : MonoBehaviour
{
    public Level_Cut_Infor level_Cut_Infor;

    [Header("Có hiện Hint hay không")]
    public bool isHint;
    public bool isShowNowHint;
    // Hint vẽ lên màn hình

    // Fake Hint   
    public GameObject canvasTutorail;

    private void OnEnable()
    {
        if (canvasTutorail != null)
        {
            // The tutorial shows only when UtilsGame reports zero stars for this level number; any
            // stored stars hide it.
            if (UtilsGame.GetStarForLevel(level_Cut_Infor.levelNumber) != 0)
            {
                canvasTutorail.SetActive(false);
            }
            else
            {
                canvasTutorail.SetActive(true);
            }
        }


    }
    private void FixedUpdate()
    {


        if (canvasTutorail != null)
        {
            // Hides the tutorial on GameOver, Win or Pause. Nothing here shows it again after a
            // pause; only the next OnEnable can.
            if (GameManager.instance.stateGame == StateGame.GameOver || GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.Pause)
            {
                if (canvasTutorail.activeInHierarchy)
                {
                    canvasTutorail.SetActive(false);
                }
            }
        }


    }

}
