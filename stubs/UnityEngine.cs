// Stand-in for the Unity engine (namespace UnityEngine), written from src/'s calls: only the
// members that src/ and the host use. The engine's own part is kept plain: Engine runs frames
// (Awake, Start, fixed steps with a box physics step, Update) over the objects of one scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum Space { World, Self }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public static implicit operator Vector4(Vector2 v) => new Vector4 { x = v.x, y = v.y };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>Rotation with Unity's Euler order: about z, then x, then y, in degrees.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Euler(Vector3 e)
        {
            const float half = (float)Math.PI / 360f;
            var qx = new Quaternion((float)Math.Sin(e.x * half), 0, 0, (float)Math.Cos(e.x * half));
            var qy = new Quaternion(0, (float)Math.Sin(e.y * half), 0, (float)Math.Cos(e.y * half));
            var qz = new Quaternion(0, 0, (float)Math.Sin(e.z * half), (float)Math.Cos(e.z * half));
            return qy * qx * qz;
        }

        public Vector3 eulerAngles
        {
            get
            {
                float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                float m20 = 2 * (x * z - w * y), m00 = 1 - 2 * (y * y + z * z);
                double ex = Math.Asin(Math.Clamp(-m12, -1f, 1f)), ey, ez;
                if (Math.Abs(m12) < 0.9999f) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
                else { ey = Math.Atan2(-m20, m00); ez = 0; }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
            set { this = Euler(value); }
        }

        static float Degrees(double r)
        {
            var d = (float)(r * 180 / Math.PI) % 360f;
            return d < 0 ? d + 360f : d;
        }

        internal Quaternion Normalized()
        {
            var n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return n < 1e-6f ? identity : new Quaternion(x / n, y / n, z / n, w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u x v) + 2u x (u x v), u the vector part.
            var t = new Vector3(2 * (q.y * v.z - q.z * v.y), 2 * (q.z * v.x - q.x * v.z), 2 * (q.x * v.y - q.y * v.x));
            return v + t * q.w + new Vector3(q.y * t.z - q.z * t.y, q.z * t.x - q.x * t.z, q.x * t.y - q.y * t.x);
        }
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
        /// <summary>
        /// Here max is never returned, since NextDouble stays below 1; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale = 1f;
    }

    /// <summary>The host sets the keyboard axis and the tilt.</summary>
    public static class Input
    {
        public static float horizontal;
        public static Vector3 acceleration;
        /// <summary>
        /// Returns horizontal exactly as the host set it, and 0 for any other axis; Unity eases a
        /// keyboard axis towards its keys over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0f;
    }

    public static class Screen { public static int sleepTimeout; }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    /// <summary>
    /// Does nothing here; Unity vibrates the device on handheld platforms.
    /// </summary>
    public static class Handheld { public static void Vibrate() { } }

    public static class Application
    {
        public static bool hasQuit;
        /// <summary>
        /// Only records the request in hasQuit, which the host's input loop and its frames command
        /// check.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }

    public class Object
    {
        string objectName;
        internal readonly int id = ++lastId;
        static int lastId;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Copies a GameObject, its children and components into the scene.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects can be copied, and the copy keeps the original's name, where Unity
            // adds (Clone). Components are member-wise copies, so a field pointing into the
            // original's hierarchy still points there, whereas Unity remaps it to the copy.
            var copy = ((GameObject)original).CloneInto(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        /// <summary>A new object in the scene.</summary>
        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
                Engine.scene.Add(this);
        }

        /// <summary>An asset outside the scene: it neither updates, collides nor is found.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        internal GameObject CloneInto(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            copy.transform.parent = parent;
            foreach (var c in components)
                if (c != transform)
                    copy.components.Add(c.CopyFor(copy));
            foreach (var child in transform.children.ToArray())
                child.gameObject.CloneInto(copy.transform);
            return copy;
        }

        public GameObject gameObject => this;
        public bool active { get => activeSelf; set => activeSelf = value; }
        /// <summary>
        /// Only flips the flag: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        internal bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame, whereas Unity calls it on an active object
            // inside AddComponent.
            var c = new T { go = this };
            components.Add(c);
            return c;
        }

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b)
                    Engine.Call(b, methodName, value == null ? null : new[] { value });
        }

        /// <summary>The active scene object of that name, or null.</summary>
        public static GameObject Find(string name) =>
            Engine.scene.Find(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public Rigidbody rigidbody => go.rigidbody;
        public AudioSource audio => go.GetComponent<AudioSource>();
        /// <summary>The old flag: its GameObject's active state.</summary>
        public bool active { get => go.active; set => go.active = value; }
        public T GetComponent<T>() => go.GetComponent<T>();

        internal virtual Component CopyFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.go = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion rot = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // The world position adds only the parents' positions and ignores their rotation and
            // scale, which Unity applies. Rotation is likewise the object's own and is not
            // combined with its parents'.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion rotation { get => rot; set => rot = value.Normalized(); }

        public Vector3 eulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // localPosition is kept, so the world position moves with the new parent; Unity's
                // parent setter keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rot * translation : translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) =>
            rotation = relativeTo == Space.World ? Quaternion.Euler(eulers) * rot : rot * Quaternion.Euler(eulers);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CopyFor(GameObject owner)
        {
            var c = (MonoBehaviour)base.CopyFor(owner);
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
        public float drag;
    }

    /// <summary>A box of the given size about its object's position, along the world axes.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Unity's base Collider has no size; here every collider is a box that neither turns nor
        /// scales with its transform.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Renderer : Component { public bool enabled = true; }

    public class Camera : Behaviour { public float aspect; }

    public class Light : Behaviour { }

    public class AudioClip : Object { }

    public class Texture : Object { }

    /// <summary>Plays nothing: it only keeps whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Texture mainTexture;
        public Vector2 mainTextureScale;
        public void SetVector(string propertyName, Vector4 vector) => vectors[propertyName] = vector;
        public Vector4 GetVector(string propertyName) => vectors.TryGetValue(propertyName, out var v) ? v : default;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider, otherCollider;
    }

    /// <summary>
    /// The frame driver: one Frame() is 0.02 s times Time.timeScale. Awake on newly active
    /// scripts, Start on those not started, then fixed steps of 0.02 s (FixedUpdate, then the
    /// physics step) as the scaled time allows, then Update.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static float gathered;

        /// <summary>Empties the scene, for a new one to be built.</summary>
        public static void NewScene()
        {
            scene.Clear();
            touching.Clear();
            gathered = 0;
        }

        public static void Frame()
        {
            var scripts = new List<MonoBehaviour>();
            foreach (var g in scene.ToArray())
                foreach (var c in g.components)
                    if (c is MonoBehaviour b)
                        scripts.Add(b);
            foreach (var b in scripts)
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            foreach (var b in scripts)
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            gathered += 0.02f * Time.timeScale;
            while (gathered >= 0.02f - 1e-5f)
            {
                gathered -= 0.02f;
                Time.deltaTime = 0.02f;
                Run(scripts, "FixedUpdate");
                PhysicsStep();
            }
            Time.deltaTime = 0.02f * Time.timeScale;
            Run(scripts, "Update");
        }

        static void Run(List<MonoBehaviour> scripts, string method)
        {
            foreach (var b in scripts)
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, method, null);
        }

        internal static void Call(MonoBehaviour target, string method, object[] args)
        {
            var key = (target.GetType(), method, args?.Length ?? 0);
            if (!methods.TryGetValue(key, out var m))
            {
                m = null;
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == method && x.GetParameters().Length == key.Item3);
                methods[key] = m;
            }
            try
            {
                m?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static Component BodyOf(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.gameObject.rigidbody is Rigidbody rb)
                    return rb;
            return c;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x
                && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y
                && Math.Abs(pa.z - pb.z) * 2 < a.size.z + b.size.z;
        }

        /// <summary>
        /// Bodies are moved but never pushed apart, and only newly entered contacts send messages;
        /// Unity separates solid bodies and also sends Stay and Exit messages.
        /// </summary>
        static void PhysicsStep()
        {
            var colliders = new List<(Collider collider, Component body)>();
            foreach (var g in scene.ToArray())
            {
                if (!g.activeInHierarchy)
                    continue;
                if (g.rigidbody is Rigidbody rb)
                {
                    if (rb.useGravity)
                        rb.velocity += Physics.gravity * 0.02f;
                    rb.velocity *= Math.Max(0f, 1f - rb.drag * 0.02f);
                    g.transform.position += rb.velocity * 0.02f;
                }
                if (g.collider is Collider c)
                    colliders.Add((c, null));
            }
            for (var i = 0; i < colliders.Count; i++)
                colliders[i] = (colliders[i].collider, BodyOf(colliders[i].collider));

            var pairs = new Dictionary<(int, int), List<(Collider, Collider)>>();
            var order = new List<((int, int) key, Component a, Component b)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    var (ca, ba) = colliders[i];
                    var (cb, bb) = colliders[j];
                    if (ba == bb || (ba is Collider && bb is Collider) || !Overlap(ca, cb))
                        continue;
                    if (ba.id > bb.id)
                        (ca, ba, cb, bb) = (cb, bb, ca, ba);
                    var key = (ba.id, bb.id);
                    if (!pairs.TryGetValue(key, out var list))
                    {
                        pairs[key] = list = new List<(Collider, Collider)>();
                        order.Add((key, ba, bb));
                    }
                    list.Add((ca, cb));
                }

            var before = touching;
            touching = new HashSet<(int, int)>(pairs.Keys);
            foreach (var (key, ba, bb) in order)
                if (!before.Contains(key))
                    Enter(pairs[key], ba.gameObject, bb.gameObject);
        }

        static void Enter(List<(Collider a, Collider b)> overlaps, GameObject bodyA, GameObject bodyB)
        {
            if (overlaps.Exists(p => p.a.isTrigger || p.b.isTrigger))
            {
                // A message whose overlap an earlier message has undone is dropped.
                foreach (var (a, b) in overlaps)
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Touch(a, b)) a.gameObject.SendMessage("OnTriggerEnter", b);
                        if (Touch(a, b)) b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                return;
            }
            bodyA.SendMessage("OnCollisionEnter", Hit(overlaps, bodyB, false));
            bodyB.SendMessage("OnCollisionEnter", Hit(overlaps, bodyA, true));
        }

        static bool Touch(Collider a, Collider b) =>
            a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && Overlap(a, b);

        static Collision Hit(List<(Collider a, Collider b)> overlaps, GameObject other, bool flip)
        {
            var contacts = overlaps.ConvertAll(p => new ContactPoint
            {
                point = (p.a.transform.position + p.b.transform.position) / 2,
                thisCollider = flip ? p.b : p.a,
                otherCollider = flip ? p.a : p.b,
            });
            return new Collision { gameObject = other, contacts = contacts.ToArray() };
        }
    }
}
