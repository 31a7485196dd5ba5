// Plain stand-in for the Unity engine's physics types, written from what src/ and the host call.
// Rigidbodies move under gravity in Engine.Frame; contacts are made by the host.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool detectCollisions = true;

        /// <summary>
        /// Only a constructed Rigidbody joins the moving bodies; a copy made by Instantiate's
        /// MemberwiseClone skips this constructor, so it never falls, while Unity simulates the
        /// clone.
        /// </summary>
        public Rigidbody() { Engine.bodies.Add(this); }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }

    public class Collider : Component
    {
        public virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>The box is axis-aligned, centred at the object's position plus center.</summary>
        public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            // Rotation and scale are not applied, though Unity's box turns and scales with its
            // object.
            Vector3 min = transform.position + center - size * 0.5f, max = min + size;
            float near = 0, far = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            hit.point = ray.origin + ray.direction * near;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public Vector3 relativeVelocity { get; private set; }

        public Collision(GameObject other, Vector3 point, Vector3 relativeVelocity)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point } };
            this.relativeVelocity = relativeVelocity;
        }

        public Transform transform { get { return gameObject.transform; } }
    }
}
