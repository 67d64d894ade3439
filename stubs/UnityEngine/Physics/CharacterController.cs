// Stand-in for Unity's CharacterController (UnityEngine): a Y capsule moved by Move, blocked by walls and kept on top of the ground. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class CharacterController : Collider
    {
        private Vector3 m_center = Vector3.zero;
        private float m_radius = 0.5f;
        private float m_height = 2f;
        /// <summary>
        /// Fixed here, while Unity's stepOffset is a settable property that defaults to 0.3.
        /// </summary>
        private const float StepOffset = 0.3f;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        public float height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        internal override PhysicsShape WorldShape()
        {
            return CapsuleShape(transform, m_center, m_radius, m_height, 1);
        }

        // Moves by motion: each horizontal axis is undone when it would push into a non-trigger collider (sliding
        // along walls), then the bottom is put back on top of the ground it stands over.
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return CollisionFlags.None;
            }
            CollisionFlags flags = CollisionFlags.None;
            Transform self = transform;
            Vector3 start = self.position;
            PhysicsShape startShape = WorldShape();
            Vector3 startMin = startShape.Min;
            Vector3 startMax = startShape.Max;
            float lift = Math.Min(StepOffset, Math.Max(startMax.y - startMin.y - 0.01f, 0f));

            List<PhysicsShape> obstacles = new List<PhysicsShape>();
            foreach (Collider other in PhysicsWorld.LiveColliders())
            {
                if (other == this || other.isTrigger || other.transform.IsChildOf(self))
                {
                    continue;
                }
                obstacles.Add(other.WorldShape());
            }

            Vector3 offset = Vector3.zero;
            for (int axis = 0; axis < 3; axis += 2)
            {
                if (motion[axis] == 0f)
                {
                    continue;
                }
                Vector3 step = offset;
                step[axis] += motion[axis];
                // Blocking compares bounding boxes, so the capsule acts as a box; Unity sweeps the
                // capsule itself.
                if (Blocked(obstacles, startMin + new Vector3(0f, lift, 0f), startMax, offset, step))
                {
                    flags |= CollisionFlags.Sides;
                }
                else
                {
                    offset = step;
                }
            }
            // Upward motion is never stopped, so the Above flag is never set here; Unity's
            // controller stops at a ceiling and reports Above.
            offset.y = motion.y;

            // Ground: the highest top under the centre that the bottom could step onto, met or passed by the move.
            float bottomBefore = startMin.y;
            float bottomAfter = startMin.y + offset.y;
            float centreX = (startMin.x + startMax.x) * 0.5f + offset.x;
            float centreZ = (startMin.z + startMax.z) * 0.5f + offset.z;
            float ground = float.NegativeInfinity;
            foreach (PhysicsShape shape in obstacles)
            {
                Vector3 min = shape.Min;
                Vector3 max = shape.Max;
                if (centreX < min.x || centreX > max.x || centreZ < min.z || centreZ > max.z)
                {
                    continue;
                }
                if (max.y <= bottomBefore + StepOffset + 1e-4f && max.y > ground)
                {
                    ground = max.y;
                }
            }
            if (!float.IsNegativeInfinity(ground) && bottomAfter <= ground + 0.01f)
            {
                if (bottomAfter < ground)
                {
                    offset.y += ground - bottomAfter;
                }
                flags |= CollisionFlags.Below;
            }

            self.position = start + offset;
            return flags;
        }

        private static bool Blocked(List<PhysicsShape> obstacles, Vector3 min, Vector3 max, Vector3 from, Vector3 to)
        {
            foreach (PhysicsShape shape in obstacles)
            {
                Vector3 oMin = shape.Min;
                Vector3 oMax = shape.Max;
                if (PhysicsShape.AabbOverlap(min + to, max + to, oMin, oMax, -1e-4f)
                    && !PhysicsShape.AabbOverlap(min + from, max + from, oMin, oMax, -1e-4f))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
