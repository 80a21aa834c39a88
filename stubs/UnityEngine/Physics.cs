// Stand-in for the Unity engine: rigid bodies, colliders, Physics.Linecast and collision/trigger messages
// delivered by the host. Simulates no contacts: bodies fall and move by their velocity, but a body that
// the host holds in contact with a solid collider rests against it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
        }

        internal override void EnginePhysicsStep()
        {
            if (isKinematic) return;
            if (EngineHost.Rests(this)) { velocity = Vector3.zero; angularVelocity = Vector3.zero; return; }
            float dt = Time.deltaTime;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w <= 0f || dt <= 0f) return;
            transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;

        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        // World axis-aligned bounds: the box of the eight transformed corners of the local box.
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3(c.x + s.x * ((i & 1) - 0.5f), c.y + s.y * (((i >> 1) & 1) - 0.5f), c.z + s.z * (((i >> 2) & 1) - 0.5f)));
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f, h = Mathf.Max(height, d);
            s = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Transform transform { get { return gameObject.transform; } }
        internal Collision(GameObject other) { gameObject = other; collider = EngineHost.ColliderOf(other); }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // The segment against the world bounds of every enabled, non-trigger collider on an active object;
        // a collider whose bounds hold the start point is skipped. The nearest hit wins.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 d = end - start;
            float[] s = { start.x, start.y, start.z }, dir = { d.x, d.y, d.z };
            foreach (GameObject go in EngineHost.Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled || c.isTrigger) continue;
                    c.WorldBounds(out Vector3 min, out Vector3 max);
                    float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                    float t0 = 0f, t1 = 1f;
                    bool inside = true;
                    for (int k = 0; k < 3 && t0 <= t1; k++)
                    {
                        if (s[k] < lo[k] || s[k] > hi[k]) inside = false;
                        if (dir[k] == 0f) { if (s[k] < lo[k] || s[k] > hi[k]) t0 = 2f; continue; }
                        float a = (lo[k] - s[k]) / dir[k], b = (hi[k] - s[k]) / dir[k];
                        t0 = Mathf.Max(t0, Mathf.Min(a, b));
                        t1 = Mathf.Min(t1, Mathf.Max(a, b));
                    }
                    if (inside || t0 > t1 || t0 >= best) continue;
                    best = t0;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    // Host side: collisions and triggers between two objects, as the physics engine would report them.
    public static partial class EngineHost
    {
        class Contact { public GameObject a, b; public Rigidbody resting; }
        static List<Contact> held = new List<Contact>();

        internal static Collider ColliderOf(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            return c != null ? c : go.GetComponentInChildren<Collider>();
        }

        static void SendBoth(GameObject a, GameObject b, string message)
        {
            if (a == null || b == null) return;
            Send(a, message, new Collision(b));
            Send(b, message, new Collision(a));
        }

        // OnCollisionEnter on both sides now, then OnCollisionStay each frame until Release. A side that
        // still moves under physics after the enter (not caught by its script) rests against the other
        // while both colliders are solid.
        public static void Collide(GameObject a, GameObject b)
        {
            PhysicsPhase -= CollisionStay;
            PhysicsPhase += CollisionStay;
            Contact contact = new Contact { a = a, b = b };
            held.Add(contact);
            SendBoth(a, b, "OnCollisionEnter");
            contact.resting = Moving(a, b) ?? Moving(b, a);
        }

        static Rigidbody Moving(GameObject body, GameObject other)
        {
            Rigidbody r = body.GetComponent<Rigidbody>();
            Collider c = ColliderOf(body), o = ColliderOf(other);
            return r != null && !r.isKinematic && c != null && c.enabled && !c.isTrigger && o != null && o.enabled && !o.isTrigger ? r : null;
        }

        internal static bool Rests(Rigidbody r) { return held.Exists(p => p.resting == r); }

        public static void Release(GameObject a, GameObject b)
        {
            held.RemoveAll(p => (p.a == a && p.b == b) || (p.a == b && p.b == a));
        }

        static void CollisionStay()
        {
            held.RemoveAll(p => p.a == null || p.b == null);
            foreach (Contact p in held.ToArray())
                if (p.a != null && p.b != null && p.a.activeInHierarchy && p.b.activeInHierarchy)
                    SendBoth(p.a, p.b, "OnCollisionStay");
        }

        // OnTriggerEnter on both sides, each with the other's collider (its own or a child's).
        public static void Trigger(GameObject a, GameObject b)
        {
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            if (cb != null) Send(a, "OnTriggerEnter", cb);
            if (ca != null) Send(b, "OnTriggerEnter", ca);
        }
    }
}
