/*
 * Switches the post-win screen between the win panel, the shop and the spin wheel using tween
 * slides. typerHome records which one is showing: HOME, SHOP, or SHOP_FORM_SPIN when the spin was
 * opened from the shop. CloseWin_OpenShop goes from HOME to SHOP. CloseShop_OpenWin goes from SHOP
 * back to HOME, or from SHOP_FORM_SPIN back to SHOP, and ClickShopFormSpin leaves the shop for the
 * spin. Hidden panels have their raycasts turned off, and the most recently awakened instance is
 * published as the static instance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/**
 * @des : Script quản lý canvasgroup của winner
 **/
public class WinCanvasGroupController : MonoBehaviour
{
    public static WinCanvasGroupController instance_WinCanvas;
    public RectTransform imgWin;
    public CanvasGroup canvasGroup_win;
    public TYPE_SCREEN typerHome;
    [Header("SHOP_UI ")]
    public CanvasGroup canvasRootShop;
    public RectTransform rootShop;
    public RectTransform topShop;

    //SPIN 
    public CanvasGroup canvasSpin;

    public PlayWheelManager spin;
    public ComboManager comboDialog;
    public MessengWaiting messengerWaiting;


    public void CloseShop_OpenWin()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        // From SHOP, the top bar slides up and then the shop slides right to x 2500. Only after
        // that does the state become HOME, coins and stars refresh, and the win image slide back
        // in, taking input once it arrives.
        if (typerHome == TYPE_SCREEN.SHOP)
        {
            DOTween.Sequence().Append(
                topShop.DOAnchorPosY(500, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
                {
                    rootShop.DOLocalMoveX(2500, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
                    {
                        typerHome = TYPE_SCREEN.HOME;
                        RootManager.Instance.setCoinUser();
                        UserObject.Star = UtilsGame.GetStarALLGAME();
                        canvasRootShop.blocksRaycasts = false;
                        canvasRootShop.alpha = 0;
                        canvasGroup_win.alpha = 1f;
                        imgWin.DOAnchorPosY(0, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
                        {
                            canvasGroup_win.blocksRaycasts = true;
                        });
                    });
                }));
        }
        else if (typerHome == TYPE_SCREEN.SHOP_FORM_SPIN)
        {
            // Here the spin was opened from the shop, so this returns to the shop. The spin dialog
            // closes, the shop is placed to the right at x 1920 with the top bar raised, then
            // slides in while the spin canvas is hidden.
            typerHome = TYPE_SCREEN.SHOP;
            canvasRootShop.alpha = 1f;
            canvasRootShop.blocksRaycasts = true;
            rootShop.gameObject.SetActive(true);
            topShop.anchoredPosition = new Vector2(0, 200f);
            rootShop.anchoredPosition = new Vector2(1920, 0);
            spin.GetComponent<DialogManager>().CloseDialogNoBack();
            canvasRootShop.GetComponent<ShopManager>().show();
            rootShop.DOLocalMoveX(0, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
            {
                topShop.DOAnchorPosY(30, 0.3f);
            });
            spin.GetComponent<CanvasGroup>().alpha = 0;
            spin.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        // Counted on every call, including when typerHome is HOME and nothing else happens.
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }
    /// <summary>
    /// sceneID 0 means the shop is being left: it is hidden and handed to the spin dialog as the
    /// canvas to go back to. Any other id opens the spin over whatever is showing.
    /// </summary>
    public void ShowSpin(int sceneID)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat("Screen_Spin", "Click", 1);
        }
        if (spin != null)
        {
            canvasSpin.blocksRaycasts = true;
            canvasSpin.alpha = 1;
            if (sceneID == 0)
            {
                canvasRootShop.blocksRaycasts = false;
                canvasRootShop.alpha = 0;
                spin.GetComponent<DialogManager>().setCanvasBack(canvasRootShop);
            }
            spin.GetComponent<DialogManager>().show();
            // The completion callback is empty, so nothing runs here when the spin finishes.
            spin.showSpin(() =>
            {
            });
        }
    }
    public void ClickShopFormSpin()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        // The state is set before the slide so that CloseShop_OpenWin will take the return-to-shop
        // path.
        typerHome = TYPE_SCREEN.SHOP_FORM_SPIN;
        topShop.DOAnchorPosY(200, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
        {
            rootShop.DOAnchorPosX(1920, 0.3f);
            canvasRootShop.blocksRaycasts = false;
            canvasRootShop.alpha = 0;
            ShowSpin(0);
        });
    }

    public void showCombo()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        //Sự kiện firebase
        if (HandleFireBase.THIS != null)
        {
            HandleFireBase.THIS.LogEventWithFloat("Screen_Combo", "Click", 1);
        }
        // The combo dialog opens only when isBuyComboxShow reports a package; otherwise the
        // waiting message is shown if it is assigned.
        if (comboDialog != null && comboDialog != null)
        {
            if (comboDialog.isBuyComboxShow())
            {
                comboDialog.gameObject.SetActive(true);
            }
            else if (messengerWaiting != null)
            {
                messengerWaiting.gameObject.SetActive(true);
                messengerWaiting.showTextWaiting("Currently there are no vip packages! Thank you");
            }

        }
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }

    private void Awake()
    {
        // Each Awake overwrites the static reference, so with several instances the last one to
        // wake wins.
        instance_WinCanvas = this;
    }
    public void CloseWin_OpenShop()
    {
        // The shop pieces are snapped off screen first so their slides start from the same place
        // every time.
        topShop.anchoredPosition = new Vector2(30f, 500f);
        rootShop.anchoredPosition = new Vector2(2500f, 70f);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        if (HandleFireBase.THIS!= null)
        {
            HandleFireBase.THIS.LogEventWithFloat("Shop", "Click", 1); // Sự kiện
        }
        // Acts only from HOME; in any other state the positions above are reset but nothing
        // animates.
        if (typerHome == TYPE_SCREEN.HOME)
        {
            imgWin.DOAnchorPosY(-1920, 0.3f).SetEase(Ease.InSine).OnComplete(
                () =>
                {
                    canvasGroup_win.alpha = 0;
                    canvasGroup_win.blocksRaycasts = false;
                    canvasRootShop.alpha = 1;
                    // The shop takes input and shows its content once the top bar lands, before
                    // the main panel finishes sliding in to x 0.
                    DOTween.Sequence().Append(topShop.DOAnchorPosY(30, 0.3f).SetEase(Ease.InSine).OnComplete(
                        () =>
                        {
                            typerHome = TYPE_SCREEN.SHOP;
                            canvasRootShop.blocksRaycasts = true;
                            canvasRootShop.GetComponent<ShopManager>().show();
                            rootShop.DOLocalMoveX(0, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
                            {

                            });
                        }
                        ));
                }
                );
        }

    }
}
