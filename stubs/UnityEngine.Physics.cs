// Stand-in for Unity's physics (Collider, BoxCollider, Rigidbody, Collision, RaycastHit, Physics).
// Not Unity: a plain step written from the callers in src/: bodies move by their velocities,
// overlapping bounds send trigger and collision messages, and BoxCastAll tests axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub sends trigger and collision messages only to each collider's own GameObject. Unity
    /// also sends them to the GameObject of the collider's attached Rigidbody.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Axis-aligned, at the object's position.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + transform.rotation * center, size);
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePositionZ = 4,
        FreezeRotationX = 8,
        FreezeRotationY = 16,
        FreezeRotationZ = 32,
        FreezePosition = FreezePositionX | FreezePositionY | FreezePositionZ,
        FreezeRotation = FreezeRotationX | FreezeRotationY | FreezeRotationZ
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Radians per second.
        /// </summary>
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;
        public bool isKinematic;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        private static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        /// <summary>
        /// Every collider whose bounds meet the box swept along direction for maxDistance.
        /// </summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
        {
            // The orientation argument is ignored here, unlike Unity, which rotates the cast box.
            // The sweep is one axis-aligned box that covers both the start and the end of the
            // cast, so it also takes in the space beside a diagonal path.
            Vector3 sweep = direction.normalized * maxDistance;
            var swept = new Bounds(center + sweep / 2, halfExtents * 2 + new Vector3(Mathf.Abs(sweep.x), Mathf.Abs(sweep.y), Mathf.Abs(sweep.z)));
            return Colliders().Where(c => swept.Intersects(c.bounds)).Select(c => new RaycastHit { collider = c }).ToArray();
        }

        internal static void Reset()
        {
            ignoredLayers = new HashSet<(int, int)>();
            contacts = new HashSet<(Collider, Collider)>();
        }

        private static IEnumerable<Collider> Colliders() => Host.Components<Collider>().Where(c => c.enabled);

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var body in Host.Components<Rigidbody>().Where(b => !b.isKinematic).ToList())
            {
                // Velocity is added with no gravity and no contact response, unlike Unity, where
                // gravity is on by default and non-trigger colliders push bodies apart.
                body.transform.position += Free(body.velocity * dt, body.constraints, RigidbodyConstraints.FreezePositionX);
                Vector3 turn = Free(body.angularVelocity * dt, body.constraints, RigidbodyConstraints.FreezeRotationX);
                if (turn.magnitude > 0)
                {
                    body.transform.rotation = Quaternion.AngleAxis(turn.magnitude * Mathf.Rad2Deg, turn) * body.transform.rotation;
                }
            }

            var colliders = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))
                        && (a.GetComponentInParent<Rigidbody>() != null || b.GetComponentInParent<Rigidbody>() != null)
                        && a.bounds.Intersects(b.bounds))
                    {
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            var previous = contacts;
            contacts = now;
            foreach (var pair in now.Except(previous).ToList())
            {
                Touch(pair, "Enter");
            }
            foreach (var pair in previous.Except(now).ToList())
            {
                Touch(pair, "Exit");
            }
        }

        /// <summary>
        /// Zeroes each axis whose freeze flag is set; x is the given flag, y and z the next two.
        /// </summary>
        private static Vector3 Free(Vector3 v, RigidbodyConstraints constraints, RigidbodyConstraints freezeX)
        {
            int flags = (int)constraints / (int)freezeX;
            return new Vector3((flags & 1) != 0 ? 0 : v.x, (flags & 2) != 0 ? 0 : v.y, (flags & 4) != 0 ? 0 : v.z);
        }

        private static void Touch((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Tell(pair.a, pair.b);
            Tell(pair.b, pair.a);

            void Tell(Collider self, Collider other)
            {
                if (self.gameObject != null && self.gameObject.activeInHierarchy)
                {
                    Host.Send(self.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? other : new Collision { collider = other });
                }
            }
        }
    }
}
