// Stand-in for Unity's 2D physics: bodies integrate velocity, forces, impulses, gravity and linear
// drag at fixed steps; enabled hinge joints hold their anchors together (or on a fixed world
// point), distance joints their distance and slider joints their line; circle, capsule and box
// colliders answer overlap queries by distance and raise trigger enter messages. No rotation
// dynamics, friction or collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        /// <summary>The project's layer names (its tag manager settings), set by the host.</summary>
        public static readonly string[] layerNames = new string[32];

        static LayerMask()
        {
            // Only Default and UI are named here, while Unity also has the built-in layers
            // TransparentFX (1), Ignore Raycast (2) and Water (4).
            layerNames[0] = "Default";
            layerNames[5] = "UI";
        }

        public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);
        public static string LayerToName(int layer) => layerNames[layer] ?? "";

        public static int GetMask(params string[] names) =>
            names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | (1 << l));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float inertia;
        public Vector2 centerOfMass;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        internal Vector2 force;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        internal float inverseMass => bodyType == RigidbodyType2D.Dynamic && simulated && mass > 0 ? 1f / mass : 0f;

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);

        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += f * inverseMass;
            }
            else
            {
                force += f;
            }
        }

        /// <summary>
        /// Teleports the transform at once, while Unity moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);

        internal Vector2 center => transform.TransformPoint(offset);

        internal virtual float Distance(Vector2 point) => Vector2.Distance(point, center);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Distance(Vector2 point) => Vector2.Distance(point, center) - radius * Scale;

        internal float Scale => Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
    }

    public enum CapsuleDirection2D { Vertical, Horizontal }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction;

        internal override float Distance(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            float w = size.x * Mathf.Abs(s.x);
            float h = size.y * Mathf.Abs(s.y);
            bool vertical = direction == CapsuleDirection2D.Vertical;
            float radius = (vertical ? w : h) / 2f;
            float half = Mathf.Max(0f, (vertical ? h : w) / 2f - radius);
            Vector2 axis = transform.rotation * (vertical ? Vector3.up : Vector3.right);
            Vector2 c = center;
            float along = Mathf.Clamp(Vector2.Dot(point - c, axis), -half, half);
            return Vector2.Distance(point, c + axis * along) - radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override float Distance(Vector2 point)
        {
            Vector2 local = Quaternion.Inverse(transform.rotation) * (Vector3)(point - center);
            Vector3 s = transform.lossyScale;
            float dx = Mathf.Max(0f, Mathf.Abs(local.x) - size.x * Mathf.Abs(s.x) / 2f);
            float dy = Mathf.Max(0f, Mathf.Abs(local.y) - size.y * Mathf.Abs(s.y) / 2f);
            return Mathf.Sqrt(dx * dx + dy * dy);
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
        public bool autoConfigureConnectedAnchor = true;
        Rigidbody2D configuredFor;

        internal Vector2 WorldAnchor => transform.TransformPoint(anchor);

        internal Vector2 WorldConnectedAnchor => connectedBody == null ? connectedAnchor : (Vector2)connectedBody.transform.TransformPoint(connectedAnchor);

        internal void Configure()
        {
            configuredFor = connectedBody;
            if (autoConfigureConnectedAnchor)
            {
                connectedAnchor = connectedBody == null ? WorldAnchor : (Vector2)connectedBody.transform.InverseTransformPoint(WorldAnchor);
            }
        }

        internal void CheckConfigured()
        {
            if (!ReferenceEquals(configuredFor, connectedBody))
            {
                Configure();
            }
        }

        void OnEnable() => Configure();
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        /// <summary>
        /// Neither flag is read by the solver, so a hinge here never applies limits or a motor,
        /// while Unity does when they are set.
        /// </summary>
        public bool useLimits;
        public bool useMotor;
    }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance = 1f;
        public bool maxDistanceOnly;
    }

    [Serializable]
    public struct JointTranslationLimits2D
    {
        public float min;
        public float max;
    }

    /// <summary>Keeps its anchor on a line through the connected anchor, at `angle` degrees from the body's x axis, within `limits` when `useLimits`.</summary>
    public class SliderJoint2D : AnchoredJoint2D
    {
        public float angle;
        public bool useLimits;
        public JointTranslationLimits2D limits;

        internal Vector2 Axis => transform.rotation * new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static int solverPasses = 20;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<T> Active<T>() where T : Component =>
            Object.FindObjectsOfType<T>().Where(c => c is not Behaviour b || b.enabled);

        static IEnumerable<Collider2D> Query(Vector2 point, float radius, int layerMask) =>
            Active<Collider2D>()
                .Where(c => ((1 << c.gameObject.layer) & layerMask) != 0)
                .Select(c => (c, d: c.Distance(point)))
                .Where(x => x.d <= radius)
                .OrderBy(x => x.d)
                .Select(x => x.c);

        /// <summary>
        /// Defaults to every layer, while Unity's default is Physics2D.DefaultRaycastLayers, which
        /// leaves out Ignore Raycast.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, ~0);
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Query(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, ~0);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Query(point, radius, layerMask).ToArray();
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = ~0) => OverlapCircle(point, 0f, layerMask);

        // Bodies move in world space, each on its own: a body's children that have bodies of their
        // own keep their place when it moves, as in Unity.
        internal static void Simulate(float dt)
        {
            List<Rigidbody2D> bodies = Active<Rigidbody2D>().Where(b => b.simulated && b.bodyType != RigidbodyType2D.Static).ToList();
            Dictionary<Rigidbody2D, Vector2> start = bodies.ToDictionary(b => b, b => (Vector2)b.transform.position);
            Dictionary<Rigidbody2D, Vector2> pos = new Dictionary<Rigidbody2D, Vector2>(start);
            foreach (Rigidbody2D b in bodies)
            {
                if (b.bodyType == RigidbodyType2D.Dynamic)
                {
                    b.velocity += (gravity * b.gravityScale + b.force * b.inverseMass) * dt;
                    b.velocity *= 1f / (1f + dt * b.drag);
                }
                b.force = Vector2.zero;
                pos[b] += b.velocity * dt;
            }

            List<AnchoredJoint2D> joints = Active<AnchoredJoint2D>().ToList();
            foreach (AnchoredJoint2D j in joints)
            {
                j.CheckConfigured();
            }
            Vector2 At(Rigidbody2D body, Vector2 world) => body != null && pos.TryGetValue(body, out Vector2 p) ? p + world - start[body] : world;
            for (int pass = 0; pass < solverPasses; pass++)
            {
                foreach (AnchoredJoint2D j in joints)
                {
                    Rigidbody2D a = j.GetComponent<Rigidbody2D>();
                    Rigidbody2D c = j.connectedBody;
                    float wa = a == null || !pos.ContainsKey(a) ? 0f : a.inverseMass;
                    float wc = c == null || !pos.ContainsKey(c) ? 0f : c.inverseMass;
                    if (wa + wc <= 0f)
                    {
                        continue;
                    }
                    Vector2 error = At(c, j.WorldConnectedAnchor) - At(a, j.WorldAnchor);
                    if (j is SliderJoint2D sj)
                    {
                        float along = -Vector2.Dot(error, sj.Axis);
                        error += sj.Axis * (sj.useLimits ? Mathf.Clamp(along, sj.limits.min, sj.limits.max) : along);
                    }
                    if (j is DistanceJoint2D dj)
                    {
                        float length = error.magnitude;
                        if (length < 1e-6f || (dj.maxDistanceOnly && length <= dj.distance))
                        {
                            continue;
                        }
                        error = error / length * (length - dj.distance);
                    }
                    if (wa > 0f)
                    {
                        pos[a] += error * (wa / (wa + wc));
                    }
                    if (wc > 0f)
                    {
                        pos[c] -= error * (wc / (wa + wc));
                    }
                }
            }

            foreach (Rigidbody2D b in bodies.OrderBy(b => Depth(b.transform)))
            {
                if (b.bodyType == RigidbodyType2D.Dynamic)
                {
                    b.velocity = (pos[b] - start[b]) / dt;
                }
                b.transform.position = new Vector3(pos[b].x, pos[b].y, b.transform.position.z);
            }

            Triggers();
        }

        static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

        static int listeningVersion = -1;
        static List<Collider2D> listeningTriggers;

        static void Triggers()
        {
            if (listeningVersion != Engine.Version)
            {
                listeningVersion = Engine.Version;
                listeningTriggers = Object.FindObjectsOfType<Collider2D>().Where(c => c.isTrigger && c.GetComponents<MonoBehaviour>().Any(m => Engine.FindMethod(m.GetType(), "OnTriggerEnter2D", 1) != null)).ToList();
            }
            List<Collider2D> listening = listeningTriggers.Where(c => c.enabled).ToList();
            if (listening.Count == 0 && touching.Count == 0)
            {
                return;
            }
            List<Collider2D> colliders = Active<Collider2D>().ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D trigger in listening)
            {
                foreach (Collider2D other in colliders)
                {
                    if (other == trigger || (trigger.attachedRigidbody == null && other.attachedRigidbody == null))
                    {
                        continue;
                    }
                    // Only a circle trigger gets a reach. Any other trigger shape is treated as
                    // its center point, while Unity tests the full shapes for overlap.
                    float reach = trigger is CircleCollider2D circle ? circle.radius * circle.Scale : 0f;
                    if (other.Distance(trigger.center) <= reach)
                    {
                        now.Add((trigger, other));
                        if (!touching.Contains((trigger, other)))
                        {
                            // Sends the message only to the trigger's own scripts, while Unity
                            // also sends OnTriggerEnter2D to the other collider's object.
                            foreach (MonoBehaviour m in trigger.GetComponents<MonoBehaviour>())
                            {
                                Engine.Send(m, "OnTriggerEnter2D", other);
                            }
                        }
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
