// Stand-in for the Unity engine's physics: no dynamics. Colliders are shapes in world
// space (a BoxCollider is its centre and size under its transform); Raycast and BoxCast
// test the enabled colliders of the scene, honouring layer masks (BoxCast sweeps the box, and
// misses what the box overlaps at the start, as Raycast misses what the ray starts in, as in
// Unity). Rigidbody and HingeJoint hold data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Ray normalises its direction, so hit distances are in world units. Each collider type
    /// answers a ray through Hit and gives its shape as a box through Box. Physics gathers the
    /// enabled colliders of active objects on the masked layers; RaycastAll keeps the hits beyond
    /// distance zero, nearest first, and BoxCast keeps the nearest swept contact. Rigidbody,
    /// HingeJoint and Collision only carry fields.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>Distance along the ray to this shape, or -1.</summary>
        internal virtual float Hit(Ray r, float max, out Vector3 normal) { normal = Vector3.up; return -1; }
        /// <summary>The shape as a box in world space: centre, rotation, half-size.</summary>
        internal virtual void Box(out Vector3 c, out Quaternion r, out Vector3 e) { var b = bounds; c = b.center; r = Quaternion.identity; e = b.extents; }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            float d = Hit(ray, maxDistance, out var n);
            if (d < 0) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = n };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        /// <summary>
        /// Here bounds is the box's centre and scaled size with rotation ignored, unlike Unity,
        /// where it is the world axis-aligned box around the rotated collider; a rotated box
        /// therefore reports smaller bounds than in Unity.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale))); } }
        internal override void Box(out Vector3 c, out Quaternion r, out Vector3 e) { c = transform.TransformPoint(center); r = transform.rotation; e = Vector3.Scale(size, Abs(transform.lossyScale)) * 0.5f; }
        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        internal override float Hit(Ray r, float max, out Vector3 normal)
        {
            // the ray in the box's own frame, against an axis-aligned box
            var inv = Quaternion.Inverse(transform.rotation);
            var o = inv * (r.origin - transform.TransformPoint(center));
            var d = inv * r.direction;
            var e = Vector3.Scale(size, Abs(transform.lossyScale)) * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < -e[i] || o[i] > e[i]) { normal = Vector3.up; return -1; } continue; }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
            }
            var n = Vector3.zero; n[axis] = sign;
            normal = transform.rotation * n;
            if (tmax < tmin || tmax < 0) return -1;
            float hit = Math.Max(tmin, 0);
            return hit <= max ? hit : -1;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); } }
        internal override float Hit(Ray r, float max, out Vector3 normal)
        {
            var c = transform.TransformPoint(center); float rad = WorldRadius;
            var oc = r.origin - c; float b = Vector3.Dot(oc, r.direction), cc = oc.sqrMagnitude - rad * rad;
            float disc = b * b - cc; normal = Vector3.up;
            if (disc < 0) return -1;
            float t = -b - Mathf.Sqrt(disc); if (t < 0) t = cc <= 0 ? 0 : -b + Mathf.Sqrt(disc);
            if (t < 0 || t > max) return -1;
            normal = (r.GetPoint(t) - c).normalized;
            return t;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        /// <summary>
        /// The capsule is treated as these axis-aligned bounds, which ignore direction, rotation
        /// and the transform's scale, unlike Unity, which tests the rounded, scaled capsule along
        /// its axis.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, height, radius * 2)); } }
        internal override float Hit(Ray r, float max, out Vector3 normal)
        {
            return new AxisAlignedBox(bounds).Hit(r, max, out normal);
        }
    }


    public class WheelCollider : Collider
    {
        public float radius = 0.5f, motorTorque, brakeTorque, steerAngle, rpm;
    }

    struct AxisAlignedBox
    {
        readonly Bounds b;
        public AxisAlignedBox(Bounds b) { this.b = b; }
        public float Hit(Ray r, float max, out Vector3 normal)
        {
            normal = Vector3.up;
            float tmin = 0, tmax = max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(r.direction[i]) < 1e-8f) { if (r.origin[i] < b.min[i] || r.origin[i] > b.max[i]) return -1; continue; }
                float t1 = (b.min[i] - r.origin[i]) / r.direction[i], t2 = (b.max[i] - r.origin[i]) / r.direction[i];
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// velocity and useGravity are only stored and nothing moves the body by them, unlike
        /// Unity, where the body moves under them.
        /// </summary>
        public Vector3 velocity, centerOfMass;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// This stub has an empty body, so the force is dropped, unlike Unity, which adds it to the
        /// body.
        /// </summary>
        public void AddRelativeForce(Vector3 f) { }
    }

    /// <summary>A hinge between this body and connectedBody: its settings as data; nothing swings.</summary>
    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, axis;
        public bool useSpring, useLimits, enableCollision;
        public JointSpring spring;
        public JointLimits limits;
    }
    public struct JointSpring { public float damper; }
    public struct JointLimits { public float min, max; }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static bool queriesHitTriggers = true;

        static IEnumerable<Collider> Colliders(int mask, QueryTriggerInteraction q)
        {
            foreach (var go in Engine.Objects.ToArray())
            {
                if ((mask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is Collider col && col.enabled && !col.destroyed && (!col.isTrigger || q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers)))
                        yield return col;
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            // as in Unity, a collider the ray starts in is not hit
            foreach (var c in Colliders(layerMask, q))
                if (c.Raycast(ray, out var h, maxDistance) && h.distance > 0) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray, out _, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask, q);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        }

        /// <summary>A box swept along a direction against each collider's box (other shapes by their
        /// bounds), on the separating axes; as in Unity, a collider the box overlaps at the start is not hit.</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hit, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hit = default(RaycastHit); bool any = false;
            direction = direction.normalized;
            foreach (var c in Colliders(layerMask, q))
            {
                float d = Sweep(center, orientation, halfExtents, direction, c, out var n);
                if (d < 0 || d > maxDistance || (any && d >= hit.distance)) continue;
                c.Box(out var cb, out var rb, out var eb);
                var p = Quaternion.Inverse(rb) * (center + direction * d - cb);
                for (int i = 0; i < 3; i++) p[i] = Mathf.Clamp(p[i], -eb[i], eb[i]);
                hit = new RaycastHit { collider = c, distance = d, normal = n, point = cb + rb * p }; any = true;
            }
            return any;
        }
        /// <summary>How far box a moves along dir before it touches the collider's box; -1 if never or at once.</summary>
        static float Sweep(Vector3 ca, Quaternion ra, Vector3 ea, Vector3 dir, Collider c, out Vector3 normal)
        {
            c.Box(out var cb, out var rb, out var eb);
            Vector3[] a = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward }, b = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            var axes = a.Concat(b).Concat(a.SelectMany(u => b.Select(v => Vector3.Cross(u, v))));
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity; normal = -dir;
            foreach (var l in axes)
            {
                if (l.sqrMagnitude < 1e-8f) continue;
                var L = l.normalized;
                float r = 0; for (int i = 0; i < 3; i++) r += Math.Abs(ea[i] * Vector3.Dot(a[i], L)) + Math.Abs(eb[i] * Vector3.Dot(b[i], L));
                float s = Vector3.Dot(cb - ca, L), v = Vector3.Dot(dir, L);
                if (Math.Abs(v) < 1e-8f) { if (Math.Abs(s) > r) return -1; continue; }
                float t1 = (s - r) / v, t2 = (s + r) / v;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                if (t1 > enter) { enter = t1; normal = v > 0 ? -L : L; }
                exit = Math.Min(exit, t2);
            }
            return enter > 0 && enter <= exit ? enter : -1;
        }
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return BoxCast(center, halfExtents, direction, out _, orientation, maxDistance, layerMask);
        }
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hit)
        {
            return BoxCast(center, halfExtents, direction, out hit, Quaternion.identity);
        }
    }
}
