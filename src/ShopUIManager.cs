/*
 * Drives the slide-in and slide-out of the shop screen and its switches to the spin wheel and
 * combo dialog, using typerHome as the screen state. ClickShop moves HOME to SHOP, and CloseShop_2
 * moves SHOP back to HOME and unloads the shop scene. ClickShopFormSpin moves SHOP to
 * SHOP_FORM_SPIN, and from there CloseShop_2 returns to SHOP. Off-screen positions are y 500 or
 * 200 for the top bar and x 1920 for the shop body; on-screen positions are y 30 and x 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopUIManager : MonoBehaviour {
    /// <summary>
    /// Created anew for each transition: DOTween may not run in a field initializer, and a
    /// sequence takes no appends once it has played.
    /// </summary>
    public Sequence m_sequence;
    public TYPE_SCREEN typerHome;

    [Header ("SHOP_UI ")]
    public CanvasGroup canvasRootShop;
    public RectTransform rootShop;
    public RectTransform topShop;

    public CanvasGroup canvasSpin;
    public PlayWheelManager spin;

    public ComboManager comboDialog;
    public MessengWaiting messengerWaiting;

    //HANDLE
    public void ClickShop () {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound(EffectSound.ClickButton);
        }
        if (HandleFireBase.THIS != null)
            HandleFireBase.THIS.LogEventWithFloat ("Shop", "Click", 1f);
        // Only opens from HOME; typerHome switches to SHOP before the top bar slides in, so a
        // second tap during the slide appends nothing.
        if (typerHome == TYPE_SCREEN.HOME) {
            typerHome = TYPE_SCREEN.SHOP;
            // Parks the top bar above the screen and the body to the right, so each open starts
            // from the same place.
            topShop.anchoredPosition = new Vector2(30, 500);
            rootShop.anchoredPosition =new Vector2(1920, 0);
            m_sequence = DOTween.Sequence();
            // The body becomes visible, clickable and filled by ShopManager.show only after the
            // top bar has landed, and then slides in over 0.3 s.
            m_sequence.Append(topShop.DOAnchorPosY(30,0.3f).OnComplete(()=>{
                canvasRootShop.alpha =1;
                canvasRootShop.blocksRaycasts = true;
                canvasRootShop.GetComponent<ShopManager> ().show ();
                    rootShop.DOLocalMoveX(0, 0.3f).OnComplete(() => {
                });
            }));
        }
    }
    /// <summary>
    /// In SHOP it slides out the bar and then the body. The state returns to HOME, coins and stars
    /// are refreshed, the canvas is hidden and the "shop" scene is unloaded only once both slides
    /// finish.
    /// </summary>
    public void CloseShop_2 (WinCanvasGroupController winCanvasGroupController) {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound(EffectSound.ClickButton);
        }
        if (typerHome  == TYPE_SCREEN.SHOP) {
            m_sequence = DOTween.Sequence();
            m_sequence.Append(topShop.DOAnchorPosY(500,0.3f).OnComplete(()=>{
                rootShop.DOLocalMoveX(1920, 0.3f).OnComplete(()=> {
                    typerHome = TYPE_SCREEN.HOME;
                    RootManager.Instance.setCoinUser ();
                    UserObject.Star = UtilsGame.GetStarALLGAME ();
                    canvasRootShop.blocksRaycasts = false;
                    canvasRootShop.alpha = 0;
                   UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync ("shop");

                    
                });
            }));
        }else if (typerHome  == TYPE_SCREEN.SHOP_FORM_SPIN) {
                // Coming back from the spin wheel: the bar starts at y 200, where
                // ClickShopFormSpin left it, and drops to 30 after the body slides in.
                typerHome = TYPE_SCREEN.SHOP;
                    canvasRootShop.alpha = 1;
                    canvasRootShop.blocksRaycasts = true;
                   
                    rootShop.gameObject.SetActive(true);
                    topShop.anchoredPosition = new Vector2(0, 200);
                    rootShop.anchoredPosition = new Vector2(1920, 0);
                    spin.GetComponent<DialogManager>().CloseDialogNoBack();
                    canvasRootShop.GetComponent<ShopManager> ().show ();
                    rootShop.DOLocalMoveX(0, 0.3f).OnComplete(() => {
                    topShop.DOAnchorPosY(30, 0.3f);
                   });
                    spin.GetComponent<CanvasGroup>().alpha = 0;
                    spin.GetComponent<CanvasGroup> ().blocksRaycasts = false;
        }
        // Runs on every call, whatever the state, including HOME, where nothing else happens.
        if (AdsManager.InstanceAds != null) {

            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }
    /// <summary>
    /// sceneID 0 means the wheel was opened from the shop: the shop canvas is hidden and handed to
    /// DialogManager.setCanvasBack. Any other id leaves the shop canvas as it is.
    /// </summary>
    public void ShowSpin(int sceneID) {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound(EffectSound.ClickButton);
        }
        if (HandleFireBase.THIS != null)
            HandleFireBase.THIS.LogEventWithFloat ("Screen_Spin", "Click", 1f);
        if (spin != null) {

            canvasSpin.blocksRaycasts = true;
            canvasSpin.alpha = 1;

            if(sceneID==0){
                canvasRootShop.blocksRaycasts = false;
                canvasRootShop.alpha = 0;
                spin.GetComponent<DialogManager> ().setCanvasBack (canvasRootShop);
            }

            spin.GetComponent<DialogManager> ().show ();
            spin.showSpin (() => {
            });
        }
    }
    /// <summary>
    /// Sets the state before the tween, so a later CloseShop_2 takes its spin branch. The bar rises
    /// to 200, then the body moves off, the shop canvas is hidden and the wheel opens through
    /// ShowSpin(0).
    /// </summary>
    public void ClickShopFormSpin () {

          if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound(EffectSound.ClickButton);
        }

        typerHome = TYPE_SCREEN.SHOP_FORM_SPIN;
         topShop.DOAnchorPosY(200,0.3f).OnComplete(()=>{
            rootShop.DOAnchorPosX(1920, 0.3f);

            canvasRootShop.blocksRaycasts = false;
            canvasRootShop.alpha = 0;
            ShowSpin(0);
        });
    }

    /// <summary>
    /// Opens the combo dialog only when it reports a package to sell; otherwise it shows the
    /// waiting message if one is assigned. The interstitial counter is advanced either way.
    /// </summary>
    public void showCombo () {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound(EffectSound.ClickButton);
        }
        if (HandleFireBase.THIS != null)
            HandleFireBase.THIS.LogEventWithFloat ("Screen_Combo", "Click", 1f);
        if (comboDialog != null) {
            if (comboDialog != null) {
                if(comboDialog.isBuyComboxShow()){
                    comboDialog.gameObject.SetActive (true);
                }else{
                    if(messengerWaiting!=null){
                        messengerWaiting.gameObject.SetActive(true);
                        messengerWaiting.showTextWaiting("Currently there are no vip packages! Thank you");
                    }
                }
            }
        }

        if (AdsManager.InstanceAds != null) {
             AdsManager.InstanceAds.ShowInterstitalsCount ();
        }

    }

}
