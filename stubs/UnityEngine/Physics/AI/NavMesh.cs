// Stand-in for Unity's NavMesh (UnityEngine.AI): one flat, open mesh, the plane y = 0. Not the engine.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Hits when the point is within maxDistance of the plane; the hit is the point dropped onto it.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            float distance = Math.Abs(sourcePosition.y);
            if (distance > maxDistance)
            {
                hit.position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                hit.distance = float.PositiveInfinity;
                return false;
            }
            hit.position = OnPlane(sourcePosition);
            hit.normal = Vector3.up;
            hit.distance = distance;
            hit.hit = true;
            return true;
        }

        // The straight line between the two points on the plane.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            path.Set(new Vector3[] { OnPlane(sourcePosition), OnPlane(targetPosition) });
            return true;
        }

        // Nothing is ever in the way: false, with the hit at the target.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            Vector3 from = OnPlane(sourcePosition);
            Vector3 to = OnPlane(targetPosition);
            hit = new NavMeshHit();
            hit.position = to;
            hit.distance = Vector3.Distance(from, to);
            hit.hit = false;
            return false;
        }

        internal static Vector3 OnPlane(Vector3 point)
        {
            return new Vector3(point.x, 0f, point.z);
        }
    }
}
