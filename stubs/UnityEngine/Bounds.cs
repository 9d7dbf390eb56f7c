// Stand-in for UnityEngine.Bounds: an axis-aligned box from its center and extents (half size).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents = (max - min) * 0.5f;
            center = min + extents;
        }

        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }

        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, oa = o.min, ob = o.max;
            return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
        }

        public void Encapsulate(Vector3 p)
        {
            SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
        }

        public void Encapsulate(Bounds b)
        {
            SetMinMax(Vector3.Min(min, b.min), Vector3.Max(max, b.max));
        }

        public bool IntersectRay(Ray ray)
        {
            float d;
            return IntersectRay(ray, out d);
        }

        // Distance along the ray to where it enters the box (negative when it starts inside).
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 o = ray.origin, d = ray.direction, a = min, b = max;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            bool hit = Slab(o.x, d.x, a.x, b.x, ref tMin, ref tMax) && Slab(o.y, d.y, a.y, b.y, ref tMin, ref tMax)
                && Slab(o.z, d.z, a.z, b.z, ref tMin, ref tMax) && tMax >= 0f;
            distance = hit ? tMin : 0f;
            return hit;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
        {
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }
}
