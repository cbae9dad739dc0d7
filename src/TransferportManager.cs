using System.Collections;
using DG.Tweening;
using Spine;
using UnityEngine;

public class TransferportManager : MonoBehaviour
{
    public ItemsController Item_In;
    public ItemsController Item_Out;
    private Coroutine coroutine;
    /// <summary>
    /// Each transfer runs on its own, so a character sent while another is pending reappears too.
    /// </summary>
    public void PullToTransferport(GameObject character)
    {
        // After a 0.5 s delay, the character reappears at the exit and scales up over 0.2 s.
        coroutine = StartCoroutine(TransTimer(character,0.5f));
    }
    IEnumerator TransTimer(GameObject character, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Scale is reset to zero before activation so the character appears by growing, not with a
        // pop.
        character.transform.localScale = Vector3.zero;
        character.SetActive(true);
        character.transform.position = Item_Out.transform.position;
        Debug.Log("NAME : " + character.name);
        character.transform.DOScale(1,0.2f);
    }
}
