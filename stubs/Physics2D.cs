// Stand-in for Unity's 2D physics (UnityEngine): box colliders, bodies and the queries the scripts call.
// Not Unity's code. Engine.cs moves the bodies and sends the trigger messages each frame.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only Impulse is defined in this stub; Unity's ForceMode2D also has Force.
    /// </summary>
    public enum ForceMode2D { Impulse }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>
    /// A hit here carries only the collider, while Unity's RaycastHit2D also gives the point,
    /// normal, distance and fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float drag;
        public float mass = 1f;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force / mass;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 halfSize => Vector2.zero;
        internal Vector2 center => transform.position;

        internal bool Overlaps(Vector2 otherCenter, Vector2 otherHalfSize)
        {
            return Math.Abs(center.x - otherCenter.x) < halfSize.x + otherHalfSize.x
                && Math.Abs(center.y - otherCenter.y) < halfSize.y + otherHalfSize.y;
        }

        internal float Distance(Vector2 point)
        {
            var nearest = new Vector2(Math.Clamp(point.x, center.x - halfSize.x, center.x + halfSize.x),
                                      Math.Clamp(point.y, center.y - halfSize.y, center.y + halfSize.y));
            return Vector2.Distance(point, nearest);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 halfSize => size * 0.5f;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        // With no mask, every layer counts
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return Engine.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distance(point) <= radius).ToArray();
        }

        // The line counts as the box it spans; the collider nearest its start is hit
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            Vector2 center = (start + end) * 0.5f;
            var halfSize = new Vector2(Math.Abs(end.x - start.x), Math.Abs(end.y - start.y)) * 0.5f;
            return new RaycastHit2D { collider = Engine.Colliders().Where(c => c.Overlaps(center, halfSize)).OrderBy(c => c.Distance(start)).FirstOrDefault() };
        }
    }
}
