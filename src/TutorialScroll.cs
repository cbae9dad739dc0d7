/*
 * Shop scroll data for a tutorial step: SetActiveGameObject shows the listed objects, and after
 * the wait LerpToPage moves both snap views to numberPager and stops the tutorial view scrolling.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class TutorialScroll
{
    public int numberPager;
    public List<GameObject> listParents_Tutorial;
    public ScrollSnapShop myScrollSnapShop_Par;
    public ScrollSnapShop myScrollSnapShop_Tut;

    public void SetActiveGameObject()
    {
        for (int i = 0; i < listParents_Tutorial.Count; i++)
        {
            listParents_Tutorial[i].SetActive(true);
        }
    }

    public void LerpToPage()
    {
        myScrollSnapShop_Par.LerpToPage_Tutorial(numberPager);
        myScrollSnapShop_Tut.LerpToPage_Tutorial(numberPager);
        myScrollSnapShop_Tut.StopSroll();
    }
}
