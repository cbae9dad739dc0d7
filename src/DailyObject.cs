/*
 * Draws one day slot of the daily-reward dialog: its day label, a background sprite and a check
 * mark for its state, and a reward label showing either a coin amount or the linked shop item's
 * name. A slot in the selected state also pulses in scale without end.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyObject : MonoBehaviour
{
    /// <summary>
    /// NODE is a day not yet reached, SELECTED is today's slot and UNDSELECTED is a day already
    /// passed.
    /// </summary>
    public enum TYPE_DAILY
    {
        NODE,
        SELECTED,
        UNDSELECTED,
    }

    public int id;
    public int coin;
    public TYPE_DAILY selected;

    /// <summary>
    /// Indexed by state: 0 for selected, 1 for passed and 2 for not yet reached, so at least three
    /// sprites are needed.
    /// </summary>
    public Sprite[] sprites;

    public Text txt_day;
    public Text txt_name;

    public Image img, img_Icon;
    public Image img_checked;

    [HideInInspector]
    public DataItemShop dataItem;
    /// <summary>
    /// NODE means the reward is coins, read from coin; any other value needs dataItem.
    /// </summary>
    public UserObject.SHOP_VALUE type_item = UserObject.SHOP_VALUE.NODE;

    public void initDaily(TYPE_DAILY select)
    {
        txt_day.text = "DAY " + id;

        if (select == TYPE_DAILY.NODE)
        {
            img.sprite = sprites[2];
            img_checked.gameObject.SetActive(false);
        }
        else if(select == TYPE_DAILY.SELECTED)
        {
            img.sprite = sprites[0];
            img_checked.gameObject.SetActive(false);

            // Shrinks to 0.9 and grows back to 1 over 0.5 s each, looping forever after a 0.05 s
            // delay.
            Sequence moveSequence = DOTween.Sequence();
            moveSequence.Append(gameObject.transform.DOScale(0.9f, 0.5f));
            moveSequence.Append(gameObject.transform.DOScale(1f, 0.5f));
            moveSequence.SetLoops(-1);
            moveSequence.SetDelay(0.05f);
            moveSequence.Play();
        }
        else if(select == TYPE_DAILY.UNDSELECTED)
        {
            img.sprite = sprites[1];
            img_checked.gameObject.SetActive(true);
        }

        if(type_item == UserObject.SHOP_VALUE.NODE)
        {
            //Phan thuong la coin
            if(id != 7)
            {
                // Slot id 7 keeps the label set in the scene, since Claim gives it a bundle rather
                // than coins.
                txt_name.text = coin + "";
            }
        }
        else
        {
            // Item days need dataItem, which DailyManager.Awake sets before its first OnEnable.
            Debug.Log("OK " + dataItem.nameItem.ToLower());

            txt_name.text = dataItem.nameItem.ToLower();
        }
    }
}
