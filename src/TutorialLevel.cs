/*
 * Shows tutorial steps described by TutorialEmpty, either as a single positioned text or as a
 * popup box with a blinking arrow. showTutorialSingle and showPopup size and place their UI from
 * the step, and the matching hide methods turn it off. The arrow's fade loop lives in one sequence
 * field that each new popup replaces.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialLevel : MonoBehaviour
{
    /// <summary>
    /// Names the two ways a step can be shown; this class does not branch on it.
    /// </summary>
    public enum TYPE_TUTORAIL
    {
        TEXT,
        POPUP,
    }

    public Text txt_tutorialSingle;
    public Text txt_tutorialpopup;
    public Image bg_popup;
    public CanvasGroup arrow;
    Sequence moveSequence;

    /// <summary>
    /// Shows the step's text in the single text box, sized and placed by the step; nothing happens
    /// if that box is unassigned.
    /// </summary>
    public void showTutorialSingle(TutorialEmpty empty)
    {
        if(txt_tutorialSingle != null)
        {
            txt_tutorialSingle.gameObject.SetActive(true);
            txt_tutorialSingle.text = empty.content;
            txt_tutorialSingle.rectTransform.sizeDelta = empty.size;
            txt_tutorialSingle.rectTransform.anchoredPosition = empty.position;
        }
    }

    public void hideTutorialSingle()
    {
        if (txt_tutorialSingle != null)
        {
            txt_tutorialSingle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the arrow first, then places the background box. The popup text is 20 units smaller
    /// each way than the box, e.g. 300 × 200 gives 280 × 180.
    /// </summary>
    public void showPopup(TutorialEmpty empty)
    {
        AddAnimationArrow(empty.posiArrow, empty.direction);
        if (bg_popup != null)
        {
            bg_popup.gameObject.SetActive(true);
            bg_popup.rectTransform.sizeDelta = empty.size;
            bg_popup.rectTransform.anchoredPosition = empty.position;
        }

        if(txt_tutorialpopup != null)
        {
            txt_tutorialpopup.rectTransform.sizeDelta = new Vector2(empty.size.x - 20f, empty.size.y - 20f) ;
            txt_tutorialpopup.text = empty.content;
        }
    }

    /// <summary>
    /// Hides the box and the arrow; the single text box is left as it is.
    /// </summary>
    public void hidePopup()
    {
        if(bg_popup != null)
        {
            bg_popup.gameObject.SetActive(false);
        }

        if(arrow != null)
        {
            arrow.gameObject.SetActive(false);
        }
    }

    private void AddAnimationArrow(Vector2 posi, Vector2 direction)
    {
        if (arrow != null)
        {
            arrow.gameObject.SetActive(true);
            arrow.gameObject.GetComponent<RectTransform>().anchoredPosition = posi;
            // direction is used as the arrow's scale, so (-1, 1) mirrors it horizontally.
            arrow.transform.localScale = direction;

            // Each call replaces the looping sequence of the previous popup, so repeated popups
            // never add more sequences.
            moveSequence.Kill();
            moveSequence = DOTween.Sequence();
            // Fades in, out and in again over 0.3 s each, repeating forever.
            moveSequence.Append(arrow.DOFade(1f, .3f));
            moveSequence.Append(arrow.DOFade(0f, .3f));
            moveSequence.Append(arrow.DOFade(1f, .3f));
            moveSequence.SetAutoKill(true);
            moveSequence.SetLoops(-1);
            moveSequence.Play();

            Debug.Log("Arrow: " + arrow.gameObject.activeInHierarchy);
        }
    }
}
