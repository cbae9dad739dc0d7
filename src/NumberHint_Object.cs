/*
 * Wraps one pooled hint instance. SetReferences caches its transform and controller and links the
 * controller back to this object; WakeUp places the hint and shows its number, and Sleep hides it.
 */
using ObjectPool;
using UnityEngine;
using UnityEngine.UI;

public class NumberHint_Object : PoolObject<NumberHint_Pool, NumberHint_Object, TextHintInfor>
{
    public Transform transform;
    public NumberHintController numberHintController;

    /// <summary>
    /// The back link lets NumberHintController.ReturnToPool reach this object.
    /// </summary>
    protected override void SetReferences()
    {
        transform = instance.transform;
        numberHintController = instance.GetComponent<NumberHintController>();
        numberHintController.numberHint_Object = this;
    }

    public override void WakeUp(TextHintInfor textHintInfor)
    {
        // The Vector2 position becomes a world position with z = 0.
        transform.position = textHintInfor.position;
        numberHintController.txtNumber.text = textHintInfor.number + "";
        instance.SetActive(true);
    }

    public override void Sleep()
    {
        instance.SetActive(false);
    }
}
