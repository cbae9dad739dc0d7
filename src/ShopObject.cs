/*
 * Fills one shop tile for a gold pack, booster, skin, reward skin or remove-ads item from the
 * DataItemShop in itemShop, which the caller assigns before calling one of the init methods. Each
 * init writes the name, rebuilds the help text and then toggles the sale, no-sale and banner roots
 * and the buy button to match the item's sale and ownership state. Gold packs show a sale as extra
 * coins, while boosters and skins show it as a lower price, and the result is written back to
 * itemShop.coinItemNew. The looping button pulse is held in sequence so the gold, booster and skin
 * inits can kill it before redrawing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ShopObject : MonoBehaviour {
    public ShopManager.TYPE_TAB root_type ;
    [HideInInspector]
    public DataItemShop itemShop;

    [Header (" Text ITEM")]
    public Text txt_status_buy ;
    public Image btn_buy;
    /// <summary>
    /// Button states by index: 0 for a reward skin still locked, 1 for an owned item that is not
    /// selected or a bought remove-ads item, 2 for the selected item. At least three entries are
    /// needed once a selected item is shown.
    /// </summary>
    public Sprite[] sprites;

    [Header ("Các root ")]
    public GameObject root_bannerSale;
    /// <summary>
    /// Also gates root_Sale, txt_sale_old, txt_sale_new and txt_no_sale. Those are only touched
    /// when root_noSale is assigned, so they must be wired together.
    /// </summary>
    public GameObject root_noSale;
    public GameObject root_Sale;

    [Header("Text của các banner")]
    public Text txt_bannersale;
    public Text txt_sale_new;
    public Text txt_sale_old;
    public Text txt_no_sale;
    public Text  txt_name;

    /// <summary>
    /// Optional; when it is null, showHelp does nothing.
    /// </summary>
    public DailyReward helpMessenger;
    public UserObject.SHOP_VALUE child_type= UserObject.SHOP_VALUE.NODE;
    //FREE of Reward
    [Header("FREE of Reward")]
    public Slider progress;
    public Text usingDay;

    /// <summary>
    /// Cached result of GetHelpContent, refreshed by every init except initRemoveAds and by
    /// showHelp.
    /// </summary>
    public string help_content = "";
    /// <summary>
    /// Infinite pulse on the buy button, created only for a selected, unlocked skin. It is killed
    /// at the start of the gold, booster and skin inits, so a redraw never stacks a second loop on
    /// the same button.
    /// </summary>
    private Sequence sequence;

    /// <summary>
    /// The sale is stored on the item even when the tile is not a gold pack; only GOLD items get
    /// their price roots and texts updated.
    /// </summary>
    public void initShop_Inapp (int sale) {

        if (txt_name != null) {
            txt_name.text = itemShop.nameItem.ToUpper () + "";
        }
        help_content = GetHelpContent ();
        itemShop.saleValue = sale;
        if (sequence != null) {
            // Kill(false) stops the tween where it is rather than jumping it to its end state.
            sequence.Kill (false);
        }
        if (itemShop.typeObject == ShopManager.TYPE_TAB.GOLD) {

            if (sale > 0) {
                if (root_bannerSale != null) {
                    root_bannerSale.gameObject.SetActive (true);
                    // The gold banner has no minus sign because the sale here is a bonus, not a
                    // discount.
                    txt_bannersale.text = sale + "%";
                }
                if (root_noSale != null) {
                    root_noSale.gameObject.SetActive (false);
                    root_Sale.gameObject.SetActive (true);
                    txt_sale_old.text = itemShop.coinItem.ToString ();
                    // Adds the sale as bonus coins: coinItem 200 with sale 25 gives 200 + 5000 /
                    // 100 = 250.
                    itemShop.coinItemNew = itemShop.coinItem + (itemShop.coinItem * sale) / 100;
                    txt_sale_new.text = itemShop.coinItemNew.ToString ();

                }

            } else {
                if (root_bannerSale != null) {
                    root_bannerSale.gameObject.SetActive (false);
                }
                if (root_noSale != null) {
                    root_noSale.gameObject.SetActive (true);
                    root_Sale.gameObject.SetActive (false);
                    txt_no_sale.text = itemShop.coinItem.ToString ();
                }
            }

        }
    }
    /// <summary>
    /// Same layout rules as the gold init, but only for BOOSTER items, and the sale lowers the
    /// price instead of adding coins.
    /// </summary>
    public void initBooster (int sale) {
        if (txt_name != null) {
            txt_name.text = itemShop.nameItem.ToUpper () + "";
        }
        help_content = GetHelpContent ();
        itemShop.saleValue = sale;
        if (sequence != null) {
            sequence.Kill (false);
        }
        if (itemShop.typeObject == ShopManager.TYPE_TAB.BOOSTER) {
            if (sale > 0) {
                if (root_bannerSale != null) {
                    root_bannerSale.gameObject.SetActive (true);
                    txt_bannersale.text = "-" + sale + "%";
                }
                if (root_noSale != null) {
                    root_noSale.gameObject.SetActive (false);
                    root_Sale.gameObject.SetActive (true);
                    txt_sale_old.text = itemShop.coinItem.ToString ();
                    // Subtracts the sale as a discount: coinItem 200 with sale 25 gives 200 - 5000
                    // / 100 = 150, and a sale of 100 gives 0.
                    itemShop.coinItemNew = itemShop.coinItem - (itemShop.coinItem * sale) / 100;
                    txt_sale_new.text = itemShop.coinItemNew.ToString ();

                }

            } else {
                if (root_bannerSale != null) {
                    root_bannerSale.gameObject.SetActive (false);
                }
                if (root_noSale != null) {
                    root_noSale.gameObject.SetActive (true);
                    root_Sale.gameObject.SetActive (false);
                    txt_no_sale.text = itemShop.coinItem.ToString ();
                }
            }

        }

    }
    //Skin Character
    public void initShopSkin (int sale) {
        if (txt_name != null) {
            txt_name.text = itemShop.nameItem.ToUpper () + "";
        }
        help_content = GetHelpContent ();
        itemShop.saleValue = sale;
        if (sequence != null) {
            sequence.Kill (false);
        }
        if (itemShop.typeObject == ShopManager.TYPE_TAB.SKIN) {
            if (!itemShop.isUnlocked) {
                if (sale > 0) {
                    if (root_bannerSale != null) {
                        root_bannerSale.gameObject.SetActive (true);
                        txt_bannersale.text = "-" + sale + "%";
                    }
                    if (root_noSale != null) {
                        root_noSale.gameObject.SetActive (false);
                        root_Sale.gameObject.SetActive (true);
                        txt_sale_old.text = itemShop.coinItem.ToString ();
                        itemShop.coinItemNew = itemShop.coinItem - (itemShop.coinItem * sale) / 100;
                        txt_sale_new.text = itemShop.coinItemNew.ToString ();

                    }

                } else {
                    if (root_bannerSale != null) {
                        root_bannerSale.gameObject.SetActive (false);
                    }
                    if (root_noSale != null) {
                        root_noSale.gameObject.SetActive (true);
                        root_Sale.gameObject.SetActive (false);
                        txt_no_sale.text = itemShop.coinItem.ToString ();
                    }
                }
            } else {
                // Owned skin: the no-sale root stays on, but its price text is hidden.
                if (root_bannerSale != null) {
                    root_bannerSale.gameObject.SetActive (false);
                }
                if (root_noSale != null) {
                    root_noSale.gameObject.SetActive (true);
                    root_Sale.gameObject.SetActive (false);
                    txt_no_sale.text = itemShop.coinItem.ToString ();
                    txt_no_sale.gameObject.SetActive (false);
                }
                if (itemShop.isSelected) {
                    // Selected skin: sprite 2, plus a pulse from scale 1 to 0.9 and back, 0.5 s
                    // each way. It loops forever after a 0.2 s delay until the next init kills it.
                    btn_buy.sprite = sprites[ 2 ];
                    if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                        txt_status_buy.text = " Equip";
                    } else
                        txt_status_buy.text = " Đã chọn";
                    sequence = DOTween.Sequence();
                    sequence.Append (btn_buy.rectTransform.DOScale (0.9f, 0.5f));
                    sequence.Append (btn_buy.rectTransform.DOScale (1f, 0.5f));
                    sequence.SetLoops (-1);
                    sequence.SetDelay (0.2f);
                    sequence.Play ();
                }else{
                    // Owned but not selected: sprite 1 and no pulse, because any earlier pulse was
                    // already killed above.
                    btn_buy.sprite = sprites[ 1 ];
                    if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                        txt_status_buy.text = "Unequip";
                    } else
                        txt_status_buy.text = "Đã mua";
                }
            }
        }
    }
    
    /// <summary>
    /// Draws a skin unlocked by watching videos: the bar and the count/max label track count_Reward
    /// against maxVideo. Unlike the other inits, it leaves the sale roots and the pulse sequence
    /// untouched.
    /// </summary>
    public void initShopReward () {
        if (txt_name != null) {
            txt_name.text = itemShop.nameItem.ToUpper () + "";
        }
        help_content = GetHelpContent ();
        progress.maxValue = itemShop.maxVideo;
        // Default duration text; it is replaced only when the item's using_type is FOREVER.
        usingDay.text = "Limited: 48h";


        if(itemShop.using_type == UserObject.USING_TYPE.FOREVER && usingDay!=null){
            usingDay.text = "Unlimited";
        }
        if (itemShop.isUnlocked) {
            if (itemShop.isSelected) {
                btn_buy.sprite = sprites[ 2 ];
                if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                    txt_status_buy.text = " Equip";
                } else
                    txt_status_buy.text = " Đã chọn";
            }else{
                btn_buy.sprite = sprites[ 1 ];
                if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                    txt_status_buy.text = "Unequip";
                } else
                txt_status_buy.text = "Đã mở";
            }
            // An unlocked item always shows a full bar and max/max, whatever count_Reward holds.
            progress.value = itemShop.maxVideo;
            txt_no_sale.text = itemShop.maxVideo+"/"+itemShop.maxVideo;
        } else {
            progress.value = itemShop.count_Reward;
            txt_no_sale.text = itemShop.count_Reward+"/"+itemShop.maxVideo;
            // Locked: sprite 0 is set, and the status text is left as it was.
            btn_buy.sprite = sprites[ 0 ];
        }
    }
    /// <summary>
    /// Call this after one more video is watched. The isSelected argument, not itemShop.isSelected,
    /// picks the button state.
    /// </summary>
    public void UpdateReward (bool isSelected) {
        itemShop.count_Reward++;

             // Example with maxVideo 3: count_Reward goes from 2 to 3, the item unlocks, it is
             // stored as bought and the label reads 3/3. A later call takes the count to 4 and
             // clamps it back to 3.
             if (itemShop.count_Reward >= itemShop.maxVideo) {
                // The unlock time is written only on the first unlock, so repeat calls keep the
                // first time. It uses local time on a 12-hour clock with an AM/PM marker.
                if(!itemShop.isUnlocked)
                   UtilsGame.SetDayItemUnlock(itemShop._chid_Skin, DateTime.Now.ToString("MM/dd/yyyy hh:mm tt"));
                itemShop.isUnlocked = true;
                UtilsGame.SetBuyItemShop(itemShop._chid_Skin);
                itemShop.count_Reward = itemShop.maxVideo;

        }
        progress.value = itemShop.count_Reward;
        txt_no_sale.text = itemShop.count_Reward+"/"+itemShop.maxVideo;
       if (itemShop.isUnlocked) {
            if (isSelected) {
                btn_buy.sprite = sprites[ 2 ];
                if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                    txt_status_buy.text = " Equip";
                } else
                    txt_status_buy.text = " Đã chọn";
            } else{
                btn_buy.sprite = sprites[ 1 ];
                if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                    txt_status_buy.text = "Unequip";
                } else
                txt_status_buy.text = "Đã mở";
                progress.value = itemShop.maxVideo;
                txt_no_sale.text = itemShop.maxVideo+"/"+itemShop.maxVideo;
            }
        }
       
    }
    /// <summary>
    /// Hides the price in every case. The button switches to the bought state only when isBuy is
    /// true; otherwise it keeps whatever sprite and text it had.
    /// </summary>
    public void initRemoveAds (bool isBuy) {
        if (root_bannerSale != null) {
            root_bannerSale.gameObject.SetActive (false);
        }
        if (root_noSale != null) {
            root_noSale.gameObject.SetActive (true);
            root_Sale.gameObject.SetActive (false);
            txt_no_sale.text = itemShop.coinItem.ToString ();
            txt_no_sale.gameObject.SetActive (false);
        }

        if (isBuy) {
            btn_buy.sprite = sprites[ 1 ];
            if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                txt_status_buy.text = "Bought";
            } else
                txt_status_buy.text = "Đã mua";
        }
    }

    /// <summary>
    /// Rebuilds the text at click time, so it follows the current language and item values. It then
    /// activates both the messenger and its parent, because an inactive parent would keep the
    /// messenger hidden.
    /// </summary>
    public void showHelp  () {
        if (helpMessenger != null) {

            help_content = GetHelpContent ();

            helpMessenger.setDataRewardMess (help_content);
            helpMessenger.gameObject.SetActive (true);
            helpMessenger.gameObject.transform.parent.gameObject.SetActive (true);
        }
    }
    /// <summary>
    /// Boosters get a fixed text per _chid_Skin. Skins and reward skins share one text built from
    /// nameItem and pencentShop. Every non-empty text ends with the mode and duration, each in
    /// brackets.
    /// </summary>
    private string GetHelpContent () {
        if (itemShop.typeObject==ShopManager.TYPE_TAB.BOOSTER) {
            switch (itemShop._chid_Skin) {
                case UserObject.SHOP_VALUE.BOOSTER_INK:
                    if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                        return "[Increase ink]: When used will increase 10% of the ink while playing " +
                            "and increase the ability to reach 3 stars." + "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";

                    } else
                        return "[Tăng mực]: Khi sử dụng sẽ tăng 10% mực trong khi chơi và tăng khả " +
                            "năng đạt 3 sao. " + "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";
                case UserObject.SHOP_VALUE.BOOSTER_TIMER:
                    if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                        return "[Reduce motion time]: Will reduce 1/2 speed of falling objects in the screen during 15s. "
                            + "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";

                    } else
                        return "[Giảm Tốc độ ]: Sẽ giảm 1/2 tốc độ rơi cả các vật trong màn chơi trong thời gian 15s." +
                            "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";
                case UserObject.SHOP_VALUE.BOOSTER_CUT:
                    if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                        return "[Increase the number of cuts]: Increased once was cut in the game screen." + "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";

                    } else
                        return "[Thêm 1 lần cắt]: Tăng thêm một lần được cắt ở màn chơi. " +
                            "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";
                    
                // A booster id not listed above gets no help text.
                default:
                    return "";
            }
        } else if (itemShop.typeObject == ShopManager.TYPE_TAB.SKIN || itemShop.typeObject == ShopManager.TYPE_TAB.SKINFORREWARD) {
            if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                return "[" + itemShop.nameItem + "]" + ": When using a " + itemShop.pencentShop +
                    "% boost, Gold receives every level win. " + "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";
            } else
                return "[" + itemShop.nameItem + "]" + ": Khi sử dụng tăng " + itemShop.pencentShop +
                    "% Gold nhận được mỗi level win. " + "[" + UsingtoMode () + "]" + " -" + "[" + userDay () + "]";
        }

        // Gold packs and any other tab end here with an empty help text.
        return "";
    }
    /// <summary>
    /// Any using_type other than DAY is described as unlimited.
    /// </summary>
    private string userDay () {
        string s = "Limited: 48h";
        if(itemShop.using_type ==UserObject.USING_TYPE.DAY ) {
            if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                s = "Limited: 48h";
            } else
                s = "Thời gian sử dụng: 48h";
        }else{
               if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                s = "Unlimited";
            } else
                s = "Thời gian sử dụng: 'Vĩnh Viễn'"; 
        }
        return s;
    }
    /// <summary>
    /// Maps mode_item to a language-specific phrase. A mode other than ALL, TYPE_DRAW or TYPE_CUT
    /// leaves the empty string, so the help text shows empty brackets.
    /// </summary>
    private string UsingtoMode () {
        string s = "";
        switch (itemShop.mode_item) {
            case UtilsGame.TYPE_MODE.ALL:
                if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                    s = "Used in the whole game";
                } else
                    s = "Sử dụng ở toàn trò chơi";
                break;
            case UtilsGame.TYPE_MODE.TYPE_DRAW:
                if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                    s = "Use for 'DRAW LOVE'";
                } else
                    s = "Sử dụng ở thể loại 'DRAW LOVE'";
                break;
            case UtilsGame.TYPE_MODE.TYPE_CUT:
                if (UtilsGame.type_lang == UtilsGame.TYPE_LANGUAGE.LANG_ENGLISH) {
                    s = "Use for 'CUT LOVE'";
                } else
                    s = "Sử dụng ở thể loại 'CUT LOVE'";
                break;
        }
        return s;
    }

}
