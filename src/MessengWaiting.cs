using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message popup: shows a text for a moment, then hides itself.
/// </summary>
public class MessengWaiting : MonoBehaviour
{
    public Text txtMessenger;
    public float timeShow = 1.5f;

    private float timeLeft;

    public void showTextWaiting(string messenger)
    {
        if (txtMessenger != null)
        {
            txtMessenger.text = messenger;
        }
        timeLeft = timeShow;
        gameObject.SetActive(true);
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
