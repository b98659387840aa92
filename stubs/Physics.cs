// Stand-in for Unity's physics, camera, navigation, audio, particles and UI text (not Unity's
// code), done plainly: sphere colliders, rigidbodies under gravity, straight-line navigation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Simplified physics that Step advances once a frame: it moves navigation agents and
    /// rigidbodies, sends Enter messages on first contact, and stops bodies against colliders that
    /// have no rigidbody. The camera, audio, particle and text types keep only the state that the
    /// tests read.
    /// </summary>
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        /// <summary>An impulse adds force/mass to the velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / mass;
        }
    }

    /// <summary>Every collider is a sphere about its object's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        /// <summary>
        /// This is a fixed readonly field here, while Unity's Physics.gravity is a static property
        /// that can be set.
        /// </summary>
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Moves agents and rigidbodies one frame, then sends OnCollisionEnter (or OnTriggerEnter)
        /// to both objects when a rigidbody first touches a collider, and stops the body against
        /// one that has no rigidbody.
        /// </summary>
        internal static void Step()
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
                agent.Move();
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                body.velocity += gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in bodies)
            {
                Collider c = body.GetComponent<Collider>();
                if (c == null) continue;
                Vector3 moving = body.velocity;
                foreach (Collider other in colliders)
                {
                    Vector3 apart = c.transform.position - other.transform.position;
                    float depth = c.radius + other.radius - apart.magnitude;
                    if (other.gameObject == c.gameObject || now.Contains((c, other)) || depth < -0.01f)
                        continue;
                    now.Add((c, other));
                    now.Add((other, c));
                    bool trigger = c.isTrigger || other.isTrigger;
                    Rigidbody otherBody = other.GetComponent<Rigidbody>();
                    if (!touching.Contains((c, other)))
                        Touch(c, other, trigger, moving - (otherBody != null ? otherBody.velocity : Vector3.zero));
                    if (otherBody == null && !trigger && depth > 0)
                    {
                        // A collider without a rigidbody stands still: the body stops against it.
                        body.transform.position += apart.normalized * depth;
                        body.velocity = Vector3.zero;
                    }
                }
            }
            touching = now;
        }

        static void Touch(Collider a, Collider b, bool trigger, Vector3 relativeVelocity)
        {
            if (trigger)
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                return;
            }
            Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = relativeVelocity });
            Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = relativeVelocity });
        }

        /// <summary>The nearest collider that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 toOrigin = ray.origin - c.transform.position;
                float b = Vector3.Dot(toOrigin, ray.direction);
                float outside = Vector3.Dot(toOrigin, toOrigin) - c.radius * c.radius;
                float disc = b * b - outside;
                if (outside <= 0 || disc < 0) continue;
                float distance = -b - (float)System.Math.Sqrt(disc);
                if (distance >= 0 && distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { transform = c.transform, distance = distance };
            }
            return hitInfo.transform != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Object.FindObjectsOfType<Collider>()
                .Where(c => Vector3.Distance(position, c.transform.position) <= radius + c.radius).ToArray();
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// This is a constant 60 here, while in Unity fieldOfView is a per-camera property that can
        /// be changed.
        /// </summary>
        public const float fieldOfView = 60;

        /// <summary>The Camera on the active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>x and y in pixels from the bottom left, z the distance ahead.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)System.Math.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * halfWidth, (position.y / Screen.height * 2 - 1) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    /// <summary>Walks straight to its destination, once one is set.</summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        Vector3 _destination;
        bool _hasDestination;

        public Vector3 destination
        {
            get { return _destination; }
            set { _destination = value; _hasDestination = true; }
        }

        internal void Move()
        {
            Vector3 toGo = _destination - transform.position;
            float step = speed * Time.deltaTime;
            // The agent moves at full speed from the first frame with no acceleration, unlike
            // Unity's agent, which speeds up by its acceleration.
            if (_hasDestination)
                transform.position = toGo.magnitude <= step ? _destination : transform.position + toGo.normalized * step;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// withChildren is ignored, and isPlaying stays true for good, whereas Unity sets it false
        /// once a non-looping system has finished.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
