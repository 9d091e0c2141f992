// Stand-in for the Unity engine's 2D physics components; Engine.Physics moves and collides them.
namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>With a mass of 1, the impulse adds to the velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity.x += force.x;
            velocity.y += force.y;
        }
    }

    /// <summary>A box at its object's position; scale is ignored.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) => this.collider = collider;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}
