/*
 * Opens and closes a dialog with DOTween scaling. In BACKGROUND mode the child object animates;
 * otherwise the dialog itself does. With isCanvasGroup set, closing fades the dialog out through
 * Canvasdialog's alpha and raycast blocking instead of deactivating it, and opening fades it back
 * in. CloseDialog also restores the canvas registered through setCanvasBack, while
 * CloseDialogNoBack leaves it untouched. Both ask AdsManager to count toward an interstitial.
 */
using DG.Tweening;
using UnityEngine;

public class DialogManager : MonoBehaviour {
    public TutorialManager tutorialManager;
    public enum TYPER_DIALOG { BACKGROUND, NO_BACKGROUND }
    public TYPER_DIALOG typer;
    public GameObject child;
    public CanvasGroup Canvasdialog;
    /// <summary>
    /// The screen behind this dialog, registered through setCanvasBack; CloseDialog makes it
    /// visible and clickable again.
    /// </summary>
    private CanvasGroup canvasBack;
    public bool isCanvasGroup = false;
    public float scale=1f;
    void OnEnable()
    {
        if(typer== TYPER_DIALOG.BACKGROUND)
        {
            if (!isCanvasGroup)
            {
                child.transform.localScale = Vector3.zero;
                AddAnimationDialog(child.transform);
                
            }
            else
            {
                // In this branch canvasBack is used without a null check, so setCanvasBack has to
                // be called before the dialog is enabled in canvas-group mode.
                Canvasdialog.DOFade(1, 0.5f);
                canvasBack.blocksRaycasts = true;
            }
        }
        else
        {
            transform.localScale = Vector3.zero;
            AddAnimationDialog(transform);
        }
    }

    public void show()
    {
        Debug.Log("Vao_:"+scale);
        // Same opening as OnEnable, but it can be called on a dialog that is already active, where
        // OnEnable would not run again.
        if (typer == TYPER_DIALOG.BACKGROUND)
        {
            if (!isCanvasGroup)
            {
                child.transform.localScale = Vector3.zero;
                AddAnimationDialog(child.transform);
            }
            else
            {
                // Undoes CloseDialog: the child shrunk to 0 and the dialog's raycasts off.
                child.transform.localScale = Vector3.one;
                Canvasdialog.DOFade(1, 0.5f);
                Canvasdialog.blocksRaycasts = true;
            }
        }
        else
        {
            transform.localScale = Vector3.zero;
            AddAnimationDialog(transform);
        }
    }

    public void setCanvasBack(CanvasGroup canvas)
    {
        canvasBack = canvas;
    }

    public void CloseDialog()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        // The background is restored at once, before the 0.3 s shrink finishes.
        if (canvasBack != null)
        {
            canvasBack.alpha = 1;
            canvasBack.blocksRaycasts = true;
        }
        if (typer == TYPER_DIALOG.BACKGROUND)
        {
            // In BACKGROUND mode with no child assigned, nothing is hidden, though the sound and
            // the ad count still run.
            if (child != null)
            {
                child.transform.DOScale(0, 0.3f).OnComplete(() => 
                {
                    // Canvas-group dialogs stay active so show can bring them back; only their
                    // alpha and input are switched off.
                    if (!isCanvasGroup)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        if (Canvasdialog != null)
                        {
                            Canvasdialog.blocksRaycasts = false;
                            Canvasdialog.alpha = 0;
                        }
                    }
                });
            }
        }
        else
        {
            transform.DOScale(0, 0.3f).OnComplete(() => 
            {
                if (!isCanvasGroup)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    if (Canvasdialog != null)
                    {
                        Canvasdialog.blocksRaycasts = false;
                        Canvasdialog.alpha = 0;
                    }
                }
            });
        }
        // Runs on every close, whichever way the dialog was hidden.
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }

    /// <summary>
    /// Same as CloseDialog, except that canvasBack keeps its current alpha and raycast state.
    /// </summary>
    public void CloseDialogNoBack()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        if (typer == TYPER_DIALOG.BACKGROUND)
        {
            if (child != null)
            {
                child.transform.DOScale(0, 0.3f).OnComplete(() =>
                {
                    if (!isCanvasGroup)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        if (Canvasdialog != null)
                        {
                            Canvasdialog.blocksRaycasts = false;
                            Canvasdialog.alpha = 0;
                        }
                    }
                });
            }
        }
        else
        {
            transform.DOScale(0, 0.3f).OnComplete(() =>
            {
                if (!isCanvasGroup)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    if (Canvasdialog != null)
                    {
                        Canvasdialog.blocksRaycasts = false;
                        Canvasdialog.alpha = 0;
                    }
                }
            });
        }
        if (AdsManager.InstanceAds != null)
        {
            AdsManager.InstanceAds.ShowInterstitalsCount();
        }
    }
    /// <summary>
    /// Pop-in: scales 0 to 1 in 0.3 s, overshoots to 1.05, dips to 0.95 and settles at 1, each of
    /// those 0.2 s, for 0.9 s in total. Auto-kill frees the sequence when it ends.
    /// </summary>
    private void AddAnimationDialog(Transform trans)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(trans.DOScale(1, 0.3f));
        sequence.Append(trans.DOScale(1.05f, 0.2f));
        sequence.Append(trans.DOScale(0.95f, 0.2f));
        sequence.Append(trans.DOScale(1f, 0.2f));
        sequence.SetAutoKill(true).Play();
    }
    /// <summary>
    /// Wobbles to 1.05, 0.95 and 1, holds for 0.3 s, then calls onComplete once; onComplete must
    /// not be null.
    /// </summary>
    private void RemoveAnimationDialog(Transform trans, System.Action onComplete)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(trans.DOScale(1.05f, 0.2f));
        sequence.Append(trans.DOScale(0.95f, 0.2f));
        sequence.Append(trans.DOScale(1f, 0.2f));
        sequence.Append(trans.DOScale(1f, 0.3f)).OnComplete(() => {
            onComplete();
            onComplete = null;
        });
        sequence.SetAutoKill(true).Play();
    }
}
