// Stand-in for Unity's physics scene (UnityEngine): collider and rigidbody registries, and the step on StandIn.FixedStep (bodies, contacts, triggers). Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        private const float ContactTolerance = 0.01f;

        private static readonly List<Collider> s_colliders = new List<Collider>();
        private static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
        private static HashSet<long> s_contacts = new HashSet<long>();
        private static HashSet<long> s_triggerPairs = new HashSet<long>();
        private static bool s_hooked;

        internal static void Register(Collider collider)
        {
            Hook();
            s_colliders.Add(collider);
        }

        internal static void Register(Rigidbody body)
        {
            Hook();
            s_bodies.Add(body);
        }

        private static void Hook()
        {
            if (s_hooked)
            {
                return;
            }
            s_hooked = true;
            StandIn.FixedStep += Step;
            StandIn.OnReset += Clear;
        }

        private static void Clear()
        {
            StandIn.FixedStep -= Step;
            StandIn.OnReset -= Clear;
            s_hooked = false;
            s_colliders.Clear();
            s_bodies.Clear();
            s_contacts = new HashSet<long>();
            s_triggerPairs = new HashSet<long>();
            Physics.ResetGravity();
        }

        // Enabled colliders of active scene objects (never assets) whose layer is in the mask; destroyed ones are dropped.
        internal static List<Collider> LiveColliders(int layerMask = Physics.AllLayers)
        {
            List<Collider> live = new List<Collider>();
            int kept = 0;
            for (int i = 0; i < s_colliders.Count; i++)
            {
                Collider collider = s_colliders[i];
                if (!collider)
                {
                    continue;
                }
                s_colliders[kept++] = collider;
                if (IsLive(collider) && (layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    live.Add(collider);
                }
            }
            s_colliders.RemoveRange(kept, s_colliders.Count - kept);
            return live;
        }

        // activeInHierarchy is false for assets too.
        private static bool IsLive(Collider collider)
        {
            if (!collider || !collider.enabled)
            {
                return false;
            }
            GameObject go = collider.gameObject;
            return !(go is null) && go.activeInHierarchy;
        }

        private static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            if (x > y)
            {
                int swap = x;
                x = y;
                y = swap;
            }
            return ((long)x << 32) | (uint)y;
        }

        private static void Step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f)
            {
                return;
            }
            StepBodies(dt);
            StepTriggers();
        }

        // ---- rigidbodies and collisions ----

        private struct Contact
        {
            public Collider Own;
            public Rigidbody Body;
            public Collider Other;
        }

        private static void StepBodies(float dt)
        {
            // The bodies that move this step; deactivated ones come back at rest, as in Unity.
            List<Rigidbody> movers = new List<Rigidbody>();
            int kept = 0;
            for (int i = 0; i < s_bodies.Count; i++)
            {
                Rigidbody body = s_bodies[i];
                if (!body)
                {
                    continue;
                }
                s_bodies[kept++] = body;
                GameObject go = body.gameObject;
                if (go is null || !go.activeInHierarchy)
                {
                    body.m_velocity = Vector3.zero;
                }
                else if (!body.isKinematic)
                {
                    movers.Add(body);
                }
            }
            s_bodies.RemoveRange(kept, s_bodies.Count - kept);
            HashSet<long> contacts = new HashSet<long>();
            List<Contact> entered = new List<Contact>();
            if (movers.Count == 0)
            {
                s_contacts = contacts;
                return;
            }

            // Every collider can meet every other whatever their layers; Unity also leaves out
            // pairs that its layer collision matrix disables.
            List<Collider> live = LiveColliders();
            PhysicsShape[] shapes = new PhysicsShape[live.Count];
            Rigidbody[] owners = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = live[i].WorldShape();
                owners[i] = live[i].attachedRigidbody;
            }
            foreach (Rigidbody body in movers)
            {
                MoveBody(body, dt, live, shapes, owners, contacts, entered);
            }
            s_contacts = contacts;

            // This step sends only OnCollisionEnter; Unity also sends OnCollisionStay and
            // OnCollisionExit.
            foreach (Contact contact in entered)
            {
                if (!IsLive(contact.Own) || !IsLive(contact.Other))
                {
                    continue;
                }
                Rigidbody other = contact.Other.attachedRigidbody;
                StandIn.SendMessage(contact.Body.gameObject, "OnCollisionEnter", new Collision(contact.Other));
                GameObject otherTarget = other != null ? other.gameObject : contact.Other.gameObject;
                StandIn.SendMessage(otherTarget, "OnCollisionEnter", new Collision(contact.Own));
            }
        }

        private static void MoveBody(Rigidbody body, float dt, List<Collider> live, PhysicsShape[] shapes, Rigidbody[] owners,
            HashSet<long> contacts, List<Contact> entered)
        {
            Vector3 v = body.m_velocity;
            if (body.useGravity)
            {
                v += Physics.gravity * dt;
            }
            if (body.drag > 0f)
            {
                v *= Math.Max(0f, 1f - body.drag * dt);
            }
            Transform self = body.transform;

            // The body's own solid colliders (on its object) and their union box.
            List<int> own = new List<int>();
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].isTrigger && ReferenceEquals(live[i].gameObject, body.gameObject))
                {
                    own.Add(i);
                }
            }
            if (own.Count == 0)
            {
                self.position = self.position + v * dt;
                body.m_velocity = v;
                return;
            }
            Vector3 min = shapes[own[0]].Min;
            Vector3 max = shapes[own[0]].Max;
            foreach (int i in own)
            {
                min = Vector3.Min(min, shapes[i].Min);
                max = Vector3.Max(max, shapes[i].Max);
            }
            Vector3 half = (max - min) * 0.5f;
            Vector3 centre = (min + max) * 0.5f;

            // Sweep the box against static and kinematic solids; stop on what it lands on, slide along the rest.
            Vector3 moved = Vector3.zero;
            Vector3 motion = v * dt;
            for (int pass = 0; pass < 3 && motion.sqrMagnitude > 1e-12f; pass++)
            {
                float bestT = float.PositiveInfinity;
                int bestIndex = -1;
                int bestAxis = 0;
                float bestSign = 0f;
                for (int j = 0; j < live.Count; j++)
                {
                    // Colliders owned by a non-kinematic Rigidbody are passed through, so two
                    // dynamic bodies never block each other; Unity resolves collisions between
                    // them.
                    if (live[j].isTrigger || ReferenceEquals(owners[j], body) || (owners[j] != null && !owners[j].isKinematic))
                    {
                        continue;
                    }
                    float t;
                    int axis;
                    float sign;
                    // Each collider is swept as its world AABB widened by the body's half-extents,
                    // so spheres, capsules and rotated shapes act as boxes; Unity collides the
                    // actual shapes.
                    if (PhysicsShape.SweepBox(centre + moved, motion, shapes[j].Min - half, shapes[j].Max + half, out t, out axis, out sign)
                        && t <= 1f && t < bestT)
                    {
                        bestT = t;
                        bestIndex = j;
                        bestAxis = axis;
                        bestSign = sign;
                    }
                }
                if (bestIndex < 0)
                {
                    moved += motion;
                    break;
                }
                float travel = Math.Max(bestT, 0f);
                moved += motion * travel;
                bool landing = bestAxis == 1 && bestSign > 0f;
                if (landing && !WasTouching(own, live, live[bestIndex]))
                {
                    v = Vector3.zero;
                    break;
                }
                v[bestAxis] = 0f;
                motion = motion * (1f - travel);
                motion[bestAxis] = 0f;
            }
            // This step moves only the position and never rotates the body, while Unity also
            // integrates rotation.
            self.position = self.position + moved;
            body.m_velocity = v;

            // Contacts: its solid colliders against every other solid one they touch.
            foreach (int i in own)
            {
                PhysicsShape shape = shapes[i].Moved(moved);
                shapes[i] = shape;
                Vector3 ownMin = shape.Min;
                Vector3 ownMax = shape.Max;
                for (int j = 0; j < live.Count; j++)
                {
                    if (live[j].isTrigger || ReferenceEquals(owners[j], body)
                        || !PhysicsShape.AabbOverlap(ownMin, ownMax, shapes[j].Min, shapes[j].Max, ContactTolerance))
                    {
                        continue;
                    }
                    long key = PairKey(live[i], live[j]);
                    if (contacts.Add(key) && !s_contacts.Contains(key))
                    {
                        entered.Add(new Contact { Own = live[i], Body = body, Other = live[j] });
                    }
                }
            }
        }

        private static bool WasTouching(List<int> own, List<Collider> live, Collider other)
        {
            foreach (int i in own)
            {
                if (s_contacts.Contains(PairKey(live[i], other)))
                {
                    return true;
                }
            }
            return false;
        }

        // ---- triggers ----

        private static void StepTriggers()
        {
            List<Collider> live = LiveColliders();
            int count = live.Count;
            HashSet<long> pairs = new HashSet<long>();
            List<Collider> enteredTriggers = new List<Collider>();
            List<Collider> enteredOthers = new List<Collider>();
            if (live.Exists(c => c.isTrigger))
            {
                PhysicsShape[] shapes = new PhysicsShape[count];
                for (int i = 0; i < count; i++)
                {
                    shapes[i] = live[i].WorldShape();
                }
                Rigidbody[] owners = new Rigidbody[count];
                sbyte[] moving = new sbyte[count];     // 0 unknown, 1 has a Rigidbody or an enabled CharacterController, -1 not
                for (int i = 0; i < count; i++)
                {
                    if (!live[i].isTrigger)
                    {
                        continue;
                    }
                    Vector3 min = shapes[i].Min;
                    Vector3 max = shapes[i].Max;
                    for (int j = 0; j < count; j++)
                    {
                        if (j == i || (live[j].isTrigger && j < i)
                            || ReferenceEquals(live[i].gameObject, live[j].gameObject)
                            || !PhysicsShape.AabbOverlap(min, max, shapes[j].Min, shapes[j].Max, 0f)
                            || !shapes[i].Overlaps(shapes[j], 0f))
                        {
                            continue;
                        }
                        bool triggerMoves = IsMoving(live, owners, moving, i);
                        bool otherMoves = IsMoving(live, owners, moving, j);
                        if (!(triggerMoves || otherMoves) || (owners[i] != null && ReferenceEquals(owners[i], owners[j])))
                        {
                            continue;
                        }
                        long key = PairKey(live[i], live[j]);
                        if (pairs.Add(key) && !s_triggerPairs.Contains(key))
                        {
                            enteredTriggers.Add(live[i]);
                            enteredOthers.Add(live[j]);
                        }
                    }
                }
            }
            s_triggerPairs = pairs;

            // Only OnTriggerEnter is sent from this step; Unity also sends OnTriggerStay and
            // OnTriggerExit.
            for (int k = 0; k < enteredTriggers.Count; k++)
            {
                Collider trigger = enteredTriggers[k];
                Collider other = enteredOthers[k];
                if (!IsLive(trigger) || !IsLive(other))
                {
                    continue;
                }
                SendTrigger(trigger, other);
                if (IsLive(trigger) && IsLive(other))
                {
                    SendTrigger(other, trigger);
                }
            }
        }

        private static bool IsMoving(List<Collider> live, Rigidbody[] owners, sbyte[] moving, int i)
        {
            if (moving[i] == 0)
            {
                Collider collider = live[i];
                owners[i] = collider.attachedRigidbody;
                CharacterController controller = collider as CharacterController ?? collider.gameObject.GetComponent<CharacterController>();
                moving[i] = (sbyte)(owners[i] != null || (controller != null && controller.enabled) ? 1 : -1);
            }
            return moving[i] > 0;
        }

        // OnTriggerEnter(other) to the collider's object, and to its rigidbody's object when that is another one.
        private static void SendTrigger(Collider receiver, Collider other)
        {
            GameObject target = receiver.gameObject;
            StandIn.SendMessage(target, "OnTriggerEnter", other);
            Rigidbody body = receiver.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, target))
            {
                StandIn.SendMessage(body.gameObject, "OnTriggerEnter", other);
            }
        }
    }
}
