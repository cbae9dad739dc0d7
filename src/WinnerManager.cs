/*
 * Fills the winner panel. initCoinWinner resets the star effect, records a better best cut, counts
 * the coin labels up in sequence and credits the total through RootManager. It also bumps mission
 * counters, shows the hannel panel, counts an interstitial and reports the level to the
 * leaderboard. WatchVideoWithX2Coin counts the total up to double after a rewarded video and
 * credits the same amount again. runText is the counter animation, and each stage starts the next
 * from its completion callback.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * @des : Thông báo Winner 
 **/
public class WinnerManager : MonoBehaviour
{
    [Header("Phan danh cho WINNER")]
    public Text txt_level;
    public Text txt_coinLevel;
    public Text txt_coinBonus;
    public Text txt_coinTotal; 
    public StarFxController fxController;
    public GameObject btn_x2Coint;
    public Text txt_numberSpin;
    public GameObject HannelObject;
    public HannelManager hannelManager;

    private int coinLevel;
    private int coinBonus;

    /**
     * @des : Hàm khởi tạo coin Winner
     **/
    public void initCoinWinner(int level, int cut, int star, int coinlevel, int coinbouns)
    {
        coinLevel = coinlevel;
        coinBonus = coinbouns;
        fxController.Reset();
        fxController.ea = star;
        this.txt_level.text = "Level: " + level; //đổi text
        this.txt_coinLevel.text =  "0";
        this.txt_coinBonus.text =  "0";
        txt_coinTotal.text = "0";
        //gáng giá trị cắt tối đa
        if (cut > 0)
        {
            // Only a positive cut is compared, and the stored best is replaced only when the new
            // cut is strictly larger. With a best of 3, a cut of 5 is stored, while a cut of 3
            // leaves it unchanged.
            int bestcut = UtilsGame.GetBestCut(level);
            if (cut > bestcut)
            {
                UtilsGame.SetBestCut(level, cut);
            }
        }
        // With no level coins, the x2 button and hannel manager are hidden and nothing is counted
        // or credited, even if a bonus is set.
        if (coinLevel > 0)
        {
            btn_x2Coint.SetActive(true);
            if (hannelManager != null)
            {
                hannelManager.gameObject.SetActive(true);
            }
            StartCoroutine(runText(txt_coinLevel, 0, coinLevel > 0 ? this.coinLevel : 0, () =>
            {
                // The ternary clamps a negative bonus to 0, so only a positive bonus gets its own
                // counting stage.
                if ((coinBonus > 0 ? this.coinBonus : 0) > 0)
                {
                    StartCoroutine(runText(txt_coinBonus, 0, coinBonus > 0 ? this.coinBonus : 0, () =>
                    {
                          // In this branch the coin credit below fires right after the total count
                          // starts, not after it ends.
                          StartCoroutine(runText(txt_coinTotal, 0, (coinLevel +coinBonus) > 0 ? (this.coinLevel + this.coinBonus) : 0,null));
                        int coin = (this.coinLevel + this.coinBonus) > 0 ? (this.coinLevel + this.coinBonus) : 0;
                        RootManager.Instance.AddCoinAnimation(0, coin, Vector3.zero);
                    }));
                }
                else
                {
                    //START CHẠY TOTAL COIN
                    StartCoroutine(runText(txt_coinTotal, 0, (coinLevel + coinBonus) > 0 ? (this.coinLevel + this.coinBonus) : 0, () =>
                    {
                        // Without a bonus, the credit waits until the total label has finished
                        // counting.
                        int coin = (this.coinLevel + this.coinBonus) > 0 ? (this.coinLevel + this.coinBonus) : 0;
                        RootManager.Instance.AddCoinAnimation(0, coin, Vector3.zero);
                    }));
                }
            }));
        }
        else
        {
            btn_x2Coint.SetActive(false);
            if (hannelManager != null)
            {
                hannelManager.gameObject.SetActive(false);
            }
        }

        // Mission progress advances on every call whatever the coins are, and the three-star
        // counter only when star is 3.
        int valueMission = UtilsGame.getValueMission(UtilsGame.id_level_mission_count);
        UtilsGame.setValueMission(UtilsGame.id_level_mission_count, valueMission +1);
        if (star == 3)
        {
            int valueStarMission = UtilsGame.getValueMission(UtilsGame.id_level_star_mision_count);
            UtilsGame.setValueMission(UtilsGame.id_level_star_mision_count, valueStarMission + 1);
        }
        // This runs after the coin branch, so the hannel object is shown and Show is called even
        // when the coins were zero.
        if (HannelObject != null)
        {
            HannelObject.SetActive(true);
            if (hannelManager != null)
            {
                hannelManager.Show();
            }

        }
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }

        // Update level the user has achieved in the leaderboard
        if (Social.localUser.authenticated)
        {
            // Reports the level number as the score only when a local user is signed in; the
            // outcome is only logged.
            Social.ReportScore(level, "YOUR_LEADERBOARD_ID", success => {
                 if (success) { Debug.Log("Update Score Success"); }
                 else { Debug.Log("Update Score Fail"); }
            });
        }
    }
    public void Button_Show_Spin_In_Shop()
    {
        if (hannelManager != null)
        {
            hannelManager.gameObject.SetActive(true);
        }

    }
    public void WatchVideoWithX2Coin()
    {
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.showVideoReward(() =>
            {
                // Counts the total label from coin to 2*coin, then credits coin again, so the
                // player ends with twice the original reward. The button hides at once, before the
                // count finishes.
                int coin = (coinLevel + coinBonus) > 0 ? (this.coinLevel + this.coinBonus) : 0;
                StartCoroutine(runText(txt_coinTotal, coin,2*coin, () => {
                    RootManager.Instance.AddCoinAnimation(0, coin, btn_x2Coint.GetComponent<RectTransform>().position);
                }));

                btn_x2Coint.SetActive(false);
            });
        }
    }
    /**
     * @des : chạy chữ tăng dần
     **/
    IEnumerator runText(Text txt, int start, int value, System.Action action)
    {
        txt.transform.DOScale(1.2f, 0.1f);
        // Counts up in steps of 6, clamped to value, so 0 to 20 shows 6, 12, 18, 20. If start is
        // not below value, the text is left unchanged but action still runs.
        int count = start;
        while (count < value)
        {
            count += 6;
            if (count > value)
            {
                count = value;
            }
            txt.text = ""+count;
            // The near-zero wait resumes on a later frame, so each step shows on a new frame.
            yield return new WaitForSeconds(0.00000001f);
        }
        txt.transform.DOScale(1f, 0.05f);
        if (action != null)
        {
            action();
        }
        yield return 0;
    }
}
