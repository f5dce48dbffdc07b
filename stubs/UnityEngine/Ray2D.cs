// Stand-in for UnityEngine.Ray2D and RaycastHit2D: a ray and what Physics2D.Raycast hit.
namespace UnityEngine
{
    public struct Ray2D
    {
        public Vector2 origin { get; set; }

        public Vector2 direction { get; set; }
    }

    // A miss has a null collider.
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; internal set; }

        public Transform transform { get; internal set; }
    }
}
