// Stand-in for the game engine: plain 2D physics (forces, impulses, sliding friction, box
// colliders and the overlaps the player loop turns into trigger events).
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public PhysicsMaterial2D sharedMaterial;
        private Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force * (1 / mass);
            else this.force += force;
        }

        /// <summary>
        /// Unity applies a relative force along the body's own axes; here it acts in world axes,
        /// just like AddForce.
        /// </summary>
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) => AddForce(relativeForce, mode);

        // Forces act for one step; friction slows the body towards standstill, never past it.
        internal void Step()
        {
            // No gravity is added here, unlike Unity, where a Rigidbody2D has a gravity scale of 1
            // by default.
            velocity += force * (Time.deltaTime / mass);
            force = Vector2.zero;
            float speed = velocity.magnitude;
            if (sharedMaterial != null && speed > 0)
            {
                velocity *= Math.Max(0, speed - sharedMaterial.friction * 9.81f * Time.deltaTime) / speed;
            }
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract (Vector2 min, Vector2 max) Bounds();

        public bool OverlapPoint(Vector2 point)
        {
            (Vector2 min, Vector2 max) = Bounds();
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            (Vector2 min, Vector2 max) = Bounds();
            (Vector2 otherMin, Vector2 otherMax) = other.Bounds();
            return min.x <= otherMax.x && otherMin.x <= max.x && min.y <= otherMax.y && otherMin.y <= max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 scale = transform.localScale;
            Vector2 half = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) * 0.5f;
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            return (center - half, center + half);
        }
    }
}
