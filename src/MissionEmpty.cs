/*
 * Shows one mission row: a progress slider with "value/max" text, and a reward button whose sprite
 * and label mark waiting (sprite 0), claimable (sprite 1) or finished (sprite 2). AnimationReward
 * enables the button and starts an endless pulse, which the other states stop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class MissionEmpty : MonoBehaviour {

    public int id;

    public Slider progress;

    public Text txt_value;

    public Button btn_reward;

    public Text txt_title_reward;

    public Sprite[] imgSprite;

    public bool isReward = false;

    private Sequence sequence;

    /// <summary>
    /// For example, value 3 and max 10 fill the slider to 30% and show "3/10".
    /// </summary>
    public void initMission(int value, int max)
    {
        btn_reward.GetComponent<Image>().sprite = imgSprite[0];
        progress.maxValue = max;
        progress.value = value;
        txt_value.text = value + "/" + max;
        txt_title_reward.text = "WAIT";
        if (sequence != null)
        {
            // Kill(true) completes the pulse so the button ends at scale 1; the reference is cleared,
            // so AnimationReward later creates a new loop.
            sequence.Kill(true);
            sequence = null;
        }
    }

    public void initNormalMission()
    {
        btn_reward.GetComponent<Image>().sprite = imgSprite[0];
        txt_title_reward.text = "WAIT";
        if (sequence != null)
        {
            // Completing the kill snaps the button back to scale 1.
            sequence.Kill(true);
        }
    }

    public void EndClaimMisson(int max)
    {
        btn_reward.GetComponent<Image>().sprite = imgSprite[2];
        progress.maxValue = max;
        progress.value = max;
        txt_value.text = max + "/" + max;
        txt_title_reward.text = "END";
        if (sequence != null)
        {
            sequence.Kill(true);
        }
    }

    public void AnimationReward()
    {
        txt_title_reward.text = "CLAIM";
        btn_reward.interactable = true;
        btn_reward.GetComponent<Image>().sprite = imgSprite[1];
        if (sequence == null)
        {
            sequence = DOTween.Sequence();

            sequence.Append(btn_reward.gameObject.transform.DOScale(0.9f, 0.5f));
            sequence.Append(btn_reward.gameObject.transform.DOScale(1f, 0.5f));
            // -1 loops forever, scaling to 0.9 and back to 1 at 0.5 s each, after a 0.2 s start
            // delay.
            sequence.SetLoops(-1);
            sequence.SetDelay(0.2f);
            sequence.Play();
        }

        // Marks the row as claimable; nothing in this class clears it.
        isReward = true;
    }
}
