/*
 * Switches the wheel's free-spin button between a free state and a countdown state. The free state
 * enables the button with sprite[0], shows freeObject and hides timeObject; the countdown state
 * does the reverse with sprite[1]. CheckedSpin picks the state from RootManager.isGift and does
 * nothing while RootManager.Instance is null. CheckedShowOrHide picks the state from
 * UserObject.spinFree alone.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpinFreeTimer : MonoBehaviour
{
    public Sprite[] sprite;
    public GameObject freeObject;
    public GameObject timeObject;
    public Text txt_time;
    public Text txt_spin;
    public Button btn_free;

  
    /// <summary>
    /// Polled each physics step, so the countdown text and the spin count refresh constantly. The button parts
    /// change only when the shown state flips.
    /// </summary>
    void FixedUpdate()
    {
        CheckedSpin();
    }
    public void CheckedShowOrHide()
    {
        if (UserObject.spinFree <= 0)
        {
            btn_free.interactable = false;
            btn_free.GetComponent<Image>().sprite = sprite[1];    
            freeObject.SetActive(false);
            timeObject.SetActive(true);
            return;
        }
        txt_spin.text = "[" + UserObject.spinFree + "]";
        btn_free.interactable = true;
        btn_free.GetComponent<Image>().sprite = sprite[0];
        freeObject.SetActive(true);
        timeObject.SetActive(false);
        
    }

    /// <summary>
    /// In the gift state the panels are rewritten only when freeObject is not already active. The
    /// bracketed spin count is refreshed on every call while spinFree is above zero; at zero or
    /// less the previous count text stays.
    /// </summary>
    public void CheckedSpin()
    {
        if (RootManager.Instance != null)
        {
            if (RootManager.Instance.isGift)
            {
                if (UserObject.spinFree > 0)
                {
                    if (!freeObject.activeInHierarchy)
                    {
                        btn_free.interactable = true;
                        btn_free.GetComponent<Image>().sprite = sprite[0];
                        freeObject.SetActive(true);
                        timeObject.SetActive(false);
                    }
                    txt_spin.text = "[" + UserObject.spinFree + "]";
                }
                else
                {
                    if (!freeObject.activeInHierarchy)
                    {
                        btn_free.interactable = true;
                        btn_free.GetComponent<Image>().sprite = sprite[0];
                        freeObject.SetActive(true);
                        timeObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (!timeObject.activeInHierarchy)
                {
                    btn_free.interactable = false;
                    btn_free.GetComponent<Image>().sprite = sprite[1];
                    freeObject.SetActive(false);
                    timeObject.SetActive(true);
                }
                // timerCurrent is formatted afresh each step, so the countdown ticks while the
                // button is locked.
                txt_time.text = UtilsGame.FormatTimerMinutes(RootManager.Instance.timerCurrent);
            }
        }
    }
}
