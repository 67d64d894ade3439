// Stand-in helper for Unity's physics (UnityEngine): a collider's world shape (an axis-aligned box, or a capsule/sphere as a segment and a radius) and its tests. Not the engine.
using System;

namespace UnityEngine
{
    internal struct PhysicsShape
    {
        public bool IsBox;
        public Vector3 A;       // box: min corner; capsule: one end of the inner segment
        public Vector3 B;       // box: max corner; capsule: the other end
        public float Radius;    // capsule only (0 for a box)

        public static PhysicsShape Box(Vector3 min, Vector3 max)
        {
            return new PhysicsShape { IsBox = true, A = min, B = max, Radius = 0f };
        }

        public static PhysicsShape Capsule(Vector3 a, Vector3 b, float radius)
        {
            return new PhysicsShape { IsBox = false, A = a, B = b, Radius = radius };
        }

        public Vector3 Min
        {
            get
            {
                if (IsBox)
                {
                    return A;
                }
                return new Vector3(Math.Min(A.x, B.x) - Radius, Math.Min(A.y, B.y) - Radius, Math.Min(A.z, B.z) - Radius);
            }
        }

        public Vector3 Max
        {
            get
            {
                if (IsBox)
                {
                    return B;
                }
                return new Vector3(Math.Max(A.x, B.x) + Radius, Math.Max(A.y, B.y) + Radius, Math.Max(A.z, B.z) + Radius);
            }
        }

        public PhysicsShape Moved(Vector3 delta)
        {
            PhysicsShape moved = this;
            moved.A = A + delta;
            moved.B = B + delta;
            return moved;
        }

        // The point of the shape's core (the box itself, or the capsule's segment) nearest to p.
        public Vector3 CoreClosest(Vector3 p)
        {
            if (IsBox)
            {
                return new Vector3(Mathf.Clamp(p.x, A.x, B.x), Mathf.Clamp(p.y, A.y, B.y), Mathf.Clamp(p.z, A.z, B.z));
            }
            return ClosestOnSegment(p, A, B);
        }

        public bool Contains(Vector3 p)
        {
            if (IsBox)
            {
                return p.x > A.x && p.x < B.x && p.y > A.y && p.y < B.y && p.z > A.z && p.z < B.z;
            }
            return (p - ClosestOnSegment(p, A, B)).sqrMagnitude < Radius * Radius;
        }

        public bool Overlaps(PhysicsShape other, float tolerance)
        {
            if (!AabbOverlap(Min, Max, other.Min, other.Max, tolerance))
            {
                return false;
            }
            // Two boxes count as overlapping on the AABB test alone, and other pairs stop after
            // eight projection rounds, so near contact the answer can differ from Unity's exact
            // test.
            if (IsBox && other.IsBox)
            {
                return true;
            }
            // Alternating projections between the two convex cores converge to their nearest points.
            Vector3 p = (A + B) * 0.5f;
            Vector3 q = other.CoreClosest(p);
            for (int i = 0; i < 8; i++)
            {
                p = CoreClosest(q);
                q = other.CoreClosest(p);
            }
            float reach = Radius + other.Radius + tolerance;
            return (p - q).sqrMagnitude <= reach * reach;
        }

        // First hit of a ray (direction normalized) from outside the shape, within maxDistance.
        public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (IsBox)
            {
                int axis;
                float sign;
                if (!SweepBox(origin, direction, A, B, out distance, out axis, out sign) || distance < 0f || distance > maxDistance)
                {
                    return false;
                }
                // The normal is an axis of the world AABB, so on a turned box it is not the face
                // normal Unity reports.
                normal = AxisVector(axis, sign);
                return true;
            }
            float best = float.PositiveInfinity;
            float t;
            if (RaySphere(origin, direction, A, Radius, out t) && t < best)
            {
                best = t;
            }
            if (RaySphere(origin, direction, B, Radius, out t) && t < best)
            {
                best = t;
            }
            Vector3 ba = B - A;
            Vector3 oa = origin - A;
            float baba = Vector3.Dot(ba, ba);
            float bard = Vector3.Dot(ba, direction);
            float baoa = Vector3.Dot(ba, oa);
            float a = baba - bard * bard;
            if (baba > 1e-12f && a > 1e-9f)
            {
                float b = baba * Vector3.Dot(oa, direction) - baoa * bard;
                float c = baba * Vector3.Dot(oa, oa) - baoa * baoa - Radius * Radius * baba;
                float h = b * b - a * c;
                if (h >= 0f)
                {
                    t = (-b - (float)Math.Sqrt(h)) / a;
                    float y = baoa + t * bard;
                    if (t >= 0f && y > 0f && y < baba && t < best)
                    {
                        best = t;
                    }
                }
            }
            if (best > maxDistance)
            {
                return false;
            }
            distance = best;
            Vector3 point = origin + direction * best;
            normal = (point - ClosestOnSegment(point, A, B)).normalized;
            return true;
        }

        // Slab test of a ray (any length: t is in units of direction) against a box. True when the ray enters the
        // box at t (which may be slightly negative when it starts on the surface); false when it misses or starts
        // deep inside (more than 1 mm).
        public static bool SweepBox(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float t, out int axis, out float sign)
        {
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            axis = -1;
            sign = 0f;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i];
                float d = direction[i];
                float lo = min[i];
                float hi = max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                    sign = d > 0f ? -1f : 1f;
                }
                if (t2 < exit)
                {
                    exit = t2;
                }
            }
            if (axis < 0 || enter > exit || exit < 0f)
            {
                return false;
            }
            if (enter < 0f && -enter * Math.Abs(direction[axis]) > 1e-3f)
            {
                return false;
            }
            t = enter;
            return true;
        }

        public static bool AabbOverlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB, float tolerance)
        {
            return minA.x <= maxB.x + tolerance && maxA.x >= minB.x - tolerance
                && minA.y <= maxB.y + tolerance && maxA.y >= minB.y - tolerance
                && minA.z <= maxB.z + tolerance && maxA.z >= minB.z - tolerance;
        }

        public static Vector3 AxisVector(int axis, float sign)
        {
            if (axis == 0)
            {
                return new Vector3(sign, 0f, 0f);
            }
            if (axis == 1)
            {
                return new Vector3(0f, sign, 0f);
            }
            return new Vector3(0f, 0f, sign);
        }

        private static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float t)
        {
            Vector3 oc = origin - center;
            float b = Vector3.Dot(oc, direction);
            float c = Vector3.Dot(oc, oc) - radius * radius;
            float h = b * b - c;
            t = 0f;
            if (h < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(h);
            return t >= 0f;
        }

        private static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = Vector3.Dot(ab, ab);
            if (len2 < 1e-12f)
            {
                return a;
            }
            float s = Mathf.Clamp(Vector3.Dot(p - a, ab) / len2, 0f, 1f);
            return a + ab * s;
        }
    }
}
