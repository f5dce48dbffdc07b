// Stand-in for UnityEngine.Collider2D, BoxCollider2D and CircleCollider2D: axis-aligned shapes for Physics2D.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        // Half size in world units of the shape around its centre, given the world scale and rotation.
        internal abstract Vector2 HalfExtents(Vector3 scale, Quaternion rotation);

        // World-space AABB: transform position plus the scaled and rotated offset.
        internal void GetBounds(out Vector2 min, out Vector2 max)
        {
            Transform t = transform;
            Vector3 scale = new Vector3(1f, 1f, 1f);
            for (Transform p = t; p != null; p = p.parent)
            {
                Vector3 s = p.localScale;
                scale = new Vector3(scale.x * s.x, scale.y * s.y, scale.z * s.z);
            }
            Quaternion rotation = t.rotation;
            Vector3 centre = t.position + rotation * new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
            Vector2 half = HalfExtents(scale, rotation);
            min = new Vector2(centre.x - half.x, centre.y - half.y);
            max = new Vector2(centre.x + half.x, centre.y + half.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 HalfExtents(Vector3 scale, Quaternion rotation)
        {
            // The AABB of the rotated box.
            Vector3 ax = rotation * new Vector3(size.x * scale.x * 0.5f, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, size.y * scale.y * 0.5f, 0f);
            return new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 HalfExtents(Vector3 scale, Quaternion rotation)
        {
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            return new Vector2(r, r);
        }
    }
}
