// Stand-in for the Unity engine, not the real thing: plain 2D physics. Bodies fall and move by
// their velocity, joints hold them, and overlapping boxes start trigger and collision calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float mass = 1, inertia = 1, angularDrag = 0.05f;
        internal Vector2 force;
        internal float torque;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
        }

        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) angularVelocity += t / inertia * Mathf.Rad2Deg; else torque += t;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2[] Corners() { return new Vector2[0]; }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() != null) return t.GetComponent<Rigidbody2D>();
                return null;
            }
        }

        /// <summary>
        /// IsTouching here tests whether the two outlines overlap when it is called, while Unity
        /// reports the contacts found in the last physics step.
        /// </summary>
        public bool IsTouching(Collider2D other) { return Physics2D.Overlap(Corners(), other.Corners()); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2[] Corners()
        {
            Vector2 h = size / 2;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
                .Select(c => (Vector2)transform.TransformPoint(c)).ToArray();
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Joint2D : Behaviour
    {
        Rigidbody2D _connectedBody;
        internal float relativeAngle;
        public Rigidbody2D connectedBody
        {
            get { return _connectedBody; }
            set
            {
                _connectedBody = value;
                if (value != null)
                    relativeAngle = (Quaternion.Inverse(transform.rotation) * value.transform.rotation).eulerAngles.z;
            }
        }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class FixedJoint2D : AnchoredJoint2D { }
    public class HingeJoint2D : AnchoredJoint2D { }

    public static class LayerMask
    {
        static string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Tanks", "Enemies", "Plank" };
        public static int NameToLayer(string name) { return System.Array.IndexOf(layers, name); }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<T> Live<T>() where T : Behaviour
        {
            return EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed && c.enabled).ToList();
        }

        internal static void Step(float dt)
        {
            var joints = Live<FixedJoint2D>().Where(j => j.connectedBody != null && j.GetComponent<Rigidbody2D>() != null).ToList();
            var bodies = EngineHost.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (var b in bodies)
            {
                Vector2 force = b.force;
                float torque = b.torque;
                b.force = Vector2.zero;
                b.torque = 0;
                // Unity moves a kinematic body by its velocity, but this stub skips kinematic
                // bodies entirely, so a velocity set on one leaves it where it is.
                if (b.isKinematic) continue;
                if (joints.Any(j => j.connectedBody == b)) { b.velocity = Vector2.zero; b.angularVelocity = 0; continue; }
                var hinge = b.GetComponent<HingeJoint2D>();
                if (hinge != null && hinge.enabled)
                {
                    Vector2 pivot = hinge.connectedBody != null ? (Vector2)hinge.connectedBody.transform.TransformPoint(hinge.connectedAnchor) : hinge.connectedAnchor;
                    // Gravity turns the body, and whatever its joints hold, about the pivot.
                    float inertia = b.inertia;
                    foreach (var held in joints.Where(j => j.gameObject == b.gameObject).Select(j => j.connectedBody).Append(b))
                    {
                        Vector2 r = held.position - pivot;
                        torque += r.x * gravity.y * held.mass - r.y * gravity.x * held.mass;
                        inertia += held.mass * Vector2.Dot(r, r);
                    }
                    b.angularVelocity += torque / inertia * Mathf.Rad2Deg * dt;
                    b.angularVelocity /= 1 + b.angularDrag * dt;
                    b.transform.rotation = Quaternion.Euler(0, 0, b.angularVelocity * dt) * b.transform.rotation;
                    b.position += pivot - (Vector2)b.transform.TransformPoint(hinge.anchor);
                    continue;
                }
                b.velocity += (force / b.mass + gravity) * dt;
                b.angularVelocity += torque / b.inertia * Mathf.Rad2Deg * dt;
                b.angularVelocity /= 1 + b.angularDrag * dt;
                b.position += b.velocity * dt;
                b.transform.rotation = Quaternion.Euler(0, 0, b.angularVelocity * dt) * b.transform.rotation;
            }
            foreach (var j in joints)
            {
                Transform held = j.connectedBody.transform;
                held.rotation = j.transform.rotation * Quaternion.Euler(0, 0, j.relativeAngle);
                Vector2 target = j.transform.TransformPoint(j.anchor);
                j.connectedBody.position += target - (Vector2)held.TransformPoint(j.connectedAnchor);
            }
            Contacts();
        }

        static void Contacts()
        {
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            var colliders = Live<Collider2D>();
            var corners = colliders.ToDictionary(c => c, c => c.Corners());
            for (int i = 0; i < colliders.Count(); i++)
                for (int k = i + 1; k < colliders.Count(); k++)
                {
                    Collider2D a = colliders.ElementAt(i), b = colliders.ElementAt(k);
                    if (a.destroyed || b.destroyed) continue;
                    Rigidbody2D ba = a.attachedRigidbody, bb = b.attachedRigidbody;
                    if (ba == bb) continue;
                    // Only enter messages are sent. This stub never sends OnCollisionExit2D,
                    // OnTriggerExit2D or the Stay messages, as Unity does. A pair that separates
                    // is simply dropped from touching, so it can enter again later.
                    if (!Overlap(corners[a], corners[b])) { touching.Remove((a, b)); continue; }
                    if (!touching.Add((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
        }

        static void Send(Collider2D to, string message, object arg)
        {
            foreach (var mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.awake && !mb.destroyed) mb.Send(message, arg);
        }

        /// <summary>Separating-axis test of two convex outlines.</summary>
        internal static bool Overlap(Vector2[] a, Vector2[] b)
        {
            if (a.Length == 0 || b.Length == 0) return false;
            foreach (var poly in new[] { a, b })
                for (int i = 0; i < poly.Length; i++)
                {
                    Vector2 edge = poly[(i + 1) % poly.Length] - poly[i], axis = new Vector2(-edge.y, edge.x);
                    float aMin = a.Min(p => Vector2.Dot(p, axis)), aMax = a.Max(p => Vector2.Dot(p, axis));
                    float bMin = b.Min(p => Vector2.Dot(p, axis)), bMax = b.Max(p => Vector2.Dot(p, axis));
                    if (aMax <= bMin || bMax <= aMin) return false;
                }
            return true;
        }
    }
}
