/*
 * Keeps one persistent manager across scenes that runs a 30-minute free-spin countdown, updates
 * coin and star texts, and looks up shop data. The countdown is saved in PlayerPrefs together with
 * the wall-clock time, so it keeps going while the game is closed. Start settles the countdown
 * against the time away, then TimerRunner ticks it each second. When it reaches zero, it adds a
 * free spin, sets isGift and calls the registered notification, until ClickBouns restarts it.
 * Pause, resume and quit save the moment and log analytics events. Coin texts must be registered
 * with setTextCoin, and the star text with setTextStar, before the setters that update them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ListDataAnimCharacter
{
    public int current_Anim;
    public List<AnimCharacterData> listAnimCharacters;

    /// <summary>
    /// Steps current_Anim forward and, past the last index, wraps to 1 rather than 0, so with four
    /// entries it runs 1, 2, 3, 1; with an empty list it is set to 1.
    /// </summary>
    public void IncreaseCurrent_Anim()
    {
        if (current_Anim < listAnimCharacters.Count - 1)
        {
            current_Anim++;
        }
        else
        {
            current_Anim = 1;
        }
    }
}

public class RootManager : MonoBehaviour
{
    /// <summary>
    /// The one live instance; Awake keeps the first copy, which survives scene loads, and destroys
    /// any later one.
    /// </summary>
    public static RootManager Instance;

    [Header("======Data of Shop======")] 
    public DatabaseShop databaseShop;

    /// <summary>
    /// Seconds left until the next free spin; 0 while a gift waits to be claimed.
    /// </summary>
    public float timerCurrent;
    [Header("======Time Gift======")] 
    private int timerMax = 1800;
    private Coroutine coroutine;
    public bool isGift;
    /// <summary>
    /// Ticks since the last save; -1 marks that no tick has run yet, so the first tick saves at
    /// once.
    /// </summary>
    private int count = -1;
    
    [Header("======Animation Dog Data======")]
    public ListDataAnimCharacter listDataAnimCharacter_Dog;
    
    [Header("======Animation Cat Data======")]
    public ListDataAnimCharacter listDataAnimCharacter_Cat;

    [Header("======Gold Run======")]
    public GameObject prefabCoin1;
    [Header("======Gold Run======")]
    public GameObject prefabCoin2;
    
    /// <summary>
    /// Called each time the countdown reaches zero; pushSpinNotification replaces it rather than
    /// adding to it.
    /// </summary>
    public Action pushNotification;
    
    [Header("Data cua Free or no Free")]
    public List<ItemSpinEmpty> prefabFree;
    public List<ItemSpinEmpty> prefabSkin;
    
    public List<ItemSpinEmpty> currentDataFree;
    public List<ItemSpinEmpty> currentDataSkin;

    [Header("======Clear Data=======")] 
    public bool clearData;
    public bool isClearLog;
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        UserObject.log_numWatchVideo_first = false;
        if (clearData)
        {
            PlayerPrefs.DeleteAll();
        }

        if (isClearLog)
        {
            Debug.unityLogger.logEnabled = false;
        }
        timerCurrent = timerMax;
        DateTime oldTimer = Convert.ToDateTime(UtilsGame.GetSpinFree_Time());
        // Built from whole-second fields, like the moment saved as a string, so the elapsed time
        // is counted in whole seconds.
        DateTime currentMoment = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
        double elapsedSeconds = (currentMoment- oldTimer).TotalSeconds;
        // Remaining seconds saved before the game closed, 0 when none was saved. Example: 600 left
        // and 250 seconds away leaves 350; 700 seconds away reaches 0 and adds the spin.
        timerCurrent = TimeGift();
        if (elapsedSeconds >= timerCurrent)
        {
            // A countdown that ended while the game was closed adds its free spin here; the 0 saved
            // below keeps a later start from adding it again.
            if (timerCurrent > 0)
            {
                UserObject.spinFree = UtilsGame.GetSpinFree() + 1;
                UtilsGame.SetSpinFree();
            }
            timerCurrent = 0;
            setTimeGift();
        }else{
            timerCurrent -= (int)elapsedSeconds;
        }
        // The moment of this start, so a resume after it takes off only the time away since.
        UtilsGame.SetSpinFree_Time(currentMoment.ToString());
        
        isGift = false;
        // The gift is ready only when the countdown has fully run out.
        if ((int)timerCurrent == 0)
        {
            isGift = true;
        }

        // Stops any earlier runner so that only one countdown ticks.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(TimerRunner());
    }
    
    /// <summary>
    /// Ticks once per second while the gift is not ready, saving the remaining time on the first
    /// tick, then every tenth, and at the end.
    /// </summary>
    IEnumerator TimerRunner()
    {
        while (true)
        {
            // While a gift waits, the loop only waits a second at a time without counting.
            if (!isGift)
            {
                timerCurrent--;
                if (count == -1)
                {
                    setTimeGift();
                }
                count++;
                if (count == 10)
                {
                    setTimeGift();
                    count = 0;
                }

                // Grants exactly one free spin per expiry; a negative stored count is raised to 0
                // first, then incremented and saved, with the remaining time of 0.
                if (timerCurrent <= 0)
                {
                    isGift = true;
                    if (UserObject.spinFree < 0)
                    {
                        UserObject.spinFree = 0;
                    }
                    UserObject.spinFree++;
                    UtilsGame.SetSpinFree();
                    setTimeGift();
                    if (pushNotification != null)
                    {
                        pushNotification();
                    }
                }
            }
            yield return new WaitForSeconds(1); 
        }

    }

    public bool isBouns()
    {
        return isGift;
    }
    
    public void ClickBouns()
    {
        // Restarts the full countdown; the runner resumes ticking on its next second and saves the
        // new value within ten ticks, or sooner on a pause.
        isGift = false;
        timerCurrent = timerMax;
    }

    public void pushSpinNotification(Action action)
    {
        pushNotification = action;
    }

    /// <summary>
    /// A pause saves the seconds left; a resume takes the time away since the moment saved off the
    /// countdown, leaving at least the second whose tick then adds the spin. Saves the current time
    /// on both pause and resume, then logs an out-of-game event for the current mode and level
    /// unless the mode is ALL.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        DateTime currentDate = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
        if (pause)
        {
            setTimeGift();
        }
        else if (!isGift)
        {
            // Example: 100 seconds left and 30 away gives 70; 500 away gives 1, so the next tick
            // reaches 0 and adds the spin.
            timerCurrent = Mathf.Max(1, timerCurrent - (int)(currentDate - Convert.ToDateTime(UtilsGame.GetSpinFree_Time())).TotalSeconds);
        }
        UtilsGame.SetSpinFree_Time(currentDate.ToString());
        if (HandleFireBase.THIS != null && UtilsGame.type_mode != UtilsGame.TYPE_MODE.ALL)
        {
            string eventName = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_OUT_GAME";
            HandleFireBase.THIS.LogEventWithFloat(eventName, "CLICK", 1);
        }

        // A second event marks leaving a level above 0 for which no star is recorded.
        if (UtilsGame.GetStarForLevel(UserObject.current_level) == 0 && UserObject.current_level > 0)
        {
            if (HandleFireBase.THIS != null && UtilsGame.type_mode != UtilsGame.TYPE_MODE.ALL)
            {
                string eventName = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_OUT_GAME_STAR_0";
                HandleFireBase.THIS.LogEventWithFloat(eventName, "CLICK", 1);
            }
        }
    }

    public void OnApplicationQuit()
    {
        // Saves the moment of quitting but not the remaining seconds, so Start works from the last
        // value saved by the ticks or a pause; it then logs the same events as a pause.
        DateTime currentDate = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
        UtilsGame.SetSpinFree_Time(currentDate.ToString());
        Debug.Log("OnApplicationQuit_"+currentDate.ToString());
        if (HandleFireBase.THIS != null && UtilsGame.type_mode != UtilsGame.TYPE_MODE.ALL)
        {
            string eventName = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_OUT_GAME";
            HandleFireBase.THIS.LogEventWithFloat(eventName, "CLICK", 1);
        }
        if (UtilsGame.GetStarForLevel(UserObject.current_level) == 0 && UserObject.current_level > 0)
        {
            if (HandleFireBase.THIS != null && UtilsGame.type_mode != UtilsGame.TYPE_MODE.ALL)
            {
                string eventName = "INGAME_" + UtilsGame.type_mode + "_LEVEL_" + UIManager.Str_level() + "_OUT_GAME_STAR_0";
                HandleFireBase.THIS.LogEventWithFloat(eventName, "CLICK", 1);
            }
        }
    }

    /// <summary>
    /// Reads the saved remaining seconds under a key scoped by the app identifier, 0 if none.
    /// </summary>
    private int TimeGift()
    {
        return PlayerPrefs.GetInt("KEY_TIMERGIFT_TIMER_"+Application.identifier,0);
    }
    
    
    public void setTimeGift()
    {
        // Stores timerCurrent truncated to whole seconds and writes PlayerPrefs to disk at once.
        PlayerPrefs.SetInt("KEY_TIMERGIFT_TIMER_"+Application.identifier,(int)timerCurrent);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Coin text slots, each paired with the transform that flying coins head to; set through
    /// setTextCoin.
    /// </summary>
    public List<TextCoinEmpty> textEmpties;
    public void setTextCoin(List<TextCoinEmpty> txt)
    {
        textEmpties = txt;
    }

    private Text txt_Star;
    
    public void setTextStar(Text txt)
    {
        txt_Star = txt;
    }

    /// <summary>
    /// Shows UserObject.Coin in every registered coin text.
    /// </summary>
    public void setCoinUser()
    {
        for (int i = 0; i < textEmpties.Count; i++)
        {
            textEmpties[i].txt_coin.text = ""+UserObject.Coin;
        }
    }
    
    /// <summary>
    /// Animates the slot at index by coint through its CointRunManager and shows Coin plus coint in
    /// every other slot at once; an index outside the list animates none.
    /// </summary>
    public void setCoinUser(int index,int coint)
    {
        for (int i = 0; i < textEmpties.Count; i++)
        {
            if (i == index)
            {
                textEmpties[i].txt_coin.GetComponent<CointRunManager>().showRunning(coint);
            }
            else
            {
                textEmpties[i].txt_coin.text = ""+(UserObject.Coin+coint);
            }
        }
        
    }
    
    /// <summary>
    /// Like the adding overload, except that the slot at index runs the subtraction and the other
    /// slots show Coin minus subcoin.
    /// </summary>
    public void setSubCoin(int index, int subcoin)
    {
        for (int i = 0; i < textEmpties.Count; i++)
        {
            if (i == index)
            {
                textEmpties[i].txt_coin.GetComponent<CointRunManager>().showSubCoin(subcoin);
            }
            else
            {
                textEmpties[i].txt_coin.text = ""+(UserObject.Coin-subcoin);
            }
        }
    }
    
    /// <summary>
    /// Writes star over the maximum, so star 12 with a maximum of 90 shows 12/90; setTextStar must
    /// have been called first.
    /// </summary>
    public void setStarUser(string star)
    {
        txt_Star.text = star+"/"+UtilsGame.GetMaxStar();
    }

    /// <summary>
    /// Returns the first skin with this child value, else the first booster with it, else null.
    /// </summary>
    public DataItemShop GetDataItem(UserObject.SHOP_VALUE type_child)
    {
        var data = databaseShop.dataItemSkin.Where(x => x._chid_Skin == type_child).FirstOrDefault();
        if (data == null)
        {
            data = databaseShop.dataBooster.Where(x => x._chid_Skin == type_child).FirstOrDefault();
        }

        return data;
    }
    
    /// <summary>
    /// Lists every skin under this root; boosters are not searched.
    /// </summary>
    public List<DataItemShop> GetDataItem(UserObject.ROOT_SHOP_VALUE rootItem)
    {
        return databaseShop.dataItemSkin.Where(x => x.root_child_skin == rootItem).ToList();
    }
    
    /// <summary>
    /// Needs both root and child to match among skins, but falls back to a booster matched on child
    /// alone.
    /// </summary>
    public DataItemShop GetDataItem(UserObject.ROOT_SHOP_VALUE root_item,UserObject.SHOP_VALUE type_child)
    {
        DataItemShop data = null;
        data = databaseShop.dataItemSkin.Where(x => x.root_child_skin == root_item && x._chid_Skin == type_child).FirstOrDefault();
        if (data == null)
        {
            data = databaseShop.dataBooster.Where(x => x._chid_Skin == type_child).FirstOrDefault();
        }
        return data;
    }

    /// <summary>
    /// Finds a skin by tab and child only, and returns null when none matches.
    /// </summary>
    public DataItemShop searchData(ShopManager.TYPE_TAB type,UserObject.SHOP_VALUE child)
    {
        var data = databaseShop.dataItemSkin.Where(x => x.typeObject == type && x._chid_Skin == child).FirstOrDefault();
        return data;
    }

    /// <summary>
    /// Spawns prefabCoin2 at postion and sends it to the coin icon of slot index, then updates the
    /// texts; unlike setCoinUser, this needs index to be a valid slot.
    /// </summary>
    public void AddCoinAnimation(int index, int coint, Vector3 postion)
    {
        var flyingCoin = Instantiate(Instance.prefabCoin2, postion, Quaternion.identity);
        flyingCoin.transform.position = postion;
        flyingCoin.GetComponent<MoveManager>().show(textEmpties[index].transCoin);
        setCoinUser(index, coint);
    }
    
    /// <summary>
    /// Updates the texts only; no coin is spawned for a subtraction.
    /// </summary>
    public void SubCoinAniamtion(int index,int subcoin)
    {
        setSubCoin(index, subcoin);
    }

    

    /// <summary>
    /// Returns a new list of the items not yet bought and leaves data unchanged; null gives an
    /// empty list.
    /// </summary>
    public List<ItemSpinEmpty> GetNewData(List<ItemSpinEmpty> data)
    {
        List<ItemSpinEmpty> list = new List<ItemSpinEmpty>();
        if (data != null)
        {
            foreach (var item in data)
            {
                if (!UtilsGame.GetBuyItemShop(item.type_shop))
                {
                    list.Add(item);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Removes only the first item of this type, if there is one.
    /// </summary>
    public void RemoveItemData(List<ItemSpinEmpty> data,UserObject.SHOP_VALUE type)
    {
        var item = data.Where(x => x.type_shop == type).FirstOrDefault();
        if (item != null)
        {
            data.Remove(item);
        }
    }
        
    /// <summary>
    /// Copies the item of this type from dataRoot into data only when data lacks one, so repeated
    /// calls never add it twice.
    /// </summary>
    public void AddItemData(List<ItemSpinEmpty> dataRoot,List<ItemSpinEmpty> data,UserObject.SHOP_VALUE type)
    {
        var item = data.Where(x => x.type_shop == type).FirstOrDefault();
        if (item == null)
        {
            var rootItem = dataRoot.Where(x => x.type_shop == type).FirstOrDefault();
            if (rootItem != null)
            {
                data.Add(rootItem);
            }
        }
    }
}

[Serializable]
public class TextCoinEmpty
{
    public Text txt_coin;
    public Transform transCoin;
}
