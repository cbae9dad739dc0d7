/*
 * One sector of the prize wheel. initItemSpin fills the label from the sector's type: GIFT gets
 * fixed text and COIN shows the coin amount. ITEM shows nameItem and swaps the icon when an Avatar
 * sprite is set, and NODE changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpinEmpty : MonoBehaviour
{
    public enum TYPE_SPIN { NODE,GIFT,COIN,ITEM}
    public int id;
    public int coin;
    public string nameItem = "";
    public float Angle;
    public float DistanceAngle = 60;
    public Sprite Avatar;
    public TYPE_SPIN type_spine = TYPE_SPIN.NODE;
    public Image icon;
    public Text txt_name;
    public void initItemSpin()
    {
        if (type_spine == TYPE_SPIN.GIFT)
        {
            txt_name.text = "Reward";
        }
        else if (type_spine == TYPE_SPIN.ITEM)
        {
            txt_name.text = nameItem == null ? "" : nameItem;
            if (Avatar != null)
            {
                icon.sprite = Avatar;
            }
        }else if(type_spine == TYPE_SPIN.COIN)
        {
            txt_name.text =coin+"";
        }
    }
}
