// Stand-in for the game engine's 2D physics (UnityEngine): circle colliders, bodies moved by
// MovePosition at the physics step, overlap and ray queries. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        Vector2? pending;
        Vector2 velocity;

        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position) => pending = position;

        /// <summary>
        /// The point is ignored and the last step's velocity returned; the engine also adds the
        /// body's spin about that point.
        /// </summary>
        public Vector2 GetRelativePointVelocity(Vector2 relativePoint) => velocity;

        // Cancels the move still pending and stops the body.
        public void Sleep()
        {
            pending = null;
            velocity = Vector2.zero;
        }

        internal void Step()
        {
            velocity = pending.HasValue ? (pending.Value - position) / Time.deltaTime : Vector2.zero;
            if (pending.HasValue) transform.position = new Vector3(pending.Value.x, pending.Value.y, transform.position.z);
            pending = null;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static IEnumerable<CircleCollider2D> Colliders =>
            Host.Scene.Select(g => g.GetComponent<CircleCollider2D>()).Where(c => c != null && c.enabled);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders.Where(c => Vector2.Distance(c.transform.position, point) <= radius + c.radius).ToArray();

        // The nearest collider on the mask's layers that the segment passes through.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D hit = default;
            float best = float.MaxValue;
            foreach (CircleCollider2D c in Colliders.Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 to = (Vector2)c.transform.position - origin;
                // Hits are ranked by each centre's closest-approach point on the ray, not by where
                // the ray first enters the circle as in the engine.
                float t = System.Math.Clamp(to.x * d.x + to.y * d.y, 0f, distance);
                if (t < best && Vector2.Distance(origin + d * t, c.transform.position) <= c.radius)
                {
                    hit.collider = c;
                    best = t;
                }
            }
            return hit;
        }
    }
}
