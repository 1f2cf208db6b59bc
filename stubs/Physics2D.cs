// A stand-in of Unity's 2D physics, so that the scripts in src/ run here: circles that move by their
// velocity in the frame loop (Engine), and an overlap query.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics2D
    {
        // Only a cast of distance 0 is called: every collider that overlaps the circle, on a layer in
        // the mask.
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Engine.Live()
                .Where(o => (layerMask & 1 << o.layer) != 0 && o.GetComponent<CircleCollider2D>() is CircleCollider2D c
                    && Vector2.Distance(origin, o.transform.position) <= radius + c.radius)
                .Select(o => new RaycastHit2D { transform = o.transform })
                .ToArray();
    }
}
