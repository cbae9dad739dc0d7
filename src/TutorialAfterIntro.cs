/*
 * Runs a one-time tutorial that points at the draw and cut mode buttons, started only while
 * GetTutorial_After_Intro returns 0. After a one-second wait, the draw button and then the cut
 * button each pulse to 1.2 and back while the hand is moved onto them. After that, DelayLoop keeps
 * moving the hand between them every two seconds. StopTutorial clears the shared isLoop flag and
 * stops coroutineWait. Tutorial_Step_End loads the chosen scene and stores 1, so the tutorial does
 * not start again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialAfterIntro : MonoBehaviour {
    [HideInInspector] public bool isLoop = true;
    public StateTutorial stateTutorial;
    public GameObject objHand;
    public GameObject pnTutorial_Parent;
    /// <summary>
    /// Holds the running coroutine, first the intro wait and then DelayLoop, so only one runs at a
    /// time.
    /// </summary>
    public Coroutine coroutineWait;

    public RectTransform obj_Mode_Draw;
    public RectTransform obj_Mode_Cut;
    public TutorialElement tutorialElement_Draw;
    public TutorialElement tutorialElement_Cut;
    public GameObject loadingGame;

    public void Tutorial_Step_Start () {
        if (UtilsGame.GetTutorial_After_Intro () == 0) {

            gameObject.SetActive (true);
            isLoop = true;
            stateTutorial = StateTutorial.Start;

            if (coroutineWait != null) {
                StopCoroutine (coroutineWait);
            }
            coroutineWait = StartCoroutine (DelayWait_Mode_After_Intro ());

        }
    }
    /// <summary>
    /// numberScene 0 resets the cut element; any other value resets the draw element.
    /// </summary>
    public void StopTutorial (int numberScene = 0) {
        stateTutorial = StateTutorial.End;
        if (numberScene == 0) {
            tutorialElement_Cut.ResetChilObject ();
        } else {
            tutorialElement_Draw.ResetChilObject ();
        }
        objHand.SetActive (false);
        isLoop = false;
        if (coroutineWait != null) {
            StopCoroutine (coroutineWait);
        }
    }
    private void LoadSceneGame (string name) {
        loadingGame.gameObject.SetActive(true);
        
        SceneManager.LoadSceneAsync (name);
    }
    public void Tutorial_Step_End (string nameScene) {
        LoadSceneGame (nameScene);
        UtilsGame.SetTutorial_After_Intro (1);
        Debug.Log ("Vao roi ne!: ");
    }
   
    /// <summary>
    /// The coroutine ends right after starting the first tween, and the rest of the chain runs in
    /// tween callbacks. That is why each step checks isLoop instead of relying on StopCoroutine.
    /// </summary>
    public IEnumerator DelayWait_Mode_After_Intro () {
        Vector3 pulseScale = new Vector3 (1.2f, 1.2f, 1.2f);
        yield return new WaitForSeconds (1);
        // Resets both buttons to normal scale, so a run stopped mid-pulse does not leave one of
        // them enlarged.
        obj_Mode_Cut.transform.localScale = Vector3.one;
        obj_Mode_Draw.transform.localScale = Vector3.one;

        obj_Mode_Draw.DOScale(pulseScale, 0.5f).SetEase(Ease.Linear).OnStart(()=>{
            tutorialElement_Draw.SetNewParentHighlight (objHand, pnTutorial_Parent);
        })
        .OnComplete(()=>{
            obj_Mode_Draw.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear).OnComplete(()=>{
              
                if(!isLoop )return;
                    obj_Mode_Cut.DOScale(pulseScale, 0.5f).SetEase(Ease.Linear).OnStart(()=>{
                        tutorialElement_Cut.SetNewParentHighlight (objHand, pnTutorial_Parent);
                    })
                    .OnComplete(()=>{
                            obj_Mode_Cut.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear).OnComplete(()=>{
                               
                                if(!isLoop )return;

                                if (coroutineWait != null) {
                                    StopCoroutine (coroutineWait);
                                }
                                // Hands the repetition to DelayLoop and keeps its handle so
                                // StopTutorial can stop it.
                                coroutineWait = StartCoroutine (DelayLoop ());
                            });
                    });
            });
        });
    }

    /// <summary>
    /// One cycle takes 4 s: wait 2 s, move the hand to draw, wait 2 s, move it to cut. isLoop is
    /// read only at the top of each cycle.
    /// </summary>
    public IEnumerator DelayLoop () {
        while (isLoop == true) {
            yield return new WaitForSeconds (2);

            tutorialElement_Draw.SetNewParentHighlight (objHand, pnTutorial_Parent);
             yield return new WaitForSeconds (2);
             tutorialElement_Cut.SetNewParentHighlight (objHand, pnTutorial_Parent);
        }
        if (coroutineWait != null) {
            StopCoroutine (coroutineWait);
        }
    }
}
