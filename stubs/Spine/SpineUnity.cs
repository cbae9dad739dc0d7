// Stand-in for the Spine runtime's engine components (namespaces Spine.Unity, Spine.Unity.Modules).
using System;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// Skeleton and state exist from construction. Instantiate copies the fields, so a copy points at the
    /// original's objects until Claim (from Awake, ClearState, AnimationName) gives it its own.
    /// </summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton;

        public SkeletonRenderer()
        {
            skeleton = new Skeleton(this);
        }

        public virtual void Awake()
        {
            Claim();
        }

        internal virtual void Claim()
        {
            if (skeleton == null || !ReferenceEquals(skeleton.owner, this)) skeleton = new Skeleton(this);
        }

        /// <summary>Puts the skeleton back in its setup pose.</summary>
        public virtual void ClearState()
        {
            Claim();
            skeleton.SetToSetupPose();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;

        public SkeletonAnimation()
        {
            state = new AnimationState(this);
        }

        internal override void Claim()
        {
            base.Claim();
            if (state == null || !ReferenceEquals(state.owner, this)) state = new AnimationState(this);
        }

        public override void ClearState()
        {
            base.ClearState();
            state.ClearTracks();
        }

        /// <summary>The animation on track 0 (null when none); setting a new name plays it looping.</summary>
        public string AnimationName
        {
            get
            {
                Claim();
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.animationName;
            }
            set
            {
                if (value == AnimationName) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, true);
            }
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        Spine.AnimationState state;

        /// <summary>This component's own state, made again when the field points at another's.</summary>
        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null || !ReferenceEquals(state.owner, this)) state = new Spine.AnimationState(this);
                return state;
            }
        }
    }

    public static class SkeletonExtensions
    {
        public static Vector2 GetLocalPosition(this Bone bone)
        {
            return new Vector2(bone.x, bone.y);
        }

        /// <summary>Bones have no parent bones here, so skeleton space is the bone's local position. It is
        /// scaled and rotated by the transform and its parents, then placed at the transform's position.</summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            Vector3 p = new Vector3(bone.x, bone.y, 0f);
            for (Transform t = spineGameObjectTransform; t != null; t = t.parent)
            {
                p = Vector3.Scale(t.localScale, p);
                Quaternion q = t.localRotation;
                // v + 2w(u x v) + 2u x (u x v), for the unit quaternion (u, w).
                Vector3 c = new Vector3(q.y * p.z - q.z * p.y, q.z * p.x - q.x * p.z, q.x * p.y - q.y * p.x) * 2f;
                p = p + c * q.w + new Vector3(q.y * c.z - q.z * c.y, q.z * c.x - q.x * c.z, q.x * c.y - q.y * c.x);
            }
            return spineGameObjectTransform.position + p;
        }

        public static void SetPosition(this Bone bone, Vector2 position)
        {
            bone.x = position.x;
            bone.y = position.y;
        }
    }

    /// <summary>Editor drop-down of animation names; nothing at run time.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
        }
    }

    /// <summary>Editor drop-down of bone names; nothing at run time.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineBone : Attribute
    {
        public SpineBone(string startsWith = "", bool includeNone = true, string dataField = "", bool fallbackToTextField = false)
        {
        }
    }

    /// <summary>Keeps a coroutine waiting until the entry's Complete has fired.</summary>
    public class WaitForSpineAnimationComplete : CustomYieldInstruction
    {
        bool fired;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry)
        {
            trackEntry.Complete += delegate(TrackEntry entry) { fired = true; };
        }

        public override bool keepWaiting
        {
            get { return !fired; }
        }
    }
}

namespace Spine.Unity.Modules
{
    public class SkeletonUtilityEyeConstraint : MonoBehaviour
    {
    }
}
