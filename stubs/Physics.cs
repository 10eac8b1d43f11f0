// Stand-in for the Unity engine's physics (the engine cannot be had here): box and sphere colliders,
// raycasts, Rigidbody motion with push-out from static boxes, and contacts sent as OnCollisionStay and
// OnCollisionExit. Boxes are taken by their world axis-aligned bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual float hit(Vector3 origin, Vector3 dir) { return -1; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal void bounds(out Vector3 min, out Vector3 max)
        {
            Quaternion r = transform.rotation;
            Vector3 h = Vector3.Scale(size, transform.lossyScale) / 2;
            Vector3 e = abs(r * new Vector3(h.x, 0, 0)) + abs(r * new Vector3(0, h.y, 0)) + abs(r * new Vector3(0, 0, h.z));
            Vector3 c = transform.position + r * Vector3.Scale(transform.lossyScale, center);
            min = c - e;
            max = c + e;
        }

        static Vector3 abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal override float hit(Vector3 origin, Vector3 dir)
        {
            bounds(out Vector3 min, out Vector3 max);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (origin[i] < min[i] - 1e-5f || origin[i] > max[i] + 1e-5f) inside = false;
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return inside || enter > exit || enter < 0 ? -1 : enter;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override float hit(Vector3 origin, Vector3 dir)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = origin - (transform.position + transform.rotation * Vector3.Scale(s, center));
            if (oc.magnitude <= r + 1e-5f) return -1;
            float b = Vector3.Dot(oc, dir), d = b * b - (oc.sqrMagnitude - r * r);
            if (d < 0 || b > 0) return -1;
            return -b - (float)Math.Sqrt(d);
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity = Vector3.zero;
        Vector3 force = Vector3.zero;

        public void AddForce(Vector3 f) { force += f; }

        /// <summary>
        /// Unlike Unity, which applies gravity to a Rigidbody by default and also integrates its
        /// rotation, this stub changes velocity only by the forces added since the last step, and
        /// the body never turns.
        /// </summary>
        internal void move(float dt)
        {
            velocity += force / mass * dt;
            force = Vector3.zero;
            if (velocity != Vector3.zero) transform.position += velocity * dt;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<T> all<T>() where T : Component
        {
            foreach (GameObject go in Engine.live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && (!(c is Collider col) || col.enabled)) yield return t;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            if (hits.Length == 0) return false;
            hitInfo = hits.OrderBy(h => h.distance).First();
            return true;
        }

        // A ray that starts inside or on a collider does not hit it.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            if (dir == Vector3.zero) return hits.ToArray();
            foreach (Collider c in all<Collider>())
            {
                float t = c.hit(origin, dir);
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = c, point = origin + dir * t, distance = t });
            }
            return hits.ToArray();
        }

        static bool solid(BoxCollider b) { return !b.isTrigger; }

        static bool aligned(Quaternion q)
        {
            Vector3 r = q * Vector3.right, u = q * Vector3.up;
            return Math.Abs(r.x) + Math.Abs(r.y) + Math.Abs(r.z) < 1.001f && Math.Abs(u.x) + Math.Abs(u.y) + Math.Abs(u.z) < 1.001f;
        }

        internal static void simulate(float dt)
        {
            BoxCollider[] boxes = all<BoxCollider>().Where(solid).ToArray();
            foreach (Rigidbody rb in all<Rigidbody>().ToArray())
            {
                rb.move(dt);
                BoxCollider box = rb.GetComponent<BoxCollider>();
                // The push-out needs the box's true shape, which its bounds give only while it is axis-aligned.
                if (box == null || !solid(box) || !aligned(rb.transform.rotation)) continue;
                foreach (BoxCollider other in boxes)
                {
                    // Bodies never push each other here: only boxes with no Rigidbody act as
                    // obstacles, whereas Unity also resolves contacts between two rigidbodies.
                    if (other.gameObject == rb.gameObject || other.GetComponent<Rigidbody>() != null) continue;
                    box.bounds(out Vector3 amin, out Vector3 amax);
                    other.bounds(out Vector3 bmin, out Vector3 bmax);
                    int axis = -1;
                    float depth = float.PositiveInfinity;
                    for (int i = 0; i < 3; i++)
                    {
                        float o = Math.Min(amax[i], bmax[i]) - Math.Max(amin[i], bmin[i]);
                        if (o < depth) { depth = o; axis = i; }
                    }
                    if (depth <= 1e-4f) continue;
                    Vector3 push = Vector3.zero, v = rb.velocity;
                    push[axis] = amin[axis] + amax[axis] > bmin[axis] + bmax[axis] ? depth : -depth;
                    rb.transform.position += push;
                    v[axis] = 0;
                    rb.velocity = v;
                }
            }
            contacts(boxes);
        }

        // Face to face within 0.01, or overlapping; the contacts are the corners of the touching region.
        static void contacts(BoxCollider[] boxes)
        {
            // Only OnCollisionStay and OnCollisionExit are sent, unlike Unity, which also sends
            // OnCollisionEnter on the first contact; sphere colliders never take part in contacts
            // here.
            var now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider a in boxes.Where(b => b.GetComponent<Rigidbody>() != null))
                foreach (BoxCollider b in boxes)
                {
                    if (b.gameObject == a.gameObject || now.Contains((b, a))) continue;
                    a.bounds(out Vector3 amin, out Vector3 amax);
                    b.bounds(out Vector3 bmin, out Vector3 bmax);
                    Vector3 lo = Vector3.zero, hi = Vector3.zero;
                    int faces = 0;
                    bool near = true;
                    for (int i = 0; i < 3; i++)
                    {
                        lo[i] = Math.Max(amin[i], bmin[i]);
                        hi[i] = Math.Min(amax[i], bmax[i]);
                        if (hi[i] - lo[i] > 1e-3f) faces++;
                        else if (hi[i] - lo[i] < -0.01f) near = false;
                        else lo[i] = hi[i] = (lo[i] + hi[i]) / 2;
                    }
                    if (!near || faces < 2) continue;
                    var corners = new ContactPoint[8];
                    for (int k = 0; k < 8; k++)
                        corners[k].point = new Vector3((k & 1) == 0 ? lo.x : hi.x, (k & 2) == 0 ? lo.y : hi.y, (k & 4) == 0 ? lo.z : hi.z);
                    now.Add((a, b));
                    Engine.message(a.gameObject, "OnCollisionStay", new Collision { gameObject = b.gameObject, contacts = corners });
                    Engine.message(b.gameObject, "OnCollisionStay", new Collision { gameObject = a.gameObject, contacts = corners });
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)))
                {
                    if (a) Engine.message(a.gameObject, "OnCollisionExit", new Collision { gameObject = b.gameObject });
                    if (b) Engine.message(b.gameObject, "OnCollisionExit", new Collision { gameObject = a.gameObject });
                }
            touching = now;
        }
    }
}
