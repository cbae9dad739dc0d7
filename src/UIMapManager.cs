/*
 * Drives the level-map screen. On Start it slides the top bar down from 300 units, logs the
 * screen, fills the coin and star labels and shows the banner. Its buttons either slide the bar
 * back out and go home, or store the chosen level and load the play scene for the current mode.
 * Every load shows the loading overlay first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UIMapManager : MonoBehaviour
{
    public RectTransform topLevel;
    public SettingDialog setting;
    [Header("Text Hien thị")]
    public List<TextCoinEmpty> txt_Coin;
    public Text txt_Star;
    public GameObject loadingScene;

    void Start()
    {
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogCurrentScreen("Screen_Home", "main");
        }
        topLevel.anchoredPosition = new Vector2(0f, 300f);
        topLevel.DOAnchorPosY(0, 0.3f);
        // Only the first entry of txt_Coin is updated.
        txt_Coin[0].txt_coin.text = "" + UserObject.Coin;
        // Each level awards at most three stars, so with 600 levels in each mode the label reads Star/3600.
        txt_Star.text = UserObject.Star + "/" + ((UtilsGame.LV_MODE_CUT_MAX + UtilsGame.LV_MODE_LOVE_MAX) * 3) + "";
        AdsManager.InstanceAds.showBanner();
    }

    public void Setting()
    {
        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        setting.gameObject.SetActive(true);
    }

    //phan BackToHome
    public TutorialManager tutorialManager;
    public void BackToHome()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        topLevel.DOAnchorPosY(300f, 0.3f).OnComplete(() =>
        {
            // The scene load and the interstitial count start only once the bar has finished
            // sliding out.
            LoadSceneGame("ScreenHome");
            if (AdsManager.InstanceAds != null)
            {
                AdsManager.InstanceAds.ShowInterstitalsCount();
            }
        });
    }

    public void Button_Level(int idLevel)
    {
        // The level is kept in a static field, which survives the scene change below.
        UserObject.current_level = idLevel;
        if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_DRAW)
        {
            LoadSceneGame("PlayGame_Mode1");            
        }
        else
        {
            LoadSceneGame("PlayGame_Mode2");
        }
    }
    private void LoadSceneGame(string name)
    {
        loadingScene.gameObject.SetActive(true);
        // The load is started but not awaited, so the overlay stays up until the scene switches.
        SceneManager.LoadSceneAsync(name);
    }
}
