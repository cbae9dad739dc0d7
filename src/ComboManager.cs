/*
 * Drives the VIP combo offer panel. On enable it pays a once-per-day coin bonus to earlier package
 * buyers and fills each combo slot from the perfabsPack03 prefabs, using the shop data RootManager
 * returns. It then sets the start button from a stored purchase flag. StartForFree requests the
 * product chosen by combox; its callback unlocks and equips every slot's item, removes ads, adds
 * coins, closes the dialog and shows a confirmation. Purchase and bonus state live in PlayerPrefs
 * under keys ending in the application identifier.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class ComboManager : MonoBehaviour {

    public DailyReward dailyReward;

    public ComboEmpty[] comboEmpties;

    public Text txt_nameCombo;

    public Text[] txt_nameItem;

    public ItemSpinEmpty[] perfabsPack03;

    public GameObject[] IconViewPrefab;

    private ItemSpinEmpty[] perfab_current;

    /// <summary>
    /// Display names are indexed from 0, while combox counts packages from 1, so package n uses
    /// entry n - 1.
    /// </summary>
    private string[] namePackager = new string[3]
  {"Best Price VIP" , "Incredible Items VIP", "Diamond VIP" };

    private int combox = -1;

    public DialogManager dialogManaager;

    public RectTransform tagertCoin;

    public Button btn_startFree;

    public Text txt_star_Free;

    void OnEnable()
    {

        initBuyPackager();

        txt_nameCombo.text = namePackager[0];
        combox = 1;
        perfab_current = perfabsPack03;

        IconViewPrefab[0].SetActive(true);
        IconViewPrefab[1].SetActive(false);
        IconViewPrefab[2].SetActive(false);

        if (perfab_current != null)
        {
            // Index i links a prefab to the slot and name label with the same index, so
            // comboEmpties and txt_nameItem need at least as many entries. A slot whose prefab is
            // null or has no shop data keeps its previous content.
            for(int i = 0; i < perfab_current.Length; i++)
            {
                if (perfab_current[i] != null)
                {
                    DataItemShop data = RootManager.Instance.GetDataItem(perfab_current[i].root_type, perfab_current[i].type_shop);
                    if (data != null)
                    {
                        comboEmpties[i].initCombo(data, perfab_current[i].gameObject);
                        txt_nameItem[i].text = "- " + data.nameItem.ToUpper();
                    }
                }
            }
        }
        else
        {
            // With no prefab array, the panel is hidden at once by zeroing its scale and
            // deactivating it.
            dialogManaager.transform.localScale = Vector3.zero;
            dialogManaager.gameObject.SetActive(false);
        }

        if (isBuyVipPackager("packagerunder_" + 1))
        {
            btn_startFree.interactable = false;
            txt_star_Free.text = "Bought";
        }
        else
        {
            btn_startFree.interactable = true;
            txt_star_Free.text = "Start for free";
        }


    }
    public void StartForFree()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }

        if (isBuyVipPackager("packagerunder_" + 1)) return;

        if (InappUnity.instance != null)
        {
            string idInapp = "";
            switch (combox)
            {
                case 1:
                    idInapp = "prinolor.lovepets.item.combo.item01";
                    break;
                case 2:
                    idInapp = "prinolor.lovepets.item.combo.item02";
                    break;
                case 3:
                    idInapp = "prinolor.lovepets.item.combo.item03";
                    break;
            }
            InappUnity.instance.InappCombo(idInapp, () =>
            {
                // Inside the purchase callback, each slot with data gets its item marked as bought
                // and made the selected item for its category. The item is also mirrored into the
                // matching UserObject field through TypeSelected.
                if (comboEmpties != null)
                {
                    for (int i = 0; i < comboEmpties.Length; i++)
                    {
                        if (comboEmpties[i].GetData() != null)
                        {
                            UtilsGame.SetBuyItemShop(comboEmpties[i].GetData()._chid_Skin);
                            UtilsGame.SetItemSelected(comboEmpties[i].GetData().root_child_skin, comboEmpties[i].GetData()._chid_Skin);
                            TypeSelected(comboEmpties[i].GetData().root_child_skin, comboEmpties[i].GetData()._chid_Skin);
                        }
                    }
                    // Every combo also turns off ads and grants a flat 500 coins, animated toward
                    // tagertCoin.
                    UtilsGame.SetRemoveAds(true);
                    RootManager.Instance.AddCoinAnimation(0, 500, tagertCoin.position);

                    dialogManaager.CloseDialog();

                    if (dailyReward != null)
                    {
                        dailyReward.setDataRewardMess("You have successfully used the package [" + namePackager[AdsManager.InstanceAds.combox - 1].ToUpper() + "]");
                        dailyReward.gameObject.SetActive(true);
                    }
                }

                // This sits outside the null check, so the purchase flag is saved even when there
                // are no slots.
                setBuyVipPackager("packagerunder_" + combox, 1);
            });
        }
    }

    public void Policy_Combo()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        Application.OpenURL("https://studio.example/privacy-policy/");
    }

    /// <summary>
    /// A stored 1 counts as bought; a missing key defaults to 0, so unknown packages count as not
    /// bought. For example, key "packagerunder_1" reads "packagerunder_1_" followed by the
    /// application identifier.
    /// </summary>
    public static bool isBuyVipPackager(string key)
    {
        if (PlayerPrefs.GetInt(key + "_" + Application.identifier, 0) == 1)
        {
            return true;
        }
        else
            return false;
    }
    private void setBuyVipPackager(string key, int value)
    {
        PlayerPrefs.SetInt(key + "_" + Application.identifier, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns true when the stored day of the year differs from today's. With nothing stored the
    /// default 1 is compared, so a fresh install pays on every day except day 1 of the year.
    /// </summary>
    private bool isDayRewardGold()
    {
        int savedDay = PlayerPrefs.GetInt("day_reward_" + Application.identifier, 1);
        int dayYear = DateTime.Today.DayOfYear;
        if (savedDay != dayYear)
        {
            return true;
        }
        return false;
    }

    private void setDayRewardGold(int day)
    {
        PlayerPrefs.SetInt("day_reward_" + Application.identifier, day);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// buy is the length of the unbroken run of owned packages starting at "packager01", so owning
    /// 01 and 03 but not 02 gives 1. With buy 2, a new day adds 1000 coins, and today is saved so a
    /// second opening that day adds nothing.
    /// </summary>
    public void initBuyPackager()
    {
        int buy = 0;
        if (isBuyVipPackager("packager01"))
        {
            buy = 1;
            if (isBuyVipPackager("packager02"))
            {
                buy = 2;
                if (isBuyVipPackager("packager03"))
                {
                    buy = 3;
                }
            }
        }

        if (buy > 0)
        {
            if (isDayRewardGold())
            {
                RootManager.Instance.AddCoinAnimation(0, 500 * buy, tagertCoin.position);
                int dayYear = DateTime.Today.DayOfYear;
                setDayRewardGold(dayYear);
            }
        }

    }

    /// <summary>
    /// Returns false only when all three "packagerunder_" flags are set; any missing one keeps the
    /// offer showable.
    /// </summary>
    public bool isBuyComboxShow()
    {
        if (isBuyVipPackager("packagerunder_" + 1))
        {
            if (isBuyVipPackager("packagerunder_" + 2))
            {
                if (isBuyVipPackager("packagerunder_" + 3))
                {

                    return false;
                }
                return true;
            }
            return true;
        }

        return true;
    }

    /// <summary>
    /// Writes the chosen skin into the static UserObject field for its category; other categories
    /// are ignored.
    /// </summary>
    private void TypeSelected(UserObject.ROOT_SHOP_VALUE root, UserObject.SHOP_VALUE child)
    {
        switch (root)
        {
            case UserObject.ROOT_SHOP_VALUE.CAT:
                UserObject.type_cat = child;
                break;
            case UserObject.ROOT_SHOP_VALUE.DOG:
                UserObject.type_dog = child;
                break;
            case UserObject.ROOT_SHOP_VALUE.KINIFE:
                UserObject.type_knife = child;
                break;
            case UserObject.ROOT_SHOP_VALUE.PEN:
                UserObject.type_pen = child;
                break;
            case UserObject.ROOT_SHOP_VALUE.PIE:
                UserObject.type_skill_pie = child;
                break;
            case UserObject.ROOT_SHOP_VALUE.BALL:
                UserObject.type_skill_ball = child;
                break;
        }
    }
}
