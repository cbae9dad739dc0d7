/*
 * Keeps one instance across scene loads; later copies destroy their GameObject, leaving the first
 * as instance.
 */
using UnityEngine;

public class TutorialProjectManager : MonoBehaviour
{
    public static TutorialProjectManager instance;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }
}
