using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cuttable rope, on the collider the cut hits: a chain of links joined by HingeJoint2D under
/// chain (this object when unset). Break frees the link nearest the cut point, which then falls.
/// </summary>
public class Rope : MonoBehaviour
{
    public Transform chain;

    public void Break(Vector2 point)
    {
        List<HingeJoint2D> joints = new List<HingeJoint2D>();
        Collect(chain != null ? chain : transform, joints);
        HingeJoint2D nearest = null;
        float best = float.MaxValue;
        foreach (HingeJoint2D joint in joints)
        {
            float distance = Vector2.Distance(point, joint.transform.position);
            if (joint.enabled && distance < best)
            {
                best = distance;
                nearest = joint;
            }
        }
        if (nearest == null)
        {
            return;
        }
        nearest.enabled = false;
        Rigidbody2D body = nearest.GetComponent<Rigidbody2D>();
        if (body != null)
        {
            body.bodyType = RigidbodyType2D.Dynamic;
        }
    }

    void Collect(Transform link, List<HingeJoint2D> joints)
    {
        joints.AddRange(link.GetComponents<HingeJoint2D>());
        foreach (Transform child in link)
        {
            Collect(child, joints);
        }
    }
}
