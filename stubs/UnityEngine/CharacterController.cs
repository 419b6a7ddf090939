// Stand-in for UnityEngine.CharacterController (Unity engine): no ground or walls to collide with;
// Move moves the transform by the full motion and records the velocity. Written from src's callers.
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
        /// Whether the controller stands on ground. There is no ground here, so it is false unless the
        /// host sets it (a start program or test standing the character on a floor).
        /// </summary>
        public bool isGrounded { get; set; }

        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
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
