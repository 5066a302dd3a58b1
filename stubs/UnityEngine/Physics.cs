// Part of the plain stand-in for the game engine (not the engine itself): physics queries against
// the colliders' world bounds, rigidbodies that keep what is set on them and move by their
// velocity each step, and collisions that a host builds and delivers. No collision detection, no
// gravity pull, no wheel physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>Read by scripts; the stand-in does not pull bodies down.</summary>
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, maxDistance, null, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(new Ray(origin, direction), maxDistance, null, out hitInfo);
        }

        /// <summary>Nearest hit first; triggers and colliders that hold the origin are passed over.</summary>
        internal static bool Cast(Ray ray, float maxDistance, Transform ignoreRoot, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in ActiveColliders())
            {
                if (c.isTrigger || (ignoreRoot != null && Root(c.transform) == ignoreRoot))
                {
                    continue;
                }
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance) && hit.distance < best)
                {
                    best = hit.distance;
                    hitInfo = hit;
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in ActiveColliders())
            {
                if (c.bounds.SqrDistance(position) <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        static Transform Root(Transform t)
        {
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t;
        }

        static IEnumerable<Collider> ActiveColliders()
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider collider = c as Collider;
                    if (collider != null && collider.enabled)
                    {
                        yield return collider;
                    }
                }
            }
        }

        /// <summary>Moves every awake, non-kinematic body by its velocity.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody body = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
                if (body != null && !body.isKinematic)
                {
                    go.transform.position += body.velocity * dt;
                }
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        /// <summary>The body's transform where the collider has one, as the engine reports it.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody body = rigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }

        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The body on this object or the nearest parent.</summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>World bounds; a collider with no shape of its own is a unit box.</summary>
        public virtual Bounds bounds
        {
            get { return BoxBounds(Vector3.zero, Vector3.one); }
        }

        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>Against this collider alone; a ray that starts inside it does not hit it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            float distance;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out distance) || distance > maxDistance)
            {
                return false;
            }
            Vector3 point = ray.GetPoint(distance);
            Vector3 local = point - b.center;
            Vector3 e = b.extents;
            float nx = e.x > 0f ? Math.Abs(local.x) / e.x : 0f;
            float ny = e.y > 0f ? Math.Abs(local.y) / e.y : 0f;
            float nz = e.z > 0f ? Math.Abs(local.z) / e.z : 0f;
            Vector3 normal;
            if (nx >= ny && nx >= nz)
            {
                normal = new Vector3(Math.Sign(local.x), 0f, 0f);
            }
            else if (ny >= nz)
            {
                normal = new Vector3(0f, Math.Sign(local.y), 0f);
            }
            else
            {
                normal = new Vector3(0f, 0f, Math.Sign(local.z));
            }
            hitInfo.point = point;
            hitInfo.normal = normal;
            hitInfo.distance = distance;
            hitInfo.collider = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return BoxBounds(center, size); } }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public struct WheelHit
    {
        public Vector3 point;
        public Vector3 normal;
    }

    /// <summary>Keeps torques, steer angle and radius; the ground is a collider in reach straight below.</summary>
    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        public override Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(radius, radius, radius) * 2f); }
        }

        public bool isGrounded
        {
            get
            {
                WheelHit hit;
                return GetGroundHit(out hit);
            }
        }

        /// <summary>Looks down from the wheel's centre, past its own vehicle, radius plus suspension far.</summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            Transform root = transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            RaycastHit ground;
            if (!Physics.Cast(new Ray(transform.position, -transform.up), radius + suspensionDistance, root, out ground))
            {
                return false;
            }
            hit.point = ground.point;
            hit.normal = ground.normal;
            return true;
        }
    }

    /// <summary>A body that keeps what is set on it; forces change velocity by force / mass × step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public Vector3 centerOfMass;
        public float maxAngularVelocity = 7f;

        public void AddForce(Vector3 force)
        {
            velocity += force / mass * Time.FixedStep;
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z));
        }

        public void AddRelativeForce(float x, float y, float z)
        {
            AddForce(transform.TransformDirection(new Vector3(x, y, z)));
        }

        public void AddRelativeTorque(float x, float y, float z)
        {
            angularVelocity += transform.TransformDirection(new Vector3(x, y, z)) / mass * Time.FixedStep;
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
        }

        /// <summary>Pushes away from the blast, less with distance, nothing past the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 away = transform.position - from;
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (distance > explosionRadius)
            {
                return;
            }
            AddForce(away.normalized * explosionForce * (1f - distance / explosionRadius));
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
        }
    }

    public struct ContactPoint
    {
        internal Vector3 point;
        internal Vector3 normal;
        public Collider thisCollider;
        internal Collider otherCollider;
    }

    /// <summary>Built by the host and delivered as OnCollisionEnter; there is no contact detection.</summary>
    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public Collider collider;

        public Collision(Collider collider, Vector3 relativeVelocity, ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
}
