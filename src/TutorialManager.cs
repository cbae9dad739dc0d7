/*
 * Runs step-by-step tutorials for the current mode, choosing the Cut or Draw list and tracking
 * progress through UtilsGame. Progress is a current tutorial index per mode and scene, plus a
 * per-tutorial finished flag where 0 means not finished and 1 marks it done. Tutorial_Step_Start
 * first re-syncs the index through CheckCurrent, then shows the current step when the level and
 * mode match. Tutorial_Step_End hides that step and may wait through DelayWait. Tutorial_End_New
 * then either advances to the next step or closes the tutorial and moves the stored index on.
 * isDone must be true for CheckCurrent and the Step methods to do anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public bool isDone;
    public StateTutorial stateTutorial;

    public List<TutorialController> listTutorialController;
    public List<TutorialController> listTutorialController_Draw;
    public List<TutorialController> listTutorialController_Cut;

    public GameObject objHand;
    public GameObject pnTutorial_Parent;

    public Coroutine coroutineWait;

    /// <summary>
    /// Quitting while a tutorial is shown stores the current index again and marks that tutorial
    /// finished, so it is not started again on a later launch.
    /// </summary>
    void OnApplicationQuit()
    {
        if (stateTutorial == StateTutorial.Start)
        {
            int id = UtilsGame.GetTutorialCurrent(UtilsGame.type_mode, UtilsGame.type_scene);

            UtilsGame.SetTutorialCurrent(id, UtilsGame.type_mode, UtilsGame.type_scene);
            UtilsGame.SetTutorialManager(UtilsGame.type_mode, listTutorialController[id].idTutorial, 1);
        }
    }

    public void CheckCurrent()
    {
        if (!isDone)
            return;

        // Selects the list for the active mode; any mode other than Cut uses the Draw list. The
        // chosen list replaces listTutorialController, which every other method indexes.
        switch (UtilsGame.type_mode)
        {
            case UtilsGame.TYPE_MODE.TYPE_CUT:
                listTutorialController = listTutorialController_Cut;
                break;
            default:
                listTutorialController = listTutorialController_Draw;
                break;
        }

        if (listTutorialController == null || listTutorialController.Count == 0)
            return;

        // Moves the current index back to the first unfinished tutorial at or before it. Example:
        // flags 1, 0, 0 with current 2 gives current 1; if every tutorial up to the current one is
        // finished, the index is left alone.
        for (int i = 0; i < listTutorialController.Count; i++)
        {
            if(UtilsGame.GetTutorialManager(UtilsGame.type_mode, listTutorialController[i].idTutorial) == 0
                && i <= UtilsGame.GetTutorialCurrent(UtilsGame.type_mode, UtilsGame.type_scene))
            {
                UtilsGame.SetTutorialCurrent(i, UtilsGame.type_mode, UtilsGame.type_scene);
                break;
            }
        }

        // Tutorials tied to a shop item that is already selected are marked finished and made
        // current; when several match, the last one checked sets the index.
        for (int i = 0; i < listTutorialController.Count; i++)
        {
            if (UtilsGame.GetTutorialManager(UtilsGame.type_mode, listTutorialController[i].idTutorial) == 0
                && listTutorialController[i].isCheckUse
                && listTutorialController[i].CheckSelected())
            {
                UtilsGame.SetTutorialCurrent(i, UtilsGame.type_mode, UtilsGame.type_scene);
                UtilsGame.SetTutorialManager(UtilsGame.type_mode, listTutorialController[i].idTutorial, 1);
            }
        }
    }

    /// <summary>
    /// Set trạng thái bắt đầu và chọn bắt đầu active Object nào
    /// </summary>
    public void Tutorial_Step_Start(int levelCur, UtilsGame.TYPE_MODE typeMode, UtilsGame.TYPE_SCENE _typeScene)
    {
        //Kiểm tra bắt đầu đang ở mức nào
        CheckCurrent();

        if (!isDone)
            return;

        if (listTutorialController == null || listTutorialController.Count == 0)
            return;

        // Only the tutorial at the stored index can start, and only on its own level and mode
        // while its finished flag is still 0.
        if (listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].level == levelCur 
            && typeMode == listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].typeMode
            && UtilsGame.GetTutorialManager(typeMode, listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTutorial) == 0)
        {
            stateTutorial = StateTutorial.Start;
            Tutorial_Start(typeMode, _typeScene);
        }
    }

    /// <summary>
    /// Xác lập bắt đầu 
    /// </summary>
    public void Tutorial_Start(UtilsGame.TYPE_MODE typeMode, UtilsGame.TYPE_SCENE _typeScene)
    {
        int idCur = listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTut_Cur;

        // idTut_Cur is the step within the tutorial; once it passes the last step, nothing is
        // shown.
        if (idCur < listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList.Count)
        {
            gameObject.SetActive(true);

            listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].SetNewParentHighlight(objHand, pnTutorial_Parent);
        }
    }

    /// <summary>
    /// Xác lập tutorial đã kết thúc hay chưa && tutorial tiếp theo
    /// </summary>
    public void Tutorial_End(UtilsGame.TYPE_MODE typeMode, UtilsGame.TYPE_SCENE _typeScene)
    {
        int idCur = listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTut_Cur;

        // The step is put back before deciding whether to wait, so the highlight disappears even
        // during the delay.
        listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].ResetElement(objHand, pnTutorial_Parent);

        if (listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].isWait)
        {
            if (listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].hasScroll)
            {
                listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].tutorialScroll.SetActiveGameObject();
            }

            // Only one wait runs at a time; a new end request cancels a pending one, and the
            // cancelled wait's follow-up never runs.
            if (coroutineWait != null)
                StopCoroutine(coroutineWait);

            coroutineWait = StartCoroutine(DelayWait(listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].timeWait, typeMode, _typeScene, idCur));
        }
        else
        {
            Tutorial_End_New(typeMode, _typeScene, idCur);
        }
    }

    void Tutorial_End_New(UtilsGame.TYPE_MODE typeMode, UtilsGame.TYPE_SCENE _typeScene, int idCur)
    {
        if (idCur < listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList.Count - 1)
        {
            //Chuyen tutorial tiep theo
            listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTut_Cur += 1;

            Tutorial_Start(typeMode, _typeScene);
        }
        else
        {
            //Chuyen id listTutorial tiep theo
            //Kiem tra list co tutorial nao khac ko
            //Tat gameObject

            stateTutorial = StateTutorial.End;

            int next = UtilsGame.GetTutorialCurrent(typeMode, _typeScene);

            // With 3 tutorials and current 2, next becomes 3, which is not below 3, so the index
            // stays at 2 and the manager hides itself.
            next += 1;

            // The finished flag is set only when the step at idTut_Cur has isLastStep; otherwise
            // the index still moves on, or the manager hides, with the flag left at 0.
            int step = listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTut_Cur;

            // When another tutorial follows, the manager stays active, and the next tutorial shows
            // on a later Tutorial_Step_Start for its level.
            if (next < listTutorialController.Count)
            {
                if (listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[step].isLastStep)
                {
                    UtilsGame.SetTutorialManager(typeMode, listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTutorial, 1);
                }

                UtilsGame.SetTutorialCurrent(next, typeMode, _typeScene);
            }
            else
            {
                gameObject.SetActive(false);

                if (listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[step].isLastStep)
                {
                    UtilsGame.SetTutorialManager(typeMode, listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTutorial, 1);
                }
            }
        }
    }

    /// <summary>
    /// Kiểm tra và kết thúc tutorial
    /// </summary>
    public void Tutorial_Step_End(int levelCur, UtilsGame.TYPE_MODE typeMode, UtilsGame.TYPE_SCENE _typeScene)
    {
        if (!isDone)
            return;

        if (listTutorialController == null || listTutorialController.Count == 0)
            return;

        if (listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].level == levelCur 
            && typeMode == listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].typeMode
            && UtilsGame.GetTutorialManager(typeMode, listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].idTutorial) == 0)
        {
            Tutorial_End(typeMode, _typeScene);
        }
    }

    IEnumerator DelayWait(float seconds, UtilsGame.TYPE_MODE typeMode, UtilsGame.TYPE_SCENE _typeScene, int idCur)
    {
        // The tutorial panel is shown for the length of the wait and hidden again before moving
        // on.
        pnTutorial_Parent.SetActive(true);

        yield return new WaitForSeconds(seconds);

        // The current index is read again after the wait, so it reflects any change made
        // meanwhile; for shop steps both scroll views then snap to the step's page.
        if (listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].hasScroll)
        {
            listTutorialController[UtilsGame.GetTutorialCurrent(typeMode, _typeScene)].tutorialList[idCur].tutorialScroll.LerpToPage();
        }

        pnTutorial_Parent.SetActive(false);

        Tutorial_End_New(typeMode, _typeScene, idCur);
    }
}
