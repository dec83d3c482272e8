// Stand-in for the Unity engine: rigidbodies on a ground plane y = 0, sphere colliders, contacts and overlap queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints;

        /// <summary>Force acts over one physics step of 0.02 s; Impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force / mass : force * (0.02f / mass);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        static readonly Vector3 s_Gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(SphereCollider, SphereCollider)> s_Touching = new HashSet<(SphereCollider, SphereCollider)>();

        /// <summary>Colliders whose rigidbody, if any, takes part in collisions.</summary>
        static IEnumerable<SphereCollider> Colliders() =>
            Host.Live<SphereCollider>().Where(c => c.GetComponent<Rigidbody>()?.detectCollisions != false);

        /// <summary>
        /// Only sphere colliders are found, and each is tested by centre distance against both
        /// radii; Unity's OverlapSphere tests every collider shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray<Collider>();

        /// <summary>Moves the free rigidbodies, then tells the scripts of each pair of colliders that began to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Host.Live<Rigidbody>())
            {
                if (rb.isKinematic || rb.constraints == RigidbodyConstraints.FreezeAll)
                {
                    continue;
                }
                rb.velocity += s_Gravity * dt;
                Vector3 p = rb.transform.position + rb.velocity * dt;
                if (p.y < 0)
                {
                    p.y = 0;
                    rb.velocity.y = Math.Max(rb.velocity.y, 0);
                }
                rb.transform.position = p;
            }

            var colliders = Colliders().ToList();
            var touching = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    Vector3 d = b.transform.position - a.transform.position;
                    if ((!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) || d.magnitude > a.radius + b.radius)
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    // Only the Enter messages are sent; unlike Unity, this stub never sends Stay
                    // or Exit messages when a pair keeps or stops touching.
                    if (s_Touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Host.SendAll(a.gameObject, "OnTriggerEnter", b);
                        Host.SendAll(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        // Midway between the two surfaces along the line of centres.
                        var contact = new ContactPoint { point = a.transform.position + d.normalized * ((a.radius + d.magnitude - b.radius) / 2) };
                        Host.SendAll(a.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { contact } });
                        Host.SendAll(b.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { contact } });
                    }
                }
            }
            s_Touching = touching;
        }
    }
}
