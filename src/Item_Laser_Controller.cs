using Spine;
using Spine.Unity;
using UnityEngine;
// Animation anim.
public class Item_Laser_Controller : MonoBehaviour
    {
        // Reference your SkeletonAnimation component.
        public SkeletonAnimation skeletonAnimation;

        // [SpineAnimation] attribute allows an Inspector dropdown of Spine animation names coming from the SkeletonDataAsset.
        [SpineAnimation]
        public string animLaser;

        private void OnEnable() {
        }
    }
