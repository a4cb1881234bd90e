// Stand-in for Unity's UnityEngine physics: Ray, RaycastHit, Physics (raycasts, overlap, layer matrix), colliders, Rigidbody, trigger and mouse events.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } }
        public Vector3 direction { get { return m_Direction; } }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } }
        public Collider collider { get { return m_Collider; } }

        /// <summary>The attached Rigidbody's transform if there is one, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
    }

    /// <summary>No forces or gravity are simulated.</summary>
    public class Rigidbody : Component
    {
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_Parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The world axis-aligned box.</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal abstract Bounds WorldBounds();
        internal abstract Vector3 ClosestPoint(Vector3 point);

        /// <summary>Distance along a unit ray to the surface; false when missed or when the ray starts inside.</summary>
        internal abstract bool Cast(Vector3 origin, Vector3 direction, out float distance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds() { return transform.WorldBox(center, size); }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 p = transform.InverseTransformPoint(point), lo = center - size * 0.5f, hi = center + size * 0.5f;
            return transform.TransformPoint(new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z)));
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + direction) - o;
            Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > near) near = t1;
                if (t2 < far) far = t2;
                if (near > far) return false;
            }
            if (near < 0f) return false;
            distance = near;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override Bounds WorldBounds() { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = WorldCenter, d = point - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? point : c + d.normalized * r;
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            Vector3 oc = origin - WorldCenter;
            float r = WorldRadius, c = oc.sqrMagnitude - r * r;
            if (c <= 0f) return false;
            float b = Vector3.Dot(oc, direction), disc = b * b - c;
            if (disc < 0f) return false;
            distance = -b - Mathf.Sqrt(disc);
            return distance >= 0f;
        }
    }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~4;
        internal const int AllLayers = -1;

        static readonly bool[] ignored = new bool[32 * 32];
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
        static GameObject hovered, pressed;

        /// <summary>The nearest enabled collider on an active object whose layer is in the mask (mask 0 hits nothing); triggers count.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction.normalized, distance, layerMask, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Engine.colliders)
                if (IsLive(c) && (layerMask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    result.Add(c);
            return result.ToArray();
        }

        /// <summary>Sets the layer collision matrix the trigger events respect.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1 * 32 + layer2] = ignored[layer2 * 32 + layer1] = ignore;
        }

        static bool IsLive(Collider c)
        {
            return !c.destroyed && c.enabled && Engine.IsLive(c.gameObject);
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = maxDistance, d;
            foreach (Collider c in Engine.colliders)
            {
                if (!IsLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Cast(origin, direction, out d) || d > best) continue;
                if ((object)hit.m_Collider != null && d == best) continue;
                best = d;
                hit.m_Collider = c;
                hit.m_Point = origin + direction * d;
            }
            return (object)hit.m_Collider != null;
        }

        internal static void Reset()
        {
            System.Array.Clear(ignored, 0, ignored.Length);
            touching.Clear();
            hovered = pressed = null;
        }

        /// <summary>
        /// Trigger events: pairs of live colliders, at least one a trigger, on different objects (and not one
        /// Rigidbody), whose layers collide. Enter when they start to overlap, Exit when they stop; a pair whose
        /// collider was disabled, deactivated or destroyed is dropped without an Exit.
        /// </summary>
        internal static void Step()
        {
            List<Collider> live = new List<Collider>();
            List<Bounds> boxes = new List<Bounds>();
            foreach (Collider c in Engine.colliders)
                if (IsLive(c))
                {
                    live.Add(c);
                    boxes.Add(c.WorldBounds());
                }
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                // No Rigidbody is needed here, so a static trigger and a static collider still get
                // Enter and Exit, while Unity sends trigger messages only when one of the pair has
                // a Rigidbody.
                if (!a.isTrigger) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    Collider b = live[j];
                    if (j == i || (b.isTrigger && j < i) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (ignored[a.gameObject.layer * 32 + b.gameObject.layer] || !boxes[i].Intersects(boxes[j]) || !Overlap(a, b)) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ReferenceEquals(ra, b.attachedRigidbody)) continue;
                    Collider first = a.id < b.id ? a : b, second = a.id < b.id ? b : a;
                    now[((long)first.id << 32) | (uint)second.id] = new[] { first, second };
                }
            }
            List<Collider[]> exits = new List<Collider[]>(), enters = new List<Collider[]>();
            foreach (KeyValuePair<long, Collider[]> p in touching)
                if (!now.ContainsKey(p.Key) && IsLive(p.Value[0]) && IsLive(p.Value[1])) exits.Add(p.Value);
            foreach (KeyValuePair<long, Collider[]> p in now)
                if (!touching.ContainsKey(p.Key)) enters.Add(p.Value);
            // Only Enter and Exit are sent here, while Unity also sends OnTriggerStay on each
            // physics step for as long as a pair keeps overlapping.
            touching = now;
            foreach (Collider[] p in exits) Notify("OnTriggerExit", p[0], p[1]);
            foreach (Collider[] p in enters) Notify("OnTriggerEnter", p[0], p[1]);
        }

        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider s = a as SphereCollider;
            Collider other = b;
            if ((object)s == null)
            {
                s = b as SphereCollider;
                other = a;
            }
            // Two box colliders count as overlapping as soon as their world axis-aligned boxes
            // meet, so rotated boxes can touch here where Unity, which tests the oriented shapes,
            // reports no contact.
            if ((object)s == null) return true;
            float r = s.WorldRadius;
            Vector3 c = s.WorldCenter;
            return (other.ClosestPoint(c) - c).sqrMagnitude < r * r;
        }

        static void Notify(string message, Collider a, Collider b)
        {
            Deliver(message, a, b);
            Deliver(message, b, a);
        }

        /// <summary>To the collider's object and, if different, its Rigidbody's object, with the other collider.</summary>
        static void Deliver(string message, Collider self, Collider other)
        {
            Messages.SendToObject(self.gameObject, message, true, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, self.gameObject)) Messages.SendToObject(rb.gameObject, message, true, other);
        }

        /// <summary>
        /// OnMouseEnter/Exit for the object under Input.mousePosition seen from Camera.main (Ignore Raycast
        /// excluded), OnMouseDown on the button-0 press, OnMouseUp on the release to the object that got the Down.
        /// </summary>
        internal static void MouseEvents()
        {
            Camera cam = Camera.main;
            GameObject hit = null;
            RaycastHit info;
            if (cam != null && Raycast(cam.ScreenPointToRay(Engine.MousePosition), out info))
            {
                Rigidbody rb = info.m_Collider.attachedRigidbody;
                hit = rb != null ? rb.gameObject : info.m_Collider.gameObject;
            }
            if (!ReferenceEquals(hit, hovered))
            {
                if (hovered != null && Engine.IsLive(hovered)) Messages.SendToObject(hovered, "OnMouseExit", false, null);
                hovered = hit;
                if (hit != null) Messages.SendToObject(hit, "OnMouseEnter", false, null);
            }
            // Only OnMouseEnter, OnMouseExit, OnMouseDown and OnMouseUp are sent here, while Unity
            // also sends OnMouseOver, OnMouseDrag and OnMouseUpAsButton.
            if (Engine.mouseDown[0] && hit != null)
            {
                pressed = hit;
                Messages.SendToObject(hit, "OnMouseDown", false, null);
            }
            if (Engine.mouseUp[0] && pressed != null)
            {
                GameObject target = pressed;
                pressed = null;
                if (Engine.IsLive(target)) Messages.SendToObject(target, "OnMouseUp", false, null);
            }
        }
    }
}
