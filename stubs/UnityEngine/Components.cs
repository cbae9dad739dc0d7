// Stand-in for Unity's built-in components: 2D physics (bodies, colliders, joints as plain state; Raycast and
// LinecastNonAlloc answered geometrically; no simulation), renderers, particles, Animator, audio, Camera, Canvas.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum CollisionDetectionMode2D
    {
        Discrete,
        Continuous
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public CollisionDetectionMode2D collisionDetectionMode;
        public Vector2 velocity;
        public Vector2 centerOfMass;
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 forceApplied;
        public float torqueApplied;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        /// <summary>No simulation: the force is summed, and a dynamic body's velocity takes the impulse.</summary>
        public void AddForce(Vector2 force)
        {
            // Unity applies the force during the next physics step, but here a dynamic body's
            // velocity changes at once by force / mass * 0.02, so a force of (10, 0) on mass 2
            // adds (0.1, 0).
            forceApplied += force;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += force / mass * 0.02f;
            }
        }

        public void AddTorque(float torque)
        {
            // Only the sum is kept, unlike Unity, so angular velocity and rotation never change.
            torqueApplied += torque;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public float friction = 0.4f;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        protected Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The offset is scaled but not rotated, unlike Unity, where a rotated object's
                // collider offset turns with it.
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        /// <summary>The collider's outline in world space (a circle is a 24-sided polygon).</summary>
        public abstract Vector2[] WorldOutline();

        public bool OverlapPoint(Vector2 p)
        {
            Vector2[] poly = WorldOutline();
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Vector2[] WorldOutline()
        {
            // Scale comes from x alone and the circle is a 24-sided polygon, unlike Unity, which
            // uses the larger of the x and y scales and a true circle.
            float r = radius * Math.Abs(transform.lossyScale.x);
            Vector2 c = Center;
            return Enumerable.Range(0, 24).Select(i => c + new Vector2(Mathf.Cos(i * Mathf.PI / 12), Mathf.Sin(i * Mathf.PI / 12)) * r).ToArray();
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Vector2[] WorldOutline()
        {
            Vector3 s = transform.lossyScale;
            // The box ignores the object's rotation, unlike Unity's box, which turns with the
            // transform.
            float hx = size.x * s.x / 2, hy = size.y * s.y / 2;
            Vector2 c = Center;
            return new[] { c + new Vector2(-hx, -hy), c + new Vector2(hx, -hy), c + new Vector2(hx, hy), c + new Vector2(-hx, hy) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public override Vector2[] WorldOutline()
        {
            Vector3 s = transform.lossyScale;
            Quaternion r = transform.rotation;
            float angle = r.eulerAngles.z * Mathf.Deg2Rad, cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
            Vector2 c = Center;
            return points.Select(p => new Vector2(p.x * s.x, p.y * s.y)).Select(p => c + new Vector2(p.x * cos - p.y * sin, p.x * sin + p.y * cos)).ToArray();
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }

        public Rigidbody2D rigidbody
        {
            get { return collider.attachedRigidbody; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Drawing", "Rope", "Slice", "Character", "Line" };

        public int value;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
        }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders(int mask)
        {
            return Engine.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0);
        }

        static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t)
        {
            Vector2 r = b - a, s = d - c;
            float den = r.x * s.y - r.y * s.x;
            t = 0;
            if (Math.Abs(den) < 1e-7f)
            {
                return false;
            }
            Vector2 ac = c - a;
            t = (ac.x * s.y - ac.y * s.x) / den;
            float u = (ac.x * r.y - ac.y * r.x) / den;
            return t >= 0 && t <= 1 && u >= 0 && u <= 1;
        }

        /// <summary>Where the segment a-b first meets the collider (a itself when a is inside), or null.</summary>
        static Vector2? FirstHit(Collider2D c, Vector2 a, Vector2 b)
        {
            if (c.OverlapPoint(a))
            {
                return a;
            }
            Vector2[] poly = c.WorldOutline();
            float best = float.MaxValue;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if (Cross(a, b, poly[j], poly[i], out float t) && t < best)
                {
                    best = t;
                }
            }
            return best <= 1 ? a + (b - a) * best : (Vector2?)null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, ~(1 << 2));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // An infinite distance is cut to 1e4 units here, while Unity casts without that limit.
            Vector2 end = origin + direction.normalized * (float.IsInfinity(distance) ? 1e4f : distance);
            return Hits(origin, end, layerMask).FirstOrDefault();
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask)
        {
            int n = 0;
            foreach (RaycastHit2D hit in Hits(start, end, layerMask))
            {
                if (n == results.Length)
                {
                    break;
                }
                results[n++] = hit;
            }
            return n;
        }

        static IEnumerable<RaycastHit2D> Hits(Vector2 a, Vector2 b, int mask)
        {
            return Colliders(mask)
                .Select(c => new { c, p = FirstHit(c, a, b) })
                .Where(h => h.p.HasValue)
                .OrderBy(h => Vector2.Distance(a, h.p.Value))
                .Select(h => new RaycastHit2D { collider = h.c, point = h.p.Value }).ToList();
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public class SurfaceEffector2D : Behaviour
    {
        public float speed;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;

        public Material material
        {
            // Unity's getter gives the renderer its own copy of the shared material, but this
            // returns the shared one itself, so a change reaches every renderer using it.
            get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); }
            set { sharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> positions = new List<Vector3>(); // not readonly: Instantiate gives a copy its own list
        public bool useWorldSpace = true;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                while (positions.Count < value)
                {
                    positions.Add(Vector3.zero);
                }
                positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 p)
        {
            positions[index] = p;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Every name gives a new shader, unlike Unity, which returns null for a shader it
            // cannot find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class ParticleSystem : Component
    {
        float duration = 1f;
        float startedAt = -1f;

        public struct MainModule
        {
            internal ParticleSystem system;

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule { system = this }; }
        }

        public bool isPlaying
        {
            get { return startedAt >= 0 && Time.time - startedAt < duration; }
        }

        public void Play()
        {
            startedAt = Time.time;
        }

        public void Stop()
        {
            startedAt = -1f;
        }

        /// <summary>
        /// Pause is the same as Stop here, so Play afterwards restarts, where Unity resumes a
        /// paused system.
        /// </summary>
        public void Pause()
        {
            startedAt = -1f;
        }
    }

    public class Animator : Behaviour
    {
        public string currentState;
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName)
        {
            // Only the name is recorded, unlike Unity, so no animation plays and no parameters
            // drive transitions.
            currentState = stateName;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Placeholder length in seconds: there is no audio data.</summary>
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        float startedAt = -1f;

        /// <summary>Every clip played, for the host and tests.</summary>
        public static readonly List<string> Played = new List<string>();

        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); }
        }

        public void Play()
        {
            startedAt = Time.time;
            if (clip != null)
            {
                Played.Add(clip.name);
                if (!mute && volume > 0)
                {
                    Console.WriteLine("[Sound] " + clip.name + " on " + name + " at volume " + volume);
                }
            }
        }

        public void Pause()
        {
            startedAt = -1f;
        }

        public void Stop()
        {
            startedAt = -1f;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                List<Camera> all = Engine.FindObjectsOfType<Camera>().ToList();
                // Falls back to any camera when none is tagged MainCamera, where Unity returns
                // null.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Treats the camera as orthographic and unrotated, while Unity also handles
            // perspective cameras and rotation.
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            // z is always 0 here, while Unity gives the depth from the camera in world units.
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, 0);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}
