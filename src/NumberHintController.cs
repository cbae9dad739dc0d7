/*
 * Holds the text label of a pooled hint number and returns the hint to its pool through the linked
 * NumberHint_Object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberHintController : MonoBehaviour
{
    public NumberHint_Object numberHint_Object;
    public Text txtNumber;

    public void ReturnToPool()
    {
        numberHint_Object.ReturnToPool();
    }
}
