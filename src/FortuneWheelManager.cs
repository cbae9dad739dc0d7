/*
 * Runs a prize wheel with six landing angles. InitSpin fills the slots and starts the idle light
 * blink. The free, coin and rewarded-video entry points all call TurnWheel, which picks a landing
 * angle, locks the buttons and sets the RUN state. The angle is scripted for certain persisted
 * spin counts and weighted-random otherwise. FixedUpdate then eases the Circle's z rotation over
 * about four seconds, stores the reduced angle in _startAngle and calls GiveAwardByAngle, which
 * maps it to coins, an item or a gift-box coroutine. The type_Wheel state is shared by FixedUpdate
 * and every light coroutine, whose loops end as soon as it changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;

public class FortuneWheelManager : MonoBehaviour
{
    private float[] _sectorsAngles;

    /// <summary>
    /// Target z rotation for the current spin, always negative: -(30 × 360 + landing angle), e.g.
    /// -11010 for a landing angle of 210.
    /// </summary>
    private float _finalAngle;

    /// <summary>
    /// Rotation the next spin starts from. After each landing it holds _finalAngle % 360, which C#
    /// keeps negative (-11010 % 360 = -210), and GiveAwardByAngle switches on this value.
    /// </summary>
    private float _startAngle = 0;

    /// <summary>
    /// Seconds elapsed in the current spin; TurnWheel resets it to 0 and FixedUpdate advances it.
    /// </summary>
    private float _currentLerpRotationTime;

    public GameObject Circle;

    [Header("===BUTTON===")]
    public Button btn_free;

    public Button btn_watchVideo;

    public Button btn_withCoin;

    /// <summary>
    /// Wheel lights. spritesLight[0] is the lit sprite and spritesLight[1] the unlit one, as the
    /// default-off loop in InitSpin shows.
    /// </summary>
    public Image[] lightSpin;

    public Sprite[] spritesLight;

    public GameObject Gift;

    /// <summary>
    /// Container for the gift-box reveal; GetCoinGift and GetGiftOpen destroy all of its children
    /// when they finish.
    /// </summary>
    public RectTransform rootAddItemGift;

    public GameObject GiftPrefeabs;

    public Spine.Unity.SkeletonGraphic skeletonGraphic;

    [Header("===DATA===")]
    public SpinEmpty[] empties;

    [Header("Vật phẩm để ")]
    public DailyReward dailyReward;

    public GameObject partical;

    /// <summary>
    /// Parents for the two skin items: index 0 for slot 4, index 1 for slot 5.
    /// </summary>
    public RectTransform[] rootTrans;

    public Animator animatorRoto;

    public AudioSource audioSource;

    public Text txt_spin;

    /// <summary>
    /// Each handle lets its coroutine be stopped before a new copy starts, so no two copies of the
    /// same light or gift sequence run at once.
    /// </summary>
    private Coroutine coroutineRun, coroutineNode, coroutineConvert, coroutineGift, coroutineCoinGift;

    /// <summary>
    /// The two skin items placed on the wheel; index 0 is awarded at angle -270 and index 1 at -30.
    /// </summary>
    private ItemSpinEmpty[] itemSpinEmpties;

    /// <summary>
    /// Starts as NODE, the enum's first value, so the idle blink loops run until a spin begins.
    /// </summary>
    private TYPE_WHEEL type_Wheel;

    public UIHomeManager homeManager;

    public SpinFreeTimer spinTime;

    /// <summary>
    /// Spins made so far. It is loaded from PlayerPrefs in showSpin and saved after each TurnWheel,
    /// and certain values force the landing angle.
    /// </summary>
    private int countspin;

    /// <summary>
    /// The light loops treat NODE and BEGIN alike as idle, RUN drives the rotation, and END covers
    /// the two seconds after landing.
    /// </summary>
    private enum TYPE_WHEEL
    {
        NODE,
        BEGIN,
        RUN,
        END,
    }

    #region Init Data To Create Wheel 
    /// <summary>
    /// Resets the label, buttons and lights, places one random skin on each of slots 4 and 5, and
    /// initialises every other non-item slot. It then restarts the idle blink.
    /// </summary>
    public void InitSpin()
    {
        txt_spin.text = "[" + UserObject.spinFree + "]";
        btn_free.gameObject.SetActive(true);
        btn_withCoin.gameObject.SetActive(true);
        btn_watchVideo.gameObject.SetActive(true);
        itemSpinEmpties = new ItemSpinEmpty[2];
        //Default Off
        for (int i = 0; i < lightSpin.Length; i++)
        {
            lightSpin[i].sprite = spritesLight[1];
        }
        //Random Item
        int skinIndex1 = UnityEngine.Random.Range(0, (RootManager.Instance.currentDataSkin.Count) / 2);
        int skinIndex2 = UnityEngine.Random.Range((RootManager.Instance.currentDataSkin.Count) / 2 , RootManager.Instance.currentDataSkin.Count);
        for (int i = 0; i < empties.Length; i++)
        {
            if (empties[i].type_spine != SpinEmpty.TYPE_SPIN.ITEM)
            {
                empties[i].initItemSpin();
            }
            else
            {
                // Slot 4 gets the first-half skin and slot 5 the second-half one; ITEM slots at
                // other indices are left untouched.
                if (i == 4 && RootManager.Instance.currentDataSkin.Count > 0)
                {
                    // The clone is created at the origin; initItem re-parents it under rootTrans
                    // and resets its local position.
                    GameObject item = Instantiate(RootManager.Instance.currentDataSkin[skinIndex1].gameObject, Vector3.zero, Quaternion.identity);
                    if (item != null)
                    {
                        itemSpinEmpties[0] = item.GetComponent<ItemSpinEmpty>();
                        itemSpinEmpties[0].dataItem = RootManager.Instance.GetDataItem(itemSpinEmpties[0].root_type, itemSpinEmpties[0].type_shop);
                        // initItem reassigns itemSpinEmpties[0] and its dataItem using the
                        // one-argument GetDataItem, so the nameItem read on the next line comes
                        // from that lookup.
                        initItem(item.transform, rootTrans[0], 0, RootManager.Instance.currentDataSkin[skinIndex1].gameObject);
                        empties[i].nameItem = itemSpinEmpties[0].dataItem.nameItem;
                        empties[i].initItemSpin();
                    }
                }else if (i == 5 && RootManager.Instance.currentDataSkin.Count > 0)
                {
                    GameObject item = Instantiate(RootManager.Instance.currentDataSkin[skinIndex2].gameObject, Vector3.zero, Quaternion.identity);
                    if (item != null)
                    {
                        itemSpinEmpties[1] = item.GetComponent<ItemSpinEmpty>();
                        itemSpinEmpties[1].dataItem = RootManager.Instance.GetDataItem(itemSpinEmpties[1].root_type, itemSpinEmpties[1].type_shop);
                        initItem(item.transform, rootTrans[1], 1, RootManager.Instance.currentDataSkin[skinIndex2].gameObject);
                        empties[i].nameItem = itemSpinEmpties[1].dataItem.nameItem;
                        empties[i].initItemSpin();
                    }
                }
            }
        }

        // Any earlier blink loop is stopped first, so repeated InitSpin calls leave just one
        // running.
        if (coroutineNode != null)
        {
            StopCoroutine(coroutineNode);
            coroutineNode = null;
        }
        coroutineNode = StartCoroutine(LightNode());
    }


#endregion

    /// <summary>
    /// Loads the persisted spin count into countspin, which TurnWheel needs for its scripted
    /// results. It refreshes the free-spin label only while free spins remain, and refreshes the
    /// timer display in both cases.
    /// </summary>
    public void showSpin()
    {
        countspin = GetCountSpin();


        if(UserObject.spinFree > 0)
        {
            txt_spin.text = "[" + UserObject.spinFree + "]";

            if (spinTime != null)
            {
                spinTime.CheckedShowOrHide();
            }
        }
        else
        {
            if(spinTime != null)
            {
                spinTime.CheckedShowOrHide();
            }
        }
    }





    #region Roto Logic Wheel

    /// <summary>
    /// While RUN, each physics step eases the wheel from _startAngle to _finalAngle. On arrival it
    /// stores the reduced angle, grants the prize, moves to END and starts the post-landing lights.
    /// </summary>
    void FixedUpdate()
    {
        if(type_Wheel == TYPE_WHEEL.RUN)
        {
            // Spin duration in seconds.
            float maxLerpRotationTime = 4f;

            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            _currentLerpRotationTime += Time.deltaTime;

            




            float t = _currentLerpRotationTime / maxLerpRotationTime;
            // Smootherstep 6t^5 − 15t^4 + 10t^3 gives zero speed at both ends, e.g. t = 0.25 gives
            // about 0.104 and t = 0.5 gives 0.5.
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            // Mathf.Lerp clamps t to [0, 1], so the angle holds at _finalAngle once four seconds
            // have passed.
            float angle = Mathf.Lerp(_startAngle, _finalAngle, t);

            Circle.transform.eulerAngles = new Vector3(0, 0, angle);
      
            // The angle falls from _startAngle toward the more negative _finalAngle, and the casts
            // truncate toward zero. The match is therefore reached only when the angle equals
            // _finalAngle, which in practice is when t is at or very near 1.
            if ((int)angle == (int)_finalAngle)
            {
                _currentLerpRotationTime = maxLerpRotationTime;

                // -(30 × 360 + L) % 360 = -L, e.g. -10890 % 360 = -90. This value is both the next
                // spin's start and what GiveAwardByAngle switches on, so it must be set before
                // that call.
                _startAngle = _finalAngle % 360;
                GiveAwardByAngle();

                // Leaving RUN ends the showHideLight loop and stops this rotation branch.
                type_Wheel = TYPE_WHEEL.END;
                if(coroutineConvert != null)
                {
                    StopCoroutine(coroutineConvert);
                    coroutineConvert = null;
                }
                coroutineConvert = StartCoroutine(EndToNodeLight());
            }
        }
    }


    #endregion

    #region Select Event Spin

    /// <summary>
    /// The wheel turns only from the reward callback; with no ads manager the click just plays its
    /// sound.
    /// </summary>
    public void WatchVideoForSpin()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.CLICK);
        }
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.showVideoReward(()=>
            {
                TurnWheel();
            });
        }
    }

    public void TurnWheelForCoin()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.CLICK);
        }
        // A coin spin costs 100. With less, the message and the shop open only when
        // messengerWaiting is assigned.
        if (UserObject.Coin >= 100)
        {
            RootManager.Instance.SubCoinAniamtion(2, 100);
            TurnWheel();
        }
        else
        {
            if(homeManager.messengerWaiting != null)
            {
                homeManager.messengerWaiting.gameObject.SetActive(true);
                homeManager.messengerWaiting.showTextWaiting("Gold has expired.Please add Gold");
                homeManager.ClickShopFormSpin();
            }
            
        }
    }

    /// <summary>
    /// Spends one free spin, saves the new count and the time it was used, and refreshes the timer
    /// display.
    /// </summary>
    public void ClickedFree()
    {
        if (UserObject.spinFree > 0)
           {
                 // The wheel starts before the counter is lowered and saved.
                 TurnWheel();

                UserObject.spinFree -= 1;
                txt_spin.text = "[" +UserObject.spinFree+"]";

                UtilsGame.SetSpinFree();

                // Rebuilding the DateTime from its parts drops the fraction of a second, so the
                // stored text has whole seconds.
                DateTime offset = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                UtilsGame.SetSpinFree_Time(offset.ToString());

                // Using the last free spin calls RootManager.ClickBouns.
                if (UserObject.spinFree <= 0)
                  {
                     RootManager.Instance.ClickBouns();
                  }
                    spinTime.CheckedShowOrHide();
        }


    }

    /// <summary>
    /// Chooses where the wheel stops, sets _finalAngle and the RUN state that FixedUpdate acts on,
    /// disables the buttons, starts the chaser lights, and records the spin in the mission counter
    /// and the persisted count.
    /// </summary>
    private void TurnWheel()
    {
        if (SoundManager.Instance != null)
        {
            audioSource.Play();
            // The sound setting is divided by 100 to fit the 0–1 range of AudioSource.volume.
            audioSource.volume = SoundManager.Instance.isSound() / 100f;
        }
            _currentLerpRotationTime = 0f;
        float landingAngle = 0f;
        // A value is drawn even when a scripted count decides the result.
        int random = UnityEngine.Random.Range(0, 1000);
        // Scripted results by spin count: the 1st spin (0) lands on 210 for 150 coins, and the 4th
        // (3) on 270 for item 0. The 8th and 13th (7, 12) land on 150 for a gift box, and the 24th
        // (23) on 30 for item 1.
        if(countspin == 0)
        {
            landingAngle = 210;
        }else if(countspin == 3)
        {
            landingAngle = 270;
        }
        else if (countspin == 7)
        {
            landingAngle = 150;
        }
        else if (countspin == 12)
        {
            landingAngle = 150;
        }
        else if (countspin == 23)
        {
            landingAngle = 30;
        }
        else
        {
            // Weights out of 1000 (Range excludes 1000): 90 → 719 (0–699 and 981–999), 210 → 128,
            // 330 → 98, 150 → 51 (930–980), 270 → 2, 30 → 2.
            if (random >= 0 && random < 700)
            {
                landingAngle = 90;
            }
            else if (random >= 700 && random < 702)
            {
                landingAngle = 270;
            }
            else if (random >= 702 && random < 800)
            {
                landingAngle = 330;
            }
            else if (random >= 800 && random < 802)
            {
                landingAngle = 30;
            }
            else if (random >= 802 && random < 930)
            {
                landingAngle = 210;
            }
            else if (random >= 930 && random <= 980)
            {
                landingAngle = 150;
            }
            else
            {
                landingAngle = 90;
            }

        }
        


        int fullTurns = 30;
        // Thirty full turns plus the landing angle, negated, e.g. landing 90 → -10890.
        _finalAngle = -1 * (fullTurns * 360 + landingAngle );

        if (coroutineRun != null)
        {
            StopCoroutine(coroutineRun);
            coroutineRun = null;
        }
        // The idle blink is stopped so it does not overwrite the chaser lights.
        if (coroutineNode != null)
        {
            StopCoroutine(coroutineNode);
            coroutineNode = null;
        }
            // The state must be RUN before showHideLight starts, because its loop checks the state
            // at once and would exit otherwise. Setting it also starts the rotation in
            // FixedUpdate.
            type_Wheel = TYPE_WHEEL.RUN;
        coroutineRun = StartCoroutine(showHideLight());
        // The buttons stay disabled and dimmed until EndToNodeLight restores them two seconds
        // after landing.
        btn_free.interactable = false;
        btn_free.GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
        btn_withCoin.interactable = false;
        btn_withCoin.GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
        btn_watchVideo.interactable = false;
        btn_watchVideo.GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
        if(animatorRoto != null)
        {
            animatorRoto.SetBool("ok", true);
        }
        //MISSION
        int valueCurrent = UtilsGame.getValueMission(UtilsGame.id_lucky_spin_mission);
        UtilsGame.setValueMission(UtilsGame.id_lucky_spin_mission, valueCurrent + 1);

        // The count rises only after the angle is chosen, so the scripted checks above see the
        // count from before this spin.
        countspin = countspin + 1;
        SetCountSpin(countspin);

        if (homeManager != null)
        {
            homeManager.UpdateMission();
        }
    }

    
    #endregion

    #region Detect Award
    /// <summary>
    /// Stops the spin audio and animation, then reads the landing from _startAngle. The cases are
    /// -30 for item 1, -150 for a gift box, -210 for 150 coins, -330 for 100 coins, -90 for 50
    /// coins and -270 for item 0.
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
        int current = (int)_startAngle;

        switch (current)
        {
            case -30:
                // Turning the particle object off and then on enables it anew, so its effect plays
                // again.
                partical.SetActive(false);
                partical.SetActive(true);

                if (dailyReward != null && itemSpinEmpties[1] != null)
                {
                    dailyReward.setDataRewardItem(itemSpinEmpties[1]);
                    
                    dailyReward.gameObject.SetActive(true);

                    // The item is marked bought and selected, and ChangedItem equips it.
                    UtilsGame.SetBuyItemShop(itemSpinEmpties[1].dataItem._chid_Skin);
                    UtilsGame.SetItemSelected(itemSpinEmpties[1].dataItem.root_child_skin, itemSpinEmpties[1].dataItem._chid_Skin);
                    ChangedItem(itemSpinEmpties[1]);
                }
                break;
            //BIEN THUONG ITEM
            case -150:


                // Out of 1000: type 0 (50 coins) gets 749 (0–699 and 951–999), type 2 (150 coins)
                // 128, and type 1 (100 coins) 98. Type 3 (a random skin) gets 25, split across
                // 700–701, 800–801 and 930–950.
                int typeGift = 0;
                int iRandom = UnityEngine.Random.Range(0, 1000);

                if (iRandom >= 0 && iRandom < 700)
                {
                    typeGift = 0;
                }
                else if (iRandom >= 700 && iRandom < 702)
                {
                    typeGift = 3;
                }
                else if (iRandom >= 702 && iRandom < 800)
                {
                    typeGift = 1;
                }
                else if (iRandom >= 800 && iRandom < 802)
                {
                    typeGift = 3;
                }
                else if (iRandom >= 802 && iRandom < 930)
                {
                    typeGift = 2;
                }
                else if (iRandom >= 930 && iRandom <= 950)
                {
                    typeGift = 3;
                }
                else
                {
                    typeGift = 0;
                }


                if (typeGift == 3)
                {
                    // With no skins, type 3 falls back to GetCoinGift(3), which keeps its default
                    // of 50 coins.
                    List<ItemSpinEmpty> listItemSpin = RootManager.Instance.currentDataSkin;
                    if (listItemSpin.Count > 0)
                    {
                        int itemIndex = UnityEngine.Random.Range(0, listItemSpin.Count);

                        // The skin is placed, hidden, under rootAddItemGift; GetGiftOpen shows it
                        // after the box animation and destroys it at the end.
                        RectTransform itemTransform = Instantiate(listItemSpin[itemIndex].gameObject, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
                        itemTransform.parent = rootAddItemGift;
                        itemTransform.localScale = new Vector3(1f, 1f, 1f);
                        itemTransform.localPosition = Vector3.zero;

                        ItemSpinEmpty empty = itemTransform.GetComponent<ItemSpinEmpty>();
                        empty.dataItem = RootManager.Instance.GetDataItem(empty.type_shop);
                        empty.prefabs = listItemSpin[itemIndex].gameObject;

                        if (coroutineGift != null)
                        {
                            StopCoroutine(coroutineGift);
                            coroutineGift = null;
                        }
                        rootAddItemGift.gameObject.SetActive(false);

                        coroutineGift = StartCoroutine(GetGiftOpen(empty));
                        // Returning skips the break; the gift coroutine grants the item itself.
                        return;
                    }
                    else
                    {
                        if (coroutineCoinGift != null)
                        {
                            StopCoroutine(coroutineCoinGift);
                            coroutineCoinGift = null;
                        }

                        coroutineCoinGift = StartCoroutine(GetCoinGift(typeGift));
                    }
                }
                else
                {
                    if (coroutineCoinGift != null)
                    {
                        StopCoroutine(coroutineCoinGift);
                        coroutineCoinGift = null;
                    }

                    coroutineCoinGift = StartCoroutine(GetCoinGift(typeGift));
                }

                break;
            case -210:


                partical.SetActive(false);
                partical.SetActive(true);

                // These coins are granted only when dailyReward is assigned.
                if (dailyReward != null)
                {
                    // The coin animation starts from slot 3's on-screen position.
                    Vector3 slotPosition = empties[3].transform.GetComponent<RectTransform>().position;

                    RootManager.Instance.AddCoinAnimation(2, 150, slotPosition);

                }
                break;
                //dong E XU
            case -330:
                partical.SetActive(false);
                partical.SetActive(true);


                if (dailyReward != null)
                {
                    Vector3 slotPosition = empties[0].transform.GetComponent<RectTransform>().position;

                    RootManager.Instance.AddCoinAnimation(2, 100, slotPosition);
                }
                break;
            case -90:
                partical.SetActive(false);
                partical.SetActive(true);

                if (dailyReward != null)
                {
                    Vector3 slotPosition = empties[2].transform.GetComponent<RectTransform>().position;
                    
                    RootManager.Instance.AddCoinAnimation(2, 50, slotPosition);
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
        }
    }

    /// <summary>
    /// Chaser effect: every 0.2 s exactly one light is lit, moving one index on and wrapping to 0
    /// after the last. With 12 lights, index 11 is followed by 0. It stops once the state leaves
    /// RUN.
    /// </summary>
    IEnumerator showHideLight()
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
            index = index + 1;
            if (index > lightSpin.Length - 1)
            {
                index = 0;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Idle blink: all lights are lit for 0.5 s, then unlit for 0.5 s, repeated while the state is
    /// NODE or BEGIN.
    /// </summary>
    IEnumerator LightNode()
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
    /// Holds every light lit for 2 s after landing, then restores the buttons, returns to NODE and
    /// continues with the same idle blink as LightNode.
    /// </summary>
    IEnumerator EndToNodeLight()
    {
        for (int i = 0; i < lightSpin.Length; i++)
        {
            lightSpin[i].sprite = spritesLight[0];
        }
        yield return new WaitForSeconds(2f);

        btn_free.interactable = true;
        btn_free.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
        btn_withCoin.interactable = true;
        btn_withCoin.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
        btn_watchVideo.interactable = true;
        btn_watchVideo.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
       
        if(spinTime != null)
        {
            spinTime.CheckedShowOrHide();
        }
        // Back to NODE, so the blink loop below runs and the next spin starts from idle.
        type_Wheel = TYPE_WHEEL.NODE;

        if(SoundManager.Instance != null)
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
    /// Plays the gift-box opening, pops a gift prefab into view, clears it after 2 s and then
    /// grants the coins. Type 1 gives 100 from slot 0, type 2 gives 150 from slot 3, and any other
    /// type keeps the default of 50 from slot 3.
    /// </summary>
    IEnumerator GetCoinGift(int type)
    {
        int gold = 50;
        Vector3 tranGift = empties[3].transform.GetComponent<RectTransform>().position;
        if (type == 1)
        {
            gold = 100;
            tranGift = empties[0].transform.GetComponent<RectTransform>().position;
        }
        else if (type == 2)
        {
            gold = 150;
            tranGift = empties[3].transform.GetComponent<RectTransform>().position;
        }

        Gift.SetActive(true);
        if (skeletonGraphic != null)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, "Open Gift", false);

        }

        yield return new WaitForSeconds(1.2f);

        rootAddItemGift.gameObject.SetActive(true);
        RectTransform giftShown = Instantiate(GiftPrefeabs, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
        giftShown.parent = rootAddItemGift;
        giftShown.localScale = new Vector3(0f, 0f, 0);
        giftShown.localPosition = new Vector3(0f, -80, 0f);
        // DOTween grows the gift from scale 0 to 1 over 0.5 s, and OutBack overshoots slightly
        // before settling.
        giftShown.DOScale(1, 0.5f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(2f);

        if (rootAddItemGift != null)
        {
            // Destroy takes effect at the end of the frame, so the children are still in place
            // while this loop walks them.
            foreach (Transform item in rootAddItemGift)
            {
                Destroy(item.gameObject);
            }
        }
        Gift.SetActive(false);


        if (dailyReward != null)
        {
            RootManager.Instance.AddCoinAnimation(2, gold, tranGift);
        }
    }

    /// <summary>
    /// Plays the second box animation, reveals the hidden skin with particles and sound, and shows
    /// it in dailyReward after 5.5 s in all. It then clears the container and unlocks, selects and
    /// equips the item.
    /// </summary>
    IEnumerator GetGiftOpen(ItemSpinEmpty itemSpin)
    {

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.REWARD_COIN);
        }

        Gift.SetActive(true);
        if (skeletonGraphic != null)
        {
            skeletonGraphic.AnimationState.SetAnimation(1, "Open Gift2", false);

        }
        yield return new WaitForSeconds(2.5f);
        rootAddItemGift.gameObject.SetActive(true);
        partical.SetActive(false);
        partical.SetActive(true);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.REWARD_COIN);
        }

        yield return new WaitForSeconds(3f);

        // dailyReward is used here without a null check.
        dailyReward.setDataRewardItem(itemSpin);
        dailyReward.gameObject.SetActive(true);


        if (rootAddItemGift != null)
        {
            foreach (Transform item in rootAddItemGift)
            {
                Destroy(item.gameObject);
            }
        }
        Gift.SetActive(false);
        UtilsGame.SetBuyItemShop(itemSpin.dataItem._chid_Skin);
        UtilsGame.SetItemSelected(itemSpin.dataItem.root_child_skin, itemSpin.dataItem._chid_Skin);
        ChangedItem(itemSpin);
    }
    #endregion

    #region UTIL CONVERT ITEM
    /// <summary>
    /// Stores the clone's ItemSpinEmpty at the given index with its data and source prefab, parents
    /// it under root and scales it by category. A type_shop not listed leaves the object unparented
    /// and unscaled, and only its local position is reset.
    /// </summary>
    private void initItem(Transform rectTransform, RectTransform root, int index, GameObject prefab)
    {
        if (rectTransform != null)
        {
            ItemSpinEmpty empty = rectTransform.GetComponent<ItemSpinEmpty>();
            empty.dataItem = RootManager.Instance.GetDataItem(empty.type_shop);
            itemSpinEmpties[index] = empty;
            itemSpinEmpties[index].prefabs = prefab;
            switch (empty.type_shop)
            {
                case UserObject.SHOP_VALUE.BALL_00:
                case UserObject.SHOP_VALUE.BALL_01:
                case UserObject.SHOP_VALUE.BALL_02:
                case UserObject.SHOP_VALUE.BALL_03:
                case UserObject.SHOP_VALUE.BALL_04:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    break;
                case UserObject.SHOP_VALUE.BG_00:
                case UserObject.SHOP_VALUE.BG_01:
                case UserObject.SHOP_VALUE.BG_02:
                case UserObject.SHOP_VALUE.BG_03:
                case UserObject.SHOP_VALUE.BG_04:
                case UserObject.SHOP_VALUE.BG_05:
                case UserObject.SHOP_VALUE.BG_06:
                case UserObject.SHOP_VALUE.BG_07:
                case UserObject.SHOP_VALUE.BG_08:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    break;
                case UserObject.SHOP_VALUE.BOOSTER_CUT:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    break;
                case UserObject.SHOP_VALUE.BOOSTER_INK:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    break;
                case UserObject.SHOP_VALUE.BOOSTER_TIMER:
                    rectTransform.transform.parent = root;
                    rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    break;
                case UserObject.SHOP_VALUE.CAT_01:
                case UserObject.SHOP_VALUE.CAT_02:
                case UserObject.SHOP_VALUE.CAT_03:
                case UserObject.SHOP_VALUE.CAT_04:
                case UserObject.SHOP_VALUE.CAT_05:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case UserObject.SHOP_VALUE.DOG_01:
                case UserObject.SHOP_VALUE.DOG_02:
                case UserObject.SHOP_VALUE.DOG_03:
                case UserObject.SHOP_VALUE.DOG_04:
                case UserObject.SHOP_VALUE.DOG_05:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case UserObject.SHOP_VALUE.KNIFE_01:
                case UserObject.SHOP_VALUE.KNIFE_02:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    break;
                case UserObject.SHOP_VALUE.PEN_01:
                case UserObject.SHOP_VALUE.PEN_02:
                case UserObject.SHOP_VALUE.PEN_03:
                case UserObject.SHOP_VALUE.PEN_04:
                case UserObject.SHOP_VALUE.PEN_05:
                case UserObject.SHOP_VALUE.PEN_06:
                case UserObject.SHOP_VALUE.PEN_07:
                case UserObject.SHOP_VALUE.PEN_08:
                case UserObject.SHOP_VALUE.PEN_09:
                case UserObject.SHOP_VALUE.PEN_10:
                case UserObject.SHOP_VALUE.PEN_11:
                case UserObject.SHOP_VALUE.PEN_12:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case UserObject.SHOP_VALUE.PIE_01:
                case UserObject.SHOP_VALUE.PIE_02:
                case UserObject.SHOP_VALUE.PIE_03:
                case UserObject.SHOP_VALUE.PIE_04:
                    rectTransform.parent = root;
                    rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
            }
            rectTransform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Formats as two-digit minutes and seconds, e.g. 125 → "02:05". Minutes are not wrapped into
    /// hours, so 3725 → "62:05".
    /// </summary>
    private string FormatTimeMinutes(int totalSeconds)
    {
        int seconds = totalSeconds % 60;
        int minutes = totalSeconds / 60;
        return string.Format("{0:D2}:{1:D2}", minutes, seconds);
    }
    /// <summary>
    /// Writes the item's shop type into the UserObject field that matches its root type; any root
    /// type not listed changes nothing.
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
        }
    }
    #endregion
    #region COUNT SPIN WHEEL TO COIN
    private int GetCountSpin()
    {
        // The key joins a fixed prefix with the app identifier, and it reads 0 until a count has
        // been saved.
        return PlayerPrefs.GetInt("SPIN_LANVADEX_" + Application.identifier, 0);
    }

    private void SetCountSpin(int count)
    {
        PlayerPrefs.SetInt("SPIN_LANVADEX_" + Application.identifier, count);
        // Saved at once, so the count survives an abrupt exit.
        PlayerPrefs.Save();
    }
    #endregion
}
