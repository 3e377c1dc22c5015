// Stand-in for UnityEngine.Physics: moves rigidbodies by their forces and sends trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Simulate(float step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.velocity = (body.velocity + body.force / body.mass * step) * Mathf.Clamp01(1 - body.drag * step);
                    body.transform.position += body.velocity * step;
                }
                body.force = Vector3.zero;
            }
            List<Collider> all = new List<Collider>(Object.FindObjectsOfType<Collider>());
            all.RemoveAll(c => !c.enabled);
            Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynamic = (bodies[i] != null && !bodies[i].isKinematic) || (bodies[j] != null && !bodies[j].isKinematic);
                    // Colliding bodies only get the enter message and then pass through each
                    // other; Unity also pushes them apart.
                    if (bodies[i] == bodies[j] || !(trigger || dynamic) || !Overlap(a, b) || !now.Add((a, b)) || touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (trigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionEnter", new Collision(b));
                        Send(b, "OnCollisionEnter", new Collision(a));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                // Only triggers get an exit message, and no Stay messages are sent at all; Unity
                // also sends OnCollisionExit and the Stay messages.
                if (!now.Contains((a, b)) && all.Contains(a) && all.Contains(b) && (a.isTrigger || b.isTrigger))
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            }
            touching = now;
        }

        // A deactivated collider leaves its contacts without an exit message, as in Unity.
        internal static void Forget(Collider collider)
        {
            touching.RemoveWhere(pair => pair.Item1 == collider || pair.Item2 == collider);
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        private static void Send(Collider to, string message, object arg)
        {
            to.gameObject.SendMessage(message, arg);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject)
            {
                body.gameObject.SendMessage(message, arg);
            }
        }

        private static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider && b is SphereCollider)
            {
                return Overlap(b, a);
            }
            if (!(a is SphereCollider s))
            {
                // Two boxes never overlap in this stub, unlike Unity, which reports box-box
                // contacts.
                return false;
            }
            if (b is SphereCollider t)
            {
                return Vector3.Distance(s.WorldCenter, t.WorldCenter) <= s.WorldRadius + t.WorldRadius;
            }
            return b is BoxCollider box && Vector3.Distance(box.ClosestPoint(s.WorldCenter), s.WorldCenter) <= s.WorldRadius;
        }
    }
}
