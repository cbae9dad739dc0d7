/*
 * Moves this object linearly to listPoints[1] over speed seconds, then deactivates it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
public class TrailRenderer_Move : MonoBehaviour
{
    public List<Vector2> listPoints;
    public TrailRenderer trailRenderer;

    
    public float speed = 0.5f;
    public void MoveCut()
    {
        gameObject.transform.DOMove(listPoints[1],speed).SetEase(Ease.Linear).OnComplete(()=>{
        gameObject.SetActive(false);
        });
        
    }
}
