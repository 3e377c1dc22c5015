// Stand-in for UnityEngine.Collider: the base of the shapes that Physics.Simulate tests for overlap.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }
    }
}
