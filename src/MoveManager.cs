using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flying coin: moves to its target, then destroys itself.
/// </summary>
public class MoveManager : MonoBehaviour
{
    public float timeMove = 0.5f;

    public void show(Transform target)
    {
        transform.DOMove(target.position, timeMove).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
