// Stand-in for the Unity engine's physics: velocity, gravity, resting on colliders, triggers by
// overlap of axis-aligned bounds, raycasts against bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // A mesh is a unit cube here
        internal virtual Bounds local => new Bounds(Vector3.zero, Vector3.one);

        /// <summary>
        /// The box ignores the transform's rotation, unlike Unity, whose world bounds enclose the
        /// rotated collider.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + Vector3.Scale(local.center, transform.localScale), Vector3.Scale(local.size, transform.localScale));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds local => new Bounds(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public float height = 2;
        public float radius = 0.5f;
        internal override Bounds local => new Bounds(Vector3.zero, new Vector3(2 * radius, height, 2 * radius));
    }

    public class MeshCollider : Collider
    {
    }

    public enum ForceMode
    {
        Force,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        // Mass 1
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Force ? force * Time.deltaTime : force;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = RaycastAll(ray, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)
                .Select(c => c.bounds.IntersectRay(ray, out float d) && d <= maxDistance
                    ? new RaycastHit { point = ray.origin + ray.direction * d, collider = c, distance = d } : default)
                .Where(h => h.collider != null).ToArray();

        private static List<Collider> Colliders() => Host.Active().OfType<Collider>().Where(c => c.enabled).ToList();

        internal static void Step()
        {
            List<Collider> colliders = Colliders();
            foreach (Rigidbody body in Host.Active().OfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
                Collider own = body.GetComponent<Collider>();
                bool solid = own && own.enabled && !own.isTrigger;
                float bottom = solid ? own.bounds.min.y : 0;
                body.transform.position += body.velocity * Time.deltaTime;
                if (!solid) continue;

                // Rest on top of what it fell into
                foreach (Collider other in colliders)
                {
                    // Only a body that falls onto the top face is moved; sideways or upward
                    // overlaps stay, unlike Unity, which separates colliders in any direction.
                    Bounds b = own.bounds, o = other.bounds;
                    if (other.isTrigger || other.gameObject == body.gameObject || bottom < o.max.y - 0.001f || b.min.y >= o.max.y) continue;
                    if (b.min.x >= o.max.x || o.min.x >= b.max.x || b.min.z >= o.max.z || o.min.z >= b.max.z) continue;
                    body.transform.position += new Vector3(0, o.max.y - b.min.y, 0);
                    body.velocity = new Vector3(body.velocity.x, Mathf.Max(body.velocity.y, 0), body.velocity.z);
                }
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && a.bounds.Intersects(b.bounds))
                        now.Add((a, b));
                }
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit");
            touching = now;
        }

        private static void Send((Collider a, Collider b) pair, string message)
        {
            if (pair.a.gameObject.activeInHierarchy) pair.a.SendMessage(message, pair.b);
            if (pair.b.gameObject.activeInHierarchy) pair.b.SendMessage(message, pair.a);
        }
    }
}
