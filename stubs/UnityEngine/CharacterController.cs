// Stand-in for UnityEngine.CharacterController (Unity engine): Move moves the transform by the motion, stops a fall
// on the top of a solid box (no walls) and records the velocity. Written from src's callers.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;

        /// <summary>Velocity of the last Move (motion / Time.deltaTime).</summary>
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Whether the controller stood on ground at the end of its last Move: the top of a solid BoxCollider
        /// (PhysicsWorld.Land).
        /// </summary>
        public bool isGrounded { get; set; }

        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 from = transform.position;
            Vector3 to = from + motion;
            bool grounded;
            to.y = PhysicsWorld.Land(this, from, to, out grounded);
            isGrounded = grounded;
            transform.position = to;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? motion / dt : Vector3.zero;
            collisionFlags = isGrounded && motion.y <= 0f ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }

        public override Bounds bounds
        {
            get
            {
                float d = radius * 2f;
                return new Bounds(transform.position + center, new Vector3(d, height > d ? height : d, d));
            }
        }
    }
}
