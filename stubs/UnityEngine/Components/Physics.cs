// Stand-in for Unity's physics: bodies and colliders hold the values the code sets; nothing is
// simulated. Forces are accepted and not integrated, queries find nothing. Collisions are made
// by the host (which fills the internal fields) and sent as OnCollision* messages.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public float maxAngularVelocity = 7f;

        // No simulation: a force changes nothing that the code reads back.
        public void AddForce(Vector3 force, ForceMode mode)
        {
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public struct ContactPoint
    {
        internal Vector3 contactNormal;

        public Vector3 normal
        {
            get { return contactNormal; }
        }
    }

    public class Collision
    {
        internal Collider hitCollider;
        internal Vector3 hitRelativeVelocity;
        internal Vector3 hitImpulse;
        internal ContactPoint[] hitContacts = new ContactPoint[0];

        public Collider collider
        {
            get { return hitCollider; }
        }

        public GameObject gameObject
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null)
                    return body.gameObject;
                return hitCollider != null ? hitCollider.gameObject : null;
            }
        }

        public Rigidbody rigidbody
        {
            get { return hitCollider != null ? hitCollider.GetComponentInParent<Rigidbody>() : null; }
        }

        public Vector3 relativeVelocity
        {
            get { return hitRelativeVelocity; }
        }

        public Vector3 impulse
        {
            get { return hitImpulse; }
        }

        public ContactPoint GetContact(int index)
        {
            return hitContacts[index];
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            return new Collider[0];
        }
    }
}
