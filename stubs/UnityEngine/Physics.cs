// Stand-in for Unity's physics, reduced to what the game's scripts call: Rigidbody (constraints,
// AddRelativeForce, the loop moves the body by its velocity except along frozen axes), colliders as
// axis-aligned boxes, Physics.Raycast against active BoxColliders, Collision for collision messages.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public float mass = 1;

        /// <summary>A continuous force in the body's own axes, over this frame's time step.</summary>
        public void AddRelativeForce(Vector3 force)
        {
            velocity = velocity + transform.rotation * force * (Time.deltaTime / mass);
        }

        internal void Move(float dt)
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            transform.position = transform.position + velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class MeshCollider : Collider { }

    public class Collision
    {
        public readonly GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest active, enabled BoxCollider along the ray (a box around its object,
        /// not turned with it). A box that holds the origin is not hit, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (GameObject o in Engine.SceneObjects)
            {
                if (!o.activeInHierarchy)
                {
                    continue;
                }
                BoxCollider box = o.GetComponent<BoxCollider>();
                if (box == null || !box.enabled)
                {
                    continue;
                }
                Vector3 s = o.transform.lossyScale;
                Vector3 half = new Vector3(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y), Math.Abs(box.size.z * s.z)) / 2;
                float t;
                if (Enter(origin, d, o.transform.position + box.center, half, out t) && t < best)
                {
                    best = t;
                    hitInfo.point = origin + d * t;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        static bool Enter(Vector3 o, Vector3 d, Vector3 c, Vector3 half, out float t)
        {
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, cc = { c.x, c.y, c.z }, hh = { half.x, half.y, half.z };
            float near = float.MinValue, far = float.MaxValue;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                float lo = cc[i] - hh[i], hi = cc[i] + hh[i];
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < lo || oo[i] > hi) return false;
                    continue;
                }
                float t1 = (lo - oo[i]) / dd[i], t2 = (hi - oo[i]) / dd[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return near <= far && near > 0;
        }
    }
}
