/*
 * Popup that announces rewards. Enabling it scales the panel, or _child, up from zero. The
 * setDataReward methods fill it with either a text line or an item icon and name. The coin
 * variants also credit the coins, save them, refresh the coin display and add the same amount to
 * the collect mission counter. Variants taking an Action store it in onCompleted, which Close runs
 * once before scaling the panel away, deactivating it and clearing spawned icons. ButtonOK saves a
 * typed player name.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour {
    public enum TYPE_REWARD
    {
        REWARD,
        MESSENGER
    }
    public Transform _child;
    public TYPE_REWARD type_reward;
    public Text txt_Content;
    public GameObject root_item;
    public Text txt_name;
    public Text txt_content_item;
    public RectTransform avatar;

    public TutorialManager tutorialManager;

    public InputField inputField_Name;
    public GameObject objPar;
    public ParticleSystem effect;
    /// <summary>
    /// Callback for the current reward. Close invokes it and sets it back to null, so each stored
    /// action fires once.
    /// </summary>
    public Action onCompleted = null;

    void OnEnable()
    {
        // When _child is set it is the part that animates; otherwise the whole object scales from
        // 0 to 1 over 0.3 s.
        if (_child != null)
        {
            _child.localScale = Vector2.zero;
            _child.DOScale(1f, 0.3f);
        }
        else
        {
            transform.localScale = Vector2.zero;
            transform.DOScale(1f, 0.3f);
        }
    }
    public void Close()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        if (onCompleted != null)
        {
            // This runs before the hide animation starts, so the callback sees the popup still
            // active.
            onCompleted();
            onCompleted = null;
        }
        if (_child != null)
        {
            _child.DOScale(0, 0.3f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                if (objPar != null)
                {
                    objPar.SetActive(false);
                }
                if (avatar != null)
                {
                    // Icons added by setDataRewardItem are destroyed once the popup is hidden, so
                    // the next item reward does not stack on an old one.
                    foreach (Transform c in avatar)
                    {
                        Destroy(c.gameObject);
                    }
                }
            });
        }
        else
        {
            transform.DOScale(0, 0.3f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                if (objPar != null)
                {
                    objPar.SetActive(false);
                }
                if (avatar != null)
                {
                    foreach (Transform c in avatar)
                    {
                        Destroy(c.gameObject);
                    }
                }
            });
        }
    }

    public void setDataRewardCoin(int coin)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.REWARD_COIN);
        }
        // Switches to the text layout by hiding the item layout, when one is assigned.
        if (root_item != null)
        {
            root_item.SetActive(false);
        }

        txt_Content.gameObject.SetActive(true);
        txt_Content.text = "Congratulation! You have received " + coin+" Gold.";
        UserObject.Coin += coin;
        UtilsGame.SetUserCoin();
        RootManager.Instance.setCoinUser();

        // The collect mission counter grows by the same amount; for example, a stored 300 plus a
        // 50 coin reward becomes 350.
        int valueMission = UtilsGame.getValueMission(UtilsGame.id_collect_mission);
        UtilsGame.setValueMission(UtilsGame.id_collect_mission, valueMission + coin);
    }
    public void setDataRewardCoin(int coin, Action action,bool isEffect=false)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.REWARD_COIN);
        }
        // effect must be assigned when isEffect is true, since it is played without a null check.
        if (isEffect)
        {
            effect.gameObject.SetActive(true);
            effect.Play();
        }
        if (root_item != null)
        {
            root_item.SetActive(false);
        }

        txt_Content.gameObject.SetActive(true);
        txt_Content.text = "Congratulation! You have received " + coin + " Gold.";
        UserObject.Coin += coin;
        UtilsGame.SetUserCoin();
        RootManager.Instance.setCoinUser();

        int valueMission = UtilsGame.getValueMission(UtilsGame.id_collect_mission);
        UtilsGame.setValueMission(UtilsGame.id_collect_mission, valueMission + coin);
        // Stored last, so Close runs it after the user dismisses this reward.
        onCompleted = action;
    }
    public void setDataRewardMess(string mess)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.REWARD_COIN);
        }
        if (root_item != null)
        {
            root_item.SetActive(false);
        }
        // Shows any message with the coin-reward sound but credits nothing.
        txt_Content.gameObject.SetActive(true);
        txt_Content.text = mess;
    }

    public void setDataRewardItem(ItemSpinEmpty item)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.REWARD_COIN);
        }
        root_item.SetActive(true);
        txt_Content.gameObject.SetActive(false);

        // Assigning transform.parent keeps the world transform, so scale and position are reset to
        // fit the avatar holder.
        RectTransform icon = Instantiate(item.prefabs, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
        icon.transform.parent = avatar;
        icon.localScale = new Vector3(1f, 1f, 1f);
        icon.localPosition = Vector3.zero;
        txt_name.text = item.dataItem.nameItem.ToUpper();
        txt_content_item.text = "Congratulation! You have received item [" +item.dataItem.nameItem.ToUpper() + "]";
    }

    public void setDataRewardItem(ItemSpinEmpty item, Action action,bool isEffect=false)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0, SoundManager.REWARD_COIN);
        }
        if (isEffect)
        {
            effect.gameObject.SetActive(true);
            effect.Play();
        }
        root_item.SetActive(true);
        txt_Content.gameObject.SetActive(false);

        RectTransform icon = Instantiate(item.prefabs, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
        icon.transform.parent = avatar;
        icon.localScale = new Vector3(1f, 1f, 1f);
        icon.localPosition = Vector3.zero;
        txt_name.text = item.dataItem.nameItem.ToUpper();
        txt_content_item.text = "Congratulation! You have received item [" + item.dataItem.nameItem.ToUpper() + "]";
        onCompleted = action;
    }

    public void OnValueChange()
    {

    }
    public void EndEdit()
    {

    }
    public void ButtonOK()
    {
        // An empty field leaves the stored name unchanged. Otherwise the name is applied to
        // UserObject, to the home screen label and to saved storage.
        if (inputField_Name.text.Length > 0)
        {

            UserObject.nameFace = inputField_Name.text;
            UIHomeManager._instance.txt_name.text = UserObject.nameFace;
            UtilsGame.SetUserName(UserObject.nameFace);

        }
        
    }
}
