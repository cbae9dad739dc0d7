/*
 * Collects this object's HingeJoint2D components whose connected body is tagged "target_Rope", and
 * can add a new static target plus a joint linked to it; Create_Target_Rope appends to the list
 * that GetHingleJoint2D rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;

public class RopeHingleJoint : MonoBehaviour
{
   [HideInInspector] public HingeJoint2D[] arr_hingeJoints;
   public List<HingeJoint2D> list_hingleJoints;
   int targetCount;

   public void GetHingleJoint2D() {
      arr_hingeJoints = GetComponents<HingeJoint2D>();
      list_hingleJoints = new List<HingeJoint2D>(arr_hingeJoints);
      // Walks backwards so RemoveAt never shifts entries not yet checked.
      for (int index = list_hingleJoints.Count - 1; index >= 0; index--) {
         if (list_hingleJoints[index].connectedBody == null) {
            list_hingleJoints.RemoveAt(index);
         }
         else if (list_hingleJoints[index].connectedBody.gameObject.tag != "target_Rope") {
            list_hingleJoints.RemoveAt(index);
         }
      }
   }

   public void Create_Target_Rope() {
      // Gives each target a distinct name, so the second call makes "target_Rope2".
      targetCount += 1;
      var goTarget = new GameObject {
         name = "target_Rope" + targetCount,
         transform = { position = Vector3.zero },
         tag = "target_Rope"
      };
      var Rb_target2d = goTarget.AddComponent<Rigidbody2D>();
      // A static body stays fixed, anchoring the joint.
      Rb_target2d.bodyType = RigidbodyType2D.Static;
      // Position zero was set before parenting, so the target sits at the world origin.
      goTarget.transform.parent = transform.parent;
       
      var hingleJoint = gameObject.AddComponent<HingeJoint2D>();
      hingleJoint.connectedBody = Rb_target2d;
      list_hingleJoints.Add(hingleJoint);
   }
}
