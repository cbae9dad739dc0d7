/*
 * Keeps the in-game HUD in step with shared GameManager state. ResetGame prepares the counters,
 * stars and hints for each attempt, and SetInk_Current and SetCut refresh the counters during
 * play. The booster buttons spend counts saved through UtilsGame.SetItemBooster, while Win and
 * Lose slide the result panels in, pay out coins or step up the lose screens. Hint prefabs are
 * loaded from Resources by level number into listObjHints, index-paired with
 * GameManager.listNumberHint, and one DOTween Sequence field chains the hand animation step by
 * step. Time.timeScale is 0.5 during the clock booster, 1.25 after it or on a new attempt, and 1
 * on a result screen.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the in-game HUD for both ink and cut levels. It runs the counters, the booster and hint
/// buttons, the animated hand that traces hints, the win and lose panels, star and coin rewards,
/// and scene changes. Most methods branch on UtilsGame.type_mode, and a mode other than TYPE_DRAW or
/// TYPE_CUT falls through and does nothing.
/// </summary>
public class UIManager : MonoBehaviour
{
    public TutorialManager tutorialManager;

    /// <summary>
    /// Remaining-ink bar. SetInk sets its maxValue to the level's Ink_Sum and refills it, and
    /// SetInk_Current lowers its value by the ink drawn so far.
    /// </summary>
    public Slider slider_Ink;
    /// <summary>
    /// Star marker sliders share slider_Ink's maxValue, so their values sit on the same scale as
    /// the ink bar and mark the star thresholds along it.
    /// </summary>
    public Slider slider_ink_Star_1;
    public Slider slider_ink_Star_2;
    public Slider slider_ink_Star_3;

    public Image objStar_1;
    public Image objStar_2;
    public Image objStar_3;

    /// <summary>
    /// Ink thresholds that SetInk recomputes from Ink_Sum on every refill: with Ink_Sum 200 they
    /// become 0, 100 and 150.
    /// </summary>
    public float star_1;
    public float star_2;
    public float star_3;

    [Header("Bonus Ink")]
    public GameObject obj_SliderBoosterInk;
    public Slider slider_ink_Booster;
    public Text txtPercent_ink_Booster;
    /// <summary>
    /// Holds the most recent hand-animation sequence. Each hint step replaces it, so Kill reaches
    /// only the step or delay that is currently pending, which is enough to end the chain.
    /// </summary>
    public Sequence mySequence;

    [Header("Frame Top")]
    public Button btnHint_UI;

    [Header("Frame Top")]
    public Button btnReLoadLevel_UI;

    [Header("Frame Top")]
    public Button btnHome_UI;

    /// <summary>
    /// Coin labels handed to RootManager in Start. Only the first entry is written here, with the
    /// current coin total.
    /// </summary>
    public List<TextCoinEmpty> txtCoin;

    /// <summary>
    /// Shows cuts used over cuts allowed, and is written by SetCut.
    /// </summary>
    public Text txtNumCut;
    public Text txtBestCut;
    public Text txtLevel;
    public Text txtInk;

    /// <summary>
    /// In ink mode numStar starts at 3 on each attempt and Win reads it for the reward. In cut mode
    /// it starts at 0 and Win compares it with the level's required star count.
    /// </summary>
    public int numStarCheck;
    public int numStar;
    public Text txtNumStar;
    public Image imgStar;

    private void Awake()
    {
        // A canvas in camera or world space needs a camera, so the first one found is assigned,
        // but only when the scene has not set one already.
        var cam = FindObjectOfType<Camera>();

        if (gameObject.GetComponent<Canvas>().worldCamera == null)
        {
            gameObject.GetComponent<Canvas>().worldCamera = cam;
        }

        // The top bar starts 300 units above its resting place and slides down into place over 0.3
        // seconds.
        flameTop.anchoredPosition = new Vector2(0, 300f);
        flameTop.DOAnchorPosY(0, 0.3f).SetEase(Ease.InFlash).OnComplete(
            () => { });
    }

    /// <summary>
    /// Hands the coin labels to RootManager, writes the coin total, sets up the booster buttons and
    /// asks for the banner ad. Each singleton is skipped when its instance is null.
    /// </summary>
    void Start()
    {
        if (RootManager.Instance != null)
        {
            RootManager.Instance.setTextCoin(txtCoin);
        }

        // The first coin label is also written directly, guarded against an unassigned or empty
        // list or a missing text component.
        if (txtCoin != null && txtCoin.Count > 0 && txtCoin[0].txt_coin != null)
            txtCoin[0].txt_coin.text = "" + UserObject.Coin;

        Init_Button();

        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.showBanner();
        }
    }

    /// <summary>
    /// Refreshes the booster count labels and shows only the booster buttons that fit the current
    /// mode and still have uses left.
    /// </summary>
    public void Init_Button()
    {
        // Counts below 10 get a leading zero, so the label always shows at least two digits: 7
        // shows as "07" and 12 as "12".
        txtNumIncre_Ink.text = (UserObject.nBooster_Incer_ink >= 10)
            ? "" + UserObject.nBooster_Incer_ink
            : "0" + UserObject.nBooster_Incer_ink;
        txtNumDecreClock.text = (UserObject.nBooster_Reduce_time >= 10)
            ? "" + UserObject.nBooster_Reduce_time
            : "0" + UserObject.nBooster_Reduce_time;
        txtIncrea_NumCut.text = (UserObject.nBooster_Incer_cut >= 10)
            ? "" + UserObject.nBooster_Incer_cut
            : "0" + UserObject.nBooster_Incer_cut;

        // The clock booster button is shown in both modes whenever at least one use is left.
        if (btnDecreaseClock != null && UserObject.nBooster_Reduce_time > 0)
        {
            btnDecreaseClock.gameObject.SetActive(true);
        }
        else
        {
            btnDecreaseClock.gameObject.SetActive(false);
        }

        // Each mode shows only its own booster. Cut mode hides the ink button, ink mode hides the
        // extra-cut button, and the remaining one appears only while its count is above zero. Any
        // other mode leaves both buttons as they are.
        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
        {
            if (btnIncreaseInk != null)
            {
                btnIncreaseInk.gameObject.SetActive(false);
            }

            if (btnIncreaseNumberCut != null && UserObject.nBooster_Incer_cut > 0)
            {
                btnIncreaseNumberCut.gameObject.SetActive(true);
            }
            else
            {
                btnIncreaseNumberCut.gameObject.SetActive(false);
            }
        }
        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            if (btnIncreaseInk != null && UserObject.nBooster_Incer_ink > 0)
            {
                btnIncreaseInk.gameObject.SetActive(true);
            }
            else
            {
                btnIncreaseInk.gameObject.SetActive(false);
            }

            if (btnIncreaseNumberCut != null)
            {
                btnIncreaseNumberCut.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Panels are shown and hidden through CanvasGroup alpha and raycast blocking rather than
    /// SetActive, so their objects stay active and their images can still be animated.
    /// </summary>
    public void Set_CanvasGroup_Win_Active()
    {
        if (canvasGroup_pnWin != null)
        {
            canvasGroup_pnWin.alpha = 1.0f;
            canvasGroup_pnWin.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// Makes the win group invisible and lets input pass through it to the level.
    /// </summary>
    public void Set_CanvasGroup_Win_DisActive()
    {
        if (canvasGroup_pnWin != null)
        {
            canvasGroup_pnWin.alpha = 0.0f;
            canvasGroup_pnWin.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Makes the lose panel group visible and lets it take input.
    /// </summary>
    public void Set_CanvasGroup_Lose_Active()
    {
        if (canvasGroup_pnWin != null)
        {
            canvasGroup_pnLose.alpha = 1.0f;
            canvasGroup_pnLose.blocksRaycasts = true;
        }
    }

    public void Set_CanvasGroup_Lose_DisActive()
    {
        if (canvasGroup_pnWin != null)
        {
            canvasGroup_pnLose.alpha = 0.0f;
            canvasGroup_pnLose.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Prepares the HUD for a new attempt. It restores the time scale, stops any clock booster,
    /// stops the hand animation and resets the counters and stars for the current mode. It then
    /// clears the old hints and finally calls ShowHint, which spawns hints again only when the
    /// level or a paid replay asks for them.
    /// </summary>
    public void ResetGame()
    {
        // Play resumes at 1.25, the same value the clock booster restores when its countdown ends.
        ChangeTimeScale();
        if (panel_ReTime != null)
        {
            panel_ReTime.SetActive(false);
        }

        // Stops the timer booster coroutine so its end-of-countdown code cannot run later and
        // change time scale in the middle of the new attempt; the booster can then be used again.
        if (coroutine_CountDown != null)
        {
            StopCoroutine(coroutine_CountDown);
        }
        boolDecreaseClock = false;

        // Stopping the current hand sequence ends the tracing chain before ClearHint destroys the
        // hint objects that the chain's callbacks read by index.
        mySequence.Pause();
        mySequence.Kill();
        // Hides the clock countdown overlay, because the countdown that would hide it was stopped
        // above.
        imgDecreaseClock.gameObject.SetActive(false);


        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.STARTGAME);

        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            // SetInk picks its branch from GameManager.firstDraw and from whether the ink booster
            // is still active.
            SetInk();
            // Ink mode starts each attempt with numStar at 3 and all three star images showing.
            numStar = 3;
            objStar_1.gameObject.SetActive(true);
            objStar_2.gameObject.SetActive(true);
            objStar_3.gameObject.SetActive(true);
            // Levels below 10 get a leading zero: level 4 shows "LV: 04" and level 12 shows "LV:
            // 12".
            if (GameManager.instance.levelCreate_Controller.levelInfor.levelNumber < 10)
            {
                txtLevel.text = "LV: 0" + GameManager.instance.levelCreate_Controller.levelInfor.levelNumber;
            }
            else
            {
                txtLevel.text = "LV: " + GameManager.instance.levelCreate_Controller.levelInfor.levelNumber;
            }

            Set_CanvasGroup_Win_DisActive();
            Set_CanvasGroup_Lose_DisActive();
            ClearHint();
        }

        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
        {
            // Cut mode counts collected stars up from zero, and SetStar shows the count against
            // the level's requirement.
            numStar = 0;
            numStarCheck = 0;
            SetCut();
            SetStar();

            // A stored used flag of 1 means the extra-cut booster was bought through
            // Button_Increase_Cut but not yet spent, so its label stays visible across attempts.
            // In both cases the extra cut granted in GameManager goes back to 0 until
            // UseIncrease_Cut sets it.
            if (UserObject.nBooster_Incre_Cut_USED == 1) //được sử dụng
            {
                txtNumCut_Increase.gameObject.SetActive(true);
                boolIncreaseNumberCut = true;
                GameManager.instance.numCut_Increase = 0;
            }
            else
            {
                txtNumCut_Increase.gameObject.SetActive(false);
                boolIncreaseNumberCut = false;
                GameManager.instance.numCut_Increase = 0;
            }

            if (GameManager.instance.level_Cut.level_Cut_Infor.levelNumber < 10)
            {
                txtLevel.text = "LV: 0" + GameManager.instance.level_Cut.level_Cut_Infor.levelNumber;
            }
            else
            {
                txtLevel.text = "LV: " + GameManager.instance.level_Cut.level_Cut_Infor.levelNumber;
            }

            Set_CanvasGroup_Win_DisActive();

            Set_CanvasGroup_Lose_DisActive();

            ClearHint();
        }

        // Runs after the old hints are cleared, so a level with hints on starts each attempt with
        // a fresh set.
        ShowHint();
    }

    /// <summary>
    /// Spawned hint paths in spawn order. Index i pairs with GameManager.listNumberHint[i], the
    /// numbered label for the same line.
    /// </summary>
    public List<DrawHint> listObjHints = new List<DrawHint>();



    /// <summary>
    /// Destroys every hint object and its number label through the shared index, then empties both
    /// lists. It relies on listNumberHint holding at least as many entries as listObjHints, and
    /// with no hints it does nothing.
    /// </summary>
    public void ClearHint()
    {
        if (listObjHints.Count > 0)
        {
            for (int i = 0; i < listObjHints.Count; i++)
            {
                Destroy(listObjHints[i].gameObject);
                // The number label at the same index belongs to the same hint line.
                Destroy(GameManager.instance.listNumberHint[i].gameObject);
            }


            listObjHints.Clear();
            GameManager.instance.listNumberHint.Clear();
        }
    }


    /// <summary>
    /// Button
    /// </summary>
    //Sử dụng tăng mực
    public float percentInkCur = 100;
    /// <summary>
    /// Share of the level's ink that the ink booster grants. With 10 and Ink_Sum 200,
    /// Button_Increase_Ink opens a 20-unit bonus bar. percentInkCur scales the ink percent label,
    /// and SetInk resets it to 100.
    /// </summary>
    public float percentInk = 10;

    /// <summary>
    /// Adds up the percentage bonuses from the cat, dog and pie character values and from the
    /// equipped knife and pen shop items. Win treats the total as a percent of the star coins.
    /// Returns 0 when no CharacterManager exists.
    /// </summary>
    public int CoinBonus()
    {
        if (CharacterManager._instance == null)
        {
            return 0;
        }

        int bonusCharacter_Cat = CharacterManager._instance.bonusCharacter_Cat;
        int bonusCharacter_Dog = CharacterManager._instance.bonusCharacter_Dog;

        int bonusKnife = 0;
        var data_Knife = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.KNIFE_00);

        // Each listed knife reads pencentShop from its own shop entry, and any other knife value
        // gives no bonus.
        switch (UserObject.type_knife)
        {
            case UserObject.SHOP_VALUE.KNIFE_00:
                bonusKnife = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.KNIFE_00).pencentShop;
                break;
            case UserObject.SHOP_VALUE.KNIFE_01:
                bonusKnife = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.KNIFE_01).pencentShop;
                break;
            case UserObject.SHOP_VALUE.KNIFE_02:
                bonusKnife = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.KNIFE_02).pencentShop;
                break;
            case UserObject.SHOP_VALUE.KNIFE_03:
                bonusKnife = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.KNIFE_03).pencentShop;
                break;
            case UserObject.SHOP_VALUE.KNIFE_04:
                bonusKnife = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.KNIFE_04).pencentShop;
                break;

            default:
                bonusKnife = 0;
                break;
        }


        int bonusPen = 0;
        // Pens work the same way: PEN_00 to PEN_12 read their own shop entry, and any other value
        // gives 0.
        switch (UserObject.type_pen)
        {
            case UserObject.SHOP_VALUE.PEN_00:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_00).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_01:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_01).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_02:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_02).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_03:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_03).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_04:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_04).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_05:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_05).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_06:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_06).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_07:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_07).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_08:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_08).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_09:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_09).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_10:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_10).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_11:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_11).pencentShop;
                break;
            case UserObject.SHOP_VALUE.PEN_12:
                bonusPen = RootManager.Instance.GetDataItem(UserObject.SHOP_VALUE.PEN_12).pencentShop;
                break;

            default:
                bonusPen = 0;
                break;
        }

        int bonusCharacter_Pie = CharacterManager._instance.bonusCharacter_Pie;
        // Example: cat 5, dog 0, knife 10, pen 5 and pie 0 give 20, which Win turns into 20% extra
        // on the star coins.
        int coinBonus = bonusCharacter_Cat + bonusCharacter_Dog + bonusKnife + bonusPen + bonusCharacter_Pie;

        return coinBonus;
    }


    /// <summary>
    /// Formats the label as used over allowed, for example "2/5". It also shows the best record
    /// stored for current_level when the best label exists.
    /// </summary>
    public void SetCut()
    {
        // Both counters are read from GameManager, so this must be called again after either of
        // them changes.
        txtNumCut.text = GameManager.instance.numCut_Cur + "/" + GameManager.instance.numCut_Sum;
        if (txtBestCut != null)
        {
            txtBestCut.text = "Best: " + UtilsGame.GetBestCut(UserObject.current_level);
        }
    }

    /// <summary>
    /// Resets the scale first so repeated shakes start from normal size, and resets it again when
    /// the shake finishes so the star never stays distorted.
    /// </summary>
    public void EffectStar()
    {
        imgStar.transform.localScale = Vector3.one;
        imgStar.transform.DOShakeScale(0.5f, 1, 10, 90, true).OnComplete(() =>
        {
            imgStar.transform.localScale = Vector3.one;
        });
    }

    /// <summary>
    /// Shows collected over required stars for the cut level, for example "1/3". Callers refresh it
    /// after numStar changes.
    /// </summary>
    public void SetStar()
    {
        txtNumStar.text = numStar + "/" + GameManager.instance.level_Cut.level_Cut_Infor.numStar;
    }

    /// <summary>
    /// Refills the ink bar to Ink_Sum, places the three star markers and hides the bonus bar. The
    /// one exception is a later attempt where the ink booster is still active and the bar is still
    /// full: there the booster is kept and only its button is disabled. The three reset blocks
    /// below are identical.
    /// </summary>
    public void SetInk()
    {
        // On the first attempt the booster flag is cleared and its bar hidden before refilling, so
        // a booster from an earlier level cannot carry over.
        if (GameManager.instance.firstDraw == true) // lan dau
        {
            boolIncreaseInk = false;
            btnIncreaseInk.interactable = true;

            obj_SliderBoosterInk.SetActive(false);

            float inkSum = GameManager.instance.levelCreate_Controller.levelInfor.Ink_Sum;
            slider_Ink.maxValue = GameManager.instance.levelCreate_Controller.levelInfor.Ink_Sum;
            slider_Ink.value = slider_Ink.maxValue;

            star_1 = 0.0f;
            star_2 = 0.5f * inkSum;
            star_3 = 0.75f * inkSum;

            slider_ink_Star_1.maxValue = slider_Ink.maxValue;
            slider_ink_Star_2.maxValue = slider_Ink.maxValue;
            slider_ink_Star_3.maxValue = slider_Ink.maxValue;

            slider_ink_Star_1.value = star_1;
            slider_ink_Star_2.value = star_2;
            slider_ink_Star_3.value = star_3;

            percentInkCur = 100;
            txtInk.text = "100%";
        }
        else // chơi tiếp
        {
            if (boolIncreaseInk == true)
            {
                // A full bar means no ink was spent since the booster was used, so boolIncreaseInk
                // stays true and the bonus bar keeps its value for this attempt.
                if (slider_Ink.value == slider_Ink.maxValue)
                {
                    btnIncreaseInk.interactable = false;
                }
                else
                {
                    // Ink was spent, so the booster is used up and the bar goes back to a normal
                    // full refill.
                    boolIncreaseInk = false;
                    btnIncreaseInk.interactable = true;

                    obj_SliderBoosterInk.SetActive(false);

                    float inkSum = GameManager.instance.levelCreate_Controller.levelInfor.Ink_Sum;
                    slider_Ink.maxValue = GameManager.instance.levelCreate_Controller.levelInfor.Ink_Sum;
                    slider_Ink.value = slider_Ink.maxValue;

                    star_1 = 0.0f;
                    star_2 = 0.5f * inkSum;
                    star_3 = 0.75f * inkSum;

                    slider_ink_Star_1.maxValue = slider_Ink.maxValue;
                    slider_ink_Star_2.maxValue = slider_Ink.maxValue;
                    slider_ink_Star_3.maxValue = slider_Ink.maxValue;

                    slider_ink_Star_1.value = star_1;
                    slider_ink_Star_2.value = star_2;
                    slider_ink_Star_3.value = star_3;

                    percentInkCur = 100;
                    txtInk.text = "100%";
                }
            }
            else
            {
                // No active booster: the bar is simply refilled and the booster button becomes
                // usable again.
                boolIncreaseInk = false;
                obj_SliderBoosterInk.SetActive(false);

                btnIncreaseInk.interactable = true;
                float inkSum = GameManager.instance.levelCreate_Controller.levelInfor.Ink_Sum;
                slider_Ink.maxValue = GameManager.instance.levelCreate_Controller.levelInfor.Ink_Sum;
                slider_Ink.value = slider_Ink.maxValue;

                star_1 = 0.0f;
                star_2 = 0.5f * inkSum;
                star_3 = 0.75f * inkSum;

                slider_ink_Star_1.maxValue = slider_Ink.maxValue;
                slider_ink_Star_2.maxValue = slider_Ink.maxValue;
                slider_ink_Star_3.maxValue = slider_Ink.maxValue;

                slider_ink_Star_1.value = star_1;
                slider_ink_Star_2.value = star_2;
                slider_ink_Star_3.value = star_3;

                percentInkCur = 100;
                txtInk.text = "100%";
            }
        }
    }


    /// <summary>
    /// Takes the total ink drawn in this attempt and shows what remains. With the booster on, ink
    /// comes out of the bonus bar first. Bonus 20 and inkCur 15 leave the bonus at 5 (25%) with the
    /// main bar untouched, while inkCur 30 empties the bonus and takes the other 10 from the main
    /// bar.
    /// </summary>
    public void SetInk_Current(float inkCur)
    {
        float boosterInk = 0;
        if (boolIncreaseInk == true) //co bonus
        {
            // The >= means that using exactly the whole bonus still counts as drawing from the
            // bonus bar and leaves it at 0%.
            if (slider_ink_Booster.maxValue >= inkCur)
            {
                slider_ink_Booster.value = slider_ink_Booster.maxValue - inkCur;
                txtPercent_ink_Booster.text = "" +
                                              Mathf.Round((slider_ink_Booster.value * 100) /
                                                          slider_ink_Booster.maxValue) + "%";
            }
            else
            {
                boosterInk = slider_ink_Booster.maxValue;
                slider_ink_Booster.value = 0;
                txtPercent_ink_Booster.text = "0%";

                // Only the ink beyond the bonus is charged to the main bar. With maxValue 200,
                // bonus 20 and inkCur 30, the value becomes 190 and the label shows 95%.
                slider_Ink.value = slider_Ink.maxValue - (inkCur - boosterInk);
                txtInk.text = "" + Mathf.Round((slider_Ink.value * percentInkCur) / slider_Ink.maxValue) + "%";
            }
        }
        else
        {
            // Example: maxValue 200 and inkCur 50 give a value of 150, and with percentInkCur 100
            // the label shows 75%.
            slider_Ink.value = slider_Ink.maxValue - inkCur;
            txtInk.text = "" + Mathf.Round((slider_Ink.value * percentInkCur) / slider_Ink.maxValue) + "%";
        }
    }

    /// <summary>
    /// Spawns hints only when the level data asks for them or showHint_Replay was set by a paid
    /// replay. It then starts the hand animation and clears the replay flag, so the next attempt
    /// shows hints again only if the level or a new purchase asks for it.
    /// </summary>
    public void ShowHint()
    {
        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT) //cắt
        {
            if (GameManager.instance.level_Cut.level_Cut_Infor.showHint == true || GameManager.showHint_Replay == true)
            {
                // One prefab per hint line is loaded by level number. Level 12 with three lines
                // loads Level_12, Level_12_1 and Level_12_2 from Hints/Mode_2.
                for (int i = 0; i < GameManager.instance.level_Cut.level_Cut_Infor.numberLine; i++)
                {
                    // Empty for the first line, whose prefab has no suffix; later lines use their
                    // index.
                    string unitString = i > 0 ? "" + i : "";

                    GameObject ObjHint = null;
                    if (i == 0)
                    {
                        ObjHint =
                            Instantiate(
                                Resources.Load("Hints/Mode_2/Level_" + UserObject.current_level,
                                    typeof(GameObject))) as
                                GameObject;
                        ObjHint.SetActive(true);
                    }
                    else
                    {
                        ObjHint =
                            Instantiate(
                                Resources.Load("Hints/Mode_2/Level_" + UserObject.current_level + "_" + unitString,
                                    typeof(GameObject))) as
                                GameObject;
                        ObjHint.SetActive(true);
                    }

                    DrawHint drawHint = ObjHint.GetComponent<DrawHint>();
                    int midIndex = 0;
                    TextHintInfor textHintInfor = new TextHintInfor();

                    if (drawHint != null)
                    {
                        if (drawHint.arrPoints.Length > 2)
                        {
                            // Integer division happens before rounding, so 7 points give index 3
                            // and 8 give 4. Paths of 1 or 2 points keep index 0.
                            midIndex = (int) Mathf.Round(drawHint.arrPoints.Length / 2);
                        }

                        // The number label sits at the path's middle point and shows the line
                        // number counted from 1.
                        textHintInfor = new TextHintInfor(drawHint.arrPoints[midIndex], (i + 1));
                    }


                    if (GameManager.instance.m_NumberHint_Pool != null)
                    {
                        // Labels come from a pool that GameManager owns. They are added in the
                        // same order as listObjHints so that ClearHint can pair them.
                        NumberHint_Object numberHint_Object = GameManager.instance.m_NumberHint_Pool.Pop(textHintInfor);
                        GameManager.instance.listNumberHint.Add(numberHint_Object.numberHintController);
                    }

                    listObjHints.Add(drawHint);
                }

                // Cut hints are shown whole and swept by the hand, one line at a time.
                DrawHint_Tutorial();


                // showHint marks that a hint was used on this attempt; Win reads it to log hint
                // use on a win with fewer than three stars.
                GameManager.showHint = true;
                GameManager.showHint_Replay = false;
            }
        }
        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW) //ko cắt
        {
            if (GameManager.instance.levelCreate_Controller.levelInfor.showHint == true || GameManager.showHint_Replay == true)
            {
                // Same loading rule as cut mode, but from Hints/Mode_1, and each instance is
                // renamed after its path, for example Hint_Level_12_1.
                for (int i = 0; i < GameManager.instance.levelCreate_Controller.levelInfor.numberLine; i++)
                {
                    GameObject ObjHint = null;
                    if (i == 0)
                    {
                        ObjHint = Instantiate(Resources.Load("Hints/Mode_1/Level_" + UserObject.current_level, typeof(GameObject))) as GameObject;
                        ObjHint.SetActive(true);
                        ObjHint.name = "Hint_Level_" + UserObject.current_level;
                    }
                    else
                    {
                        ObjHint = Instantiate(Resources.Load("Hints/Mode_1/Level_" + UserObject.current_level + "_" + i, typeof(GameObject))) as GameObject;
                        ObjHint.SetActive(true);
                        ObjHint.name = "Hint_Level_" + UserObject.current_level + "_" + i;
                    }
                    if (ObjHint != null)
                    {
                        DrawHint drawHint = ObjHint.GetComponent<DrawHint>();
                        int midIndex = 0;
                        TextHintInfor textHintInfor = new TextHintInfor();

                        if (drawHint != null)
                        {
                            if (drawHint.arrPoints.Length > 2)
                            {
                                midIndex = (int)Mathf.Round(drawHint.arrPoints.Length / 2);
                            }
                            textHintInfor = new TextHintInfor(drawHint.arrPoints[midIndex], (i + 1));
                        }

                        if (GameManager.instance.m_NumberHint_Pool != null)
                        {
                            NumberHint_Object numberHint_Object = GameManager.instance.m_NumberHint_Pool.Pop(textHintInfor);
                            GameManager.instance.listNumberHint.Add(numberHint_Object.numberHintController);
                        }

                        listObjHints.Add(drawHint);
                    }
                   
                }

                // Ink hints are drawn point by point behind the hand instead of being shown whole.
                DrawHint_Tutorial_Draw();
                GameManager.showHint = true;
                GameManager.showHint_Replay = false;
            }
        }
    }

    /// <summary>
    /// lineIndex is the hint line the hand is on and pointIndex the point within that line.
    /// Both are reset at the start of every tracing pass.
    /// </summary>
    private int lineIndex;
    private int pointIndex;

    /// <summary>
    /// Starts or restarts the cut-mode sweep: it hides every hint, then Hint_Tutorial shows and
    /// sweeps them in order. Without a hand object in GameManager it returns before hiding
    /// anything.
    /// </summary>
    private void DrawHint_Tutorial()
    {
        lineIndex = 0;
        if (GameManager.instance.handTutorial == null)
        {
            return;
        }
        for (int i = 0; i < listObjHints.Count; i++)
        {
            listObjHints[i].gameObject.SetActive(false);
        }

        // The chain re-enters this method after the last line, which gives an endless loop that
        // ends only on Win or GameOver or when mySequence is killed.
        Hint_Tutorial(GameManager.instance.handTutorial);
    }

    private void DrawHint_Tutorial_Draw()
    {
        lineIndex = 0;
        pointIndex = 0;
        if (GameManager.instance.handTutorial == null)
        {
            return;
        }
        for (int i = 0; i < listObjHints.Count; i++)
        {
            listObjHints[i].Clear();
        }


        Hint_Tutorial_Draw(GameManager.instance.handTutorial);
    }

    /// <summary>
    /// Schedules a restart of the ink trace one second after the last line is finished, which loops
    /// the trace until the game is won or over. The delay lives in mySequence, so killing it
    /// cancels the restart.
    /// </summary>
    private void DrawHint_Tutorial_Draw_Loop()
    {
        lineIndex = 0;
        pointIndex = 0;
        if (GameManager.instance.handTutorial == null)
        {
            return;
        }
        
        mySequence = DOTween.Sequence();
        // The indices are reset before the delay, so nothing else should advance them while it
        // waits.
        mySequence.PrependInterval(1).OnComplete(() =>
        {
            for (int i = 0; i < listObjHints.Count; i++)
            {
                listObjHints[i].Clear();
            }

            Hint_Tutorial_Draw(GameManager.instance.handTutorial);
        });
    }

    /// <summary>
    /// Begins a new line of the ink trace. The hand is hidden, placed on the line's current point
    /// and shown again when the move starts after a half-second pause. Later points on the same
    /// line go through Hint_Tutorial_Draw, so this pause happens once per line.
    /// </summary>
    public void Hint_Tutorial_Draw_Loop(GameObject objHand)
    {
        listObjHints[lineIndex].gameObject.SetActive(true);
        objHand.SetActive(false);
        objHand.transform.position = listObjHints[lineIndex].arrPoints[pointIndex];
        mySequence = DOTween.Sequence();
        // The move target is the position just set, so the 0.02-second tween works as a timed step
        // rather than a visible slide.
        mySequence.PrependInterval(0.5f).Append(objHand.gameObject.transform
            .DOMove(listObjHints[lineIndex].arrPoints[pointIndex], 0.02f).SetEase(Ease.Linear).OnStart(() =>
            {
                objHand.SetActive(true);
            }).OnComplete(() =>
            {
                // Reaching Win or GameOver hides the hand and schedules nothing further, which
                // ends the chain.
                if (GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.GameOver)
                {
                    objHand.SetActive(false);
                }
                else
                {
                    // Moves on one point and extends the drawn line to it before the next step.
                    // After the last point it moves to the next line, and once every line is done
                    // it schedules the one-second restart.
                    pointIndex++;
                    if (pointIndex < listObjHints[lineIndex].arrPoints.Length)
                    {
                        listObjHints[lineIndex].UpdateLine(listObjHints[lineIndex].arrPoints[pointIndex]);
                        Hint_Tutorial_Draw(objHand);
                    }
                    else
                    {
                        lineIndex++;
                        pointIndex = 0;
                        if (lineIndex < listObjHints.Count)
                        {
                            Hint_Tutorial_Draw_Loop(objHand);
                        }
                        else
                        {
                            DrawHint_Tutorial_Draw_Loop();
                        }
                    }
                }
            })).SetAutoKill();
    }


    public void Hint_Tutorial_Draw(GameObject objHand)
    {
        listObjHints[lineIndex].gameObject.SetActive(true);
        // The hand jumps straight to the current point; the tween only spaces out the steps.
        objHand.transform.position = listObjHints[lineIndex].arrPoints[pointIndex];
        objHand.SetActive(true);
        mySequence = DOTween.Sequence();
        mySequence.Append(objHand.gameObject.transform
            .DOMove(listObjHints[lineIndex].arrPoints[pointIndex], 0.02f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.GameOver)
                {
                    objHand.SetActive(false);
                }
                else
                {
                    pointIndex++;
                    if (pointIndex < listObjHints[lineIndex].arrPoints.Length)
                    {
                        listObjHints[lineIndex].UpdateLine(listObjHints[lineIndex].arrPoints[pointIndex]);
                        Hint_Tutorial_Draw(objHand);
                    }
                    else
                    {
                        lineIndex++;
                        pointIndex = 0;
                        if (lineIndex < listObjHints.Count)
                        {
                            Hint_Tutorial_Draw_Loop(objHand);
                        }
                        else
                        {
                            DrawHint_Tutorial_Draw_Loop();
                        }
                    }
                }
            })).SetAutoKill();
    }

    /// <summary>
    /// Sweeps the hand in a straight line from the first to the last point of one cut hint over one
    /// second, after a one-second lead-in from PrependInterval. Each finished line shows the next
    /// one. After the last, DrawHint_Tutorial hides them all and starts over, so the cut hints
    /// appear one by one on a loop.
    /// </summary>
    public void Hint_Tutorial(GameObject objHand)
    {
        listObjHints[lineIndex].gameObject.SetActive(true);
        objHand.SetActive(false);
        objHand.transform.position = listObjHints[lineIndex].arrPoints[0];
        objHand.SetActive(true);
        // Only the end points are used, so the hand skips the path's middle points and cuts across
        // curves.
        int index = listObjHints[lineIndex].arrPoints.Length - 1;
        mySequence = DOTween.Sequence();
        mySequence.Append(objHand.gameObject.transform
            .DOMove(listObjHints[lineIndex].arrPoints[index], 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.GameOver)
                {
                    objHand.SetActive(false);
                }
                else
                {
                    // Neither index is reset here: lineIndex counts up through the lines, and
                    // DrawHint_Tutorial sets it back to 0 for the next loop.
                    lineIndex++;
                    if (lineIndex < listObjHints.Count)
                    {
                        Hint_Tutorial(objHand);
                    }
                    else
                    {
                        DrawHint_Tutorial();
                    }
                }

            })).PrependInterval(1);
    }

    /// <summary>
    /// sử dụng button Increase
    /// </summary>
    public bool boolIncreaseInk;

    /// <summary>
    /// Spends one ink booster, at most once while a booster is active. It decrements and saves the
    /// count, hides the button at zero and opens a bonus bar sized at percentInk percent of the
    /// main bar. GameManager.Decrease_Ink is then called with 0 after the flag is set.
    /// </summary>
    public void Button_Increase_Ink()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        // boolIncreaseInk blocks a second use until SetInk clears it.
        if (UserObject.nBooster_Incer_ink > 0 && boolIncreaseInk == false)
        {
            boolIncreaseInk = true;

            if (HandleFireBase.THIS != null)
            {
                // Event names join the mode, the padded level and the action, for example
                // INGAME_TYPE_DRAW_LEVEL_0012_USE_BOOSTER_Use_Booster_Ink.
                string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() +
                                   "_USE_BOOSTER_Use_Booster_Ink";
                HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
            }

            UserObject.nBooster_Incer_ink--;
            txtNumIncre_Ink.text = (UserObject.nBooster_Incer_ink >= 10)
                ? "" + UserObject.nBooster_Incer_ink
                : "0" + UserObject.nBooster_Incer_ink;
            // The new count is saved under its booster key right away, before the bonus bar is set
            // up.
            UtilsGame.SetItemBooster("KEY_BOOSTER_INK", UserObject.nBooster_Incer_ink);

            if (UserObject.nBooster_Incer_ink <= 0)
            {
                btnIncreaseInk.gameObject.SetActive(false);
            }

            // Example: percentInk 10 and maxValue 200 give a bonus of 20 ink units, which becomes
            // both the maximum and the starting value of the bonus bar.
            float boosterInk = (percentInk / 100) * slider_Ink.maxValue;

            GameManager.instance.Decrease_Ink(0);
            // The button stays non-interactable until SetInk clears the booster on a later
            // attempt.
            btnIncreaseInk.interactable = false;

            obj_SliderBoosterInk.SetActive(true);
            slider_ink_Booster.maxValue = boosterInk;
            slider_ink_Booster.value = boosterInk;
            txtPercent_ink_Booster.text = "100%";
        }
    }

    /// <summary>
    /// Sử dụng button tăng ( cut )
    /// </summary>
    public void UseIncrease_Cut()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        // Spends the extra-cut booster once it has been bought. GameManager gets one extra cut,
        // the label changes from +0/1 to +1/1, and the used flag is cleared in memory and in
        // storage, so ResetGame hides the label on the next attempt.
        GameManager.instance.numCut_Increase = 1;
        txtNumCut_Increase.text = "+" + 1 + "/" + 1;
        UserObject.nBooster_Incre_Cut_USED = 0;
        UtilsGame.SetItemBooster("KEY_BOOSTER_CUT_USED", 0);
    }

    /// <summary>
    /// Button tăng so lan cut
    /// </summary>
    public bool boolIncreaseNumberCut;

    /// <summary>
    /// Buys the extra-cut booster. The count is decremented and saved, the +0/1 label is shown and
    /// the used flag is stored as 1. UseIncrease_Cut spends it later, and until then ResetGame
    /// keeps it shown.
    /// </summary>
    public void Button_Increase_Cut()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        // boolIncreaseNumberCut stops a second purchase within the same attempt; ResetGame sets it
        // again from the stored used flag.
        if (UserObject.nBooster_Incer_cut > 0 && boolIncreaseNumberCut == false)
        {
            boolIncreaseNumberCut = true;

            if (HandleFireBase.THIS != null)
            {
                string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() +
                                   "_USE_BOOSTER_Use_Booster_Cut";
                HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
            }

            UserObject.nBooster_Incer_cut--;
            UtilsGame.SetItemBooster("KEY_BOOSTER_CUT", UserObject.nBooster_Incer_cut);

            txtIncrea_NumCut.text = (UserObject.nBooster_Incer_cut >= 10)
                ? "" + UserObject.nBooster_Incer_cut
                : "0" + UserObject.nBooster_Incer_cut;


            txtNumCut_Increase.gameObject.SetActive(true);
            txtNumCut_Increase.text = "+0" + "/" + 1;
            UtilsGame.SetItemBooster("KEY_BOOSTER_CUT_USED", 1);
            // The flag in memory is taken from the stored value that was just written, so the two
            // agree.
            UserObject.nBooster_Incre_Cut_USED = UtilsGame.GetItemBooster("KEY_BOOSTER_CUT_USED");
        }
    }

    /// <summary>
    /// Button_DecreaseClock
    /// </summary>
    public bool boolDecreaseClock;

    /// <summary>
    /// Slows the game to half speed for timeCountDown units of countdown, spending and saving one
    /// timer booster. A second use is refused until the countdown ends or ResetGame clears the
    /// flag.
    /// </summary>
    public void Button_DecreaseClock()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        if (boolDecreaseClock == false && UserObject.nBooster_Reduce_time > 0)
        {
            UserObject.nBooster_Reduce_time--;
            boolDecreaseClock = true;

            // Halves scaled game time until DelayDecreaseClock ends or ResetGame restores 1.25.
            Time.timeScale = 0.5f;

            if (HandleFireBase.THIS != null)
            {
                string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() +
                                   "_USE_BOOSTER_Use_Booster_Timer";
                HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
            }


            UtilsGame.SetItemBooster("KEY_BOOSTER_TIMER", UserObject.nBooster_Reduce_time);
            txtNumDecreClock.text = (UserObject.nBooster_Reduce_time >= 10)
                ? "" + UserObject.nBooster_Reduce_time
                : "0" + UserObject.nBooster_Reduce_time;

            // Any earlier countdown is stopped first, so that only one coroutine can restore the
            // time scale.
            if (coroutine_CountDown != null)
            {
                StopCoroutine(coroutine_CountDown);
            }

            coroutine_CountDown = StartCoroutine(DelayDecreaseClock());
        }
    }

    /// <summary>
    /// Counts timeCountDown down in steps of 0.02, one per fixed update, and updates the rounded
    /// seconds label and the radial fill. With timeCountDown 10 this takes 500 fixed updates. At
    /// time scale 0.5 and Unity's default 0.02-second fixed step, that is about 20 real seconds.
    /// </summary>
    private IEnumerator DelayDecreaseClock()
    {
        float time = timeCountDown;
        txtTimeCountDown.text = "" + (Mathf.Round(time));

        imgDecreaseClock.fillAmount = 1.0f;
        imgDecreaseClock.gameObject.SetActive(true);

        while (time > 0)
        {
            yield return new WaitForFixedUpdate();
            // A fixed 0.02 is subtracted per fixed update rather than Time.fixedDeltaTime, so a
            // different physics step changes the real duration.
            time -= 0.02f;
            txtTimeCountDown.text = "" + (Mathf.Round(time));
            // The fill falls from 1 toward 0 as the countdown runs out.
            imgDecreaseClock.fillAmount = time / timeCountDown;
        }

        imgDecreaseClock.gameObject.SetActive(false);
        txtTimeCountDown.text = "";
        // Restores the 1.25 scale and frees the booster for another use.
        ChangeTimeScale();
        boolDecreaseClock = false;
    }

    /// <summary>
    /// Sets the play speed used outside the clock booster; Win and Lose use 1 instead.
    /// </summary>
    static void ChangeTimeScale()
    {
        Time.timeScale = 1.25f;
    }

    /// <summary>
    /// Length of the clock booster countdown, read once when DelayDecreaseClock starts.
    /// </summary>
    public float timeCountDown;
    /// <summary>
    /// Handle of the running countdown, kept so that ResetGame and a new booster use can stop it.
    /// </summary>
    public Coroutine coroutine_CountDown;

    public void Increase_Number_Cut()
    {
    }


    /// <summary>
    /// Store page that Button_Rate opens.
    /// </summary>
    public string urlStore =
        "https://play.google.com/store/apps/developer?id=Example+Games";

    public GameObject loadingScene;
    public GameObject panel_ReTime;

    /// <summary>
    /// Shows the loading overlay, then starts an asynchronous load of the named scene, which
    /// replaces the current one when it finishes.
    /// </summary>
    private void LoadSceneGame(string name)
    {
        loadingScene.gameObject.SetActive(true);
        SceneManager.LoadSceneAsync(name);
    }

    /// <summary>
    /// UI Thanh Trên, Thanh nút
    /// </summary>
    public RectTransform flameTop;

    /// <summary>
    /// Button_Hint
    /// </summary>
    [Header("GamePlay")]
    [Header("Button Chức năng")]
    public Button btnIncreaseInk, btnDecreaseClock, btnIncreaseNumberCut;

    /// <summary>
    /// Two-digit booster count labels, written by Init_Button and by each booster button when it
    /// spends one.
    /// </summary>
    public Text txtNumIncre_Ink;
    public Text txtNumDecreClock;
    public Text txtIncrea_NumCut;
    /// <summary>
    /// Shows the extra-cut state: +0/1 once bought and +1/1 once spent.
    /// </summary>
    public Text txtNumCut_Increase;
    /// <summary>
    /// Radial fill image of the clock countdown; txtTimeCountDown shows the rounded remaining
    /// units.
    /// </summary>
    public Image imgDecreaseClock;
    public Text txtTimeCountDown;

    /// <summary>
    /// Adds every hint line for the current level and restarts the hand animation after killing the
    /// running sequence. It then closes the lose group and all lose images. Unlike ShowHint, it
    /// ignores the level's showHint setting, leaves showHint_Replay alone and appends to
    /// listObjHints without clearing it first.
    /// </summary>
    public void Button_Hint()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        // Flags hint use for this attempt; Win logs it when fewer than three stars are earned.
        GameManager.showHint = true;


        if (HandleFireBase.THIS != null)
        {
            string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() + "_USE_HINT";
            HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
        }

        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT) //cắt
        {
            for (int i = 0; i < GameManager.instance.level_Cut.level_Cut_Infor.numberLine; i++)
            {
                string unitString = i > 0 ? "" + i : "";
                GameObject ObjHint = null;
                if (i == 0)
                {
                    ObjHint =
                        Instantiate(
                            Resources.Load("Hints/Mode_2/Level_" + UserObject.current_level,
                                typeof(GameObject))) as
                            GameObject;
                    ObjHint.SetActive(true);
                }
                else
                {
                    ObjHint =
                        Instantiate(
                            Resources.Load("Hints/Mode_2/Level_" + UserObject.current_level + "_" + unitString,
                                typeof(GameObject))) as
                            GameObject;
                    ObjHint.SetActive(true);
                }

                DrawHint drawHint = ObjHint.GetComponent<DrawHint>();
                int midIndex = 0;
                TextHintInfor textHintInfor = new TextHintInfor();

                if (drawHint != null)
                {
                    if (drawHint.arrPoints.Length > 2)
                    {
                        // Same middle-point rule as ShowHint: integer half of the point count, or
                        // 0 for paths of two points or fewer.
                        midIndex = (int) Mathf.Round(drawHint.arrPoints.Length / 2);
                    }

                    textHintInfor = new TextHintInfor(drawHint.arrPoints[midIndex], (i + 1));
                }


                if (GameManager.instance.m_NumberHint_Pool != null)
                {
                    NumberHint_Object numberHint_Object = GameManager.instance.m_NumberHint_Pool.Pop(textHintInfor);
                    GameManager.instance.listNumberHint.Add(numberHint_Object.numberHintController);
                }


                listObjHints.Add(drawHint);
            }

            // Killing the current step before starting again keeps two hand chains from running at
            // once over the same lineIndex and pointIndex.
            mySequence.Kill();
            DrawHint_Tutorial();
        }
        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            // Ink-mode hints follow the same loading and labelling steps from Hints/Mode_1, but
            // without renaming the instances.
            for (int i = 0; i < GameManager.instance.levelCreate_Controller.levelInfor.numberLine; i++)
            {
                string unitString = i > 0 ? "" + i : "";
                GameObject ObjHint = null;
                if (i == 0)
                {
                    ObjHint =
                        Instantiate(
                            Resources.Load("Hints/Mode_1/Level_" + UserObject.current_level,
                                typeof(GameObject))) as
                            GameObject;
                    ObjHint.SetActive(true);
                }
                else
                {
                    ObjHint =
                        Instantiate(
                            Resources.Load("Hints/Mode_1/Level_" + UserObject.current_level + "_" + unitString,
                                typeof(GameObject))) as
                            GameObject;
                    ObjHint.SetActive(true);
                }

                DrawHint drawHint = ObjHint.GetComponent<DrawHint>();
                int midIndex = 0;
                TextHintInfor textHintInfor = new TextHintInfor();

                if (drawHint != null)
                {
                    if (drawHint.arrPoints.Length > 2)
                    {
                        midIndex = (int) Mathf.Round(drawHint.arrPoints.Length / 2);
                    }

                    textHintInfor = new TextHintInfor(drawHint.arrPoints[midIndex], (i + 1));
                }


                if (GameManager.instance.m_NumberHint_Pool != null)
                {
                    NumberHint_Object numberHint_Object = GameManager.instance.m_NumberHint_Pool.Pop(textHintInfor);
                    GameManager.instance.listNumberHint.Add(numberHint_Object.numberHintController);
                }


                listObjHints.Add(drawHint);
            }

            // Killing the pending step or restart delay stops the old trace before a new one
            // starts from the beginning.
            mySequence.Kill();
            DrawHint_Tutorial_Draw();
        }

        // Closing every lose view takes the player back to the level with the hints showing.
        Set_CanvasGroup_Lose_DisActive();
        imgLose.gameObject.SetActive(false);
        imgLose_5.gameObject.SetActive(false);
        imgLose_9.gameObject.SetActive(false);
        imgLose_All.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pauses the game and saves the previous state in stateGame_Old, disables the pen when a
    /// drawing manager exists, and slides the hint offer panel in from the left over 0.5 seconds.
    /// Button_Close_Hint_All puts the saved state back.
    /// </summary>
    public void Button_Hint_UI()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        GameManager.instance.stateGame_Old = GameManager.instance.stateGame;
        GameManager.instance.stateGame = StateGame.Pause;

        if (GameManager.instance.drawingManager != null)
        {
            GameManager.instance.drawingManager.SetDisActive_Pen();
        }

        Set_CanvasGroup_Lose_Active();
        imgLose.gameObject.SetActive(false);
        imgLose_5.gameObject.SetActive(false);
        imgLose_9.gameObject.SetActive(false);
        imgLose_All.gameObject.SetActive(true);
        // Starts the panel 1920 units to the left so that it slides in horizontally to its resting
        // position.
        imgLose_All.anchoredPosition = new Vector2(-1920, 0);
        imgLose_All.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear);
    }


    /// <summary>
    /// Opens the hint offer from the lose screen without pausing. When the game is over and the
    /// basic lose image is showing, that image drops 1200 units over 0.3 seconds to make room.
    /// </summary>
    public void Button_Hint_Lose()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        GameManager.instance.stateGame_Old = GameManager.instance.stateGame;
        Set_CanvasGroup_Lose_Active();
        imgLose_All.gameObject.SetActive(true);
        imgLose_All.anchoredPosition = new Vector2(-1920, 0);
        imgLose_All.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear);


        if (GameManager.instance.stateGame == StateGame.GameOver)
        {
            if (imgLose.gameObject.activeInHierarchy)
            {
                imgLose.anchoredPosition = new Vector2(0f, 0f);
                // This local sequence shadows the field, so the hand animation held in mySequence
                // is not replaced.
                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(imgLose.DOAnchorPosY(-1200, 0.3f).SetEase(Ease.Linear).OnComplete(() => { }));
            }
        }
    }


    [Header("Panel Lose")]
    public LoseManager loseManager;
    /// <summary>
    /// imgLose is the basic lose screen, imgLose_5 and imgLose_9 are the screens shown after 5 and
    /// 9 losses on one level, and imgLose_All is the panel opened by the hint buttons.
    /// </summary>
    public CanvasGroup canvasGroup_pnLose;
    public RectTransform imgLose;
    public RectTransform imgLose_5;
    public RectTransform imgLose_9;
    public RectTransform imgLose_All;
    /// <summary>
    /// Two button sets on the lose screen: Lose shows btnNew, while Button_Close_Hint_All and
    /// Show_Button_Old_Hint switch to btnOld.
    /// </summary>
    public GameObject btnOld;
    public GameObject btnNew;
    public Button btnHint_Lose;
    public Button btnReplay_Lose;
    public Button btnHome_Lose;
    public Button btn_Play_With_Hint;

    /// <summary>
    /// Plays the click sound and hands over to Button_Hint.
    /// </summary>
    public void Button_Hint_Lose_Gold()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();
        Button_Hint();
    }

    /// <summary>
    /// Plays the click sound and hands over to Button_Hint.
    /// </summary>
    public void Button_Hint_Lose_Video()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();
        Button_Hint();
    }

    /// <summary>
    /// Hides the hint offer. The lose group stays visible only if the basic lose screen is still
    /// active.
    /// </summary>
    public void Button_Hint_Close()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        if (imgLose.gameObject.activeInHierarchy == false)
        {
            Set_CanvasGroup_Lose_DisActive();
        }

        imgLose_All.gameObject.SetActive(false);
    }


    /// <summary>
    /// Slides the win panel down from its shown position at -140 to -1200. Only after the slide
    /// does it advance current_level, ask GameManager to load it and hide the win stars, so the
    /// level changes once the panel is out of view.
    /// </summary>
    public void Button_NextLevel()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        imgWin.anchoredPosition = new Vector2(0, -140f);
        imgWin.DOAnchorPosY(-1200, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            UserObject.current_level++;
            GameManager.instance.LoadGame();
            starFxController_Win.HidenStar();
        });
    }

    [Header("Panel Win")]
    public CanvasGroup canvasGroup_pnWin;
    public RectTransform imgWin;
    public GameObject rateGame;
    public Button btnHome_Win;
    public Button btnReplay_Win;
    public Button btnNextLevel_Win;
    public Button btnRate_Win;
    public StarFxController starFxController_Win;
    public WinFXController winFXController;
    public ParticleSystem par_Effect_FireWork;
    public FireWorkController winFX_Effect_Win_FireWork;
    /// <summary>
    /// Records the level last lost and how many losses have been counted on it since a different
    /// level was lost. Lose uses these to move from the basic screen to imgLose_5 and then
    /// imgLose_9.
    /// </summary>
    public NumLose numLose = new NumLose();

    /// <summary>
    /// Declines the 5-loss offer: the screen slides right off view, then the level restarts without
    /// hints and the lose group is hidden.
    /// </summary>
    public void Button_Close_Hint_5()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        imgLose_5.anchoredPosition = new Vector2(0f, 0f);
        imgLose_5.DOAnchorPosX(1920, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // The replay flag is cleared before StartReTime, so the restart does not spawn hints.
            GameManager.showHint_Replay = false;
            GameManager.instance.StartReTime();
            imgLose_5.gameObject.SetActive(false);
            Set_CanvasGroup_Lose_DisActive();
        });
    }

    /// <summary>
    /// Declines the 9-loss offer the same way, except that the screen slides out to the left.
    /// </summary>
    public void Button_Close_Hint_9()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        imgLose_9.anchoredPosition = new Vector2(0f, 0f);
        imgLose_9.DOAnchorPosX(-1920, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            GameManager.showHint_Replay = false;
            GameManager.instance.StartReTime();
            imgLose_9.gameObject.SetActive(false);
            Set_CanvasGroup_Lose_DisActive();
        });
    }

    /// <summary>
    /// Puts back the state saved when the offer opened and slides the offer out to the left. If the
    /// game was over, it brings back the basic lose screen with the old button set, and the lose
    /// group stays visible only while one of the lose screens is active.
    /// </summary>
    public void Button_Close_Hint_All()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        GameManager.instance.stateGame = GameManager.instance.stateGame_Old;

        imgLose_All.anchoredPosition = new Vector2(0f, 0f);
        imgLose_All.DOAnchorPosX(-1920f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            imgLose_All.gameObject.SetActive(false);

            if (GameManager.instance.stateGame == StateGame.GameOver)
            {
                imgLose.anchoredPosition = new Vector2(0f, -1200);
                btnOld.SetActive(true);
                btnNew.SetActive(false);
                imgLose.gameObject.SetActive(true);
                imgLose.DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear);
            }

            // Nothing is left showing, so the group is hidden and stops blocking input.
            if (imgLose.gameObject.activeInHierarchy == false && imgLose_5.gameObject.activeInHierarchy == false &&
                imgLose_9.gameObject.activeInHierarchy == false)
            {
                Set_CanvasGroup_Lose_DisActive();
            }
        });
    }


    /// <summary>
    /// After a rewarded video finishes, counts the view, logs analytics, then sets showHint_Replay
    /// and calls StartReTime, so the restarted level shows hints and ShowHint clears the flag. The
    /// game state is put back before the video starts.
    /// </summary>
    public void Button_Hint_Video_5()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        GameManager.instance.stateGame = GameManager.instance.stateGame_Old;
        AdsManager.InstanceAds.showVideoReward(() =>
        {
            UserObject.numWatchVideo++;

            // The threshold event fires once, the first time numWatchVideo reaches 2 while
            // log_numWatchVideo_first is still false.
            if (HandleFireBase.THIS != null && UserObject.numWatchVideo >= 2 &&
                UserObject.log_numWatchVideo_first == false)
            {
                UserObject.log_numWatchVideo_first = true;
                string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() +
                                   "_WATCH_VIDEO_BONUS_GREATER_THAN_2";
                HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
            }

            if (HandleFireBase.THIS != null)
            {
                string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() +
                                   "_WATCH_VIDEO_BONUS";
                HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
            }

            imgLose_5.anchoredPosition = new Vector2(0f, 0f);
            imgLose_5.DOAnchorPosX(1920f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameManager.showHint_Replay = true;
                GameManager.instance.StartReTime();
            });
        });
    }

    /// <summary>
    /// Costs 200 coins. With enough coins, they are taken with an animation and the level restarts
    /// with hints. Otherwise the not-enough-gold message and the shop dialog open, but only when
    /// the message object is assigned.
    /// </summary>
    public void Button_Hint_Gold_9()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        GameManager.instance.stateGame = GameManager.instance.stateGame_Old;
        if (UserObject.Coin >= 200)
        {
            // Takes away the 200 coins checked just above.
            RootManager.Instance.SubCoinAniamtion(0, 200);

            imgLose_9.anchoredPosition = new Vector2(0f, 0f);
            imgLose_9.DOAnchorPosX(-1920, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameManager.showHint_Replay = true;
                GameManager.instance.StartReTime();
            });
        }
        else
        {
            if (messengeWaiting != null)
            {
                messengeWaiting.gameObject.SetActive(true);
                messengeWaiting.showTextWaiting("You do not have enough gold, please buy gold");
                shopGameManager.gameObject.SetActive(true);
            }
        }
    }

    public DialogManager shopGameManager;
    public MessengWaiting messengeWaiting;

    /// <summary>
    /// Button_ReLoadLevel
    /// </summary>
    public void Button_ReLoadLevel_UI()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        if (GameManager.instance == null)
        {
            return;
        }

        // Restarting from the top bar works only while GameManager.firstDraw is true; otherwise
        // the button only plays its sound.
        if (GameManager.instance.firstDraw == true)
        {
            GameManager.instance.StartReTime();
            starFxController_Win.HidenStar();
        }
    }

    /// <summary>
    /// Slides the win panel from -140 down to -1200, then hides the win group, restarts the level
    /// and hides the win stars.
    /// </summary>
    public void Button_ReLoadLevel_Win()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        imgWin.anchoredPosition = new Vector2(0, -140f);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(imgWin.DOAnchorPosY(-1200, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Set_CanvasGroup_Win_DisActive();
            GameManager.instance.StartReTime();
            starFxController_Win.HidenStar();
        }));
    }


    /// <summary>
    /// Slides the lose screen down out of view, then hides the lose group and restarts the level
    /// without changing the hint flags.
    /// </summary>
    public void Button_ReLoadLevel_Lose()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        imgLose.anchoredPosition = new Vector2(0, 0f);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(imgLose.DOAnchorPosY(-1200, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Set_CanvasGroup_Lose_DisActive();
            GameManager.instance.StartReTime();
            starFxController_Win.HidenStar();
        }));
    }

    /// <summary>
    /// Slides the lose screen away, then goes to the home scene through Button_Home and hides the
    /// win stars.
    /// </summary>
    public void Button_Home_Lose()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        imgLose.anchoredPosition = new Vector2(0, 0f);
        imgLose.DOAnchorPosY(-1200, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Button_Home();
            starFxController_Win.HidenStar();
        });
    }


    /// <summary>
    /// Stops the lose screen's countdown before the video. After the rewarded video, the lose
    /// screen slides away, the level restarts with hints, and the countdown label is set back to 10
    /// for the next loss.
    /// </summary>
    public void Button_Close_Hint_Replay_Game()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();
        loseManager.StopCountTime();
        AdsManager.InstanceAds.showVideoReward(() =>
        {
            imgLose.anchoredPosition = new Vector2(0, 0f);
            imgLose.DOAnchorPosY(-1200, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameManager.showHint_Replay = true;
                Set_CanvasGroup_Lose_DisActive();
                GameManager.instance.StartReTime();
                loseManager.txtTimeCountDown.text = "10";
                starFxController_Win.HidenStar();
            });
        });
    }

    /// <summary>
    /// Switches the lose screen to the old button set and asks AdsManager for its counted
    /// interstitial when one exists.
    /// </summary>
    public void Show_Button_Old_Hint()
    {
        btnOld.SetActive(true);
        btnNew.SetActive(false);

        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }

    protected const string k_ShopSceneName = "shop";

    public void Button_Home()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        // The load is asynchronous, so the ad request below still runs before the scene is
        // replaced.
        LoadSceneGame("ScreenHome");


        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }

    /// <summary>
    /// Same as Button_Home but loads the map scene.
    /// </summary>
    public void Button_MapLevel()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        LoadSceneGame("ScreenMap");

        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }

    /// <summary>
    /// Sets type_scene to SCENE_MAP before leaving, then slides the win panel out and goes home.
    /// </summary>
    public void Button_Home_Win()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        UtilsGame.type_scene = UtilsGame.TYPE_SCENE.SCENE_MAP;
        imgWin.anchoredPosition = new Vector2(0, -140f);

        imgWin.DOAnchorPosY(-1200f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Button_Home();
            starFxController_Win.HidenStar();
        });
    }

    /// <summary>
    /// Slides the top bar 300 units up before leaving for the home scene.
    /// </summary>
    public void Button_Home_UI()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();

        flameTop.anchoredPosition = new Vector2(0, 0);
        flameTop.DOAnchorPosY(300, 0.3f).SetEase(Ease.InFlash).OnComplete(
            () => { Button_Home(); });
    }

    /// <summary>
    /// Hides the top bar by sliding it up 300 units; Button_Win_Shop_Hidden does the reverse.
    /// </summary>
    public void Button_Win_Shop()
    {
        flameTop.anchoredPosition = new Vector2(0, 0);
        flameTop.DOAnchorPosY(300, 0.3f).SetEase(Ease.InFlash).OnComplete(
            () => { });
    }

    /// <summary>
    /// Brings the top bar back from 300 units up to its resting place, undoing Button_Win_Shop.
    /// </summary>
    public void Button_Win_Shop_Hidden()
    {
        flameTop.anchoredPosition = new Vector2(0, 300);
        flameTop.DOAnchorPosY(0, 0.3f).SetEase(Ease.InFlash).OnComplete(
            () => { });
    }

    public void Button_Shop()
    {
    }

    public void Button_Rate()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound();
        Application.OpenURL(urlStore);
    }

    /// <summary>
    /// Shows the win panel through Win.
    /// </summary>
    public void showWinAffterLater()
    {
        Win();
    }

    /// <summary>
    /// Records the rating through UtilsGame.SetRate, opens this app's store page by its identifier
    /// through the market scheme, then shows the win panel.
    /// </summary>
    public void RateGame()
    {
        UtilsGame.SetRate();
        Application.OpenURL("market://details?id=" + Application.identifier);
        Win();
    }

    /// <summary>
    /// Shows the win panel for the current mode and pays stars. Coins are 30 per star above the
    /// best already stored for the level, plus CoinBonus percent of that amount. The stored star
    /// count and the highest open level are only ever raised, never lowered.
    /// </summary>
    public void Win()
    {
        if (winFXController != null)
        {
            winFXController.gameObject.SetActive(false);
        }

        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.LEVEL_COMPLETE);

        // Result screens run at time scale 1.
        Time.timeScale = 1;
        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            Set_CanvasGroup_Win_Active();
            imgWin.anchoredPosition = new Vector2(0, -1200f);

            WinnerManager winner = canvasGroup_pnWin.gameObject.GetComponent<WinnerManager>();

            // Three stars offer the rate button in place of replay.
            if (numStar == 3)
            {
                btnRate_Win.gameObject.SetActive(true);
                btnReplay_Win.gameObject.SetActive(false);
            }
            else
            {
                btnRate_Win.gameObject.SetActive(false);
                btnReplay_Win.gameObject.SetActive(true);
            }

            imgWin.DOAnchorPosY(-140, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                starFxController_Win.StartEffect();
                // The effect object is switched off and on before Play, so the firework restarts
                // from the beginning.
                par_Effect_FireWork.gameObject.SetActive(false);
                par_Effect_FireWork.gameObject.SetActive(true);
                par_Effect_FireWork.Play();
            });
            // Example: 3 stars on a level with 1 stored give (3-1)*30 = 60 coins. Matching or
            // falling short of the stored best gives 0 or less, and that value is passed on
            // unchanged.
            int numCoin_Star = (numStar - UtilsGame.GetStarForLevel(GameManager.instance.levelCreate_Controller.levelInfor.levelNumber)) * 30;
            // With CoinBonus 20 and 60 star coins, 20*60/100 = 12 bonus coins, rounded to the
            // nearest whole number.
            int coinAddBonus = (int)Mathf.Round((CoinBonus() * numCoin_Star) / 100f);
            // -1 fills the cut-count argument in ink mode, where there is no cut count; cut mode
            // passes numCut_Cur.
            winner.initCoinWinner(GameManager.instance.levelCreate_Controller.levelInfor.levelNumber, -1, numStar, numCoin_Star, coinAddBonus);

            Set_CanvasGroup_Lose_DisActive();

            // Only a better result overwrites the stored stars.
            if (numStar > UtilsGame.GetStarForLevel(GameManager.instance.levelCreate_Controller.levelInfor.levelNumber))
            {
                UtilsGame.SetStarForLevel(
                    GameManager.instance.levelCreate_Controller.levelInfor.levelNumber, numStar);
            }

            // showHint is cleared here, so the same hint use is not logged again by a later win.
            if (HandleFireBase.THIS != null && GameManager.showHint == true && numStar < 3)
            {
                GameManager.showHint = false;
                string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() + "_USE_HINT_LESS_THAN_3_STAR";
                HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
            }

            // Unlocks the next level: finishing level 12 raises the open level to 13 unless it is
            // already higher.
            int level = GameManager.instance.levelCreate_Controller.levelInfor.levelNumber + 1;
            if (UtilsGame.GetOpenLevelToMode() < level)
            {
                UtilsGame.SetOpenLevelToMode(level);
            }
        }
        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
        {
            Set_CanvasGroup_Win_Active();
            imgWin.anchoredPosition = new Vector2(0, -1200f);
            WinnerManager winner = canvasGroup_pnWin.gameObject.GetComponent<WinnerManager>();

            // Cut-mode stars: 1 for finishing, 1 more for staying within the allowed cuts and 1
            // more for collecting all required stars. Example: 5 of 5 cuts with 2 of 3 stars gives
            // 2.
            int numStarWin = 1;
            if (GameManager.instance.numCut_Cur <= GameManager.instance.numCut_Sum)
            {
                numStarWin++;
            }

            if (numStar == GameManager.instance.level_Cut.level_Cut_Infor.numStar)
            {
                numStarWin++;
            }

            if (numStarWin == 3)
            {
                btnRate_Win.gameObject.SetActive(true);
                btnReplay_Win.gameObject.SetActive(false);
            }
            else
            {
                btnRate_Win.gameObject.SetActive(false);
                btnReplay_Win.gameObject.SetActive(true);
            }


            imgWin.DOAnchorPosY(-140, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                starFxController_Win.StartEffect();
                par_Effect_FireWork.Play();
            });

            int numStarGained =
                numStarWin - UtilsGame.GetStarForLevel(GameManager.instance.level_Cut.level_Cut_Infor.levelNumber);
            int numCoin_Star = numStarGained * 30;
            // Same payout as ink mode, but divided first: bonus 20 and 60 coins give 0.2*60 = 12.
            int coinAddBonus = (int) Mathf.Round((CoinBonus() / 100f) * numCoin_Star);

            int numCut = GameManager.instance.numCut_Cur;

            winner.initCoinWinner(GameManager.instance.level_Cut.level_Cut_Infor.levelNumber, numCut, numStarWin,
                numCoin_Star, coinAddBonus);

            Set_CanvasGroup_Lose_DisActive();

            if (numStarWin > UtilsGame.GetStarForLevel(GameManager.instance.level_Cut.level_Cut_Infor.levelNumber))
            {
                UtilsGame.SetStarForLevel(GameManager.instance.level_Cut.level_Cut_Infor.levelNumber, numStarWin);
            }


            if (HandleFireBase.THIS != null && GameManager.showHint == true && numStarWin < 3)
            {
                GameManager.showHint = false;
                string nameEvent = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + Str_level() + "_USE_HINT_LESS_THAN_3_STAR";
                HandleFireBase.THIS.LogEventWithFloat(nameEvent, "CLICK", 1);
            }

            int level = GameManager.instance.level_Cut.level_Cut_Infor.levelNumber + 1;
            if (UtilsGame.GetOpenLevelToMode() < level)
            {
                UtilsGame.SetOpenLevelToMode(level);
            }
        }
    }


    /// <summary>
    /// trường hợp thua game
    /// </summary>
    public void Lose()
    {
        // Shows the lose group and picks a screen from the losses counted on this level. Losses 1
        // to 4 show the basic screen and start its timer, losses 5 to 8 slide in imgLose_5 from
        // the left, and 9 or more slide in imgLose_9 from the right. Ink mode also moves the win
        // image off screen.
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.GAME_OVER);

        Time.timeScale = 1;
        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            Set_CanvasGroup_Lose_Active();
            Set_CanvasGroup_Win_DisActive();

            imgWin.anchoredPosition = new Vector2(0, -1200f);

            WinnerManager winner = canvasGroup_pnLose.gameObject.GetComponent<WinnerManager>();

            // A loss on a different level resets the count to 1. A change of level is noticed only
            // here, on the next loss.
            if (numLose.level != UserObject.current_level)
            {
                numLose.numfail = 1;
                numLose.level = UserObject.current_level;
                imgLose.gameObject.SetActive(true);

                imgLose_5.gameObject.SetActive(false);
                imgLose_9.gameObject.SetActive(false);
                imgLose_All.gameObject.SetActive(false);
                // The screen starts 1200 units above and drops into place, then starts the lose
                // countdown.
                imgLose.anchoredPosition = new Vector2(0f, 1200f);
                btnOld.SetActive(false);
                btnNew.SetActive(true);
                imgLose.DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() => { loseManager.StartTimer(); });
            }
            else
            {
                numLose.numfail++;


                // The 9 check runs before the 5 check, so counts of 9 or more do not stop at the
                // 5-loss screen.
                if (numLose.numfail >= 9)
                {
                    imgLose.gameObject.SetActive(false);
                    imgLose_5.gameObject.SetActive(false);
                    imgLose_9.gameObject.SetActive(true);

                    // Saved so the offer buttons can put the state back when they close.
                    GameManager.instance.stateGame_Old = GameManager.instance.stateGame;

                    imgLose_All.gameObject.SetActive(false);

                    imgLose_9.anchoredPosition = new Vector2(1920f, 0f);
                    imgLose_9.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear).OnComplete(
                        () => { });
                    return;
                }

                // Losses 5 to 8 show the 5-loss screen, which has no countdown to start.
                if (numLose.numfail >= 5)
                {
                    imgLose.gameObject.SetActive(false);
                    GameManager.instance.stateGame_Old = GameManager.instance.stateGame;
                    imgLose_5.gameObject.SetActive(true);

                    imgLose_9.gameObject.SetActive(false);
                    imgLose_All.gameObject.SetActive(false);
                    imgLose_5.anchoredPosition = new Vector2(-1920f, 0f);
                    imgLose_5.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear).OnComplete(
                        () => { });
                    return;
                }


                // Losses 2 to 4 show the basic screen again with the new button set.
                imgLose.gameObject.SetActive(true);
                imgLose_5.gameObject.SetActive(false);
                imgLose_9.gameObject.SetActive(false);
                imgLose_All.gameObject.SetActive(false);

                btnOld.SetActive(false);
                btnNew.SetActive(true);
                imgLose.anchoredPosition = new Vector2(0f, 1200f);
                imgLose.DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() => { loseManager.StartTimer(); });
            }
        }
        else if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT)
        {
            Set_CanvasGroup_Lose_Active();
            Set_CanvasGroup_Win_DisActive();

            // Cut mode follows the same counting and screens as ink mode.
            if (numLose.level != UserObject.current_level)
            {
                numLose.numfail = 1;
                numLose.level = UserObject.current_level;
                imgLose.gameObject.SetActive(true);

                imgLose_5.gameObject.SetActive(false);
                imgLose_9.gameObject.SetActive(false);
                imgLose_All.gameObject.SetActive(false);
                btnOld.SetActive(false);
                btnNew.SetActive(true);
                imgLose.anchoredPosition = new Vector2(0f, 1200f);
                imgLose.DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() => { loseManager.StartTimer(); });
            }
            else
            {
                numLose.numfail++;


                if (numLose.numfail >= 9)
                {
                    imgLose.gameObject.SetActive(false);
                    imgLose_5.gameObject.SetActive(false);
                    GameManager.instance.stateGame_Old = GameManager.instance.stateGame;
                    imgLose_9.gameObject.SetActive(true);

                    imgLose_All.gameObject.SetActive(false);

                    imgLose_9.anchoredPosition = new Vector2(1920f, 0f);
                    imgLose_9.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear).OnComplete(
                        () => { });
                    return;
                }

                if (numLose.numfail >= 5)
                {
                    imgLose.gameObject.SetActive(false);
                    imgLose_5.gameObject.SetActive(true);
                    GameManager.instance.stateGame_Old = GameManager.instance.stateGame;

                    imgLose_9.gameObject.SetActive(false);
                    imgLose_All.gameObject.SetActive(false);
                    imgLose_5.anchoredPosition = new Vector2(-1920f, 0f);
                    imgLose_5.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear).OnComplete(
                        () => { });
                    return;
                }

                imgLose.gameObject.SetActive(true);
                imgLose_5.gameObject.SetActive(false);
                imgLose_9.gameObject.SetActive(false);
                imgLose_All.gameObject.SetActive(false);
                btnOld.SetActive(false);
                btnNew.SetActive(true);
                imgLose.anchoredPosition = new Vector2(0f, 1200f);
                imgLose.DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() => { loseManager.StartTimer(); });
            }
        }
    }


    /// <summary>
    /// Zero-pads current_level for analytics event names to 4 digits: level 7 gives "0007" and
    /// level 42 gives "0042". Levels with more digits than that are not cut short.
    /// </summary>
    public static string Str_level()
    {
        // The digit count of current_level decides how many zeros go in front.
        int numDigits =
            UserObject.current_level.ToString().Length;

        if (numDigits >= 4)
        {
            return "" + UserObject.current_level;
        }
        else if (numDigits >= 3)
        {
            return "0" + UserObject.current_level;
        }
        else if (numDigits >= 2)
        {
            return "00" + UserObject.current_level;
        }

        return "000" + UserObject.current_level;
    }
}
