/*
 * Holds this object's 2D hinge joints, a direction-force list and a static flag; AddHingleJoint
 * refills the joints from its components.
 */
using System.Collections.Generic;
using UnityEngine;


public class HingleJointController : MonoBehaviour {

    public HingeJoint2D[] arr_hingeJoints;
    public List<DirectionForce> listDirectionForce;
    public bool isStatic = false;

    public void AddHingleJoint()
    {
        arr_hingeJoints = GetComponents<HingeJoint2D>();
    } 
}
