// Stand-in for the Spine runtime (namespace Spine): skeletons, bones and animation tracks with no animation data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>The tracks of a skeleton. Every non-empty animation name exists and lasts PlaceholderDuration
    /// seconds of game time. Entries advance on FrameTick while the owner is alive, enabled and active.</summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        internal const float PlaceholderDuration = 1f;
        static readonly List<AnimationState> playing = new List<AnimationState>();

        internal readonly MonoBehaviour owner;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        static AnimationState()
        {
            Engine.FrameTick += Tick;
        }

        internal AnimationState(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        /// <summary>Replaces the entry of the track; the replaced entry never completes.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex");
            if (animationName == null) throw new ArgumentNullException("animationName");
            if (animationName.Length == 0) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            TrackEntry entry = new TrackEntry(animationName, loop);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            if (!playing.Contains(this)) playing.Add(this);
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
            playing.Remove(this);
        }

        internal void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        internal TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        static void Tick()
        {
            if (playing.Count == 0) return;
            float delta = Time.deltaTime;
            HashSet<GameObject> live = new HashSet<GameObject>(Engine.LiveObjects());
            foreach (AnimationState state in playing.ToArray())
            {
                // As in Unity, an exception thrown by a handler is logged and the frame goes on.
                try
                {
                    state.Advance(delta, live);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
        }

        void Advance(float delta, HashSet<GameObject> live)
        {
            if (!ReferenceEquals(owner, null))
            {
                if (owner == null)
                {
                    ClearTracks(); // destroyed: its tracks stop for good
                    return;
                }
                // Prefab assets and objects forgotten by Engine.Reset are outside the scene: they never play.
                if (!live.Contains(owner.gameObject)) playing.Remove(this);
                if (!live.Contains(owner.gameObject) || !owner.enabled || !owner.gameObject.activeInHierarchy) return;
            }
            // Complete handlers may set or clear tracks, so every slot is read again.
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry != null) entry.Advance(delta);
            }
        }
    }

    /// <summary>One animation playing on a track. Complete fires when its time reaches the end of the
    /// animation, and again at the end of every further loop when it loops.</summary>
    public class TrackEntry
    {
        internal readonly string animationName;
        internal readonly bool loop;
        internal float trackTime;
        internal bool completed;

        public event AnimationState.TrackEntryDelegate Complete;

        internal TrackEntry(string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }

        internal void Advance(float delta)
        {
            // A small tolerance, as for the engine's timers, so ten frames of 0.1 s make one second.
            float duration = AnimationState.PlaceholderDuration, before = trackTime + 1e-5f;
            trackTime += delta;
            float now = trackTime + 1e-5f;
            if (loop ? (int)(now / duration) > (int)(before / duration) : !completed && now >= duration)
            {
                completed = true;
                if (Complete != null) Complete(this);
            }
        }
    }

    /// <summary>Skin and bones as plain state. Every non-empty bone name exists, set up at (0, 0).</summary>
    public class Skeleton
    {
        internal readonly MonoBehaviour owner;
        internal string skinName;
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

        internal Skeleton(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        public void SetSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException("skinName");
            if (skinName.Length == 0) throw new ArgumentException("Skin not found: " + skinName, "skinName");
            this.skinName = skinName;
        }

        /// <summary>The bone of that name (the same object on every call), or null for an empty name.</summary>
        public Bone FindBone(string boneName)
        {
            if (boneName == null) throw new ArgumentNullException("boneName");
            if (boneName.Length == 0) return null;
            Bone bone;
            if (!bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone();
                bones.Add(boneName, bone);
            }
            return bone;
        }

        internal void SetToSetupPose()
        {
            foreach (Bone bone in bones.Values) bone.x = bone.y = 0f;
        }
    }

    /// <summary>A root-level bone: its local position, relative to the skeleton's transform.</summary>
    public class Bone
    {
        internal float x;
        internal float y;
    }
}
