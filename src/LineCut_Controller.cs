/*
 * Lets a pooled line-cut instance send its wrapper back to the pool.
 */
using DG.Tweening;
using ObjectPool;
using UnityEngine;

public class LineCut_Controller : MonoBehaviour
{
    public LineCut_Object lineCut_Object;
    public void ReturnToPool() {
        this.lineCut_Object.ReturnToPool();
    }
}
