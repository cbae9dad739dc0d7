/*
 * Runs the daily-reward dialog, a row of day slots in which a streak of consecutive days moves the
 * highlighted slot forward and any other gap restarts at the first slot. Awake attaches shop data
 * to item slots. OnEnable picks the current slot from the stored index and the last-seen day,
 * paints every slot and lays out the buttons. Claim or X2CoinBonus then grants that slot's reward,
 * advances the stored index and closes the dialog. indexSelect is the state these steps share, so
 * either claim method needs OnEnable to have run first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyManager : MonoBehaviour
{
    /// <summary>
    /// Day slots in display order; the stored index counts positions in this array, not
    /// DailyObject.id.
    /// </summary>
    public DailyObject[] claimObjects;
    public DailyReward dailyReward;
    public DialogManager dialogManager;
    public RectTransform btn_claim, btn_x2coin;
    /// <summary>
    /// The slot chosen in OnEnable and read by both claim methods.
    /// </summary>
    private int indexSelect;

    /// <summary>
    /// Fills dataItem for every slot that rewards a shop item, so DailyObject.initDaily can show
    /// that item's name; coin slots keep dataItem unset.
    /// </summary>
    void Awake()
    {
        for(int i = 0; i < claimObjects.Length; i ++)
        {
            if(claimObjects[i].type_item != UserObject.SHOP_VALUE.NODE)
            {
                DataItemShop item = RootManager.Instance.GetDataItem(claimObjects[i].type_item);
                claimObjects[i].dataItem = item;
            }
        }
    }

    void OnEnable()
    {
        // Days are compared by day of year. With a last-seen day of 100, today 101 keeps the
        // streak at the stored index, while today 103 restarts at slot 0.
        int dayBouns = UtilsGame.GetDateBouns();
        int dayNow = System.DateTime.Today.DayOfYear;
        indexSelect = UtilsGame.getIndexBounds();

        // Only a gap of exactly one day keeps the stored index. That index is one past the last
        // claimed slot, so after the final slot it can equal claimObjects.Length.
        if (Mathf.Abs(dayNow - dayBouns) == 1)
        {
            // Passing the last slot restarts the cycle.
            if (indexSelect >= claimObjects.Length)
            {
                indexSelect = 0;
            }

            Debug.Log("indexSelect: " + indexSelect);

            // Example with 7 slots and index 2: slots 0 and 1 show as claimed, slot 2 pulses as
            // selected, and slots 3 to 6 show as not yet reached.
            for (int i = 0; i < claimObjects.Length; i ++)
            {
                if(i < indexSelect)
                {
                    claimObjects[i].initDaily(DailyObject.TYPE_DAILY.UNDSELECTED);
                }
                else if(i == indexSelect)
                {
                    claimObjects[i].initDaily(DailyObject.TYPE_DAILY.SELECTED);
                }
                else
                {
                    claimObjects[i].initDaily(DailyObject.TYPE_DAILY.NODE);
                }
            }
        }
        else
        {
            // Any other gap starts over, with slot 0 selected and every other slot waiting.
            indexSelect = 0;
            for (int i = 0; i < claimObjects.Length; i++)
            {
                if (i < indexSelect)
                {
                    claimObjects[i].initDaily(DailyObject.TYPE_DAILY.UNDSELECTED);
                }
                else if (i == indexSelect)
                {
                    claimObjects[i].initDaily(DailyObject.TYPE_DAILY.SELECTED);
                }
                else
                {
                    claimObjects[i].initDaily(DailyObject.TYPE_DAILY.NODE);
                }
            }
        }

        // Today is stored on every opening, even without a claim, so the next opening measures its
        // gap from today.
        UtilsGame.SetDateBouns(dayNow);
        // Slots 0, 1, 3 and 5 offer both buttons, claim on the left and double-coin on the right;
        // the rest show the claim button alone, centred.
        if(indexSelect == 0 || indexSelect == 1 || indexSelect == 3 || indexSelect == 5)
        {
            btn_x2coin.gameObject.SetActive(true);
            btn_x2coin.anchoredPosition = new Vector2(185f, -333f);

            btn_claim.gameObject.SetActive(true);
            btn_claim.anchoredPosition = new Vector2(-236f, -333f);
        }
        else
        {
            btn_claim.anchoredPosition = new Vector2(0f, -333f);

            btn_claim.gameObject.SetActive(true);
            btn_x2coin.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Grants the current slot's reward by its kind: coins for a coin slot other than id 7, a fixed
    /// cat, dog and pie bundle for a coin-type slot with id 7, or the PEN_05 or PIE_02 item with
    /// its linked skin. Any other item type grants nothing, but the index still advances.
    /// </summary>
    public void Claim()
    {
        DailyObject daily = claimObjects[indexSelect];

        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.CLICK, false);
        }    

        if(daily != null)
        {
            if ((daily.type_item == UserObject.SHOP_VALUE.NODE) && (daily.id != 7))
            {
                // Coins animate in from the slot's screen position only when dailyReward is
                // assigned.
                if(dailyReward != null)
                {
                    RootManager.Instance.AddCoinAnimation(0, daily.coin, daily.GetComponent<RectTransform>().position);
                }
            }
            else if((daily.type_item == UserObject.SHOP_VALUE.NODE) && (daily.id == 7))
            {
                // The id 7 bundle sets the current cat, dog and pie, marks all three as bought and
                // selects each one under its category.
                UserObject.type_cat = UserObject.SHOP_VALUE.CAT_02;
                UserObject.type_dog = UserObject.SHOP_VALUE.DOG_02;
                UserObject.type_skill_pie = UserObject.SHOP_VALUE.PIE_01;

                UtilsGame.SetBuyItemShop(UserObject.SHOP_VALUE.CAT_02);
                UtilsGame.SetBuyItemShop(UserObject.SHOP_VALUE.DOG_02);
                UtilsGame.SetBuyItemShop(UserObject.SHOP_VALUE.PIE_01);

                UtilsGame.SetItemSelected(UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_02);
                UtilsGame.SetItemSelected(UserObject.ROOT_SHOP_VALUE.DOG, UserObject.SHOP_VALUE.DOG_02);
                UtilsGame.SetItemSelected(UserObject.ROOT_SHOP_VALUE.PIE, UserObject.SHOP_VALUE.PIE_01);

                dailyReward.setDataRewardMess("You have received success");
                dailyReward.gameObject.SetActive(true);
            }
            else if (daily.type_item == UserObject.SHOP_VALUE.PEN_05)
            {
                if(daily.dataItem != null)
                {
                    UserObject.type_pen = UserObject.SHOP_VALUE.PEN_05;

                    UtilsGame.SetBuyItemShop(UserObject.SHOP_VALUE.PEN_05);
                    // Buying the child skin and storing its unlock time, as month/day/year text
                    // with a 12-hour clock, happen only for reward skins; selecting it below
                    // happens either way.
                    if (daily.dataItem.typeObject == ShopManager.TYPE_TAB.SKINFORREWARD)
                    {
                        UtilsGame.SetBuyItemShop(daily.dataItem._chid_Skin);
                        UtilsGame.SetDayItemUnlock(daily.dataItem._chid_Skin, System.DateTime.Now.ToString("MM/dd/yyyy hh:mm tt"));
                    }
                    UtilsGame.SetItemSelected(daily.dataItem.root_child_skin, daily.dataItem._chid_Skin);

                    dailyReward.setDataRewardMess("You have received success");
                    dailyReward.gameObject.SetActive(true);
                }
            }
            else if (daily.type_item == UserObject.SHOP_VALUE.PIE_02)
            {
                if (daily.dataItem != null)
                {
                    UserObject.type_skill_pie = UserObject.SHOP_VALUE.PIE_02;

                    UtilsGame.SetBuyItemShop(UserObject.SHOP_VALUE.PIE_02);
                    // Same steps as the PEN_05 branch, applied to PIE_02.
                    if (daily.dataItem.typeObject == ShopManager.TYPE_TAB.SKINFORREWARD)
                    {
                        UtilsGame.SetBuyItemShop(daily.dataItem._chid_Skin);
                        UtilsGame.SetDayItemUnlock(daily.dataItem._chid_Skin, System.DateTime.Now.ToString("MM/dd/yyyy hh:mm tt"));
                    }
                    UtilsGame.SetItemSelected(daily.dataItem.root_child_skin, daily.dataItem._chid_Skin);

                    dailyReward.setDataRewardMess("You have received success");
                    dailyReward.gameObject.SetActive(true);
                }
            }
        }

        // Runs for every slot, even when no branch granted anything. Claiming the last of 7 slots
        // stores 7, which the next day's OnEnable wraps back to 0.
        UtilsGame.SetIndexBounds(indexSelect + 1);
        UtilsGame.SetDateBouns(System.DateTime.Today.DayOfYear);
        dialogManager.CloseDialog();
    }

    /// <summary>
    /// Doubles the current slot's coin value, e.g. 100 becomes 200, whatever the slot's item type.
    /// Without an ads manager the button does nothing.
    /// </summary>
    public void X2CoinBonus()
    {
        if(AdsManager.InstanceAds != null)
        {
            // Coins are added, the index moves forward and the dialog closes only in the ad
            // callback, once the video has been watched.
            AdsManager.InstanceAds.showVideoReward(() =>
            {
                DailyObject daily = claimObjects[indexSelect];

                if (daily != null)
                {
                    RootManager.Instance.AddCoinAnimation(0, daily.coin * 2, daily.GetComponent<RectTransform>().position);
                }

                // Unlike Claim, this path does not write the last-seen day; OnEnable already
                // stored today when the dialog opened.
                UtilsGame.SetIndexBounds(indexSelect + 1);
                dialogManager.CloseDialog();
            });
        }    
    }
}
