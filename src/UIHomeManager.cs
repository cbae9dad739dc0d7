/*
 * Runs the home screen. On start it loads the saved coins, stars, boosters, free spins and chosen
 * shop skins into UserObject statics, removes timed skins that have run out, and decides whether
 * to queue the daily bonus, a free spin or the VIP combo offer. It then resets the notification
 * badges and slides the home panels in with DOTween. The typerHome field records which screen is
 * showing. The shop, mission and spin handlers check it before they start their tween chains, and
 * set it either at once or when the chain ends. Shared game state lives in the UserObject,
 * UtilsGame and RootManager statics, which these handlers read and refresh.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class UIHomeManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so any script can reach this home manager once the scene has awakened.
    /// </summary>
    public static UIHomeManager _instance;
    /// <summary>
    /// The screen state for the home scene. The opening slide in Start and the transition handlers
    /// change it. Escape, ClickShop and ClickMission act only when it equals HOME, and
    /// BackShopToHome chooses its return path from it.
    /// </summary>
    TYPE_SCREEN typerHome;

    /// <summary>
    /// The Start states of these two tutorials hold back the daily bonus, the free spin and the VIP
    /// offer in Start; AcceptTeamsOfServies starts both tutorials.
    /// </summary>
    public TutorialManager tutorialManager;
    public TutorialAfterIntro tutorialAfterIntro;
    [Header ("HOME UI ")]
    public CanvasGroup canvasRootHome;
    public RectTransform rootHome;
    public RectTransform topHome;
    public RectTransform centerHome;
    public RectTransform bottomHome;

    public CanvasGroup cavasMission;
    public RectTransform mission;

    [Header ("SHOP_UI ")]
    public CanvasGroup canvasRootShop;
    public RectTransform rootShop;
    public RectTransform topShop;

    [Header ("LEADER_UI")]
    [Header ("DIALOG ")]
    public GameObject rateGameDialog;
    public GameObject settingDialog;
    public GameObject bonusDialog;
    public ComboManager comboDialog;
    public DailyReward dailyReward;
    public GameObject changeNickName;

    [Header ("BUTTON ")]
    public Image btn_loginFace;
    public Text txt_facebook_timer;

    [Header ("SOUND/ MUSIC")]
    public SettingDialog setting;

    [Header ("Thong tin user")]
    public Text txt_name;
    public Image avatar;
    public Text txt_starUser;

    /// <summary>
    /// Passed to RootManager.setTextCoin on start and again whenever a panel returns to home.
    /// </summary>
    public List<TextCoinEmpty> textEmpties;

    public CanvasGroup canvasSpin;
    /// <summary>
    /// The spin screen is shown and hidden through its own DialogManager and CanvasGroup components
    /// as well as through canvasSpin.
    /// </summary>
    public FortuneWheelManager spin;

    [Header("Notification Home")]
    public GameObject root_Noti_Spin;
    public GameObject root_Noti_Shop;
    public GameObject root_Noti_Achievement;
    public GameObject root_Noti_leadboader;
    public GameObject root_Noti_Mission;


    public Text txt_noti_spin;
    public Text txt_Noti_Shop;
    public Text txt_Noti_Achievement;
    public Text txt_Noti_Leaderboard;
    public Text txt_Noti_Mission;
    public GameObject loadingGame;

    public TextCoinFly prefab_TextCoin;
    /// <summary>
    /// Built in Start from prefab_TextCoin, and left null when no prefab is assigned.
    /// </summary>
    [HideInInspector] public TextCoinFly_Pool m_TextCoin_Pool;

    /// <summary>
    /// Shows short text messages for the no-VIP-package case and for a failed login.
    /// </summary>
    public MessengWaiting messengerWaiting;

    /// <summary>
    /// Activated only on first launch when the terms have not been accepted yet; accepting them
    /// goes through AcceptTeamsOfServies.
    /// </summary>
    public GameObject teamsOfServies;

    public static int backCount = 0;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before any Start in the scene, so other scripts can use _instance from their
        // Start. The play mode is also reset to ALL each time the home scene loads.
        _instance = this;
        UtilsGame.type_mode = UtilsGame.TYPE_MODE.ALL;
    }

    /// <summary>
    /// Handle to the avatar download coroutine. It is stopped before a new one starts, so two
    /// downloads cannot both write the avatar sprite.
    /// </summary>
    Coroutine coroutineLogin;
	void Start ()
    {
        // Analytics is optional here; every Firebase call in this class is skipped when
        // HandleFireBase.THIS is null.
        if(HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogCurrentScreen ("Screen_Home", "main");
        }
        if(prefab_TextCoin != null)
        {
            m_TextCoin_Pool = TextCoinFly_Pool.GetObjectPool (prefab_TextCoin.gameObject, 2);
        }

        UtilsGame.type_scene = UtilsGame.TYPE_SCENE.SCENE_HOME;
        // Runs before the GetTyperForItem calls below, so a skin that expired on this launch has
        // already lost its selection when the chosen skins are read.
        RemoveExpiredItems ();
        RootManager.Instance.currentDataFree = RootManager.Instance.GetNewData (RootManager.Instance.prefabFree);
        RootManager.Instance.currentDataSkin = RootManager.Instance.GetNewData (RootManager.Instance.prefabSkin);

        spin.InitSpin ();

        // Each category resolves to its selected skin, or to that category's _00 item when nothing
        // is selected.
        UserObject.type_cat = GetTyperForItem (UserObject.ROOT_SHOP_VALUE.CAT);
        UserObject.type_dog = GetTyperForItem (UserObject.ROOT_SHOP_VALUE.DOG);
        UserObject.type_bg = GetTyperForItem (UserObject.ROOT_SHOP_VALUE.BG);
        UserObject.type_pen = GetTyperForItem (UserObject.ROOT_SHOP_VALUE.PEN);
        UserObject.type_knife = GetTyperForItem (UserObject.ROOT_SHOP_VALUE.KINIFE);
        UserObject.type_skill_pie = GetTyperForItem (UserObject.ROOT_SHOP_VALUE.PIE);
        UserObject.type_skill_ball = GetTyperForItem (UserObject.ROOT_SHOP_VALUE.BALL);

        if (MusicManager.Instance != null)
        {
            MusicManager.Instance.MusicPlay ();
        }

        // Loads the saved values into UserObject statics. The star text, the badges and the
        // RootManager coin texts below all read these.
        UserObject.Coin = UtilsGame.GetUserCoin ();
        UserObject.Star = UtilsGame.GetStarALLGAME ();
        UserObject.nBooster_Incer_ink = UtilsGame.GetItemBooster ("KEY_BOOSTER_INK");
        UserObject.nBooster_Reduce_time = UtilsGame.GetItemBooster ("KEY_BOOSTER_TIMER");
        UserObject.nBooster_Incer_cut = UtilsGame.GetItemBooster ("KEY_BOOSTER_CUT");
        UserObject.nBooster_Incre_Cut_USED = UtilsGame.GetItemBooster ("KEY_BOOSTER_CUT_USED");
        UserObject.spinFree = UtilsGame.GetSpinFree ();


        // On first launch isInstall is false, so the install is recorded and the terms dialog may
        // be shown instead; neither the daily bonus nor the VIP offer runs on that launch.
        if (UtilsGame.isInstall ())
        {
            // Only the day of the year is compared. With a saved day of 365 and today 1, the gap
            // is 364, so a year change still counts as a new day.
            int bonusDay = UtilsGame.GetDateBouns ();
            if (Mathf.Abs (System.DateTime.Today.DayOfYear - bonusDay) >= 1)
            {
                // typerHome is still at its default here because the opening slide only sets it to
                // HOME when its tween completes, so this branch relies on HOME being the enum's
                // default value. While either tutorial is at its Start state, the bonus and the free
                // spin wait for a later home start (the day is not yet recorded); the rest of Start runs.
                if (typerHome == TYPE_SCREEN.HOME && tutorialAfterIntro.stateTutorial != StateTutorial.Start && tutorialManager.stateTutorial != StateTutorial.Start)
                {
                    if (!rateGameDialog.gameObject.activeInHierarchy && !settingDialog.gameObject.activeInHierarchy && !bonusDialog.gameObject.activeInHierarchy)
                    {
                        StartCoroutine (DelayBonus ());
                    }
                    // The free spin is granted on a new day even when a dialog is already open and
                    // the bonus popup is skipped.
                    UserObject.spinFree += 1;
                    // Saves the incremented free-spin count.
                    UtilsGame.SetSpinFree ();
                }
            }
            else
            {
                // isOpenApp is cleared only after the VIP offer check, so the combo prompt appears
                // at most once per app session on same-day launches. While a tutorial is at its
                // Start state the flag stays set, and the offer is tried again on the next home visit.
                if (UserObject.isOpenApp && tutorialAfterIntro.stateTutorial != StateTutorial.Start && tutorialManager.stateTutorial != StateTutorial.Start)
                {
                    // The VIP combo prompt is queued only when ComboManager reports that the
                    // package key built here has not been bought.
                    if (!ComboManager.isBuyVipPackager ("packagerunder_" + 1))
                    {
                        StartCoroutine (DelayVipCombox ());
                    }
                    UserObject.isOpenApp = false;
                }

            }
        }
        else
        {
            // Marks the install and, if the terms were never accepted, shows the terms dialog and
            // records that it was shown.
            UtilsGame.setInstall (true);
            if (!UtilsGame.isTeamOfServies ())
            {
                teamsOfServies.SetActive (true);
                UtilsGame.SetTeamOfServies ();
            }
        }

        // Shown as collected stars over the maximum, for example "12/90".
        txt_starUser.text = UserObject.Star.ToString () + "/" + (UtilsGame.GetMaxStar ());

        // Hands these text fields to RootManager, which then writes coin and star values into
        // them.
        RootManager.Instance.setTextCoin (textEmpties);
        RootManager.Instance.setTextStar (txt_starUser);
        RootManager.Instance.setCoinUser ();

        // Callback kept by RootManager. It can only turn the spin badge on, when spins are above
        // zero, and never hides it.
        RootManager.Instance.pushSpinNotification (() => {
            if (UserObject.spinFree > 0)
            {
                root_Noti_Spin.SetActive (true);
                txt_noti_spin.text = UserObject.spinFree.ToString ();
            }
        });

        // Fills in the login button and name after a one-second wait, once the panels have started
        // moving.
        StartCoroutine (DelayShowLogin (2f));

        // Hides every badge except the mission badge, then turns each one back on from the current
        // state below.
        root_Noti_Shop.SetActive (false);
        root_Noti_Spin.SetActive (false);
        root_Noti_Achievement.SetActive (false);
        root_Noti_leadboader.SetActive (false);

        // Same logic as UpdateSpin. A negative count is set to zero in memory only; it is not
        // saved here.
        if (UserObject.spinFree > 0)
        {
            root_Noti_Spin.SetActive (true);
            txt_noti_spin.text = UserObject.spinFree.ToString ();
        }
        else
        {
            if (UserObject.spinFree < 0)
            {
                UserObject.spinFree = 0;
            }
            root_Noti_Spin.SetActive (false);
        }

        // The shop badge appears at 2500 coins or more: 2500 shows "1", while 2499 leaves it
        // hidden.
        if (UserObject.Coin >= 2500)
        {
            root_Noti_Shop.SetActive (true);
            txt_Noti_Shop.text = "1";
        }

        // On a new day of the year ClearData is called and today is saved as the mission day. The
        // mission badge is recounted only when the day is unchanged.
        int missionDay = UtilsGame.getDayMission ();
        int current_day = System.DateTime.Today.DayOfYear;
        if (missionDay != current_day)
        {
            UtilsGame.ClearData ();
            UtilsGame.setDayMission (current_day);
        }
        else
        {
            UpdateMission ();
        }

        // start game
        bottomHome.anchoredPosition = new Vector2 (0f, -1200f);
        // The panels start off screen, with the root at x -1920, the top at y 1000 and the bottom
        // at y -1200. The root slides in over 0.3 s, then the top and bottom move together to 0
        // and -466, and the state becomes HOME.
        rootHome.anchoredPosition = new Vector2 (-1920f, 0f);
        topHome.anchoredPosition = new Vector2 (0, 1000f);
        canvasRootHome.alpha = 1f;
        canvasRootHome.blocksRaycasts = true;
        rootHome.DOAnchorPosX (0f, 0.3f).OnComplete (() =>
        {
            topHome.DOAnchorPosY (0f, 0.3f);
            bottomHome.DOAnchorPosY (-466f, 0.3f);
            typerHome = TYPE_SCREEN.HOME;

        });

        // Hides the shop, mission and spin canvases and stops them blocking raycasts, so only the
        // home canvas takes input.
        canvasRootShop.alpha = 0f;
        canvasRootShop.blocksRaycasts = false;
        cavasMission.alpha = 0f;
        cavasMission.blocksRaycasts = false;
        canvasSpin.alpha = 0f;
        canvasSpin.blocksRaycasts = false;

        AdsManager.InstanceAds.showBanner ();
    }

    /// <summary>
    /// The 1.5 s wait is longer than the 0.6 s of the two chained slides in Start, so the bonus
    /// dialog opens after the home panels settle.
    /// </summary>
    IEnumerator DelayBonus()
    {
        yield return new WaitForSeconds (1.5f);
        bonusDialog.gameObject.SetActive (true);
    }

    IEnumerator DelayVipCombox()
    {
        yield return new WaitForSeconds (1.5f);
        showCombo ();

    }

    /// <summary>
    /// Escape, which is also the Android back key, only toggles the rate dialog, and only on the
    /// home screen. An open dialog is closed through its DialogManager; otherwise it is opened.
    /// </summary>
    private void Update ()
    {
        if (Input.GetKeyDown (KeyCode.Escape) && typerHome == TYPE_SCREEN.HOME)
        {
            if (rateGameDialog.activeInHierarchy)
            {
                rateGameDialog.GetComponent<DialogManager> ().CloseDialog ();
            }
            else
            {
                rateGameDialog.SetActive (true);
            }
        }
    }

    /// <summary>
    /// When GetTutorial_After_Intro returns 0, the click moves the after-intro tutorial on: level 1
    /// and draw mode are set, the tutorial is stopped with index 0, and its "PlayGame_Mode1" step
    /// ends once the Spine "Start" animation on track 1 completes. In every other case the map
    /// scene is loaded after the animation.
    /// </summary>
    public void ClickDrawing(SkeletonGraphic skeletonGraphic)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Mode_Draw", "Click", 1);
        }
        if (UtilsGame.GetTutorial_After_Intro () == 0)
        {
            UserObject.current_level = 1;
            UtilsGame.type_mode = UtilsGame.TYPE_MODE.TYPE_DRAW;
            if (tutorialAfterIntro)
            {
                tutorialAfterIntro.StopTutorial (0);
            }

            skeletonGraphic.AnimationState.SetAnimation (1, "Start", false).Complete += delegate(Spine.TrackEntry entry) {
                if (tutorialAfterIntro)
                {
                    tutorialAfterIntro.Tutorial_Step_End ("PlayGame_Mode1");
                }
            };
        }
        else
        {
            // LoadSceneAsync activates the new scene on a later frame, so the mode and scene
            // statics set just after it are already in place when the map's scripts run.
            skeletonGraphic.AnimationState.SetAnimation (1, "Start", false).Complete += delegate(Spine.TrackEntry entry) {
                    UserObject.current_level = 0;
                    LoadSceneGame ("ScreenMap");
                    UtilsGame.type_mode = UtilsGame.TYPE_MODE.TYPE_DRAW;
                    UtilsGame.type_scene = UtilsGame.TYPE_SCENE.SCENE_MAP;
                };
        }
    }
    /// <summary>
    /// Mirrors ClickDrawing for cut mode: tutorial index 1, step "PlayGame_Mode2", and the same map
    /// load afterwards.
    /// </summary>
    public void ClickLove(SkeletonGraphic skeletonGraphic)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Mode_Love", "Click", 1);
        }
        if (UtilsGame.GetTutorial_After_Intro () == 0)
        {
            UserObject.current_level = 1;
            UtilsGame.type_mode = UtilsGame.TYPE_MODE.TYPE_CUT;
            if (tutorialAfterIntro)
            {
                tutorialAfterIntro.StopTutorial (1);
            }
            skeletonGraphic.AnimationState.SetAnimation (1, "Start", false).Complete += delegate(Spine.TrackEntry entry) {
                if (tutorialAfterIntro)
                {
                    tutorialAfterIntro.Tutorial_Step_End ("PlayGame_Mode2");
                }
            };
        }
        else
        {
            skeletonGraphic.AnimationState.SetAnimation (1, "Start", false).Complete += delegate(Spine.TrackEntry entry) {
                    UserObject.current_level = 0;
                    LoadSceneGame ("ScreenMap");
                    UtilsGame.type_mode = UtilsGame.TYPE_MODE.TYPE_CUT;
                    UtilsGame.type_scene = UtilsGame.TYPE_SCENE.SCENE_MAP;
                };
        }
    }

    /// <summary>
    /// Opens settings, then calls AdsManager.ShowInterstitalsCount, as most of the back and dialog
    /// handlers here do.
    /// </summary>
    public void ClickSetting()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }

        if (settingDialog != null)
        {
            settingDialog.SetActive (true);
        }
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount ();
        }
    }

    public void ClickShop()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }

        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Shop", "Click", 1);
        }

        // Works only from HOME. The state becomes SHOP at once, so another click during the
        // animation is ignored. The shop is placed off screen at x 1920 with its top at y 200. The
        // home top and bottom move out, then the home root slides left, then the shop slides in
        // and its top drops to y 30.
        if (typerHome == TYPE_SCREEN.HOME)
        {
            tutorialManager.Tutorial_Step_End (UserObject.current_level, UtilsGame.type_mode, UtilsGame.type_scene);
            Debug.Log ("Log");
            typerHome = TYPE_SCREEN.SHOP;

            canvasRootShop.alpha = 1f;
            canvasRootShop.blocksRaycasts = true;
            topShop.anchoredPosition = new Vector2 (0f, 200f);
            rootShop.anchoredPosition = new Vector2 (1920f, 0f);

            topHome.DOLocalMoveY (1200f, 0.3f);
            canvasRootShop.GetComponent<ShopManager> ().show ();

            bottomHome.DOLocalMoveY (-1200f, 0.3f).OnComplete (() =>
            {
                rootHome.DOAnchorPosX (-1920f, 0.3f).OnComplete (() =>
                {
                    rootShop.DOLocalMoveX (0f, 0.3f).OnComplete (() =>
                    {
                        topShop.DOAnchorPosY (30f, 0.3f);
                    });

                    // The home canvas is hidden only after the home root has finished sliding out.
                    canvasRootHome.alpha = 0f;
                    canvasRootHome.blocksRaycasts = false;
                });
            });
        }
    }

    /// <summary>
    /// From SHOP the slides run in reverse and the state becomes HOME only at the end, where the
    /// coin and star texts are re-bound and the star count is read again from storage. From
    /// SHOP_FORM_SPIN the shop slides away and the spin screen opens again over home. UpdateShop
    /// runs at once in both cases.
    /// </summary>
    public void BackShopToHome()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }

        if (typerHome == TYPE_SCREEN.SHOP)
        {
            topShop.DOAnchorPosY (200f, 0.3f).OnComplete (() =>
            {
                rootShop.DOAnchorPosX (1920f, 0.3f);
                canvasRootHome.blocksRaycasts = true;
                canvasRootHome.alpha = 1f;
                rootHome.DOAnchorPosX (0f, 0.3f).OnComplete (() =>
                {
                    topHome.DOAnchorPosY (0f, 0.3f);
                    bottomHome.DOAnchorPosY (-466f, 0.3f);
                    typerHome = TYPE_SCREEN.HOME;
                    RootManager.Instance.setTextCoin (textEmpties);
                    RootManager.Instance.setTextStar (txt_starUser);
                    RootManager.Instance.setCoinUser ();
                    UserObject.Star = UtilsGame.GetStarALLGAME ();
                    txt_starUser.text = UserObject.Star.ToString () + "/" + (UtilsGame.GetMaxStar ());

                    canvasRootShop.blocksRaycasts = false;
                    canvasRootShop.alpha = 0f;

                });
            });
        }
        else if (typerHome == TYPE_SCREEN.SHOP_FORM_SPIN)
        {
            // Set before the tween, so ShowSpin(1) then makes home the canvas that the spin screen
            // returns to.
            typerHome = TYPE_SCREEN.HOME;
            topShop.DOAnchorPosY (200f, 0.3f).OnComplete (() =>
            {
                rootShop.DOAnchorPosX (1920f, 0.3f);
                canvasRootShop.blocksRaycasts = false;
                canvasRootShop.alpha = 0f;
                ShowSpin (1);
            });
        }
        UpdateShop ();

        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount ();
        }
    }

    /// <summary>
    /// Opens the shop straight from the spin screen with no home slide. The home canvas is hidden
    /// directly, spin is closed through CloseDialogNoBack and its CanvasGroup is zeroed, and
    /// SHOP_FORM_SPIN makes BackShopToHome return to the spin screen.
    /// </summary>
    public void ClickShopFormSpin()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }

        typerHome = TYPE_SCREEN.SHOP_FORM_SPIN;
        canvasRootHome.alpha = 0f;
        canvasRootHome.blocksRaycasts = false;
        canvasRootShop.alpha = 1f;
        canvasRootShop.blocksRaycasts = true;
        rootShop.gameObject.SetActive (true);
        topShop.anchoredPosition = new Vector2 (0f, 200f);
        rootShop.anchoredPosition = new Vector2 (1920f, 0f);

        spin.GetComponent<DialogManager> ().CloseDialogNoBack ();
        canvasRootShop.GetComponent<ShopManager> ().show ();

        rootShop.DOLocalMoveX (0f, 0.3f).OnComplete (() =>
        {
            topShop.DOAnchorPosY (30f, 0.3f);
        });

        spin.GetComponent<CanvasGroup> ().alpha = 0f;
        spin.GetComponent<CanvasGroup> ().blocksRaycasts = false;
    }

    /// <summary>
    /// Plays the click sound and calls the ad manager; no panels are moved.
    /// </summary>
    public void BackLeaderToHome()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount ();
        }
    }

    /// <summary>
    /// Unlike BackShopToHome, this does not check the state. The mission panel slides to x 1920
    /// while the home root slides in. HOME and the hidden mission canvas are set when the slide
    /// ends, while the mission badge is recounted at once.
    /// </summary>
    public void BackMissionToHome()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }

        mission.DOAnchorPosX (1920f, 0.3f);
        canvasRootHome.blocksRaycasts = true;
        canvasRootHome.alpha = 1f;
        rootHome.DOAnchorPosX (0f, 0.3f).OnComplete (() =>
        {
            topHome.DOAnchorPosY (0f, 0.3f);
            bottomHome.DOAnchorPosY (-466f, 0.3f);
            typerHome = TYPE_SCREEN.HOME;
            RootManager.Instance.setTextCoin (textEmpties);
            RootManager.Instance.setTextStar (txt_starUser);
            cavasMission.alpha = 0f;
            cavasMission.blocksRaycasts = false;
        });
        UpdateMission ();
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount ();
        }
    }


    /// <summary>
    /// Works only from HOME. The state becomes ACHIEVEMENT. OnEnable is called directly on the
    /// MissionManager child so the panel refreshes every time it is opened, and the panel starts at
    /// x 2100 before it slides to 0 once the home root has left.
    /// </summary>
    public void ClickMission()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Screen_Mission", "Click", 1);
        }
        if (typerHome == TYPE_SCREEN.HOME)
        {
            typerHome = TYPE_SCREEN.ACHIEVEMENT;
            cavasMission.alpha = 1f;
            cavasMission.blocksRaycasts = true;
            cavasMission.GetComponentInChildren<MissionManager> ().OnEnable ();

            mission.anchoredPosition = new Vector2 (2100f, 0f);

            topHome.DOLocalMoveY (1200f, 0.3f);

            bottomHome.DOLocalMoveY (-1200f, 0.3f).OnComplete (() =>
            {
                rootHome.DOAnchorPosX (-1920f, 0.3f).OnComplete (() =>
                {
                    mission.DOLocalMoveX (0f, 0.3f);
                    canvasRootHome.alpha = 0f;
                    canvasRootHome.blocksRaycasts = false;
                });
            });
        }
    }

    /// <summary>
    /// Uses Unity's Social API. When the user is not authenticated, the leaderboard UI opens only
    /// after a successful sign-in; a failure is only logged.
    /// </summary>
    public void ClickLeaderBoard()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Screen_Leaderboard", "Click", 1);
        }
        if (!UnityEngine.Social.localUser.authenticated)
        {

            UnityEngine.Social.localUser.Authenticate ((bool success) =>
            {
                if (success)
                {
                    Debug.unityLogger.Log ("GSP", "LOGIN THANH CONG");
                    UnityEngine.Social.ShowLeaderboardUI ();

                }
                else
                {
                    Debug.unityLogger.Log ("GSP", "LOGIN THAT BAI");
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI ();
        }
    }

    /// <summary>
    /// Opens the store page built from Application.identifier.
    /// </summary>
    public void OpenRate()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        Application.OpenURL ("http://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void QuitGame()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        Application.Quit ();
    }

    /// <summary>
    /// When sceneID is 0 the spin screen was opened from the shop: the shop canvas is hidden and
    /// given to DialogManager.setCanvasBack. Any other value does the same with the home canvas.
    /// The current tutorial step ends before the spin screen is shown.
    /// </summary>
    public void ShowSpin(int sceneID)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Screen_Spin", "Click", 1);
        }
        if (tutorialManager != null)
        {
            tutorialManager.Tutorial_Step_End (UserObject.current_level, UtilsGame.type_mode, UtilsGame.type_scene);
        }
        if (spin != null)
        {
            canvasSpin.blocksRaycasts = true;
            canvasSpin.alpha = 1f;
            if (sceneID == 0)
            {
                canvasRootShop.blocksRaycasts = false;
                canvasRootShop.alpha = 0f;
                spin.GetComponent<DialogManager> ().setCanvasBack (canvasRootShop);
            }
            else
            {
                canvasRootHome.blocksRaycasts = false;
                canvasRootHome.alpha = 0f;
                spin.GetComponent<DialogManager> ().setCanvasBack (canvasRootHome);
            }
            spin.GetComponent<DialogManager> ().show ();
            spin.showSpin ();
        }
    }

    /// <summary>
    /// Restores a canvas hidden by the transitions above. A null or destroyed canvas is ignored
    /// through Unity's bool conversion.
    /// </summary>
    public void ActiveScene(CanvasGroup canvas)
    {
        if (canvas)
        {
            canvas.alpha = 1f;
            canvas.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// The combo dialog opens only when isBuyComboxShow returns true; otherwise a waiting message
    /// is shown. The ad call runs in both cases.
    /// </summary>
    public void showCombo()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Screen_Combo", "Click", 1);
        }

        if (comboDialog != null && comboDialog != null)
        {
            if (comboDialog.isBuyComboxShow ())
            {
                comboDialog.gameObject.SetActive (true);
            }
            else
            {
                if (messengerWaiting != null)
                {
                    messengerWaiting.gameObject.SetActive (true);
                    messengerWaiting.showTextWaiting ("Currently there are no vip packages! Thank you");
                }
            }
        }
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount ();
        }
    }

    public void showChangeNickName()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }

        if (changeNickName != null)
        {
            changeNickName.SetActive (true);
        }
    }

    /// <summary>
    /// On success, the first Facebook login that has not been rewarded adds 1000 coins through
    /// AddCoinAnimation from trans.position, and the saved flag is set to 1 so later logins do not
    /// pay again. Every success hides the login button, shows the stored name and loads the avatar.
    /// A failure only shows a message.
    /// </summary>
    public void LoginFacebook(Transform trans)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat ("Screen_LoginFacebook", "Click", 1);
        }
        if (FacebookManager._facebook != null)
        {
            FacebookManager._facebook.LoginFacebook (() =>
            {
                if (UtilsGame.isLoginFace () == 0)
                {
                    UtilsGame.setLoginFace (1);
                    RootManager.Instance.AddCoinAnimation (0, 1000, trans.position);
                }

                btn_loginFace.gameObject.SetActive (false);

                if (coroutineLogin != null)
                {
                    StopCoroutine (coroutineLogin);
                }
                txt_name.text = UserObject.nameFace;
                coroutineLogin = StartCoroutine (ImageLoader (avatar, UserObject.urlAvatar));
            }, () =>
            {
                if (messengerWaiting != null)
                {
                    messengerWaiting.gameObject.SetActive (true);
                    messengerWaiting.showTextWaiting ("Sorry, you login failed!");
                }
            });
        }
    }

    /// <summary>
    /// Waits for the WWW download to finish, then makes a sprite from the whole texture with its
    /// pivot at the bottom-left corner (0, 0).
    /// </summary>
    IEnumerator ImageLoader(Image image, string url)
    {
        WWW wwwLoader = new WWW (url);
        yield return wwwLoader;

        image.sprite = Sprite.Create (
            wwwLoader.texture,
            new Rect (0, 0, wwwLoader.texture.width, wwwLoader.texture.height),
            new Vector2 (0, 0)
        );
    }

    /// <summary>
    /// Sets up the login button and user name one second after
    /// start. The trailing wait on timer has no effect after that.
    /// </summary>
    IEnumerator DelayShowLogin(float timer)
    {
        yield return new WaitForSeconds (1f);
        // With no active session and a saved login flag of 1, nothing here changes. With any other
        // flag, the login button and timer text are shown and the name comes from the saved user
        // name, or is empty.
        if (!UserObject.isLogin)
        {
            if (UtilsGame.isLoginFace () != 1)
            {
                if (UtilsGame.isLoginFace () == 1)
                {
                    btn_loginFace.gameObject.SetActive (true);
                    txt_facebook_timer.gameObject.SetActive (false);
                }
                else
                {
                    btn_loginFace.gameObject.SetActive (true);
                    txt_facebook_timer.gameObject.SetActive (true);
                    UserObject.nameFace = UtilsGame.GetUserName ();
                    if (coroutineLogin != null)
                    {
                        StopCoroutine (coroutineLogin);
                    }
                    txt_name.text = UserObject.nameFace != null ? UserObject.nameFace : "";
                }

            }
        }
        else
        {
            // With an active session the login button is hidden, and the avatar is downloaded only
            // when a URL is set.
            btn_loginFace.gameObject.SetActive (false);

            if (coroutineLogin != null)
            {
                StopCoroutine (coroutineLogin);
            }
            txt_name.text = UserObject.nameFace;
            if (UserObject.urlAvatar != null)
            {
                coroutineLogin = StartCoroutine (ImageLoader (avatar, UserObject.urlAvatar));
            }
        }
        yield return new WaitForSeconds (timer);
    }

    /// <summary>
    /// For each bought skin with a saved unlock date longer than one character, the whole days
    /// since unlock are measured. For example, 2 days and 3 hours gives Days 2 and the skin
    /// expires, while 1 day and 23 hours gives 1 and it stays. Because of Abs, a date 2 or more
    /// days in the future also expires. A date string DateTime.Parse cannot read throws
    /// FormatException.
    /// </summary>
    private void RemoveExpiredItems()
    {
        if (RootManager.Instance != null && RootManager.Instance.databaseShop != null && RootManager.Instance.databaseShop.dataItemSkin != null)
        {
            for (int i = 0; i < RootManager.Instance.databaseShop.dataItemSkin.Count; i++)
            {
                if (UtilsGame.GetBuyItemShop (RootManager.Instance.databaseShop.dataItemSkin[i]._chid_Skin))
                {
                    string day = UtilsGame.GetDayItemUnlock (RootManager.Instance.databaseShop.dataItemSkin[i]._chid_Skin);
                    if (day != null && day.Length > 1)
                    {
                        DateTime now = DateTime.Now;
                        DateTime unlockDate = DateTime.Parse (day);
                        TimeSpan sinceUnlock = now.Subtract(unlockDate);
                        Debug.Log("DAY: " + sinceUnlock.Days + "--- " + sinceUnlock.Hours);
                        // A timed item expires once 2 whole days have passed. The check only
                        // runs at home start.
                        if(Mathf.Abs (sinceUnlock.Days) >= 2)
                        {
                            UtilsGame.setRemoveBuyItem (RootManager.Instance.databaseShop.dataItemSkin[i]._chid_Skin.ToString ());
                            // Clears the category's selection to NODE before initChangeSelected
                            // looks for another bought skin in the same category.
                            UtilsGame.SetItemSelected (RootManager.Instance.databaseShop.dataItemSkin[i].root_child_skin, UserObject.SHOP_VALUE.NODE);
                            initChangeSelected (RootManager.Instance.databaseShop.dataItemSkin[i].root_child_skin);
                            RootManager.Instance.AddItemData (RootManager.Instance.prefabFree, RootManager.Instance.currentDataFree, RootManager.Instance.databaseShop.dataItemSkin[i]._chid_Skin);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Selects the first skin in the list for this category that is still bought. If there is none,
    /// the selection stays NODE, and GetTyperForItem later falls back to the _00 item.
    /// </summary>
    private void initChangeSelected(UserObject.ROOT_SHOP_VALUE root_value)
    {
        if (RootManager.Instance != null)
        {
            for (int i = 0; i < RootManager.Instance.databaseShop.dataItemSkin.Count; i++)
            {
                if (RootManager.Instance.databaseShop.dataItemSkin[i].root_child_skin == root_value && UtilsGame.GetBuyItemShop (RootManager.Instance.databaseShop.dataItemSkin[i]._chid_Skin))
                {
                    UtilsGame.SetItemSelected (RootManager.Instance.databaseShop.dataItemSkin[i].root_child_skin, RootManager.Instance.databaseShop.dataItemSkin[i]._chid_Skin);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Reads every item in the category. If more than one reports being selected, the last one in
    /// the list wins. A null list goes straight to the fallback.
    /// </summary>
    private UserObject.SHOP_VALUE GetTyperForItem(UserObject.ROOT_SHOP_VALUE root_child)
    {
        UserObject.SHOP_VALUE typer = UserObject.SHOP_VALUE.NODE;
        List<DataItemShop> list = RootManager.Instance.GetDataItem (root_child);
        if (list != null)
        {
            foreach (DataItemShop item in list)
            {
                if (UtilsGame.GetItemSelected (root_child, item._chid_Skin))
                {
                    typer = item._chid_Skin;
                }
            }
        }
        // With nothing selected, each category falls back to its _00 item.
        if (typer == UserObject.SHOP_VALUE.NODE)
        {
            switch (root_child)
            {
                case UserObject.ROOT_SHOP_VALUE.BALL:
                    typer = UserObject.SHOP_VALUE.BALL_00;
                    break;
                case UserObject.ROOT_SHOP_VALUE.BG:
                    typer = UserObject.SHOP_VALUE.BG_00;
                    break;
                case UserObject.ROOT_SHOP_VALUE.CAT:
                    typer = UserObject.SHOP_VALUE.CAT_00;
                    break;
                case UserObject.ROOT_SHOP_VALUE.DOG:
                    typer = UserObject.SHOP_VALUE.DOG_00;
                    break;
                case UserObject.ROOT_SHOP_VALUE.KINIFE:
                    typer = UserObject.SHOP_VALUE.KNIFE_00;
                    break;
                case UserObject.ROOT_SHOP_VALUE.PEN:
                    typer = UserObject.SHOP_VALUE.PEN_00;
                    break;
                case UserObject.ROOT_SHOP_VALUE.PIE:
                    typer = UserObject.SHOP_VALUE.PIE_00;
                    break;
            }
        }
        return typer;
    }

    /// <summary>
    /// Shows the loading overlay and starts the load; the returned operation is not kept or
    /// awaited.
    /// </summary>
    private void LoadSceneGame(string name)
    {
        loadingGame.gameObject.SetActive (true);
        SceneManager.LoadSceneAsync (name);
    }

    /// <summary>
    /// Counts the missions that can be claimed now. Each of the five missions compares its saved
    /// progress with the threshold at its current stage index. For example, at index 1 mission 1
    /// counts once its progress reaches mission_01[1]. An index at or past the end of its array
    /// counts as a finished chain and is skipped. The badge shows a count from 1 to 5, or is hidden
    /// at 0.
    /// </summary>
    public void UpdateMission()
    {
        int amount = 0;
        int mission_1 = UtilsGame.getValueMission (UtilsGame.id_level_mission_count);
        int index_mission_1 = UtilsGame.GetIndexMission (UtilsGame.id_level_mission_count);
        if (index_mission_1 < UtilsGame.mission_01.Length)
        {
            if (mission_1 >= UtilsGame.mission_01[index_mission_1])
            {
                amount++;
            }
        }

        int mission_2 = UtilsGame.getValueMission (UtilsGame.id_level_star_mision_count);
        int index_mission_2 = UtilsGame.GetIndexMission (UtilsGame.id_level_star_mision_count);
        if (index_mission_2 < UtilsGame.mission_02.Length)
        {
            if (mission_2 >= UtilsGame.mission_02[index_mission_2])
            {
                amount++;
            }
        }
        int mission_3 = UtilsGame.getValueMission (UtilsGame.id_spend_coin_mision);
        int index_mission_3 = UtilsGame.GetIndexMission (UtilsGame.id_spend_coin_mision);
        if (index_mission_3 < UtilsGame.mission_03.Length)
        {
            if (mission_3 >= UtilsGame.mission_03[index_mission_3])
            {
                amount++;
            }
        }
        int mission_4 = UtilsGame.getValueMission (UtilsGame.id_lucky_spin_mission);
        int index_mission_4 = UtilsGame.GetIndexMission (UtilsGame.id_lucky_spin_mission);
        if (index_mission_4 < UtilsGame.mission_04.Length)
        {
            if (mission_4 >= UtilsGame.mission_04[index_mission_4])
            {
                amount++;
            }
        }

        int mission_5 = UtilsGame.getValueMission (UtilsGame.id_collect_mission);
        int index_mission_5 = UtilsGame.GetIndexMission (UtilsGame.id_collect_mission);
        if (index_mission_5 < UtilsGame.mission_05.Length)
        {
            if (mission_5 >= UtilsGame.mission_05[index_mission_5])
            {
                amount++;
            }
        }


        if (amount > 0)
        {
            root_Noti_Mission.SetActive (true);
            txt_Noti_Mission.text = amount.ToString ();
        }
        else
        {
            root_Noti_Mission.SetActive (false);
        }
    }

    /// <summary>
    /// Public form of the spin-badge logic in Start. It too sets a negative count to zero in memory
    /// without saving it.
    /// </summary>
    public void UpdateSpin()
    {
        if (UserObject.spinFree > 0)
        {
            root_Noti_Spin.SetActive (true);
            txt_noti_spin.text = UserObject.spinFree.ToString ();
        }
        else
        {
            if (UserObject.spinFree < 0)
            {
                UserObject.spinFree = 0;
            }
            root_Noti_Spin.SetActive (false);
        }

    }

    /// <summary>
    /// Unlike the check in Start, this also hides the badge when coins fall below 2500.
    /// </summary>
    public void UpdateShop()
    {
        if (UserObject.Coin >= 2500)
        {
            root_Noti_Shop.SetActive (true);
            txt_Noti_Shop.text = "1";
        }
        else
        {
            root_Noti_Shop.SetActive (false);
        }
    }

    /// <summary>
    /// Records acceptance of the terms, then starts the after-intro tutorial and the main tutorial,
    /// with the scene given as SCENE_HOME.
    /// </summary>
    public void AcceptTeamsOfServies()
    {
        UtilsGame.SetTeamOfServies ();
        if (tutorialAfterIntro)
        {
            tutorialAfterIntro.Tutorial_Step_Start ();
        }
        if (tutorialManager != null)
        {
            tutorialManager.Tutorial_Step_Start (UserObject.current_level, UtilsGame.type_mode, UtilsGame.TYPE_SCENE.SCENE_HOME);
        }

    }

    /// <summary>
    /// Opens the terms of service page in the external browser.
    /// </summary>
    public void OpenTeamsOfServies()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        Application.OpenURL ("https://studio.example/terms-of-service/");
    }

    /// <summary>
    /// Opens the privacy policy page in the external browser.
    /// </summary>
    public void OpenPrivacyPolicy()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound (0);
        }
        Application.OpenURL ("https://studio.example/privacy-policy/");
    }
}
