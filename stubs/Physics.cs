// Stand-in for Unity's physics and rendering components. The physics is plain: a body moves at its
// constant force (as if friction held it at that speed) plus gravity, a floor at y = 0 stands for the
// level's ground collider, and colliders are boxes aligned to the world axes. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool alive => enabled && !destroyed && go.activeInHierarchy;
        /// <summary>Empty at the origin while the collider is off, as in Unity; a destroyed one throws.</summary>
        public Bounds bounds => destroyed ? throw new MissingReferenceException(name + " has been destroyed")
            : alive ? new Bounds(transform.TransformPoint(Center), Size) : new Bounds();
        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.zero;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    public class CharacterController : Collider
    {
        public Vector3 center = new Vector3(0, 1, 0);
        public float radius = 0.5f, height = 2;
        internal override Vector3 Center => center;
        internal override Vector3 Size => new Vector3(radius * 2, height, radius * 2);

        /// <summary>
        /// Unity's Move is stopped by colliders and returns CollisionFlags, while this stub only
        /// adds the motion and clamps y at the floor, so the controller passes through every
        /// collider and reports nothing.
        /// </summary>
        public void Move(Vector3 motion) => transform.position = Physics.OnFloor(transform.position + motion);
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static Vector3 OnFloor(Vector3 p) => new Vector3(p.x, Math.Max(0, p.y), p.z);

        static Collider[] Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.alive).ToArray();

        /// <summary>True when the segment meets a collider; hit is the nearest.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                float enter = 0, exit = 1;
                for (int i = 0; i < 3; i++)
                {
                    float s = Axis(start, i), d = Axis(end, i) - s, lo = Axis(b.min, i), hi = Axis(b.max, i);
                    if (Math.Abs(d) < 1e-6f) { if (s < lo || s > hi) exit = -1; continue; }
                    float t1 = (lo - s) / d, t2 = (hi - s) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                // A segment that starts inside a box gets enter 0 here and counts as a hit,
                // whereas a Unity linecast does not report a collider that contains its start
                // point; also only the collider is filled in, not point, normal or distance.
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        internal static void Reset() => touching.Clear();

        /// <summary>One fixed step: bodies move, then trigger pairs raise OnTriggerEnter / OnTriggerExit.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic) continue;
                ConstantForce push = body.GetComponent<ConstantForce>();
                Vector3 velocity = (push != null && push.enabled ? push.force : Vector3.zero) + (body.useGravity ? gravity : Vector3.zero);
                body.transform.position = OnFloor(body.transform.position + velocity * dt);
            }

            Collider[] all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].bounds.Intersects(all[j].bounds))
                        now.Add(all[i].id < all[j].id ? (all[i], all[j]) : (all[j], all[i]));
            // Unity raises trigger messages only when one of the two objects has a Rigidbody,
            // while this stub sends them for any overlapping pair with a trigger side, bodies or
            // not.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray()) Send(a, b, "OnTriggerEnter");
            // A pair whose object was switched off or destroyed is dropped without OnTriggerExit.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToArray()) Send(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Send(Collider a, Collider b, string message)
        {
            if (!a.alive || !b.alive) return;
            foreach (MonoBehaviour m in a.go.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(m, message, b);
            foreach (MonoBehaviour m in b.go.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(m, message, a);
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        readonly List<string> properties;

        /// <summary>A material whose shader has the given properties, such as "_Color".</summary>
        public Material(params string[] properties) { this.properties = properties.ToList(); }
        public Material(Material source) : this(source.properties.ToArray())
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public bool HasProperty(string propertyName) => properties.Contains(propertyName);
    }

    public class Renderer : Component
    {
        public List<Material> sharedMaterials = new List<Material>();
        [NonSerialized] bool ownMaterials;

        /// <summary>
        /// Unity gives the world-space box around the drawn mesh, while this stub always gives a
        /// unit cube centred on the transform's position.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);

        /// <summary>This renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownMaterials) sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToList();
                ownMaterials = true;
                return sharedMaterials.ToArray();
            }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = (float)Math.Tan(fieldOfView * Math.PI / 360) * p.z, aspect = (float)Screen.width / Screen.height;
            return new Vector3((p.x / (half * aspect) + 1) / 2 * Screen.width, (p.y / half + 1) / 2 * Screen.height, p.z);
        }
    }
}
