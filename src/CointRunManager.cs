using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a coin label. RootManager calls it on one label per payment: it changes and saves
/// UserObject.Coin once, then counts this label up or down to the new total. Outside a count the
/// label is kept on the current total.
/// </summary>
public class CointRunManager : MonoBehaviour
{
    public float timeRun = 0.5f;

    private Text txtCoin;
    private Coroutine coroutine;
    private int shownCoin;

    public void showRunning(int coin)
    {
        ChangeCoin(coin);
    }

    public void showSubCoin(int subCoin)
    {
        ChangeCoin(-subCoin);
    }

    void ChangeCoin(int delta)
    {
        // A payment during a count continues from the number shown.
        int from = coroutine != null ? shownCoin : UserObject.Coin;
        UserObject.Coin += delta;
        UtilsGame.SetUserCoin();

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        if (gameObject.activeInHierarchy)
        {
            coroutine = StartCoroutine(RunCoin(from, UserObject.Coin));
        }
        else
        {
            ShowTotal();
        }
    }

    IEnumerator RunCoin(int from, int to)
    {
        float time = 0f;
        while (time < timeRun)
        {
            shownCoin = Mathf.RoundToInt(Mathf.Lerp(from, to, time / timeRun));
            GetText().text = "" + shownCoin;
            yield return null;
            time += Time.deltaTime;
        }
        coroutine = null;
        ShowTotal();
    }

    void OnEnable()
    {
        ShowTotal();
    }

    void OnDisable()
    {
        // Hiding the label stops its count.
        coroutine = null;
    }

    void LateUpdate()
    {
        // RootManager writes the other labels after the one that changed the coins, so a label later
        // in its list shows the amount added twice; each label with this component is put right.
        if (coroutine == null)
        {
            ShowTotal();
        }
    }

    void ShowTotal()
    {
        string total = "" + UserObject.Coin;
        if (GetText().text != total)
        {
            GetText().text = total;
        }
    }

    Text GetText()
    {
        if (txtCoin == null)
        {
            txtCoin = GetComponent<Text>();
        }
        return txtCoin;
    }
}
