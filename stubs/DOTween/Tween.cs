// Stand-in for DOTween (DG.Tweening): tweens, sequences and the player-loop driver that advances them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutBack, InFlash }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static bool hooked;
        static int lastFrame;

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Pauses every playing tween and returns how many were paused.</summary>
        public static int PauseAll()
        {
            int count = 0;
            foreach (Tween t in active)
            {
                if (t.Running && t.playing)
                {
                    t.playing = false;
                    count++;
                }
            }
            return count;
        }

        /// <summary>Registers a new tween; it plays from the frame after this one (autoplay).</summary>
        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameTick += Tick;
            }
            Sync();
            t.frame = Time.frameCount;
            active.Add(t);
            return t;
        }

        // The frame count going back means the engine was reset (between tests): old tweens are dropped.
        static void Sync()
        {
            if (Time.frameCount < lastFrame)
                active.Clear();
            lastFrame = Time.frameCount;
        }

        static void Tick()
        {
            Sync();
            // A snapshot: tweens created by callbacks during this tick wait for the next frame anyway.
            foreach (Tween t in active.ToArray())
            {
                if (!t.Running || !t.playing || t.frame == Time.frameCount)
                    continue;
                if (!t.TargetsAlive())
                    t.killed = true;
                else
                    t.Step(Time.deltaTime);
                if (t.done && t.autoKill)
                    t.killed = true;
            }
            active.RemoveAll(t => !t.Running);
        }
    }

    public abstract class Tween
    {
        internal float duration, delayLeft, position;
        internal int loops = 1, loop, frame;
        internal LoopType loopType;
        internal Ease? ease;
        internal bool playing = true, started, done, killed, owned, autoKill = true;
        internal TweenCallback onStart, onComplete;

        internal bool Running { get { return !killed && !owned; } }
        internal bool Locked { get { return killed || started || owned; } }
        // Loops to play: negative means forever; a tween without duration plays once.
        int Count { get { return duration > 0 ? loops : 1; } }
        internal float Full { get { return Count < 0 ? float.PositiveInfinity : duration * Count; } }

        // As DOTween's safe mode, an exception in a callback is logged and the tween goes on.
        static void Call(TweenCallback callback)
        {
            try
            {
                if (callback != null)
                    callback();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        internal abstract bool TargetsAlive();
        internal virtual void Startup()
        {
        }

        internal abstract void Render(int loop, float local);
        internal virtual void NewLoop()
        {
        }

        internal void Step(float dt)
        {
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0)
                    return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            MoveTo(position + dt);
        }

        /// <summary>Plays forward to pos (time over all loops), firing OnStart and OnComplete.</summary>
        internal void MoveTo(float pos)
        {
            if (done)
                return;
            if (!started)
            {
                started = true;
                Startup();
                Call(onStart);
            }
            pos = Math.Min(pos, Full);
            while (!killed)
            {
                if (pos < (loop + 1) * duration)
                {
                    Render(loop, pos - loop * duration);
                    break;
                }
                Render(loop, duration);
                if (Count >= 0 && loop + 1 >= Count)
                {
                    done = true;
                    break;
                }
                loop++;
                NewLoop();
            }
            position = pos;
            if (done && !killed)
            {
                playing = false;
                Call(onComplete);
            }
        }

        /// <summary>Jumps to pos without callbacks (rewinds and backward play inside sequences).</summary>
        internal void Seek(float pos)
        {
            if (!started)
                return;
            loop = duration > 0 ? (int)(pos / duration) : 0;
            if (Count >= 0 && loop >= Count)
                loop = Count - 1;
            Render(loop, pos - loop * duration);
            position = pos;
            done = false;
        }

        /// <summary>Kill(true): goes to the end (of the current loop if looping forever) and completes.</summary>
        internal void Finish()
        {
            if (Count < 0)
                loops = loop + 1;
            delayLeft = 0;
            MoveTo(Full);
        }

        internal float Evaluate(float t) => ease switch
        {
            Ease.Linear => t,
            Ease.InSine => 1f - (float)Math.Cos(t * Math.PI / 2),
            Ease.OutBack => (t - 1f) * (t - 1f) * (2.70158f * (t - 1f) + 1.70158f) + 1f,
            Ease.InFlash => t * t, // approximated by a quadratic ease-in; the flashes are not reproduced
            _ => t * (2f - t) // no ease set: DOTween's default quadratic ease-out
        };
    }

    public class Tweener : Tween
    {
        internal const int Plain = 0, Rotation = 1, Shake = 2;
        internal UnityEngine.Object target;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 end;
        internal int kind, vibrato;
        internal bool snap, fadeOut;
        internal float strength;
        Vector3 start, change;

        internal Tweener()
        {
        }

        internal override bool TargetsAlive() => target != null;

        internal override void Startup()
        {
            if (target == null)
                return;
            start = get();
            change = end - start;
            if (kind == Rotation)
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
        }

        // RotateMode.Fast takes the shortest way, never turning more than half a circle per axis.
        static float Shortest(float d)
        {
            d %= 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        internal override void Render(int loop, float local)
        {
            if (target == null)
                return;
            float t = duration > 0 ? local / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1f - t;
            Vector3 v;
            if (kind == Shake)
            {
                // Deterministic shake: `vibrato` decaying half-waves of a sine, ending on the start value.
                float a = strength * (fadeOut ? 1f - t : 1f) * (float)Math.Sin(t * vibrato * Math.PI);
                v = start + new Vector3(a, a, a);
            }
            else
                v = start + change * (Evaluate(t) + (loopType == LoopType.Incremental ? loop : 0));
            if (snap)
                v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            set(v);
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> offsets = new List<float>();

        internal Sequence()
        {
        }

        internal void Add(Tween t)
        {
            t.owned = true;
            if (t.loops < 0)
                t.loops = 1;
            offsets.Add(duration + t.delayLeft);
            items.Add(t);
            duration += t.delayLeft + t.Full;
            t.delayLeft = 0;
        }

        internal void Prepend(float interval)
        {
            for (int i = 0; i < offsets.Count; i++)
                offsets[i] += interval;
            duration += interval;
        }

        internal override bool TargetsAlive() => items.TrueForAll(t => t.TargetsAlive());

        internal override void NewLoop()
        {
            // Restart: rewind last to first, so each property gets the value its first tween started from.
            for (int i = items.Count - 1; i >= 0 && loopType != LoopType.Yoyo; i--)
                items[i].Seek(0);
        }

        // The sequence's own ease is linear (SetEase on a sequence has no effect here).
        internal override void Render(int loop, float local)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    float p = Math.Max(0f, Math.Min(duration - local - offsets[i], items[i].Full));
                    if (items[i].started && p != items[i].position)
                        items[i].Seek(p);
                }
                return;
            }
            for (int i = 0; i < items.Count && local >= offsets[i] && !killed; i++)
            {
                // At the sequence's end every item is at its own end, whatever the float sums of the offsets give.
                if (!items[i].done)
                    items[i].MoveTo(local >= duration ? items[i].Full : Math.Min(local - offsets[i], items[i].Full));
            }
        }
    }
}
