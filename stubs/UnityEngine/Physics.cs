// Stand-in for the Unity engine: 2D bodies, circle colliders and a spring joint. Each step moves the
// bodies and reports colliders that start to overlap; there is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step applies gravity, each enabled spring's pull and then drag to a body's velocity before
    /// moving it; overlap pairs are kept from one step to the next.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;
        public float gravityScale = 1f;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float frequency = 1f;
    }

    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other, Vector2 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Vector2 relativeVelocity { get; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.Live<CircleCollider2D>().Where(c => Vector3.Distance(c.transform.position, point) < radius + c.radius).ToArray();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>().Where(b => !b.isKinematic).ToArray())
            {
                Vector2 v = rb.velocity + gravity * (rb.gravityScale * dt);
                foreach (SpringJoint2D joint in rb.gameObject.components.OfType<SpringJoint2D>().Where(j => j.enabled && j.connectedBody != null))
                {
                    float w = 2f * MathF.PI * joint.frequency;
                    v += (joint.connectedBody.position - rb.position) * (w * w * dt);
                }
                rb.velocity = v * (1f / (1f + rb.drag * dt));
                rb.position += rb.velocity * dt;
            }

            CircleCollider2D[] colliders = Engine.Live<CircleCollider2D>().ToArray();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            // Unity reports contacts only when a pair has a Rigidbody2D; here every pair of live
            // circles is tested, with or without bodies.
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                    if (Vector3.Distance(colliders[i].transform.position, colliders[j].transform.position) < colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
            foreach ((CircleCollider2D a, CircleCollider2D b) in now.Where(p => !touching.Contains(p)).ToArray())
            {
                Vector2 relative = Velocity(a) - Velocity(b);
                Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject, relative));
                Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject, relative * -1f));
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static Vector2 Velocity(Collider2D c) => c.GetComponent<Rigidbody2D>()?.velocity ?? default;
    }
}
