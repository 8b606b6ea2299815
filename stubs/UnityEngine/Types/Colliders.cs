// Stand-in for Unity's colliders, Collision2D and Rigidbody2D (UnityEngine): plain state; there is no physics simulation.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    // Raised by a test or the host, as the engine would raise it, with the other object.
    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public Vector2 velocity { get; set; }
    }
}
