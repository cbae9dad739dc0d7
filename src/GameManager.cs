/*
 * Runs one round of a two-mode puzzle level. Awake stores itself as the static instance, picks
 * draw or cut mode from whichever controller is in the scene, builds the object pools and, with
 * isDone set, instantiates the prefab for UserObject.current_level. Start, RePlay and LoadGame go
 * through Reset_Game, which reloads per-level limits and moves stateGame to Start. Input arrives
 * through Event_StartDrop, Decrease_Ink, Increase_NumCut and Check_Win_WorldMap_3, while Update
 * and Delay_GameOver end a stalled cut round. EffectWin and Lose act only from Start, raise static
 * events, log analytics and hand off to UIManager.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by each Awake, so the most recently woken GameManager wins; Increase_NumCut and
    /// IncreaseStar reach pool and level data through it.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// None while a level loads, Start after Reset_Game, then Win or GameOver; EffectWin, Lose,
    /// Decrease_Ink and the countdown all test it, so a decided round ignores further input.
    /// </summary>
    public StateGame stateGame;
    public StateGame stateGame_Old;

    public WorldMap worldMap;

    public UIManager          uIManager;

    public DrawingManager drawingManager;
    public bool           freezeWhileDrawing;
    public BGManager bGManager;

    public GameObject handTutorial;

    /// <summary>
    /// True makes Awake load the prefab through LoadLevel; false adopts level objects already
    /// placed in the scene.
    /// </summary>
    [Header("Hoàn thành level")]
    public bool isDone = true;

    /// <summary>
    /// The four static events are raised by Lose, EffectWin, Event_StartDrop and StartReTime; being
    /// static, they are shared by every GameManager instance.
    /// </summary>
    public delegate void OnLose();
    public static event OnLose event_OnLose;

    public delegate void OnWin();
    public static event OnWin event_OnWin;

    public delegate void OnStart();
    public static event OnStart event_OnStart;

    public delegate void OnReplay();
    public static event OnReplay event_OnReplay;

    /// <summary>
    /// Reset_Game clears the list; Check_List_ReTime counts calls against its length to know when
    /// the replay is over.
    /// </summary>
    public List<ReTime> listReTime;
    public int          countListReTime;

    /// <summary>
    /// Re-rolled by Reset_Game with the int overload of Random.Range, so it holds a whole number
    /// from 0 to 99 stored as a float.
    /// </summary>
    public static float randomVaue;
    /// <summary>
    /// Cleared in Start; while true, LoadLevel hides the hint button just as a level that shows its
    /// own hint does.
    /// </summary>
    public static bool  showHint_Replay;
    /// <summary>
    /// Lose logs a hint-use loss when this is set and clears it, so one hint is reported once.
    /// </summary>
    public static bool  showHint;
    public static bool  isReplay;
    public static bool  isFirst_Play;

    void Awake()
    {
        // Assigned before any lookup so the calls below and other scripts' Start methods can
        // already use GameManager.instance.
        instance  = this;
        stateGame = StateGame.None;
        if (uIManager == null)
        {
            uIManager = FindObjectOfType<UIManager>();
        }
        // type_mode is set only when a reference is found here; a reference assigned in the
        // Inspector leaves type_mode as it was.
        if (drawingManager == null)
        {
            drawingManager = FindObjectOfType<DrawingManager>();
            if (drawingManager != null)
            {
                UtilsGame.type_mode = UtilsGame.TYPE_MODE.TYPE_DRAW;
            }
        }

        // Checked after the drawing manager, so if both controllers exist the mode ends up as cut.
        if (spriteSlicer2DController == null)
        {
            spriteSlicer2DController = FindObjectOfType<SpriteSlicer2DController>();
            if (spriteSlicer2DController != null)
            {
                UtilsGame.type_mode = UtilsGame.TYPE_MODE.TYPE_CUT;
            }
        }
        // Pools are built before any level loads, because cut lines are popped from m_LineCut_Pool
        // during play.
        Load_Object_Pool();

        bGManager = FindObjectOfType<BGManager>();
        // Both level kinds are looked up in turn; if both are present, the Level_Cut values
        // overwrite worldMap and the background. The typeBg enum value is used as an index into
        // bg_sprites, so it must be within that array.
        if (!isDone)
        {
            if (levelCreate_Controller == null)
            {
                levelCreate_Controller = FindObjectOfType<LevelController>();
                if (levelCreate_Controller != null)
                {
                    worldMap = levelCreate_Controller.levelInfor.worldMap;
                    if (bGManager != null)
                    {
                        bGManager.bg.sprite = bGManager.bg_sprites[(int)levelCreate_Controller.levelInfor.typeBg];
                    }
                }
            }
            else
            {
                worldMap = levelCreate_Controller.levelInfor.worldMap;
                if (bGManager != null)
                {
                    bGManager.bg.sprite = bGManager.bg_sprites[(int)levelCreate_Controller.levelInfor.typeBg];
                }
            }
            if (level_Cut == null)
            {
                level_Cut = FindObjectOfType<Level_Cut>();
                if (level_Cut != null)
                {
                    worldMap = level_Cut.level_Cut_Infor.worldMap;
                    if (bGManager != null)
                    {
                        bGManager.bg.sprite = bGManager.bg_sprites[(int)level_Cut.level_Cut_Infor.typeBg];
                    }
                }
            }
            else
            {
                worldMap = level_Cut.level_Cut_Infor.worldMap;
                if (bGManager != null)
                {
                    bGManager.bg.sprite = bGManager.bg_sprites[(int)level_Cut.level_Cut_Infor.typeBg];
                }
            }
        }
        else
        {
            Debug.Log("vao day ");
            // LoadLevel leaves stateGame at None; Start then calls Reset_Game to begin the round.
            LoadLevel();
        }
    }



    #region Mode 1
    [Header("Mode 1")]
    public LevelController levelCreate_Controller;
    /// <summary>
    /// Default only; Reset_Game replaces it with the loaded level's Ink_Sum in draw mode.
    /// </summary>
    public float ink_Sum         = 100f;
    /// <summary>
    /// Accumulated by Decrease_Ink and set back to 0 by Reset_Game.
    /// </summary>
    public float ink_Cur;
    /// <summary>
    /// Set by Event_StartDrop once the player acts and cleared by LoadLevel; the game-over
    /// countdown runs only while it is true.
    /// </summary>
    public bool  firstDraw;
    public bool drawHint;
    #endregion


    #region Mode 2

    [Header("Mode 2")]
    public SpriteSlicer2DController spriteSlicer2DController;
    public Level_Cut                level_Cut;
    /// <summary>
    /// Both helpers are created with the component and reset at every Reset_Game in either mode.
    /// </summary>
    public CheckWinWorldMap_3        checkWinWorldMap_3 = new CheckWinWorldMap_3();
    public DirectionCharacter directionCharacter = new DirectionCharacter();


    /// <summary>
    /// Cuts used this round; Reset_Game zeroes it and takes numCut_Sum from the level's numberLine.
    /// </summary>
    public int          numCut_Cur;
    public int          numCut_Sum      = 3;
    /// <summary>
    /// Read by Increase_NumCut when the extra-cut booster is active: at 0 the booster call replaces
    /// the normal increment.
    /// </summary>
    public int          numCut_Increase = 0;
    /// <summary>
    /// Every line popped in Increase_NumCut is kept here so Reset_Game can hand it back to the
    /// pool.
    /// </summary>
    private List<LineCut_Controller> listLineCut = new List<LineCut_Controller>();

    /// <summary>
    /// Only one countdown handle is kept; each start stops the previous coroutine first so two
    /// timers cannot run at once.
    /// </summary>
    private Coroutine coroutine_TimeCountDown;

    /// <summary>
    /// Latches once a countdown starts so Update does not restart it every frame; Delay_GameOver,
    /// RePlay and LoadLevel clear it.
    /// </summary>
    public bool isStart_TimeCountDown_GameOver;
    /// <summary>
    /// Compared with numCharacter_Physic_Idle in Update and Delay_GameOver; LoadLevel zeroes both.
    /// </summary>
    public int  numCharacter_Physic;
    public int  numCharacter_Physic_Idle;
    public Transform targetStar;

    #endregion
    #region Hint
    [Header("Hint")]
    public Material    materialHint;
    public Color       colorHint;
    #endregion


    #region Object_Pooling
    [Header("Object Pooling")]
    public              LineCut_Controller prefab_LineCut;
    /// <summary>
    /// Built by Load_Object_Pool with 5 line objects and 3 number hints.
    /// </summary>
    [HideInInspector] public LineCut_Pool m_LineCut_Pool;
    public              NumberHintController prefab_NumberHint;
    [HideInInspector] public NumberHint_Pool     m_NumberHint_Pool;
    public  List<NumberHintController> listNumberHint = new List<NumberHintController>();
    #endregion

    #region TutorialLevel_Text
    [Header("Tuttorial Text")]
    public TutorialLevel tutorialLevel;
    #endregion


    /// <summary>
    /// Stall check for cut mode: once the player has acted and every physics character is idle (for
    /// example 3 of 3), one countdown starts. With 0 characters the counts are equal but nothing
    /// starts, as the level has no characters to wait for.
    /// </summary>
    void Update()
    {
        if (firstDraw)
        {
            if (stateGame == StateGame.Start)
            {
                if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
                {
                    if (!isStart_TimeCountDown_GameOver)
                    {
                        if (numCharacter_Physic == numCharacter_Physic_Idle)
                        {
                            if (numCharacter_Physic > 0)
                            {
                                isStart_TimeCountDown_GameOver = true;

                                if (coroutine_TimeCountDown != null)
                                {
                                    StopCoroutine(coroutine_TimeCountDown);
                                }
                                coroutine_TimeCountDown = StartCoroutine(Delay_GameOver());
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// After a 10-second wait, which uses scaled game time, every condition is checked again
    /// because the round may have been won, lost or reset meanwhile. Still all idle means Lose; any
    /// difference in the counts clears the latch, so Update can start a fresh countdown.
    /// </summary>
    public IEnumerator Delay_GameOver()
    {
        Debug.Log("Start_Delay_GameOver");
        yield return new WaitForSeconds(10);
        if (firstDraw)
        {
            if (stateGame == StateGame.Start)
            {
                if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
                {
                    if (isStart_TimeCountDown_GameOver)
                    {
                        if (numCharacter_Physic == numCharacter_Physic_Idle)
                        {
                            if (numCharacter_Physic > 0)
                            {
                                Lose();
                            }
                        }
                        else
                        {
                            // A character moved again: the next time all are idle starts a new
                            // countdown.
                            isStart_TimeCountDown_GameOver = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skipped when a prefab is missing, leaving that pool null; Increase_NumCut then tracks no
    /// lines but still counts the cut.
    /// </summary>
    public void Load_Object_Pool()
    {
        if (prefab_LineCut != null)
        {
            m_LineCut_Pool = LineCut_Pool.GetObjectPool(prefab_LineCut.gameObject, 5);
        }

        if (prefab_NumberHint != null)
        {
            m_NumberHint_Pool = NumberHint_Pool.GetObjectPool(prefab_NumberHint.gameObject, 3);
        }
    }


    /// <summary>
    /// True only on exact equality: with numCut_Sum 3, numCut_Cur 3 gives true while 2 gives false.
    /// </summary>
    public bool Check_Full_Cut()
    {
        if (numCut_Cur == numCut_Sum)
        {
            return true;
        }
        return false;
    }

    #region Load Level
    /// <summary>
    /// Swaps the level prefab but leaves stateGame at None; callers must follow with Reset_Game
    /// (LoadGame does, and Awake relies on Start) to reload limits and begin the round.
    /// </summary>
    public void LoadLevel()
    {
        stateGame = StateGame.None;

        numCharacter_Physic      = 0;
        numCharacter_Physic_Idle = 0;
        isStart_TimeCountDown_GameOver = false;
        if (coroutine_TimeCountDown != null)
        {
            StopCoroutine(coroutine_TimeCountDown);
        }
        // Start time of the attempt; Event_StartDrop measures the delay before the first action
        // from it.
        dateTime_Start = DateTime.Now;

        // A level with fewer than 3 stars that is already unlocked logs a replay-under-3-stars
        // event, and one with 0 stars also logs a plain replay event, so a 0-star level logs both.
        // The enum in each name is concatenated as its member name.
        if (UtilsGame.GetStarForLevel(UserObject.current_level) < 3)
        {
            if (UtilsGame.GetOpenLevelToMode() >= UserObject.current_level)
            {
                if(HandleFireBase.THIS != null)
                {
                    string eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_REPLAY_LESS_THAN_3_STAR";
                    HandleFireBase.THIS.LogEventWithFloat(eventname, "CLICK",1);
                }
                
            }
           
        }

        if (UtilsGame.GetStarForLevel(UserObject.current_level) == 0)
        {
            if (HandleFireBase.THIS != null)
            {
                string eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_REPLAY";
                HandleFireBase.THIS.LogEventWithFloat(eventname, "CLICK", 1);
            }
        }

        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            if (drawingManager != null)
            {
                drawingManager.SetDisActive_Pen();
            }



            // Cleared so the countdown waits for the first action on the new level.
            firstDraw = false;


            if (levelCreate_Controller != null)
            {
                // Destroy is deferred to the end of the frame, so the old and new level briefly
                // coexist.
                Destroy(levelCreate_Controller.gameObject);
            }

            // Path is built from the level number, for example level 7 gives
            // Levels/Mode_1/Level_7; a prefab must exist there, since the result is instantiated
            // without a null check.
            GameObject newLevel = Instantiate(Resources.Load("Levels/Mode_1/Level_" + UserObject.current_level, typeof(GameObject))) as GameObject;
            levelCreate_Controller = newLevel.GetComponent<LevelController>();
            if (levelCreate_Controller != null)
            {
                worldMap = levelCreate_Controller.levelInfor.worldMap;
                if (bGManager != null)
                {
                    bGManager.bg.sprite = bGManager.bg_sprites[(int)levelCreate_Controller.levelInfor.typeBg];
                }
                // The hint button is hidden when the level shows a hint itself or a replay hint is
                // active, and shown otherwise.
                if (levelCreate_Controller.levelInfor.showHint || showHint_Replay)
                {
                    uIManager.btnHint_UI.gameObject.SetActive(false);
                }
                else
                {
                    uIManager.btnHint_UI.gameObject.SetActive(true);
                }
            }
        }
        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
        {
            if (level_Cut != null)
            {
                Destroy(level_Cut.gameObject);
            }

            // Same loading rule as draw mode, under Levels/Mode_2.
            GameObject newLevel = Instantiate(Resources.Load("Levels/Mode_2/Level_" + UserObject.current_level, typeof(GameObject))) as GameObject;
            level_Cut = newLevel.GetComponent<Level_Cut>();
            firstDraw = false;
            if (level_Cut != null)
            {
                worldMap = level_Cut.level_Cut_Infor.worldMap;
                if (bGManager != null)
                {
                    bGManager.bg.sprite = bGManager.bg_sprites[(int)level_Cut.level_Cut_Infor.typeBg];
                }
                if (level_Cut.level_Cut_Infor.showHint || showHint_Replay)
                {
                    uIManager.btnHint_UI.gameObject.SetActive(false);
                }
                else
                {
                    uIManager.btnHint_UI.gameObject.SetActive(true);
                }
            }
        }
        
    }
    #endregion

    void Start()
    {
        // Cleared before Reset_Game opens the first round.
        showHint_Replay = false;
        Reset_Game();
    }

    /// <summary>
    /// Only the first action of a round in the Start state counts; it enables the countdown through
    /// firstDraw and raises OnStart.
    /// </summary>
    public void Event_StartDrop()
    {

        if(stateGame == StateGame.Start)
        {
            firstDraw = true;
            event_OnStart?.Invoke();

            TimeSpan timeSpan = DateTime.Now - dateTime_Start;
            double seconds = timeSpan.TotalSeconds;
            
            // Logged once: the stored first-play level turns nonzero here, so later rounds skip
            // this block.
            if(UtilsGame.GetOpenLevelToMode_FirstPlay() == 0)
            {
                UtilsGame.SetOpenLevelToMode_FirstPlay(UserObject.current_level);
                if (HandleFireBase.THIS != null)
                {
                    string eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_TIME_FIRST_PLAY_LESS_THAN_10";
                    // Seconds since LoadLevel are bucketed from the top: 35 gives greater-than-30,
                    // 25 gives less-than-30, exactly 20 gives less-than-20 and 8 gives
                    // less-than-10. The value itself is sent as the parameter name.
                    if (seconds > 30)
                    {
                        eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_TIME_FIRST_PLAY_GREATER_THAN_30";
                    }
                    else if (seconds > 20)
                    {
                        eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_TIME_FIRST_PLAY_LESS_THAN_30";
                    }
                    else if (seconds > 10)
                    {
                        eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_TIME_FIRST_PLAY_LESS_THAN_20";
                    }
                    else
                    {
                        eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_TIME_FIRST_PLAY_LESS_THAN_10";
                    }
                    HandleFireBase.THIS.LogEventWithFloat(eventname, seconds + "", 1);
                }
               
            }
            
        }
    }

    /// <summary>
    /// Each call counts one entry; the reload happens only on the call that makes the count equal
    /// listReTime.Count, so with 3 entries the third call reloads. With an empty list the count
    /// starts at 1 and cannot match.
    /// </summary>
    public void Check_List_ReTime()
    {
        countListReTime++;
        if (countListReTime == listReTime.Count)
        {
            LoadGame();
        }
    }
    public void LoadGame()
    {
        if (uIManager.panel_ReTime != null)
        {
            uIManager.panel_ReTime.SetActive(false);
        }
        // Order matters: the new level must exist before Reset_Game reads its levelNumber, ink and
        // cut limits.
        LoadLevel();
        Reset_Game();
    }

    /// <summary>
    /// True from StartReTime until the next Reset_Game.
    /// </summary>
    public bool startReTime;

    /// <summary>
    /// Starts the replay sequence without changing stateGame: it clears hints and the pen, raises
    /// OnReplay, sets the static isReplay flag, cancels and forgets the countdown and shows the
    /// replay panel; the reload waits for Check_List_ReTime.
    /// </summary>
    public void StartReTime()
    {
        HandTutorial_Hidden();
        uIManager.ClearHint();
        if (drawingManager != null)
        {
            drawingManager.SetDisActive_Pen();
        }
        startReTime = true;
        event_OnReplay?.Invoke();
        isReplay    = true;
        if (coroutine_TimeCountDown != null)
        {
            StopCoroutine(coroutine_TimeCountDown);
            coroutine_TimeCountDown = null;
        }
        if (uIManager.panel_ReTime != null)
        {
            uIManager.panel_ReTime.SetActive(true);
        }
    }

    #region Tutorial
    void HandTutorial_Hidden()
    {
        if (handTutorial != null)
        {
            handTutorial.SetActive(false);
        }
    }
    #endregion
    /// <summary>
    /// Begins a round on the level already loaded: replay bookkeeping is cleared, randomVaue is
    /// re-rolled, and the mode's limits are reloaded before UIManager.ResetGame runs and stateGame
    /// becomes Start.
    /// </summary>
    public void Reset_Game()
    {
        countListReTime = 0;
        listReTime.Clear();
        randomVaue = UnityEngine.Random.Range(0, 100);
        startReTime = false;
        HandTutorial_Hidden();
        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            checkWinWorldMap_3.Reset();
            directionCharacter.Reset();
            if (drawingManager != null)
            {
                drawingManager.ResetGame();
            }
            ink_Cur = 0;
            if (levelCreate_Controller != null)
            {
                ink_Sum        = levelCreate_Controller.levelInfor.Ink_Sum;
                // The loaded level's own number overwrites UserObject.current_level, which the
                // analytics names and the rating check in Win read.
                UserObject.current_level = levelCreate_Controller.levelInfor.levelNumber;
            }
            if (uIManager != null)
            {
                uIManager.ResetGame();
            }
        }
        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
        {
            checkWinWorldMap_3.Reset();
            directionCharacter.Reset();
            
            if (spriteSlicer2DController != null)
            {
                spriteSlicer2DController.ResetGame();
            }

            int lineCount = listLineCut.Count;
            if (lineCount > 0)
            {
                // Every tracked cut line goes back to the pool, and the list is emptied.
                for (int i = 0; i < lineCount; i++)
                {
                    listLineCut[i].ReturnToPool();
                }
                listLineCut.Clear();
            }
            // Cuts restart at zero while numCut_Sum comes from the level, so a level with
            // numberLine 4 allows four cuts.
            numCut_Cur = 0;

            if (level_Cut != null)
            {
                UserObject.current_level = level_Cut.level_Cut_Infor.levelNumber;
                numCut_Sum      = level_Cut.level_Cut_Infor.numberLine;
            }
            if (uIManager != null)
            {
                uIManager.ResetGame();
            }
        }

        stateGame = StateGame.Start;
        Debug.Log(stateGame);
    }

    /// <summary>
    /// Restarts the current level in place without reinstantiating the prefab, unlike LoadGame.
    /// </summary>
    public void RePlay()
    {
        // The pending game-over countdown ends with the round it was started for.
        isStart_TimeCountDown_GameOver = false;
        if (coroutine_TimeCountDown != null)
        {
            StopCoroutine(coroutine_TimeCountDown);
        }
        Reset_Game();
    }


    /// <summary>
    /// Shows the win sequence. With win effects present, a boss win also plays winFXController at
    /// the given position, and the fireworks play in every case; the follow-up screen is chosen
    /// once they finish. Without winFXController the same choice is made immediately.
    /// </summary>
    public void Win(Vector3 position, bool hasBoss = false)
    {
        stateGame = StateGame.Win;

        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            // drawingManager must exist in draw mode, since it is used here without a null check.
            drawingManager.SetDisActive_Pen();
        }
        if (uIManager.winFXController != null)
        {
            if (hasBoss)
            {
                uIManager.winFXController.gameObject.transform.position = position;
                uIManager.winFXController.gameObject.SetActive(true);
                uIManager.winFXController.showFxWinner(() =>
                {

                });
            }

                uIManager.winFX_Effect_Win_FireWork.gameObject.SetActive(true);
                uIManager.winFX_Effect_Win_FireWork.showFxWinner(() =>
                {
                    if (!UtilsGame.isRate())
                    {
                        // Unrated players see the rating popup on level 15 and on multiples of 40,
                        // so 40 and 80 show it while 41 goes to the normal win screen.
                        if (UserObject.current_level == 15 || UserObject.current_level % 40 == 0)
                        {
                            uIManager.rateGame.SetActive(true);
                        }
                        else
                        {
                            uIManager.Win();
                        }
                    }
                    else
                    {
                        uIManager.Win();
                    }
                });
            
            
        }
        else
        {
            if (!UtilsGame.isRate())
            {
                if (UserObject.current_level == 15 || UserObject.current_level % 40 == 0)
                {
                    uIManager.rateGame.SetActive(true);
                }
                else
                {
                    uIManager.Win();
                }
            }
            else
            {
                uIManager.Win();
            }
        }
        
    }

    /// <summary>
    /// Guards on Start so only the first win of a round acts. stateGame is set to Win before Win
    /// runs, so a Lose arriving later in the same round is ignored.
    /// </summary>
    public void EffectWin(Transform m_transform, bool hasBoss = false)
    {
        if (stateGame == StateGame.Start)
        {
            event_OnWin?.Invoke();


            if (coroutine_TimeCountDown != null)
            {
                StopCoroutine(coroutine_TimeCountDown);
            }
            HandTutorial_Hidden();
            stateGame = StateGame.Win;
            if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
            {
                drawingManager.SetDisActive_Pen();
            }
            Win(m_transform.position, hasBoss);
        }
    }

    /// <summary>
    /// Acts only from Start, so losing after a win or a second loss does nothing. It raises OnLose,
    /// cancels the countdown, marks GameOver and then reports the loss to UIManager.
    /// </summary>
    public void Lose()
    {
        if (stateGame == StateGame.Start)
        {
            event_OnLose?.Invoke();
            if (coroutine_TimeCountDown != null)
            {
                StopCoroutine(coroutine_TimeCountDown);
            }
            HandTutorial_Hidden();
            Debug.Log("You Lose!");
            stateGame = StateGame.GameOver;

            if (HandleFireBase.THIS != null)
            {
                if (showHint)
                {
                    showHint = false;
                    string eventname = "INGAME_"+ UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_USE_HINT_LOSE";
                    HandleFireBase.THIS.LogEventWithFloat(eventname, "CLICK", 1);
                }

            }

            if (HandleFireBase.THIS != null)
            {
                // The else-if chain logs at most one booster-loss event per loss, even when
                // several booster flags are set.
                if (uIManager.boolIncreaseInk)
                {
                    string eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_USE_BOOSTER_LOSE";
                    HandleFireBase.THIS.LogEventWithFloat(eventname, "CLICK", 1);
                }
                else  if (uIManager.boolDecreaseClock)
                {
                    string eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_USE_BOOSTER_LOSE";
                    HandleFireBase.THIS.LogEventWithFloat(eventname, "CLICK", 1);
                }
                else if(uIManager.boolIncreaseNumberCut)
                {
                    string eventname = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_USE_BOOSTER_LOSE";
                    HandleFireBase.THIS.LogEventWithFloat(eventname, "CLICK", 1);
                }
               

            }

            if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
            {
                drawingManager.SetDisActive_Pen();
            }
            uIManager.Lose();
        }
    }

    /// <summary>
    /// Local wall-clock time taken by LoadLevel.
    /// </summary>
    public DateTime dateTime_Start;

    /// <summary>
    /// Adds valueInk to ink_Cur and re-rates the stars from the slider value UIManager sets from
    /// it. Calls in cut mode or after the round ends return early.
    /// </summary>
    public void Decrease_Ink(float valueInk)
    {
        if (stateGame == StateGame.GameOver || stateGame == StateGame.Win || UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
        {
            return;
        }
        ink_Cur += valueInk;
        uIManager.SetInk_Current(ink_Cur);
        // Thresholds are tested from the top: with star_3 0.7, star_2 0.4 and star_1 0.1, a slider
        // value of 0.5 gives two stars. Falling below star_1 loses the round.
        if (uIManager.slider_Ink.value >= uIManager.star_3)
        {
            uIManager.objStar_1.gameObject.SetActive(true);
            uIManager.objStar_2.gameObject.SetActive(true);
            uIManager.objStar_3.gameObject.SetActive(true);
            uIManager.numStar = 3;
        }
        else
        {
            if (uIManager.slider_Ink.value >= uIManager.star_2)
            {
                uIManager.objStar_1.gameObject.SetActive(true);
                uIManager.objStar_2.gameObject.SetActive(true);
                uIManager.objStar_3.gameObject.SetActive(false);
                uIManager.numStar = 2;
            }
            else
            {
                if (uIManager.slider_Ink.value >= uIManager.star_1)
                {
                    uIManager.objStar_1.gameObject.SetActive(true);
                    uIManager.objStar_2.gameObject.SetActive(false);
                    uIManager.objStar_3.gameObject.SetActive(false);
                    uIManager.numStar = 1;
                }
                else
                {
                    // Lose switches stateGame to GameOver, so every later call returns at the
                    // first check.
                    Lose();
                    Debug.Log("1");

                    uIManager.objStar_1.gameObject.SetActive(false);
                    uIManager.objStar_2.gameObject.SetActive(false);
                    uIManager.objStar_3.gameObject.SetActive(false);
                    uIManager.numStar = 0;
                }
            }
        }
    }

    #region Cut

    /// <summary>
    /// Each VectorCut gets a pooled line drawn from its start to end point and kept in listLineCut.
    /// The cut count rises by one per call however many vectors arrive, so two vectors draw two
    /// lines but add one cut.
    /// </summary>
    public void Increase_NumCut(List<VectorCut> listVectorCut)
    {
        for (int i = 0; i < listVectorCut.Count; i++)
        {
            PositionLineCut positionLineCut = new PositionLineCut(listVectorCut[i].startPoint, listVectorCut[i].endPoint);
            if (m_LineCut_Pool != null)
            {
                LineCut_Object lineCut_Object = instance.m_LineCut_Pool.Pop(positionLineCut);
                listLineCut.Add(lineCut_Object.lineCut_Controller);
            }

        }


        if (uIManager.boolIncreaseNumberCut)
        {
            // With the extra-cut booster active and numCut_Increase at 0, UseIncrease_Cut runs
            // instead of the increment, so that cut does not raise numCut_Cur here.
            if (numCut_Increase == 0)
            {
                uIManager.UseIncrease_Cut();
            }
            else
            {
                numCut_Cur++;
                uIManager.SetCut();
                Debug.Log("OK :" + numCut_Cur);
            }
        }
        else
        {
            numCut_Cur++;
            uIManager.SetCut();
        }
    }

    /// <summary>
    /// True while cuts remain: with numCut_Sum 3, numCut_Cur 2 gives true and 3 gives false.
    /// </summary>
    public bool isChekedCut()
    {
        if (numCut_Cur < numCut_Sum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raises the star count by one but not past the level's numStar; level_Cut must be loaded.
    /// </summary>
    public void IncreaseStar()
    {
        if (uIManager.numStar < instance.level_Cut.level_Cut_Infor.numStar)
        {
            uIManager.numStar++;
        }
    }

    /// <summary>
    /// The star effect plays only when imgStar is set, while SetStar always runs.
    /// </summary>
    public void ShowStar()
    {
        if (uIManager.imgStar != null)
        {
            uIManager.EffectStar();
        }
        uIManager.SetStar();
    }

    #endregion

    /// <summary>
    /// Collision flags accumulate across calls until Reset_Game resets the checker, so the cat and
    /// dog may arrive in separate calls. Other tags set nothing but still trigger the check, and
    /// repeat wins are filtered by EffectWin's state guard.
    /// </summary>
    public void Check_Win_WorldMap_3(Transform m_transform, string tag_Character, bool hasBoss = false)
    {
        if (tag_Character == "Character_Cat")
        {
            checkWinWorldMap_3.Collision_Cat = true;
        }
        if (tag_Character == "Character_Dog")
        {
            checkWinWorldMap_3.Collision_Dog = true;
        }
        if (checkWinWorldMap_3.CheckWin())
        {
            EffectWin(m_transform, hasBoss);
        }
    }
}
