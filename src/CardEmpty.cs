/*
 * Drives one card's UI: initReset loads the closed sprite, clears the coin text and hides the
 * root, while initCard shows the root with the open sprite and the CardObject's value and icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardEmpty : MonoBehaviour
{
    public int idCard;
    public GameObject rootCard;
    
    public Image imgCard;
    public Text txt_coin;
    public Image imgIcon;

    public void initReset(Sprite cardClose)
    {
        rootCard.SetActive(true);
        imgCard.sprite = cardClose;
        txt_coin.text = "";
        rootCard.SetActive(false);
    }

    public void initCard(Sprite cardOpen, CardObject objectCard)
    {
        rootCard.SetActive(true);
        imgCard.sprite = cardOpen;
        txt_coin.text = "" + objectCard.value;
        imgIcon.sprite = objectCard.imgGold;
    }

}
