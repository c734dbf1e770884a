// Stand-in for Unity's physics: axis-aligned box colliders (rotation ignored), rigidbodies that fall with
// gravity and drag, raycasts and sphere casts, OverlapSphere, and trigger/collision messages. No bouncing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual void GetBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Only the box's position and scale follow the transform; its edges stay on the world
        /// axes, unlike Unity, whose box colliders turn with the object.
        /// </summary>
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(center);
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float drag { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        /// <summary>
        /// The position is ignored, so no torque arises. Force is handled as Impulse and
        /// Acceleration as VelocityChange, with no time step, unlike Unity, which spreads Force and
        /// Acceleration over the fixed step.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (isKinematic) return;
            velocity = velocity + force * (mode == ForceMode.Impulse || mode == ForceMode.Force ? 1 / mass : 1);
        }

        /// <summary>
        /// The mode is ignored and the torque is always divided by mass, unlike Unity, which uses
        /// the inertia tensor and skips it for the change modes.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!isKinematic) angularVelocity = angularVelocity + torque * (1 / mass);
        }
    }

    /// <summary>
    /// Only the other collider is carried, unlike Unity's Collision, which also gives contact
    /// points and relative velocity.
    /// </summary>
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed here, unlike Unity, where it can be set.
        /// </summary>
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.Components)
                    if (c is Collider col && col.enabled) list.Add(col);
            }
            return list;
        }

        // Where the ray enters the box, or -1 when it misses it or starts inside it.
        static float Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmax >= tmin && tmin >= 0 ? tmin : -1;
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            // The sphere cast grows the box by the radius on each axis, so corners are reached
            // from further away than with Unity's sphere.
            Vector3 grow = new Vector3(radius, radius, radius);
            foreach (Collider c in Colliders(layerMask))
            {
                c.GetBox(out Vector3 min, out Vector3 max);
                float t = Enter(origin, dir, min - grow, max + grow);
                // Only collider and distance are filled; point and normal stay zero, unlike Unity.
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static int Fill(List<RaycastHit> hits, RaycastHit[] results)
        {
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray.origin, ray.direction, 0, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            return Fill(Cast(origin, direction, 0, maxDistance, layerMask), results);
        }

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            return Fill(Cast(origin, direction, radius, maxDistance, layerMask), results);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                c.GetBox(out Vector3 min, out Vector3 max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if (Vector3.Distance(closest, position) <= radius) found.Add(c);
            }
            return found.ToArray();
        }

        // One fixed step: bodies move, then trigger and collision messages for boxes that start or stop touching.
        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.Components)
                        if (c is Rigidbody body && !body.isKinematic) bodies.Add(body);

            Vector3[] start = new Vector3[bodies.Count];
            for (int i = 0; i < bodies.Count; i++) start[i] = bodies[i].transform.position;
            for (int i = 0; i < bodies.Count; i++)
            {
                Rigidbody body = bodies[i];
                Vector3 v = body.velocity;
                if (body.useGravity) v = v + gravity * dt;
                v = v * Math.Max(0, 1 - body.drag * dt);
                body.velocity = v;
                body.transform.position = start[i] + v * dt;
                Vector3 w = body.angularVelocity;
                if (w.magnitude > 1e-4f)
                    body.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * 180 / Mathf.PI, w) * body.transform.rotation;
            }
            Contacts();
        }

        static void Contacts()
        {
            List<Collider> all = Colliders(~0);
            int n = all.Count;
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                all[i].GetBox(out min[i], out max[i]);
                bodies[i] = all[i].attachedRigidbody;
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < n; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < n; j++)
                {
                    if (i == j || (bodies[j] != null && j < i) || bodies[i] == bodies[j]) continue;
                    bool overlap = min[i].x <= max[j].x && max[i].x >= min[j].x && min[i].y <= max[j].y && max[i].y >= min[j].y
                        && min[i].z <= max[j].z && max[i].z >= min[j].z;
                    Collider a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!overlap || (!trigger && !Moving(bodies[i]) && !Moving(bodies[j]))) continue;
                    (Collider, Collider) pair = a.Id < b.Id ? (a, b) : (b, a);
                    now.Add(pair);
                    if (_touching.Contains(pair)) continue;
                    if (trigger)
                        messages.Add(() => { Send(a, b, "OnTriggerEnter", b); Send(b, a, "OnTriggerEnter", a); });
                    else
                        messages.Add(() => { Send(a, b, "OnCollisionEnter", new Collision(b)); Send(b, a, "OnCollisionEnter", new Collision(a)); });
                }
            }
            foreach ((Collider, Collider) pair in _touching)
            {
                if (now.Contains(pair) || pair.Item1.Destroyed || pair.Item2.Destroyed) continue;
                // Only trigger pairs get exit messages; OnCollisionExit and the Stay messages are
                // never sent, unlike Unity.
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                {
                    Collider a = pair.Item1, b = pair.Item2;
                    messages.Add(() => { Send(a, b, "OnTriggerExit", b); Send(b, a, "OnTriggerExit", a); });
                }
            }
            _touching.Clear();
            _touching.UnionWith(now);
            foreach (Action message in messages) message();
        }

        static bool Moving(Rigidbody body) { return body != null && !body.isKinematic; }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void Send(Collider self, Collider other, string message, object argument)
        {
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.Components.ToArray())
                    if (c is MonoBehaviour mb && mb.Awoken && !mb.Destroyed) Engine.Call(mb, message, argument);
        }

        internal static void Reset() { _touching.Clear(); }
    }
}
