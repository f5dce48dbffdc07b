// Stand-in for UnityEngine.Collision2D: what OnCollisionEnter2D receives about the other side.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(Collider2D other, Rigidbody2D otherBody)
        {
            // As in Unity: the other body's object when it has one, else the collider's.
            gameObject = otherBody != null ? otherBody.gameObject : other.gameObject;
            transform = gameObject.transform;
        }

        public GameObject gameObject { get; private set; }

        public Transform transform { get; private set; }
    }
}
