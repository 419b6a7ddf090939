// Stand-in for UnityEngine.Rigidbody (Unity engine): no physics step; forces change the stored velocity.
// Written from src's callers.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        /// <summary>Changes velocity as one physics step (Unity's default 0.02 s) would.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Impulse: velocity += force / m; break;
                case ForceMode.Acceleration: velocity += force * FixedStep; break;
                default: velocity += force / m * FixedStep; break;
            }
        }

        static float FixedStep { get { return 0.02f; } }
    }
}
