/*
 * Runs the in-game shop screen. It binds shop cards to shared item data, draws three tabs (coin
 * packs, paid skins and skins unlocked by watching videos), and handles each purchase or equip
 * tap. Awake links each ShopObject card to an item record from RootManager's shop database. show
 * then refreshes the coin, star and booster texts, redraws the in-app and skin cards from saved
 * state and opens the gold tab. Coin purchases go through BuyBooster and BuySkin, real-money packs
 * through PurchInApp, and video rewards through the two WatchVideoAds methods. Equipping a skin
 * writes the choice to UserObject and UtilsGame, after which CheckedSkin refreshes the other cards
 * of that category so they stop showing as selected.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Public fields are wired in the Unity inspector. Both card arrays are paired with other arrays by
/// position (see dataInapp and dataSkin), so reordering one side shifts data onto the wrong cards.
/// </summary>
public class ShopManager : MonoBehaviour
{
    
    /// <summary>
    /// Current tab of the shop. The same values also tag each item's typeObject, which initSkin and
    /// CheckedSkin use to tell coin-bought skins (SKIN) from video-unlocked ones (SKINFORREWARD).
    /// </summary>
    [SerializeField]
    public enum TYPE_TAB
    {
        GOLD,
        BOOSTER,
        SKIN,
        SKINFORREWARD,
    }
    /// <summary>
    /// Optional. When set, its mission display is refreshed after purchases, and its
    /// messengerWaiting popup shows the not-enough-coins and already-equipped messages.
    /// </summary>
    public UIHomeManager homeManager; 
    /// <summary>
    /// Its typerHome decides which coin counter RootManager updates. It may be null, in which case
    /// counter 1 is used.
    /// </summary>
    public WinCanvasGroupController shopUIManager;
    /// <summary>
    /// Tab last opened by SelectedTab; it decides how long the indicator slide lasts on the next
    /// switch.
    /// </summary>
    public TYPE_TAB type_tab;

    /// <summary>
    /// Panels for the three tabs; SelectedTab shows one of them and hides the other two. The btn_
    /// images below are the matching tab buttons, whose sprite is swapped to mark the open tab.
    /// </summary>
    [Header("Object Tab")]
    public RectTransform TableGold;
    public RectTransform TableSkin;
    public RectTransform TableSkinForReward;
    public Image btn_Gold;
    public Image btn_Skin;
    public Image btn_skinforreward;
    /// <summary>
    /// imgTab[0] is the idle tab sprite and imgTab[1] the active one, so the array needs at least
    /// two entries.
    /// </summary>
    public Sprite[] imgTab;
    /// <summary>
    /// Indicator image slid along x under the open tab: -675 for gold, -330 for skins and 35 for
    /// reward skins.
    /// </summary>
    public Image DropTab;
    /// <summary>
    /// Popup that shows the booster purchase confirmation text.
    /// </summary>
    public DailyReward reward;
    /// <summary>
    /// Popup for BuySkin's not-enough-coins message; its parent object is activated along with it.
    /// </summary>
    public DailyReward messenger;
    /// <summary>
    /// Handed to every skin card as helpMessenger in initSkin.
    /// </summary>
    public DailyReward inforItem;

    /// <summary>
    /// Show the owned count of each booster. They are refreshed in show and again after each
    /// booster purchase.
    /// </summary>
    [Header("Text BOOSTER  ")]
    public Text txt_incer_ink;
    public Text txt_reduce_time;
    public Text txt_incer_cut;
    /// <summary>
    /// Coin-pack cards. Card i takes databaseShop.dataGold[i] in Awake and AdsManager saleInapp[i]
    /// in initInApp, so the three arrays are matched by position.
    /// </summary>
    [Header("Data Shop")]
    public ShopObject[] dataInapp;
    /// <summary>
    /// Skin cards. Each finds its item by root_type and child_type, while its sale value comes from
    /// AdsManager saleSkin[i] by position.
    /// </summary>
    public ShopObject[] dataSkin;

    /// <summary>
    /// Shows collected stars in the form total/max.
    /// </summary>
    public Text txt_starUser;
    /// <summary>
    /// Binds the cards to item records before show runs. initInApp, initSkin and CheckedSkin all
    /// read the itemShop assigned here.
    /// </summary>
    void Awake()
    {
        if(RootManager.Instance != null)
        {
            // dataGold is read at the same index as dataInapp, so it must hold at least
            // dataInapp.Length entries. Null card slots are skipped but still use up their index.
            if(RootManager.Instance.databaseShop.dataGold != null)
            {
                for (int i = 0; i < dataInapp.Length; i++)
                {
                    if (dataInapp[i] != null)
                    {
                        dataInapp[i].itemShop = RootManager.Instance.databaseShop.dataGold[i];
                    }
                }
            }

            if (RootManager.Instance.databaseShop.dataItemSkin != null)
            {
                for (int i = 0; i < dataSkin.Length; i++)
                {
                    // Skin records are looked up by category and id rather than by position.
                    DataItemShop dataItem = RootManager.Instance.searchData(dataSkin[i].root_type, dataSkin[i].child_type);
                    if (dataItem != null)
                    {
                        // Ownership, selection and reward progress are cleared here. initSkin
                        // later reloads ownership and selection from UtilsGame when the shop is
                        // shown.
                        dataItem.isSelected = false;
                        dataItem.isUnlocked = false;
                        dataItem.count_Reward = 0;
                        dataSkin[i].itemShop = dataItem;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only asks RootManager to refresh the user's coin total.
    /// </summary>
    public void CloseFortuneWheelManager()
    {
        if (RootManager.Instance != null)
        {
            RootManager.Instance.setCoinUser();
        }
    }
    /// <summary>
    /// Entry point when the shop opens. It refreshes texts from UserObject and UtilsGame, rebuilds
    /// all cards and opens the gold tab. Awake must have run first so that each card's itemShop is
    /// set.
    /// </summary>
    public void show()
    {
        if (RootManager.Instance != null)
        {
            RootManager.Instance.setTextStar(txt_starUser);
        }
      
        // Booster counts come straight from UserObject's static counters, which BuyBooster
        // increments.
        txt_incer_cut.text = UserObject.nBooster_Incer_cut.ToString();
        txt_incer_ink.text = UserObject.nBooster_Incer_ink.ToString();
        txt_reduce_time.text = UserObject.nBooster_Reduce_time.ToString();
        if (RootManager.Instance != null)
        {
            RootManager.Instance.setCoinUser();
            // Coin text is pushed to whichever screen is present: the home screen's textEmpties,
            // the in-game UI's txtCoin, or both when both exist.
            if(UIHomeManager._instance != null)
            {
                RootManager.Instance.setTextCoin(UIHomeManager._instance.textEmpties);
            }
            if(GameManager.instance!= null)
            {
                RootManager.Instance.setTextCoin(GameManager.instance.uIManager.txtCoin );
            }
            
            
        }
        // Overwrites the star text set through RootManager above with the total/max form. For
        // example, 42 stars out of 90 shows as 42/90.
        txt_starUser.text = UtilsGame.GetStarALLGAME() + "/" + UtilsGame.GetMaxStar();
        // In-app cards are drawn first, then skins. The tab switch comes last so the gold table
        // opens with fresh data.
        initInApp();
        initSkin();
        Debug.Log("Vao day ko nhi");
        SelectedTab(1);
    }
    /// <summary>
    /// Switches to tab 1 (gold), 3 (skins) or 4 (reward skins); any other id only plays the click
    /// sound. Each branch logs the click, shows one table, swaps the button sprites, records the
    /// new tab and slides the indicator. The slide time depends on the previous tab.
    /// </summary>
    public void SelectedTab(int idTab)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, 0, false);
        }
        if (idTab == 1)
        {
            if (HandleFireBase.THIS != null)
            {
                HandleFireBase.THIS.LogEventWithFloat("Shop_Gold", "Click", 1.0f);
            }
            // Base slide time is 0.2 s. It is doubled when coming from skins and tripled when
            // coming from reward skins: from SKINFORREWARD the indicator travels from 35 to -675
            // in 0.6 s.
            float time = 0.2f;
            if (type_tab == TYPE_TAB.SKIN)
            {
                time = 2 * time;
            }
            else if (type_tab == TYPE_TAB.SKINFORREWARD)
            {
                time = 3 * time;
            }
            
                // Show only the gold table and mark its button active.
                TableGold.gameObject.SetActive(true);
                TableSkin.gameObject.SetActive(false);
                TableSkinForReward.gameObject.SetActive(false);
                btn_Gold.sprite = imgTab[1];
                btn_Skin.sprite = imgTab[0];
                btn_skinforreward.sprite = imgTab[0];
                // The new tab is recorded so the next switch computes its slide time from here.
                type_tab = TYPE_TAB.GOLD;
                // DOTween moves the anchored x to the target over time seconds; the false argument
                // turns off snapping to whole pixels.
                DropTab.rectTransform.DOAnchorPosX(-675f, time, false);
            
        }
        else if (idTab == 3)
        {
            if (HandleFireBase.THIS != null)
            {
                HandleFireBase.THIS.LogEventWithFloat("Shop_Skin", "Click", 1.0f);
            }
            // The slide takes 0.4 s when coming from gold and 0.2 s otherwise.
            float time = 0.2f;
            if (type_tab == TYPE_TAB.GOLD)
            {
                time = 2 * time;
            }

            TableGold.gameObject.SetActive(false);
            TableSkin.gameObject.SetActive(true);
            TableSkinForReward.gameObject.SetActive(false);
            btn_Gold.sprite = imgTab[0];
            btn_Skin.sprite = imgTab[1];
            btn_skinforreward.sprite = imgTab[0];
            type_tab = TYPE_TAB.SKIN;
            DropTab.rectTransform.DOAnchorPosX(-330f, time, false);
        }
        else if (idTab == 4)
        {
            if (HandleFireBase.THIS != null)
            {
                HandleFireBase.THIS.LogEventWithFloat("Shop_SkinForReward", "Click", 1.0f);
            }
            // The slide takes 0.6 s from gold, 0.4 s from BOOSTER and 0.2 s otherwise.
            float time = 0.2f;
            if (type_tab == TYPE_TAB.GOLD)
            {
                time = 3 * time;
            }
            else if (type_tab == TYPE_TAB.BOOSTER)
            {
                time = 2 * time;
            }

            TableGold.gameObject.SetActive(false);
            TableSkin.gameObject.SetActive(false);
            TableSkinForReward.gameObject.SetActive(true);
            btn_Gold.sprite = imgTab[0];
            btn_Skin.sprite = imgTab[0];
            btn_skinforreward.sprite = imgTab[1];
            type_tab = TYPE_TAB.SKINFORREWARD;
            DropTab.rectTransform.DOAnchorPosX(35f, time, false);
        }

    }
    /// <summary>
    /// Draws every coin-pack card. The remove-ads card shows whether ads are already removed. Every
    /// other card gets its sale value from saleInapp at the same index, or 0 when that array is
    /// shorter. If AdsManager or its saleInapp array is absent, those cards are not initialized
    /// here.
    /// </summary>
    void initInApp()
    {
        for (int i = 0; i < dataInapp.Length; i++)
        {
            if (dataInapp[i] != null)
            {
                if (dataInapp[i].itemShop._chid_Skin == UserObject.SHOP_VALUE.REMOVE_ADS)
                {
                    dataInapp[i].initRemoveAds(UtilsGame.GetRemovesAds());
                }
                else
                {
                    if (AdsManager.InstanceAds != null)
                    {
                        if ( AdsManager.InstanceAds.saleInapp != null)
                        {
                            // Example: with 3 sale values and 5 cards, cards 3 and 4 are drawn
                            // with sale 0.
                            if ((i)< AdsManager.InstanceAds.saleInapp.Length)
                            {
                                dataInapp[i].initShop_Inapp(AdsManager.InstanceAds.saleInapp[i]);
                            }
                            else
                            {
                                dataInapp[i].initShop_Inapp(0);
                            }
                            
                        }
                    }
                  
                }
            }
        }
    }
    /// <summary>
    /// Redraws every skin card from saved state. Ownership and selection come from UtilsGame; then
    /// paid skins are drawn with their sale value, and reward skins with their reward view. It is
    /// called from show and again after a purchase or equip, so the cards match the new state.
    /// </summary>
    void initSkin()
    {
        for (int i = 0; i < dataSkin.Length; i++)
        {
            if (dataSkin[i] != null)
            {
                dataSkin[i].helpMessenger = inforItem;
                // Overwrites the flags cleared in Awake with the saved purchase and with the saved
                // choice for this item's category.
                dataSkin[i].itemShop.isUnlocked = UtilsGame.GetBuyItemShop(dataSkin[i].itemShop._chid_Skin);
                dataSkin[i].itemShop.isSelected = UtilsGame.GetItemSelected(dataSkin[i].itemShop.root_child_skin, dataSkin[i].itemShop._chid_Skin);
                if (dataSkin[i].itemShop.typeObject == TYPE_TAB.SKIN)
                {
                    if (AdsManager.InstanceAds != null)
                    {
                        // saleSkin is indexed by the card's position in dataSkin, so the two
                        // arrays must stay in the same order. Paid cards are not redrawn when
                        // AdsManager is absent.
                        dataSkin[i].initShopSkin(AdsManager.InstanceAds.saleSkin[i]);
                    }
                }
                else if (dataSkin[i].itemShop.typeObject == TYPE_TAB.SKINFORREWARD)
                {
                    dataSkin[i].initShopReward();
                }
            }
        }
    }
    
    /// <summary>
    /// Asks the store to restore past purchases. The callback redraws the in-app cards so a
    /// restored remove-ads purchase is shown.
    /// </summary>
    public void RestoreInApp()
    {
        InappUnity.instance.RestorePurchases(() =>
        {
            initInApp();
        });
    }

    /// <summary>
    /// Buys a coin pack or remove-ads with real money. The store id is derived from the item's
    /// idItem, and everything that grants the purchase runs inside the callback passed to
    /// BuyProductID.
    /// </summary>
    public void PurchInApp(ShopObject shopObject)
    {
        string idItem = InappUnity.GetIDInapp(shopObject.itemShop.idItem);
        InappUnity.instance.BuyProductID(idItem, () =>
        {
            if (HandleFireBase.THIS != null)
            {
                HandleFireBase.THIS.LogEventWithFloat("Shop_Gold_" + shopObject.itemShop._chid_Skin, "Click", 0.0f);
            }
            // An item whose _chid_Skin is 0 stores the remove-ads flag and redraws the in-app
            // cards instead of granting coins.
            if (shopObject.itemShop._chid_Skin == 0)
            {
                UtilsGame.SetRemoveAds(true);
                initInApp();
            }
            else
            {
                // A pack on sale grants coinItemNew, otherwise coinItem. The coin animation starts
                // at the card's screen position.
                if (shopObject.itemShop.saleValue > 0)
                {
                    Vector3 org = shopObject.transform.GetComponent<RectTransform>().position;
                    if (RootManager.Instance != null)
                    {
                        if (shopUIManager != null)
                        {
                            // The first argument to AddCoinAnimation chooses the coin counter to
                            // animate: 2 for the plain shop screen, 1 for the shop opened from the
                            // spin wheel or with no screen controller. The same mapping is used by
                            // setSubCoin below.
                            if(shopUIManager.typerHome != TYPE_SCREEN.SHOP_FORM_SPIN)
                            {
                                RootManager.Instance.AddCoinAnimation(2, shopObject.itemShop.coinItemNew, org);
                            }
                            else if (shopUIManager.typerHome == TYPE_SCREEN.SHOP_FORM_SPIN)
                            {
                                RootManager.Instance.AddCoinAnimation(1, shopObject.itemShop.coinItemNew, org);
                            }
                        }
                        else
                        {
                            RootManager.Instance.AddCoinAnimation(1, shopObject.itemShop.coinItemNew, org);
                        }
                        
                    }
                }
                else
                {
                    Vector3 org = shopObject.transform.GetComponent<RectTransform>().position;
                    if (RootManager.Instance != null)
                    {
                        if (shopUIManager != null)
                        {
                            if (shopUIManager.typerHome != TYPE_SCREEN.SHOP_FORM_SPIN)
                            {
                                RootManager.Instance.AddCoinAnimation(2, shopObject.itemShop.coinItem, org);
                            }
                            else if (shopUIManager.typerHome == TYPE_SCREEN.SHOP_FORM_SPIN)
                            {
                                RootManager.Instance.AddCoinAnimation(1, shopObject.itemShop.coinItem, org);
                            }
                        }
                        else
                        {
                            RootManager.Instance.AddCoinAnimation(1, shopObject.itemShop.coinItem, org);
                        }
                      
                    }
                }
                // Missions are refreshed after a coin pack; the remove-ads branch above does not
                // reach this.
                if (homeManager != null)
                {
                    homeManager.UpdateMission();
                }
            }
        });
    }

    /// <summary>
    /// Spends coins on one booster. It works out the price, checks the balance, deducts through
    /// RootManager and adds one to the matching booster counter, saving it through UtilsGame. It
    /// then shows a confirmation and adds the price to the spend-coins mission.
    /// </summary>
    public void BuyBooster(ShopObject shopObject)
    {
        if(shopObject != null)
        {
            // A sale replaces the price. With coinItem 500, saleValue 20 and coinItemNew 400, the
            // booster costs 400; with saleValue 0 it costs 500.
            int price= shopObject.itemShop.coinItem;
            if (shopObject.itemShop.saleValue > 0)
            {
                price = shopObject.itemShop.coinItemNew;
            }
            // The balance may equal the price exactly, in which case coins drop to 0.
            if (UserObject.Coin >= price)
            {
                if (RootManager.Instance != null)
                {
                    if (shopUIManager != null)
                    {
                        if (shopUIManager.typerHome != TYPE_SCREEN.SHOP_FORM_SPIN)
                        {
                            RootManager.Instance.setSubCoin(2, price);
                        }
                        else if (shopUIManager.typerHome == TYPE_SCREEN.SHOP_FORM_SPIN)
                        {
                            RootManager.Instance.setSubCoin(1, price);
                        }
                    }
                    else
                    {
                        RootManager.Instance.setSubCoin(1, price);
                    }
                }
                // The popup is opened here; its message is filled in after the counter update
                // below.
                reward.gameObject.SetActive(true);
                if (shopObject.itemShop._chid_Skin == UserObject.SHOP_VALUE.BOOSTER_INK)
                {
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Booster_" + UserObject.SHOP_VALUE.BOOSTER_INK, "Click", 0.0f);
                    }
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Booster_" + UserObject.SHOP_VALUE.BOOSTER_INK, "Success", 1.0f);
                    }
                    // The count is stored through UtilsGame under its own key, and the text is
                    // updated at once so the shop shows the new count.
                    UserObject.nBooster_Incer_ink += 1;
                    txt_incer_ink.text = UserObject.nBooster_Incer_ink.ToString();
                    UtilsGame.SetItemBooster("KEY_BOOSTER_INK", UserObject.nBooster_Incer_ink);
                }
                else if (shopObject.itemShop._chid_Skin == UserObject.SHOP_VALUE.BOOSTER_TIMER)
                {
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Booster_" + UserObject.SHOP_VALUE.BOOSTER_TIMER, "Click", 0.0f);
                    }
                    UserObject.nBooster_Reduce_time += 1;
                    txt_reduce_time.text = UserObject.nBooster_Reduce_time.ToString();
                    UtilsGame.SetItemBooster("KEY_BOOSTER_TIMER", UserObject.nBooster_Reduce_time);
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Booster_" + UserObject.SHOP_VALUE.BOOSTER_TIMER, "Success", 1.0f);
                    }
                }
                else if (shopObject.itemShop._chid_Skin == UserObject.SHOP_VALUE.BOOSTER_CUT)
                {
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Booster_" + UserObject.SHOP_VALUE.BOOSTER_CUT, "Click", 0.0f);
                    }
                    UserObject.nBooster_Incer_cut += 1;
                    txt_incer_cut.text = UserObject.nBooster_Incer_cut.ToString();
                    UtilsGame.SetItemBooster("KEY_BOOSTER_CUT", UserObject.nBooster_Incer_cut);

                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Booster_" + UserObject.SHOP_VALUE.BOOSTER_CUT, "Success", 1.0f);
                    }
                }
                string ms = "Congratulation! You have successfully purchased Booster [" + shopObject.itemShop.nameItem+"].";
                reward.setDataRewardMess(ms);
                if (RootManager.Instance != null)
                {
                    // Refreshes the coin total after the deduction made above.
                    RootManager.Instance.setCoinUser();
                }
                // The mission counter grows by the full price.
                int coinsSpent = UtilsGame.getValueMission(UtilsGame.id_spend_coin_mision);
                UtilsGame.setValueMission(UtilsGame.id_spend_coin_mision, coinsSpent + price);
                if (homeManager != null)
                {
                    homeManager.UpdateMission();
                }

            }
            else
            {
                // With too few coins nothing is deducted, and the message appears only when
                // homeManager is set.
                if (homeManager != null)
                {
                    homeManager.messengerWaiting.gameObject.SetActive(true);
                    homeManager.messengerWaiting.showTextWaiting("Sorry! You do not have enough money. Please add money by adding or viewing video ads");
                }
             
            }
        }
    }
    /// <summary>
    /// Handles a tap on a paid skin card, with three outcomes. It buys the skin if not owned,
    /// equips it if owned but not selected, or reports that it is already equipped. Buying also
    /// equips it, and both paths call CheckedSkin so the other cards of the category update.
    /// </summary>
    public void BuySkin(ShopObject shopObject)
    {
        if (shopObject != null)
        {
            // Ownership is read from UtilsGame's saved state rather than from the card's
            // isUnlocked flag.
            if (UtilsGame.GetBuyItemShop(shopObject.itemShop._chid_Skin) == false)
            {
                if (HandleFireBase.THIS != null)
                {
                    HandleFireBase.THIS.LogEventWithFloat("Shop_Skin_" + shopObject.itemShop._chid_Skin, "Click_Buy", 0.0f);
                }
                // Same sale rule as BuyBooster: coinItemNew replaces coinItem whenever saleValue
                // is above 0.
                int price = shopObject.itemShop.coinItem;
                if (shopObject.itemShop.saleValue > 0)
                {
                    price = shopObject.itemShop.coinItemNew;
                }
                if (UserObject.Coin >= price)
                {
                    if (RootManager.Instance != null)
                    {
                        if (shopUIManager != null)
                        {
                            if (shopUIManager.typerHome != TYPE_SCREEN.SHOP_FORM_SPIN)
                            {
                                RootManager.Instance.setSubCoin(2, price);
                            }
                            else if (shopUIManager.typerHome == TYPE_SCREEN.SHOP_FORM_SPIN)
                            {
                                RootManager.Instance.setSubCoin(1, price);
                            }
                        }
                        else
                        {
                            RootManager.Instance.setSubCoin(1, price);
                        }
                        
                    }
                    // Each category has its own UserObject field for the current pick. The
                    // purchase itself is stored per skin id with SetBuyItemShop.
                    switch (shopObject.itemShop._chid_Skin)
                    {
                        case UserObject.SHOP_VALUE.PEN_00:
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
                            UserObject.type_pen = shopObject.itemShop._chid_Skin;
                            UtilsGame.SetBuyItemShop(shopObject.itemShop._chid_Skin);
                            break;
                       case UserObject.SHOP_VALUE.BALL_00:
                        case UserObject.SHOP_VALUE.BALL_01:
                        case UserObject.SHOP_VALUE.BALL_02:
                            UserObject.type_skill_ball = shopObject.itemShop._chid_Skin;
                            UtilsGame.SetBuyItemShop(shopObject.itemShop._chid_Skin);
                            break;
                        case UserObject.SHOP_VALUE.PIE_00:
                        case UserObject.SHOP_VALUE.PIE_01:
                        case UserObject.SHOP_VALUE.PIE_02:
                            UserObject.type_skill_pie = shopObject.itemShop._chid_Skin;
                            UtilsGame.SetBuyItemShop(shopObject.itemShop._chid_Skin);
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
                            UserObject.type_bg = shopObject.itemShop._chid_Skin;
                            UtilsGame.SetBuyItemShop(shopObject.itemShop._chid_Skin);
                            break;
                        case UserObject.SHOP_VALUE.CAT_00:
                        case UserObject.SHOP_VALUE.CAT_01:
                        case UserObject.SHOP_VALUE.CAT_02:
                        case UserObject.SHOP_VALUE.CAT_03:
                        case UserObject.SHOP_VALUE.CAT_04:
                        case UserObject.SHOP_VALUE.CAT_05:
                            UserObject.type_cat = shopObject.itemShop._chid_Skin;
                            UtilsGame.SetBuyItemShop(shopObject.itemShop._chid_Skin);
                            break;
                        case UserObject.SHOP_VALUE.DOG_00:
                        case UserObject.SHOP_VALUE.DOG_01:
                        case UserObject.SHOP_VALUE.DOG_02:
                        case UserObject.SHOP_VALUE.DOG_03:
                        case UserObject.SHOP_VALUE.DOG_04:
                        case UserObject.SHOP_VALUE.DOG_05:
                            UserObject.type_dog = shopObject.itemShop._chid_Skin;
                            UtilsGame.SetBuyItemShop(shopObject.itemShop._chid_Skin);
                            break;
                        case UserObject.SHOP_VALUE.KNIFE_00:
                        case UserObject.SHOP_VALUE.KNIFE_01:
                        case UserObject.SHOP_VALUE.KNIFE_02:
                            UserObject.type_knife = shopObject.itemShop._chid_Skin;
                            UtilsGame.SetBuyItemShop(shopObject.itemShop._chid_Skin);
                            break;
                    }
                    // The selection is saved per category (root_child_skin), so picking one skin
                    // replaces the saved pick for its category.
                    UtilsGame.SetItemSelected(shopObject.itemShop.root_child_skin, shopObject.itemShop._chid_Skin);
                    // CheckedSkin updates the flags of the other cards in the category, and
                    // initSkin then redraws all cards from saved state.
                    CheckedSkin(shopObject);
                    initSkin();
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Skin_" + shopObject.itemShop._chid_Skin, "Buy_Success", 1.0f);
                    }
                    if (RootManager.Instance != null)
                    {
                        RootManager.Instance.setCoinUser();
                    }
                    if (RootManager.Instance != null)
                    {
                        // Tells RootManager to drop this skin from currentDataSkin.
                        RootManager.Instance.RemoveItemData(RootManager.Instance.currentDataSkin, shopObject.itemShop._chid_Skin);
                    }
                    // Adds the price paid to the spend-coins mission counter; for example, 1200
                    // already spent plus a 400 skin stores 1600.
                    int coinsSpent = UtilsGame.getValueMission(UtilsGame.id_spend_coin_mision);
                    UtilsGame.setValueMission(UtilsGame.id_spend_coin_mision, coinsSpent + price);
                }
                else
                {
                    if (messenger != null)
                    {
                        // The parent is activated first, because a Unity object stays hidden while
                        // any of its parents is inactive.
                        messenger.gameObject.transform.parent.gameObject.SetActive(true);
                        messenger.setDataRewardMess("Sorry! You do not have enough money.Please add money by adding or viewing video ads");
                        messenger.gameObject.SetActive(true);
                    }
                }
                // Runs after both a successful purchase and a failed attempt.
                if (homeManager != null)
                {
                    homeManager.UpdateMission();
                }
            }
            else
            {

                // Owned skin: equip it when it is not the saved pick of its category. Nothing is
                // charged, and SetBuyItemShop is not called again.
                if (UtilsGame.GetItemSelected(shopObject.itemShop.root_child_skin, shopObject.itemShop._chid_Skin) == false)
                {
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Skin_" + shopObject.itemShop._chid_Skin, "Click_Selected", 1.0f);
                    }
                    switch (shopObject.itemShop._chid_Skin)
                    {
                        case UserObject.SHOP_VALUE.PEN_00:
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
                            UserObject.type_pen = shopObject.itemShop._chid_Skin;
                            break;
                        case UserObject.SHOP_VALUE.BALL_00:
                        case UserObject.SHOP_VALUE.BALL_01:
                        case UserObject.SHOP_VALUE.BALL_02:
                            UserObject.type_skill_ball = shopObject.itemShop._chid_Skin;
                            break;
                        case UserObject.SHOP_VALUE.PIE_00:
                        case UserObject.SHOP_VALUE.PIE_01:
                        case UserObject.SHOP_VALUE.PIE_02:
                            UserObject.type_skill_pie = shopObject.itemShop._chid_Skin;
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
                            UserObject.type_bg = shopObject.itemShop._chid_Skin;
                            break;
                        case UserObject.SHOP_VALUE.CAT_00:
                        case UserObject.SHOP_VALUE.CAT_01:
                        case UserObject.SHOP_VALUE.CAT_02:
                        case UserObject.SHOP_VALUE.CAT_03:
                        case UserObject.SHOP_VALUE.CAT_04:
                        case UserObject.SHOP_VALUE.CAT_05:
                            UserObject.type_cat = shopObject.itemShop._chid_Skin;
                            break;
                        case UserObject.SHOP_VALUE.DOG_00:
                        case UserObject.SHOP_VALUE.DOG_01:
                        case UserObject.SHOP_VALUE.DOG_02:
                        case UserObject.SHOP_VALUE.DOG_03:
                        case UserObject.SHOP_VALUE.DOG_04:
                        case UserObject.SHOP_VALUE.DOG_05:
                            UserObject.type_dog = shopObject.itemShop._chid_Skin;
                            break;
                        case UserObject.SHOP_VALUE.KNIFE_00:
                        case UserObject.SHOP_VALUE.KNIFE_01:
                        case UserObject.SHOP_VALUE.KNIFE_02:
                            UserObject.type_knife = shopObject.itemShop._chid_Skin;
                            break;
                    }
                    // Saves the pick and refreshes the category cards; initSkin is not called on
                    // this path.
                    UtilsGame.SetItemSelected(shopObject.itemShop.root_child_skin, shopObject.itemShop._chid_Skin);
                    CheckedSkin(shopObject);
                }
                else
                {
                    // The skin is already the saved pick, so only a message is shown.
                    if (HandleFireBase.THIS != null)
                    {
                        HandleFireBase.THIS.LogEventWithFloat("Shop_Skin_" + shopObject.itemShop._chid_Skin, "Click_Equipped", 1.0f);
                    }
                    if (homeManager != null)
                    {
                        homeManager.messengerWaiting.gameObject.SetActive(true);
                        homeManager.messengerWaiting.showTextWaiting("This skin was equipped");
                    }
                  
                }
            }
        }
    }

    /// <summary>
    /// Plays a rewarded video. Its completion callback grants 100 coins, with the animation
    /// starting at tranRoot's position. Nothing happens when AdsManager is absent.
    /// </summary>
    public void WatchVideoAds(RectTransform tranRoot)
    {
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.showVideoReward(() =>
            {
                if (RootManager.Instance != null)
                {
                    if (shopUIManager != null)
                    {
                        if (shopUIManager.typerHome != TYPE_SCREEN.SHOP_FORM_SPIN)
                        {
                            RootManager.Instance.AddCoinAnimation(2, 100, tranRoot.position);
                        }
                        else if (shopUIManager.typerHome == TYPE_SCREEN.SHOP_FORM_SPIN)
                        {
                            RootManager.Instance.AddCoinAnimation(1, 100, tranRoot.position);
                        }
                    }
                    else
                    {
                        RootManager.Instance.AddCoinAnimation(1, 100, tranRoot.position);
                    }
                }
            });
        }
    }

    /// <summary>
    /// While a reward skin is locked, each completed video advances its progress through
    /// UpdateReward(false). Once unlocked, a tap equips it.
    /// </summary>
    public void WatchVideoAdsReward(ShopObject shopObject)
    {
        // Locked skin: progress advances only inside the video callback. The click is logged as
        // soon as the video is requested, whether or not the video finishes.
        if (shopObject.itemShop.isUnlocked == false)
        {
            if (AdsManager.InstanceAds != null)
            {
                AdsManager.InstanceAds.showVideoReward(() =>
                {
                    shopObject.UpdateReward(false);
                });
            }
            if (HandleFireBase.THIS != null)
            {
                HandleFireBase.THIS.LogEventWithFloat("Shop_SkinForReward" + shopObject.itemShop._chid_Skin, "Click_WatchVideoAds", 1.0f);
            }
            return;
        }
        else
        {
            // An unlocked skin that is already selected gets no action.
            if (shopObject.itemShop.isSelected == false)
            {
                // The card is updated with true here, and its isSelected flag is set before the
                // shared category refresh.
                shopObject.UpdateReward(true);
                shopObject.itemShop.isSelected = true;

                if (HandleFireBase.THIS != null)
                {
                    HandleFireBase.THIS.LogEventWithFloat("Shop_SkinForReward" + shopObject.itemShop._chid_Skin, "Click_Selected", 1.0f);
                }
                // Only the skin ids listed here change a UserObject category field; any other id
                // is still saved as selected below.
                switch (shopObject.itemShop._chid_Skin)
                {
                    case UserObject.SHOP_VALUE.BALL_01:
                    case UserObject.SHOP_VALUE.BALL_02:
                        UserObject.type_skill_ball = shopObject.itemShop._chid_Skin;
                        break;
                    case UserObject.SHOP_VALUE.BG_01:
                    case UserObject.SHOP_VALUE.BG_02:
                    case UserObject.SHOP_VALUE.BG_03:
                        UserObject.type_bg = shopObject.itemShop._chid_Skin;
                        break;
                    case UserObject.SHOP_VALUE.CAT_01:
                        UserObject.type_cat = shopObject.itemShop._chid_Skin;
                        break;
                    case UserObject.SHOP_VALUE.DOG_01:
                        UserObject.type_dog = shopObject.itemShop._chid_Skin;
                        break;
                    case UserObject.SHOP_VALUE.KNIFE_01:
                    case UserObject.SHOP_VALUE.KNIFE_02:
                        UserObject.type_knife = shopObject.itemShop._chid_Skin;
                        break;
                    case UserObject.SHOP_VALUE.PIE_01:
                    case UserObject.SHOP_VALUE.PIE_02:
                        UserObject.type_skill_pie = shopObject.itemShop._chid_Skin;
                        break;
                    case UserObject.SHOP_VALUE.PEN_01:
                    case UserObject.SHOP_VALUE.PEN_02:
                    case UserObject.SHOP_VALUE.PEN_06:
                    case UserObject.SHOP_VALUE.PEN_07:
                        UserObject.type_pen = shopObject.itemShop._chid_Skin;
                        break;
                   
                }
                UtilsGame.SetItemSelected(shopObject.itemShop.root_child_skin, shopObject.itemShop._chid_Skin);
                CheckedSkin(shopObject);
                // initSkin reloads isUnlocked and isSelected from UtilsGame for every card, so the
                // saved selection decides the final view, not the flag set above.
                initSkin();
            }
        }
    }

    /// <summary>
    /// Brings the cards of the chosen skin's category in line with the new pick. Owned paid skins
    /// are marked unlocked, selected only if they are the chosen one, and redrawn; unowned paid
    /// skins are left as they are. Reward skins that were selected and are not the chosen one are
    /// deselected and redrawn. Cards in other categories are not touched.
    /// </summary>
    void CheckedSkin(ShopObject shopObject)
    {
        if (dataSkin != null)
        {
            for (int i = 0; i < dataSkin.Length; i++)
            {
                // Cards are matched by root_child_skin, the same key SetItemSelected saves under.
                if (dataSkin[i].itemShop.root_child_skin == shopObject.itemShop.root_child_skin)
                {
                    if (dataSkin[i].itemShop.typeObject == TYPE_TAB.SKIN)
                    {
                        if (UtilsGame.GetBuyItemShop(dataSkin[i].itemShop._chid_Skin) == true)
                        {
                            Debug.Log("_chid_Skin: " + dataSkin[i].itemShop._chid_Skin);
                            if (dataSkin[i].itemShop._chid_Skin != shopObject.itemShop._chid_Skin)
                            {
                                dataSkin[i].itemShop.isUnlocked = true;
                                dataSkin[i].itemShop.isSelected = false;
                                if (AdsManager.InstanceAds != null)
                                {
                                    // saleSkin[i] uses the same position-based pairing as
                                    // initSkin.
                                    dataSkin[i].initShopSkin(AdsManager.InstanceAds.saleSkin[i]);
                                }
                            }
                            else
                            {
                                dataSkin[i].itemShop.isUnlocked = true;
                                dataSkin[i].itemShop.isSelected = true;
                                if (AdsManager.InstanceAds != null)
                                {
                                    dataSkin[i].initShopSkin(AdsManager.InstanceAds.saleSkin[i]);
                                }
                            }
                        }
                    }
                    else if (dataSkin[i].itemShop.typeObject == TYPE_TAB.SKINFORREWARD)
                    {
                        // Only reward cards currently shown as selected need changing. The chosen
                        // reward card keeps the flag set by WatchVideoAdsReward.
                        if (dataSkin[i].itemShop.isSelected == true)
                        {
                            if (dataSkin[i].itemShop._chid_Skin != shopObject.itemShop._chid_Skin)
                            {
                                dataSkin[i].itemShop.isSelected = false;
                                dataSkin[i].initShopReward();
                            }
                        }

                    }
                }
            }
        }
    }
}
