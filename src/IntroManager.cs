/*
 * Steps through intro pages by sliding them sideways, then loads the home scene. Start keeps page
 * 0 in view and parks the rest 2200 units to the right. NextPage slides the current page off to
 * the left and the next one in, and swaps the next button for the skip button at the last page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class IntroManager : MonoBehaviour {

    public CanvasGroup root_Intro;
    public Button btn_next;
    public Button btn_skip;
    public Image[] mPage;
    public AudioSource audioSource;
    public AudioClip audioCat;
    public AudioClip audioDog;
    public CanvasGroup loadingScene;
    private int currentPage = 0;



    void Start()
    {
        mPage[currentPage].gameObject.SetActive(true);
        for (int i = 1; i < mPage.Length; i++)
        {
            if (mPage[i] != null)
            {
                mPage[i].rectTransform.localPosition = new Vector3(2200, 0, 0);
            }
        }
        btn_next.gameObject.SetActive(true);
        btn_skip.gameObject.SetActive(false);
    }

    public void NextPage()
    {
        btn_skip.gameObject.SetActive(false);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(0);
        }
        currentPage++;
        // With four pages, the third press makes currentPage 3, which equals Length - 1, so next
        // hides and skip appears as page 3 slides in.
        if (currentPage >= mPage.Length - 1)
        {
            btn_next.gameObject.SetActive(false);
            btn_skip.gameObject.SetActive(true);
             
        }
        if (currentPage < mPage.Length)
        {
            mPage[currentPage - 1].rectTransform.DOAnchorPosX(-2200, 0.3f);
            mPage[currentPage].rectTransform.DOAnchorPosX(0f, 0.3f).OnComplete(() =>
            {

            });
        }


    }

    public void Skip()
    {
        // If the intro had faded out, it is made visible again before loading.
        if (root_Intro.alpha <= 0)
        {
            root_Intro.alpha = 1;
        }
        btn_next.gameObject.SetActive(false);
        btn_skip.gameObject.SetActive(false);
        LoadSceneGame();
    }

    private void LoadSceneGame()
    {
        // The loading overlay is shown before SceneManager.LoadScene replaces this scene.
        loadingScene.alpha = 1;
        SceneManager.LoadScene("ScreenHome");
    }


}
