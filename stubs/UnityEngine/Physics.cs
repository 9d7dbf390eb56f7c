// Stand-in for Unity's physics, minimal: rigidbodies, box (axis-aligned) and sphere colliders, contact messages, raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        // Layers the host registered (and Unity's built-in ones); unknown names are left out.
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_Names, layerName);
        }

        internal static void Register(int index, string name)
        {
            s_Names[index] = name;
        }

        internal static void Reset()
        {
            Array.Clear(s_Names, 0, s_Names.Length);
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        static LayerMask()
        {
            Reset();
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        // Points toward the (moving) rigidbody.
        public Vector3 normal { get; internal set; }
    }

    // What a collision message gets: the other collider and the contacts.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        bool m_UseGravity = true;
        [SerializeField]
        bool m_IsKinematic;
        Vector3 m_Velocity = Vector3.zero;
        Vector3 m_Force = Vector3.zero;
        Vector3 m_VelocityChange = Vector3.zero;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        // Moved by its transform only; still reports contacts.
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        // Applied at the next physics step, to a mass of 1.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
            {
                m_VelocityChange += force;
            }
            else
            {
                m_Force += force;
            }
        }

        internal void Integrate(float dt)
        {
            if (!m_IsKinematic)
            {
                m_Velocity += m_VelocityChange + m_Force * dt + (m_UseGravity ? Physics.gravity * dt : Vector3.zero);
                transform.position += m_Velocity * dt;
            }
            m_Force = m_VelocityChange = Vector3.zero;
        }
    }

    // The shape of a collider in world space: a sphere or an axis-aligned box.
    internal struct Shape
    {
        public bool sphere;
        public Vector3 center;
        public Vector3 extents;
        public float radius;
    }

    public abstract class Collider : Component
    {
        [SerializeField]
        bool m_Disabled;
        [SerializeField]
        bool m_IsTrigger;

        public bool enabled
        {
            get { return !m_Disabled; }
            set { m_Disabled = !value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The rigidbody on this object or the nearest parent.
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
                {
                    Rigidbody body = t.gameObject.rigidbody;
                    if (!ReferenceEquals(body, null))
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Shape s = GetShape();
                return new Bounds(s.center, s.sphere ? Vector3.one * (2f * s.radius) : s.extents * 2f);
            }
        }

        internal abstract Shape GetShape();
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center = Vector3.zero;
        [SerializeField]
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        // The box scaled, then the axis-aligned box around it once rotated.
        internal override Shape GetShape()
        {
            Vector3 half = Vector3.Scale(m_Size * 0.5f, transform.lossyScale);
            Quaternion r = transform.rotation;
            // A rotated box becomes the axis-aligned box around it, so it collides and is hit by
            // rays as that larger box; Unity tests the rotated box itself. Example: a 1×1×1 box
            // turned 45° about y spans about 1.41 in x and z here.
            Vector3 extents = Abs(r * new Vector3(half.x, 0f, 0f)) + Abs(r * new Vector3(0f, half.y, 0f)) + Abs(r * new Vector3(0f, 0f, half.z));
            return new Shape { center = transform.TransformPoint(m_Center), extents = extents };
        }

        static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center = Vector3.zero;
        [SerializeField]
        float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Shape { sphere = true, center = transform.TransformPoint(m_Center), radius = m_Radius * scale };
        }
    }

    public static class Physics
    {
        // All but the Ignore Raycast layer.
        public const int DefaultRaycastLayers = ~(1 << 2);

        sealed class Contact
        {
            public Collider a;
            public Collider b;
            public bool trigger;
            public Vector3 point;
            public Vector3 normal;
        }

        static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        static readonly bool[,] s_IgnoredLayers = new bool[32, 32];

        public static Vector3 gravity
        {
            get { return s_Gravity; }
            set { s_Gravity = value; }
        }

        internal static void Reset()
        {
            s_Gravity = new Vector3(0f, -9.81f, 0f);
            s_Contacts.Clear();
            Array.Clear(s_IgnoredLayers, 0, s_IgnoredLayers.Length);
        }

        // The layer collision matrix: colliders on these two layers never touch.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            s_IgnoredLayers[layer1, layer2] = s_IgnoredLayers[layer2, layer1] = ignore;
        }

        // ------------------------------ Raycasts ---------------------------------

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Every enabled collider (triggers too) the ray enters within the distance, nearest first; a collider
        // holding the origin is not hit, as in Unity.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f)
            {
                return hits.ToArray();
            }
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders())
            {
                float distance;
                Vector3 normal;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Intersect(c.GetShape(), origin, d, out distance, out normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { point = origin + d * distance, normal = normal, distance = distance, collider = c });
                }
            }
            // Sorted nearest first here; Unity's RaycastAll gives its hits in no set order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static List<Collider> Colliders()
        {
            return Runtime.Live<Collider>().FindAll(c => c.enabled);
        }

        static bool Intersect(Shape s, Vector3 o, Vector3 d, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (s.sphere)
            {
                Vector3 m = o - s.center;
                float b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - s.radius * s.radius, disc = b * b - c;
                if (c <= 0f || b > 0f || disc < 0f)
                {
                    return false;
                }
                distance = -b - (float)Math.Sqrt(disc);
                normal = (o + d * distance - s.center).normalized;
                return true;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = Get(o, axis), da = Get(d, axis), lo = Get(s.center, axis) - Get(s.extents, axis), hi = Get(s.center, axis) + Get(s.extents, axis);
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    normal = Axis(axis, da > 0f ? -1f : 1f);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near > 0f;
        }

        // ------------------------------ Simulation ---------------------------------

        // One fixed step: rigidbodies move, pairs with a rigidbody that overlap are found, solid pairs push the moving
        // body out, then OnTrigger*/OnCollision* Enter/Stay/Exit go to both sides (and their rigidbodies' objects).
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Runtime.Live<Rigidbody>())
            {
                body.Integrate(dt);
            }
            List<Collider> colliders = Colliders();
            int count = colliders.Count;
            Rigidbody[] bodies = new Rigidbody[count];
            Shape[] shapes = new Shape[count];
            for (int i = 0; i < count; i++)
            {
                bodies[i] = colliders[i].attachedRigidbody;
                shapes[i] = colliders[i].GetShape();
            }
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < count; i++)
            {
                Collider a = colliders[i];
                Rigidbody ra = bodies[i];
                for (int j = 0; j < count && !ReferenceEquals(ra, null); j++)
                {
                    Collider b = colliders[j];
                    Rigidbody rb = bodies[j];
                    if (ReferenceEquals(ra, rb) || (!ReferenceEquals(rb, null) && b.InstanceId() < a.InstanceId()) || s_IgnoredLayers[a.gameObject.layer, b.gameObject.layer])
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger, aMoves = !ra.isKinematic, bMoves = !ReferenceEquals(rb, null) && !rb.isKinematic;
                    Vector3 n, point;
                    float depth;
                    if ((!trigger && !aMoves && !bMoves) || !Overlap(shapes[i], shapes[j], out n, out depth, out point))
                    {
                        continue;
                    }
                    if (!trigger)
                    {
                        if (aMoves)
                        {
                            PushOut(ra, n * (bMoves ? depth * 0.5f : depth));
                            Refresh(colliders, bodies, shapes, ra);
                        }
                        if (bMoves)
                        {
                            PushOut(rb, -n * (aMoves ? depth * 0.5f : depth));
                            Refresh(colliders, bodies, shapes, rb);
                        }
                    }
                    now[Key(a, b)] = new Contact { a = a, b = b, trigger = trigger, point = point, normal = aMoves ? n : -n };
                }
            }
            Dictionary<long, Contact> before = s_Contacts;
            s_Contacts = now;
            foreach (KeyValuePair<long, Contact> pair in now)
            {
                Contact old;
                bool stay = before.TryGetValue(pair.Key, out old) && old.trigger == pair.Value.trigger;
                Dispatch(pair.Value, stay ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<long, Contact> pair in before)
            {
                // A collider disabled, deactivated or destroyed gets no Exit, as in Unity.
                if (!now.ContainsKey(pair.Key) && Present(pair.Value.a) && Present(pair.Value.b))
                {
                    Dispatch(pair.Value, "Exit");
                }
            }
        }

        // The colliders of a body move with it.
        static void Refresh(List<Collider> colliders, Rigidbody[] bodies, Shape[] shapes, Rigidbody body)
        {
            for (int k = 0; k < shapes.Length; k++)
            {
                if (ReferenceEquals(bodies[k], body))
                {
                    shapes[k] = colliders[k].GetShape();
                }
            }
        }

        static long Key(Collider a, Collider b)
        {
            long x = a.InstanceId(), y = b.InstanceId();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        static bool Present(Collider c)
        {
            return Runtime.IsLive(c) && c.enabled && c.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Only the overlap is undone and the velocity into the surface removed, with no friction
        /// or bounce; Unity's default physic material also slows a sliding body by friction.
        /// </summary>
        static void PushOut(Rigidbody body, Vector3 move)
        {
            body.transform.position += move;
            Vector3 n = move.normalized;
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0f)
            {
                body.velocity -= n * into;
            }
        }

        static void Dispatch(Contact c, string phase)
        {
            if (c.trigger)
            {
                Send(c.a, "OnTrigger" + phase, c.b);
                Send(c.b, "OnTrigger" + phase, c.a);
                return;
            }
            // One contact point per pair here; Unity may report several.
            ContactPoint[] contacts = { new ContactPoint { point = c.point, normal = c.normal } };
            Send(c.a, "OnCollision" + phase, new Collision { collider = c.b, contacts = contacts });
            Send(c.b, "OnCollision" + phase, new Collision { collider = c.a, contacts = contacts });
        }

        static void Send(Collider self, string message, object arg)
        {
            GameObject go = self.gameObject;
            Messages.Send(go, message, arg, true);
            Rigidbody body = self.attachedRigidbody;
            if (!ReferenceEquals(body, null) && !ReferenceEquals(body.gameObject, go))
            {
                Messages.Send(body.gameObject, message, arg, true);
            }
        }

        // Whether a overlaps b; n is the way to push a out of b, by depth; point is on the contact.
        static bool Overlap(Shape a, Shape b, out Vector3 n, out float depth, out Vector3 point)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 d = a.center - b.center;
                float distance = d.magnitude;
                depth = a.radius + b.radius - distance;
                n = distance > 1e-6f ? d / distance : Vector3.up;
                point = b.center + n * b.radius;
                return depth >= 0f;
            }
            if (a.sphere)
            {
                return SphereBox(a, b, out n, out depth, out point);
            }
            if (b.sphere)
            {
                bool hit = SphereBox(b, a, out n, out depth, out point);
                n = -n;
                return hit;
            }
            n = Vector3.zero;
            depth = float.PositiveInfinity;
            Vector3 lo = Vector3.Max(a.center - a.extents, b.center - b.extents), hi = Vector3.Min(a.center + a.extents, b.center + b.extents);
            point = (lo + hi) * 0.5f;
            for (int axis = 0; axis < 3; axis++)
            {
                float d = Get(a.center, axis) - Get(b.center, axis), overlap = Get(a.extents, axis) + Get(b.extents, axis) - Math.Abs(d);
                if (overlap < 0f)
                {
                    return false;
                }
                if (overlap < depth)
                {
                    depth = overlap;
                    n = Axis(axis, d >= 0f ? 1f : -1f);
                }
            }
            return true;
        }

        static bool SphereBox(Shape s, Shape box, out Vector3 n, out float depth, out Vector3 point)
        {
            Vector3 lo = box.center - box.extents, hi = box.center + box.extents;
            point = Vector3.Min(Vector3.Max(s.center, lo), hi);
            Vector3 d = s.center - point;
            float distance = d.magnitude;
            if (distance > 1e-6f)
            {
                n = d / distance;
                depth = s.radius - distance;
                return depth >= 0f;
            }
            // The center is inside the box: out through the nearest face.
            n = Vector3.up;
            depth = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float c = Get(s.center, axis), toHi = Get(hi, axis) - c, toLo = c - Get(lo, axis);
                if (Math.Min(toHi, toLo) < depth)
                {
                    depth = Math.Min(toHi, toLo);
                    n = Axis(axis, toHi <= toLo ? 1f : -1f);
                }
            }
            depth += s.radius;
            return true;
        }

        static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        static Vector3 Axis(int axis, float sign)
        {
            return new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
        }
    }
}
