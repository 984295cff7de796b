// Stand-in for the Unity engine: 2D colliders as axis-aligned boxes, and bodies that keep a velocity
// but are not moved (no physics solver, no gravity).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The box's size before the object's scale.</summary>
        internal virtual Vector2 Size() => Vector2.zero;

        /// <summary>The box's size scaled by lossyScale.</summary>
        internal Vector2 Box()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Size().x * Math.Abs(s.x), Size().y * Math.Abs(s.y));
        }

        /// <summary>Whether this collider's scaled box overlaps the given box.</summary>
        internal bool Overlaps(Vector2 center, Vector2 size)
        {
            Vector2 own = Box(), p = transform.position;
            return Math.Abs(p.x - center.x) * 2f < own.x + size.x && Math.Abs(p.y - center.y) * 2f < own.y + size.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Size() => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Size() => new Vector2(2f * radius, 2f * radius);
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        /// <summary>An impulse adds force/mass to the velocity; a force adds that over the frame.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force * ((mode == ForceMode2D.Impulse ? 1f : Time.deltaTime) / mass);
        }
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        /// <summary>The first active, enabled collider on a layer in the mask whose box overlaps this one.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            foreach (Collider2D c in Engine.Colliders())
                if ((layerMask >> c.gameObject.layer & 1) != 0 && c.Overlaps(point, size))
                    return c;
            return null;
        }
    }
}
