/*
 * One tutorial step: a UI object to highlight, the parent it normally lives under, and the
 * tutorial parent it moves to while highlighted. The manager calls SetNewParentHighlight to pull
 * the object under the tutorial parent with the hand pointer attached. It calls ResetElement to
 * put the object back and hide the overlay. A step can also ask for a wait and, for shop steps, a
 * scroll to a page.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class TutorialElement
{
    public GameObject objChil;
    public GameObject objParent;
    public List<GameObject> listParents_Tutorial;
    public GameObject objParent_Tutorial;
    public bool isSpineCheck;
    public GameObject objChilNew;
    public bool isLastStep;

    public bool isWait;
    public float timeWait;
    [Header("Dung Tutorial trong shop")]
    public bool hasScroll;
    public TutorialScroll tutorialScroll;

    public void SetDisActive_ObjChil()
    {
        objChil.SetActive(false);
    }

    public void SetActive_ObjChil()
    {
        objChil.SetActive(true);
    }

    public void ResetElement(GameObject objHand, GameObject pnTutorial_Parent)
    {
        ResetChilObject();

        objHand.SetActive(false);
        for(int i = 0; i < listParents_Tutorial.Count; i++)
        {
            listParents_Tutorial[i].SetActive(false);
        }
        pnTutorial_Parent.SetActive(false);
    }

    public void ResetChilObject()
    {
        // Moves the object back under its normal parent, keeping its world position, then flattens
        // local z and restores the scale that reparenting may have changed.
        objChil.transform.SetParent(objParent.transform);
        objChil.transform.localPosition = new Vector3(objChil.transform.localPosition.x, objChil.transform.localPosition.y, 0);
        objChil.transform.localScale = Vector3.one;
    }

    public void SetNewParent(GameObject objHand, GameObject pnTutorial_Parent)
    {
        objChil.transform.SetParent(objParent_Tutorial.transform, true);
        objChil.transform.localScale = Vector3.one;

        objHand.transform.SetParent(objChil.transform, true);
        objHand.transform.localScale = Vector3.one;
        objHand.transform.localPosition = Vector3.zero;
        objHand.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        objHand.SetActive(true);

        pnTutorial_Parent.SetActive(true);
    }

    public void SetNewParentHighlight(GameObject objHand, GameObject pnTutorial_Parent)
    {
        // When free spins remain, the step highlights the alternate object instead; the swap
        // replaces objChil itself, so later resets move that object too.
        if (isSpineCheck && UtilsGame.GetSpinFree() > 0)
            objChil = objChilNew;

        objChil.transform.SetParent(objParent_Tutorial.transform, true);
        objChil.transform.localScale = Vector3.one;

        // The hand is parented to the highlighted object and centred on it, so it follows that
        // object wherever it sits.
        objHand.transform.SetParent(objChil.transform, true);
        objHand.transform.localScale = Vector3.one;
        objHand.transform.localPosition = Vector3.zero;
        objHand.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        objHand.SetActive(true);

        for (int i = 0; i < listParents_Tutorial.Count; i++)
        {
            listParents_Tutorial[i].SetActive(true);
        }

        pnTutorial_Parent.SetActive(true);
    }
}
