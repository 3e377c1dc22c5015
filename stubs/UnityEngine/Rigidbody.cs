// Stand-in for UnityEngine.Rigidbody: a point mass moved by Physics.Simulate, with no gravity; the scene sets its drag.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;
        public float drag;
        internal Vector3 force;

        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                this.force += force;
            }
        }
    }
}
