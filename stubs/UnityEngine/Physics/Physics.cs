// Stand-in for Unity's Physics (UnityEngine): queries answered from the scene's enabled colliders and their world shapes. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        private static Vector3 s_gravity = DefaultGravity;

        public static Vector3 gravity
        {
            get { return s_gravity; }
            set { s_gravity = value; }
        }

        /// <summary>
        /// This stub has no QueryTriggerInteraction argument, so every query here hits triggers;
        /// Unity does that only under its default setting.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hitInfo;
            return Linecast(start, end, out hitInfo, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 line = end - start;
            return Cast(start, line, line.magnitude, layerMask, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            PhysicsShape sphere = PhysicsShape.Capsule(position, position, radius);
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in PhysicsWorld.LiveColliders(layerMask))
            {
                if (collider.WorldShape().Overlaps(sphere, 0f))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        // The nearest collider hit (triggers included); colliders that contain the origin are ignored.
        private static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length < 1e-6f || maxDistance < 0f)
            {
                return false;
            }
            Vector3 dir = direction / length;
            bool found = false;
            float best = maxDistance;
            foreach (Collider collider in PhysicsWorld.LiveColliders(layerMask))
            {
                PhysicsShape shape = collider.WorldShape();
                if (shape.Contains(origin))
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (shape.Raycast(origin, dir, best, out distance, out normal) && (!found || distance < best))
                {
                    found = true;
                    best = distance;
                    hitInfo = new RaycastHit(origin + dir * distance, normal, collider);
                }
            }
            return found;
        }

        internal static void ResetGravity()
        {
            s_gravity = DefaultGravity;
        }
    }
}
