/*
 * Runs the lucky-spin wheel: it fills the sectors, spins to a chosen sector and pays the prize.
 * showSpin instantiates two random skins into sectors 4 and 5 and starts the idle blink. A free
 * click or a finished reward video calls TurnWheel, which picks the target angle, switches the
 * state to RUN and starts a chase light. FixedUpdate then eases the Circle's rotation over four
 * seconds. On arrival GiveAwardByAngle pays by the resting angle, and EndToNodeLight unlocks Try
 * Again after two seconds and returns to the idle blink.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayWheelManager : MonoBehaviour
{
    /// <summary>
    /// NODE is idle, RUN is spinning and END covers the two seconds after landing; the blink
    /// coroutines loop while the state is NODE or BEGIN, and the chase light loops only while it is
    /// RUN.
    /// </summary>
    private enum TYPE_WHEEL { NODE, BEGIN, RUN, END }

    /// <summary>
    /// Spins made so far, loaded from PlayerPrefs in showSpin and saved after each spin; spins 0,
    /// 3, 7, 12 and 23 land on fixed sectors.
    /// </summary>
    private int countspin = 0;
    private float[] _sectorsAngles = null;
    /// <summary>
    /// Target rotation in degrees, always negative: thirty full turns plus the sector angle, so the
    /// wheel turns in the negative z direction.
    /// </summary>
    private float _finalAngle;
    /// <summary>
    /// Resting angle after the last spin, _finalAngle % 360; for a negative target it lies between
    /// -360 and 0, and it becomes the next spin's starting point.
    /// </summary>
    private float _startAngle = 0;
    /// <summary>
    /// Seconds elapsed in the current spin; TurnWheel resets it to 0.
    /// </summary>
    private float _currentLerpRotationTime;
    public GameObject Circle;
    public Button btn_free;
    public Button btn_Tryagain;
    public Image[] lightSpin;
    public Sprite[] spritesLight;
    [Header("===DATA===")]
    public SpinEmpty[] empties;
    
    [Header("Vật phẩm để ")]
    public DailyReward dailyReward;
    public GameObject partical;
    /// <summary>
    /// Parents for the two instantiated skins: index 0 for sector 4, index 1 for sector 5.
    /// </summary>
    public RectTransform[] rootTrans;
    public Animator animatorRoto;
    public AudioSource audioSource;

    private Coroutine coroutineRun=null;
    private Coroutine coroutineNode = null;
    private Coroutine coroutineConvert = null;
    /// <summary>
    /// The two skins on the wheel, index 0 from sector 4 and index 1 from sector 5; an entry stays
    /// null when no skin was placed, and the award code checks for that.
    /// </summary>
    private ItemSpinEmpty[] itemSpinEmpties;
    private TYPE_WHEEL type_Wheel = TYPE_WHEEL.NODE;
    public DialogManager dialogManager;

    public Text txt_coin;
    /// <summary>
    /// Callback given to showSpin; CloseSpin runs it once and then clears it.
    /// </summary>
    private Action onComplete;
    public void showSpin(Action action)
    {
        countspin = GetCountSpin();
        this.onComplete = action;
        btn_free.gameObject.SetActive(true);
        btn_Tryagain.gameObject.SetActive(false);
        txt_coin.text = UserObject.Coin + "";
        itemSpinEmpties = new ItemSpinEmpty[2];
        // Clears the skins shown by an earlier opening before new ones are instantiated.
        foreach (RectTransform root in rootTrans)
        {
            foreach (Transform item in root)
            {
                Destroy(item.gameObject);
            }
        }
        // All lights start on spritesLight[1]; spritesLight[0] is the sprite that the chase and
        // blink switch on.
        for (int i = 0; i < lightSpin.Length; i++)
        {
            lightSpin[i].sprite = spritesLight[1];
        }
        // Random.Range with ints excludes the upper bound, so with 10 skins the first pick is 0..4
        // and the second 5..9. The first half feeds slot 4.
        int skinIndex1 = UnityEngine.Random.Range(0, RootManager.Instance.currentDataSkin.Count / 2);
        // With an empty skin list both ranges are (0, 0) and Unity returns 0, but the Count > 0
        // checks below keep the list from being indexed. With one skin both picks are 0, so both
        // sectors show the same skin.
        int skinIndex2 = UnityEngine.Random.Range(RootManager.Instance.currentDataSkin.Count / 2, RootManager.Instance.currentDataSkin.Count);
        for (int i = 0; i < empties.Length; i++)
        {
            // Non-item sectors only refresh their labels; item sectors at indexes other than 4 and
            // 5 are left as they are.
            if (empties[i].type_spine != SpinEmpty.TYPE_SPIN.ITEM)
            {
                empties[i].initItemSpin();
            }
            else
            {
                if (i == 4 && RootManager.Instance.currentDataSkin.Count > 0)
                {
                    // The skin is instantiated from the prefab held in currentDataSkin, then moved
                    // under rootTrans[0] by initItem.
                    GameObject skin1 = UnityEngine.Object.Instantiate(RootManager.Instance.currentDataSkin[skinIndex1].gameObject, Vector3.zero, Quaternion.identity);
                    if (skin1 != null)
                    {
                        itemSpinEmpties[0] = skin1.GetComponent<ItemSpinEmpty>();
                        // initItem overwrites this dataItem with the single-argument GetDataItem
                        // lookup, so the name copied to the sector two lines down comes from that
                        // lookup.
                        itemSpinEmpties[0].dataItem = RootManager.Instance.GetDataItem(itemSpinEmpties[0].root_type,itemSpinEmpties[0].type_shop);
                        initItem(skin1.transform, rootTrans[0], 0, RootManager.Instance.currentDataSkin[skinIndex1].gameObject);
                        empties[i].nameItem = itemSpinEmpties[0].dataItem.nameItem;
                        empties[i].initItemSpin();
                    }

                }
                else if (i == 5 && RootManager.Instance.currentDataSkin.Count > 0)
                {
                    // Same steps as sector 4, using the second-half skin, rootTrans[1] and slot 1.
                    GameObject skin2 = UnityEngine.Object.Instantiate(RootManager.Instance.currentDataSkin[skinIndex2].gameObject, Vector3.zero, Quaternion.identity);
                    if (skin2 != null)
                    {
                        itemSpinEmpties[1] = skin2.GetComponent<ItemSpinEmpty>();
                        itemSpinEmpties[1].dataItem = RootManager.Instance.GetDataItem(itemSpinEmpties[1].root_type, itemSpinEmpties[1].type_shop);
                        initItem(skin2.transform, rootTrans[1], 1, RootManager.Instance.currentDataSkin[skinIndex2].gameObject);
                        empties[i].nameItem = itemSpinEmpties[1].dataItem.nameItem;
                        empties[i].initItemSpin();
                    }

                }
            }
        }

        // Any earlier idle blink is stopped first, so only one LightNode coroutine writes the
        // light sprites.
        if (coroutineNode != null)
        {
            StopCoroutine(coroutineNode);
            coroutineNode = null;
        }
        // LightNode loops only while the state is NODE or BEGIN. The state starts as NODE and
        // EndToNodeLight sets it back to NODE, so the blink runs unless a spin is still in RUN or
        // END.
        coroutineNode = StartCoroutine(LightNode());
    }

    /// <summary>
    /// Drives the spin while the state is RUN. Inside FixedUpdate, Time.deltaTime returns the fixed
    /// step, so the spin lasts four seconds of game time.
    /// </summary>
    void FixedUpdate()
    {
        if (type_Wheel == TYPE_WHEEL.RUN)
        {
            var lerpTime = 4f;
            _currentLerpRotationTime += Time.deltaTime;
            var lerpValue = _currentLerpRotationTime / lerpTime;

            // Smootherstep 6t^5 - 15t^4 + 10t^3 starts and ends with zero slope, so the wheel
            // speeds up and then slows to a stop; at t = 0.5 it gives 0.125 × (0.5 × (3 - 15) +
            // 10) = 0.5.
            lerpValue = lerpValue * lerpValue * lerpValue * (lerpValue * (6f * lerpValue - 15f) + 10f);

            // Mathf.Lerp clamps its t to 0..1, so once four seconds pass the angle equals
            // _finalAngle exactly.
            var angle = Mathf.Lerp(_startAngle, _finalAngle, lerpValue);
            Circle.transform.eulerAngles = new Vector3(0, 0, angle);

            // The angle approaches the target from above and truncation goes toward zero, so this
            // is met only when the angle reaches _finalAngle, at or very near the four-second
            // mark.
            if ((int)angle == (int)_finalAngle)
            {
                // Pinning the timer and storing the rest angle lets the next TurnWheel start where
                // the wheel stopped. Example: target 150 gives _finalAngle = -10950, and -10950 %
                // 360 = -150 because C# keeps the sign of the dividend.
                _currentLerpRotationTime = lerpTime;
                _startAngle = _finalAngle % 360;
                // The award is chosen from _startAngle, so that must be set first; the state then
                // leaves RUN, which ends showHideLight and stops this branch.
                GiveAwardByAngle();
                type_Wheel = TYPE_WHEEL.END;
                if (coroutineConvert != null)
                {
                    StopCoroutine(coroutineConvert);
                    coroutineConvert = null;
                }
                coroutineConvert = StartCoroutine(EndToNodeLight());
               
            }
        }
    }
    public void ClickedFree()
    {
        TurnWheel();
    }

    public void TryAgain()
    {
        // Try Again spins only from the reward video's completion callback; with no ads manager
        // the click does nothing.
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.showVideoReward(() => {

                TurnWheel();

            });
        }
    }

    /// <summary>
    /// Starts one spin: chooses the landing sector, sets the rotation target, switches the lights
    /// and buttons, and records the spin for the lucky-spin mission and the saved count.
    /// </summary>
    private void TurnWheel()
    {
        if (SoundManager.Instance != null)
        {
            audioSource.Play();
            // isSound() is divided by 100, so a setting of 80 gives a volume of 0.8.
            audioSource.volume = SoundManager.Instance.isSound() / 100f;
        }
        _currentLerpRotationTime = 0f;
        var angle = 0f;
        // value is 0..999 because the int upper bound is excluded.
        int value = UnityEngine.Random.Range(0, 1000);
        // Forced spins come first: spins 0 and 12 land on 150 (500 coins), 3 on 270 (sector 4
        // skin), 7 on 210 (150 coins) and 23 on 30 (sector 5 skin). Otherwise 0–699 gives 90 (50
        // coins, 70%), 700–709 gives 270 (1%), 710–799 gives 330 (100 coins, 9%), 800–809 gives 30
        // (1%) and 810–929 gives 210 (12%). Earlier branches take everything below 930, so 930–999
        // gives 150 (7%).
        if (countspin == 0) { angle = 150f; }
        else if (countspin == 3) { angle = 270f; }
        else if (countspin == 7) { angle = 210f; }
        else if (countspin == 12) { angle = 150f; }
        else if (countspin == 23) { angle = 30f; }
        else if (value >= 0 && value < 700) { angle = 90f; }
        else if (value >= 700 && value < 710) { angle = 270f; }
        else if (value >= 710 && value < 800) { angle = 330f; }
        else if (value >= 800 && value < 810) { angle = 30f; }
        else if (value >= 810 && value < 930) { angle = 210f; }
        else if (value >= 920 && value <= 1000) { angle = 150f; }
        else { angle = 90f; }
        var fullTurns = 30;
        // Angle 90 gives -(30 × 360 + 90) = -10890, which comes to rest at -90.
        _finalAngle = -(fullTurns * 360 + angle);
        // Stopping the previous chase and idle blink keeps only one coroutine writing the lights.
        if (coroutineRun != null)
        {
            StopCoroutine(coroutineRun);
            coroutineRun = null;
        }
        if (coroutineNode != null)
        {
            StopCoroutine(coroutineNode);
            coroutineNode = null;
        }
        // RUN is set before showHideLight starts because that coroutine checks the state on its
        // first step and would exit at once otherwise.
        type_Wheel = TYPE_WHEEL.RUN;
        coroutineRun = StartCoroutine(showHideLight());
        // Try Again is shown but locked and half transparent until EndToNodeLight unlocks it two
        // seconds after landing, and the free button is hidden.
        btn_Tryagain.gameObject.SetActive(true);
        btn_free.gameObject.SetActive(false);
        btn_Tryagain.interactable = false;
        btn_Tryagain.GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);

        if (animatorRoto != null)
        {
            animatorRoto.SetBool("ok", true);
        }
        // Each spin adds one to the lucky-spin mission counter and saves the incremented spin
        // count, so the forced results follow the total across sessions.
        int valuemission =  UtilsGame.getValueMission(UtilsGame.id_lucky_spin_mission);
        UtilsGame.setValueMission(UtilsGame.id_lucky_spin_mission, valuemission + 1);
        countspin++;
        SetCountSpin(countspin);
    }

    /// <summary>
    /// Pays the prize for the resting angle in _startAngle. -90 gives 50 coins animated from
    /// empties[2] and -330 gives 100 from empties[0]. -210 gives 150 and -150 gives 500, both from
    /// empties[3]. -270 awards the sector 4 skin and -30 the sector 5 skin, and any other angle
    /// pays nothing.
    /// </summary>
    private void GiveAwardByAngle()
    {
        if (SoundManager.Instance != null)
        {
            audioSource.Stop();
            audioSource.loop = false;
        }
        if (animatorRoto != null)
        {
            animatorRoto.SetBool("ok", false);
        }
        // Cast to int so the switch can match whole-degree cases; every target angle is a whole
        // number, so nothing is lost.
        int angle = (int)_startAngle;
        switch (angle)
        {
            case -90:
                // Turning the effect off and on again re-enables it, so it replays even when the
                // previous spin left it active.
                partical.SetActive(false);
                partical.SetActive(true);
                // Coin prizes are also paid only when dailyReward is assigned.
                if (dailyReward != null)
                {
                    Vector3 vector=empties[2].transform.GetComponent<RectTransform>().position;
                    RootManager.Instance.AddCoinAnimation(1, 50, vector);
                }
                break;
            case -150:
                partical.SetActive(false);
                partical.SetActive(true);
                if (dailyReward != null)
                {
                    Vector3 vector = empties[3].transform.GetComponent<RectTransform>().position;
                    RootManager.Instance.AddCoinAnimation(1, 500, vector);
                }
                break;
            case -210:
                partical.SetActive(false);
                partical.SetActive(true);
                if (dailyReward != null)
                {
                    Vector3 vector = empties[3].transform.GetComponent<RectTransform>().position;
                    RootManager.Instance.AddCoinAnimation(1, 150, vector);
                }
                break;
            case -330:
                partical.SetActive(false);
                partical.SetActive(true);
                if (dailyReward != null)
                {
                    Vector3 vector = empties[0].transform.GetComponent<RectTransform>().position;
                    RootManager.Instance.AddCoinAnimation(1, 100, vector);
                }

                break;
            case -30:
                partical.SetActive(false);
                partical.SetActive(true);
                // An item prize needs both the reward panel and a skin in that slot. The panel is
                // filled and shown, the skin is marked bought and selected, and ChangedItem equips
                // it.
                if (dailyReward != null && itemSpinEmpties[1] != null)
                {

                    dailyReward.setDataRewardItem(itemSpinEmpties[1]);
                    dailyReward.gameObject.SetActive(true);
                    UtilsGame.SetBuyItemShop(itemSpinEmpties[1].dataItem._chid_Skin);
                    UtilsGame.SetItemSelected(itemSpinEmpties[1].dataItem.root_child_skin, itemSpinEmpties[1].dataItem._chid_Skin);
                    ChangedItem(itemSpinEmpties[1]);
                }
                break;
            case -270:
                partical.SetActive(false);
                partical.SetActive(true);
                if (dailyReward != null && itemSpinEmpties[0] != null)
                {
                    dailyReward.setDataRewardItem(itemSpinEmpties[0]);
                    dailyReward.gameObject.SetActive(true);
                    UtilsGame.SetBuyItemShop(itemSpinEmpties[0].dataItem._chid_Skin);
                    UtilsGame.SetItemSelected(itemSpinEmpties[0].dataItem.root_child_skin, itemSpinEmpties[0].dataItem._chid_Skin);
                    ChangedItem(itemSpinEmpties[0]);
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Chase light for the spin: every 0.2 seconds exactly one light gets spritesLight[0] and the
    /// rest spritesLight[1], and the lit light moves one place and wraps; with 4 lights the index
    /// runs 0, 1, 2, 3, 0. It ends at the first check after the state leaves RUN.
    /// </summary>
    private IEnumerator showHideLight()
    {
        int index = 0;

        while (type_Wheel == TYPE_WHEEL.RUN)
        {
            lightSpin[index].sprite = spritesLight[0];
            for (int i = 0; i < lightSpin.Length; i++)
            {
                if (i == index)
                {
                    lightSpin[index].sprite = spritesLight[0];
                }
                else
                {
                    lightSpin[i].sprite = spritesLight[1];
                }
            }
            index++;
            if (index > lightSpin.Length-1)
            {
                index = 0;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Idle blink: all lights switch to spritesLight[0] for half a second, then to spritesLight[1]
    /// for half a second, repeating while the state is NODE or BEGIN.
    /// </summary>
    private IEnumerator LightNode()
    {

        while (type_Wheel == TYPE_WHEEL.NODE || type_Wheel == TYPE_WHEEL.BEGIN)
        {
            for (int i = 0; i < lightSpin.Length; i++)
            {
                lightSpin[i].sprite = spritesLight[0];
            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < lightSpin.Length; i++)
            {
                lightSpin[i].sprite = spritesLight[1];
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Runs after landing: all lights stay on the first sprite for two seconds, then Try Again is
    /// unlocked, the state returns to NODE and effect sounds stop. The same idle blink as LightNode
    /// then continues here, because TurnWheel stopped the LightNode coroutine.
    /// </summary>
    private IEnumerator EndToNodeLight()
    {

        for (int i = 0; i < lightSpin.Length; i++)
        {
            lightSpin[i].sprite = spritesLight[0];
        }
        yield return new WaitForSeconds(2f);
        btn_Tryagain.interactable = true;
        btn_Tryagain.GetComponent<Image>().color = new Color(255, 255, 255, 1);
        // The state must be NODE before the loop below, which would otherwise exit at once while
        // the state is still END.
        type_Wheel = TYPE_WHEEL.NODE;
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopSound(SoundManager.TYPE_SOUND.EFFECT);
        }

        while (type_Wheel == TYPE_WHEEL.NODE || type_Wheel == TYPE_WHEEL.BEGIN)
        {
            for (int i = 0; i < lightSpin.Length; i++)
            {
                lightSpin[i].sprite = spritesLight[0];
            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < lightSpin.Length; i++)
            {
                lightSpin[i].sprite = spritesLight[1];
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Links an instantiated skin to its slot: reloads dataItem by type and stores the component
    /// and its prefab in itemSpinEmpties[index]. It then parents the skin under root, scaled by
    /// category: balls 1.5, backgrounds 0.6, boosters and knives 0.8, cats, dogs, pens and pies
    /// 1.2.
    /// </summary>
    private void initItem(Transform rectTransform, RectTransform root, int index, GameObject prefab)
    {
        // A null transform leaves the slot unchanged.
        if (rectTransform != null)
        {
            ItemSpinEmpty child = rectTransform.GetComponent<ItemSpinEmpty>();
            child.dataItem = RootManager.Instance.GetDataItem(child.type_shop);
            itemSpinEmpties[index] = child;
            itemSpinEmpties[index].prefabs = prefab;

            switch (child.type_shop)
            {
                case UserObject.SHOP_VALUE.BALL_00:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BALL_01:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BALL_02:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BALL_03:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BALL_04:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_00:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_01:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_02:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_03:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_04:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_05:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_06:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_07:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BG_08:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BOOSTER_CUT:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BOOSTER_INK:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    break;
                case UserObject.SHOP_VALUE.BOOSTER_TIMER:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    break;
                case UserObject.SHOP_VALUE.CAT_01:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.CAT_02:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.CAT_03:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.CAT_04:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.CAT_05:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.DOG_01:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.DOG_02:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.DOG_03:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.DOG_04:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.DOG_05:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.KNIFE_01:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    break;
                case UserObject.SHOP_VALUE.KNIFE_02:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_01:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break; 
                case UserObject.SHOP_VALUE.PEN_02:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_03:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_04:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_05:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_06:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_07:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_08:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_09:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_10:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_11:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PEN_12:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PIE_01:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PIE_02:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PIE_03:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                case UserObject.SHOP_VALUE.PIE_04:
                    {
                        rectTransform.parent = root;
                        rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    break;
                default:
                    break;
            }
            // Setting Transform.parent keeps the world position, so the local position is zeroed
            // to put the skin at its root's origin. A type not listed above is neither parented
            // nor scaled and is only moved to its local origin.
            rectTransform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Closes the dialog and runs the showSpin callback once, then clears it; with no dialogManager
    /// assigned nothing happens and the callback is kept.
    /// </summary>
    public void CloseSpin()
    {
        if (dialogManager != null)
        {
            dialogManager.CloseDialog();
            onComplete();
            onComplete = null;
        }
    }

    /// <summary>
    /// Equips the won skin by writing its type_shop into the UserObject field for its category;
    /// other categories are ignored.
    /// </summary>
    private void ChangedItem(ItemSpinEmpty empty)
    {
        switch (empty.root_type)
        {
            case UserObject.ROOT_SHOP_VALUE.CAT:
                UserObject.type_cat = empty.type_shop;
                break;
            case UserObject.ROOT_SHOP_VALUE.DOG:
                UserObject.type_dog = empty.type_shop;
                break;
            case UserObject.ROOT_SHOP_VALUE.KINIFE:
                UserObject.type_knife = empty.type_shop;
                break;
            case UserObject.ROOT_SHOP_VALUE.PEN:
                UserObject.type_pen = empty.type_shop;
                break;
            case UserObject.ROOT_SHOP_VALUE.PIE:
                UserObject.type_skill_pie = empty.type_shop;
                break;
            case UserObject.ROOT_SHOP_VALUE.BALL:
                UserObject.type_skill_ball = empty.type_shop;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Spin total under a PlayerPrefs key built from the app identifier; 0 when never saved.
    /// </summary>
    int GetCountSpin()
    {
        return PlayerPrefs.GetInt("SPIN_NUNU_" + Application.identifier, 0);
    }

    /// <summary>
    /// Saved at once so the count is written even if the app closes right after a spin.
    /// </summary>
    void SetCountSpin(int count)
    {
        PlayerPrefs.SetInt("SPIN_NUNU_" + Application.identifier, count);
        PlayerPrefs.Save();
    }
}
