// A stand-in for the Unity engine's physics, plain: bodies move by their velocity and lose it to drag;
// no gravity and no collision response. Every collider is an unrotated box of its object's world scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float mass = 1, drag;

        /// <summary>The point makes no torque.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1);
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Live => enabled && Engine.Live(this);

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position, reach = (Abs(transform.lossyScale) + Abs(other.transform.lossyScale)) / 2;
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);

        /// <summary>The nearest collider in the mask; a box the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.Live && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 half = Collider.Abs(c.transform.lossyScale) / 2, low = c.transform.position - half, high = c.transform.position + half;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int face = -1;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    if (d == 0)
                    {
                        if (o < low[axis] || o > high[axis]) far = float.NegativeInfinity;
                        continue;
                    }
                    float enter = ((d > 0 ? low : high)[axis] - o) / d, exit = ((d > 0 ? high : low)[axis] - o) / d;
                    if (enter > near) { near = enter; face = axis; }
                    far = Math.Min(far, exit);
                }
                if (face < 0 || near > far || near < -1e-4f || near > maxDistance || found && near >= hit.distance) continue;
                Vector3 point = ray.origin + ray.direction * near;
                point[face] = (ray.direction[face] > 0 ? low : high)[face];
                hit = new RaycastHit { point = point, transform = c.transform, distance = Math.Max(near, 0) };
                found = true;
            }
            return found;
        }

        /// <summary>Bodies move, then triggers that start to overlap another collider are told.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.transform.position += body.velocity * Time.deltaTime;
                body.velocity *= Math.Clamp(1 - body.drag * Time.deltaTime, 0, 1);
            }
            List<Collider> colliders = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (!a.isTrigger && !b.isTrigger || bodyA == null && bodyB == null || bodyA == bodyB || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only OnTriggerEnter is sent here; Unity also sends OnTriggerStay and
                    // OnTriggerExit.
                    Tell(a, b);
                    Tell(b, a);
                }
            touching = now;
        }

        static void Tell(Collider to, Collider other)
        {
            // Only scripts on the collider's own object are told here; Unity also tells the
            // attached Rigidbody's object.
            foreach (MonoBehaviour script in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(script, "OnTriggerEnter", other);
        }
    }
}
