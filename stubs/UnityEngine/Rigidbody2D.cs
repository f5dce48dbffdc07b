// Stand-in for UnityEngine.Rigidbody2D: a body that Physics2D.Step moves by its velocity.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse = 1 }

    public enum RigidbodyConstraints2D { FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        [NonSerialized] Vector2 m_Velocity;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public bool isKinematic { get; set; }

        // Kept only: bodies never rotate here.
        public RigidbodyConstraints2D constraints { get; set; }

        // Set in the Inspector (the scenes); an impulse changes the velocity by force / mass.
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            m_Velocity = new Vector2(m_Velocity.x + force.x / mass, m_Velocity.y + force.y / mass);
        }
    }
}
