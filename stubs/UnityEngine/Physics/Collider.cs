// Stand-in for Unity's Collider (UnityEngine): an enabled flag, trigger flag and world shape, registered for the physics queries. Not the engine.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_enabled = true;
        private bool m_isTrigger;

        public Collider()
        {
            PhysicsWorld.Register(this);
        }

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_isTrigger; }
            set { m_isTrigger = value; }
        }

        // The Rigidbody on this object or the nearest ancestor.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual PhysicsShape WorldShape()
        {
            Vector3 p = transform.position;
            return PhysicsShape.Box(p, p);
        }

        // One walk up the parent chain: a local point in world space, the world rotation and the product of the
        // local scales (skew ignored), composed as Transform does.
        internal static void Pose(Transform transform, Vector3 localPoint, out Vector3 point, out Quaternion rotation, out Vector3 scale)
        {
            point = localPoint;
            rotation = Quaternion.identity;
            scale = Vector3.one;
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                Quaternion r = t.localRotation;
                Vector3 s = t.localScale;
                point = r * Vector3.Scale(point, s) + t.localPosition;
                rotation = r * rotation;
                scale = Vector3.Scale(scale, s);
            }
        }

        /// <summary>
        /// The turned box is widened to the axis-aligned box around it, so a rotated BoxCollider
        /// answers queries larger than in Unity, where it keeps its orientation. Example: a unit
        /// cube turned 45° about Y gets x and z half-extents of 0.5·0.707 + 0.5·0.707 ≈ 0.707
        /// instead of 0.5.
        /// </summary>
        internal static PhysicsShape BoxShape(Transform transform, Vector3 center, Vector3 size)
        {
            Vector3 c;
            Quaternion r;
            Vector3 s;
            Pose(transform, center, out c, out r, out s);
            Vector3 e = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            Vector3 ax = r * Vector3.right;
            Vector3 ay = r * Vector3.up;
            Vector3 az = r * Vector3.forward;
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
                Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
                Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
            return PhysicsShape.Box(c - ext, c + ext);
        }

        // direction: 0 = X, 1 = Y, 2 = Z (local axis of the capsule).
        internal static PhysicsShape CapsuleShape(Transform transform, Vector3 center, float radius, float height, int direction)
        {
            Vector3 c;
            Quaternion rotation;
            Vector3 s;
            Pose(transform, center, out c, out rotation, out s);
            float sx = Math.Abs(s.x);
            float sy = Math.Abs(s.y);
            float sz = Math.Abs(s.z);
            Vector3 localAxis;
            float axisScale;
            float radiusScale;
            if (direction == 0)
            {
                localAxis = Vector3.right;
                axisScale = sx;
                radiusScale = Math.Max(sy, sz);
            }
            else if (direction == 2)
            {
                localAxis = Vector3.forward;
                axisScale = sz;
                radiusScale = Math.Max(sx, sy);
            }
            else
            {
                localAxis = Vector3.up;
                axisScale = sy;
                radiusScale = Math.Max(sx, sz);
            }
            float r = Math.Abs(radius) * radiusScale;
            float half = Math.Max(Math.Abs(height) * axisScale * 0.5f - r, 0f);
            Vector3 axis = rotation * localAxis;
            return PhysicsShape.Capsule(c - axis * half, c + axis * half, r);
        }
    }
}
