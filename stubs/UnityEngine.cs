// Stand-in for the Unity engine: the members the game's scripts and the example call, on a simulated 1/50 s frame loop with plain box physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Escape }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, whereas Unity returns the zero vector.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static readonly Quaternion identity = new(0, 0, 0, 1);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }
        static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        internal static Quaternion Axis(float radians, Vector3 n) => new(n.x * MathF.Sin(radians / 2), n.y * MathF.Sin(radians / 2), n.z * MathF.Sin(radians / 2), MathF.Cos(radians / 2));
        // Yaw about the vertical axis, then pitch, with no roll.
        public static Quaternion LookRotation(Vector3 f) =>
            Axis(MathF.Atan2(f.x, f.z), new(0, 1, 0)) * Axis(MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)), new(1, 0, 0));
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new(1, 0, 0, 1);
        public static Color white => new(1, 1, 1, 1);
    }

    public class Object
    {
        public string name;
        public static T FindObjectOfType<T>() => Engine.Components<T>().FirstOrDefault();
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = original.Copy();
            copy.transform.SetParent(parent);
            return copy;
        }
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }
        T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T AddComponent<T>() where T : Component, new() => Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity, which calls them when activity
        /// changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        internal GameObject Copy()
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            // Components are shallow copies, so their fields still point at the original's
            // objects, whereas Unity redirects references inside the copied hierarchy to the copy.
            foreach (var c in components.Skip(1)) copy.Add(c.Clone());
            foreach (var child in transform.children) child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A world position: moving a parent does not move its children here, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal Transform parent;
        internal readonly List<Transform> children = new();
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
        public IEnumerator<Transform> GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.frame + (int)MathF.Round(time / Time.deltaTime), this, methodName));
    }

    public class Collider : Component
    {
        public Vector3 size = new(1, 1, 1);
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, angularDrag = 0.05f;
        internal float spin;
        internal HashSet<Collider> touching = new();
        public Vector3 position => transform.position;
        // Mass 1: Force and Acceleration act over the step, Impulse and VelocityChange at once.
        static float Scale(ForceMode mode) => mode <= ForceMode.Acceleration ? Time.deltaTime : 1;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Scale(mode);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// Only the y component is used; Unity applies torque on all three axes.
        /// </summary>
        public void AddTorque(float x, float y, float z, ForceMode mode) => spin += y * Scale(mode);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + gameObject.name);
        }
        public void Stop() => isPlaying = false;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s in every callback, whereas in Unity Update's deltaTime is the real frame
        /// time.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        internal static HashSet<string> held = new(), before = new();
        static string Name(KeyCode k) => k.ToString().Replace("Arrow", "").ToLower();
        public static bool GetKey(string key) => held.Contains(key);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(string key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetKeyUp(string key) => !held.Contains(key) && before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(Name(key));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag; the current frame still finishes.
        /// </summary>
        public static void Quit() => Engine.quit = true;
        public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hover-racing")).FullName;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException(e.Message); }
        }
    }

    // The host's side of the engine: the build list of scenes, the frame loop and the held keys.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new(), doomed = new();
        internal static readonly List<(int due, MonoBehaviour target, string method)> invokes = new();
        internal static (string name, Action build)[] scenes;
        internal static int frame, active, next;
        public static bool quit;

        public static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();
        internal static IEnumerable<T> Components<T>() => Live().SelectMany(g => g.components).OfType<T>();
        static List<MonoBehaviour> Behaviours() => Components<MonoBehaviour>().Where(b => b.enabled).ToList();

        public static void Boot(params (string name, Action build)[] buildList)
        {
            scenes = buildList;
            frame = 0;
            quit = false;
            Hold();
            Load(0);
        }

        public static void Hold(params string[] keys) => Input.held = new(keys);

        // One frame; true when it ended by loading a scene.
        public static bool Step()
        {
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here; Unity may run it zero or several times
            // per frame.
            Behaviours().ForEach(b => Send(b, "FixedUpdate"));
            Physics();
            Behaviours().ForEach(b => Send(b, "Update"));
            frame++;
            foreach (var i in invokes.Where(i => i.due <= frame).ToList())
            {
                invokes.Remove(i);
                Send(i.target, i.method);
            }
            Input.before = new(Input.held);
            foreach (var g in doomed)
            {
                g.transform.SetParent(null);
                foreach (var t in g.GetComponentsInChildren<Transform>())
                {
                    objects.Remove(t.gameObject);
                    invokes.RemoveAll(i => i.target.gameObject == t.gameObject);
                }
            }
            doomed.Clear();
            if (next < 0) return false;
            Load(next);
            return true;
        }

        static void Load(int index)
        {
            objects.Clear();
            invokes.Clear();
            doomed.Clear();
            active = index;
            next = -1;
            scenes[index].build();
        }

        static void Send(MonoBehaviour b, string method, params object[] args) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

        static void Message(GameObject g, string method, object arg) => g.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, method, arg));

        static void Touch(Collider a, Collider b, string method)
        {
            bool collision = method == "OnCollisionEnter";
            Message(a.gameObject, method, collision ? new Collision { collider = b } : b);
            Message(b.gameObject, method, collision ? new Collision { collider = a } : a);
        }

        // Gravity, damping and motion of each body, then pushing it out of solid boxes along the
        // shallowest axis and telling both sides of each contact that starts or ends.
        static void Physics()
        {
            float dt = Time.deltaTime;
            var colliders = Components<Collider>().ToList();
            foreach (var rb in Components<Rigidbody>())
            {
                var t = rb.transform;
                var box = rb.gameObject.GetComponent<Collider>();
                rb.velocity = (rb.velocity + new Vector3(0, -9.81f * dt, 0)) * (1 / (1 + rb.drag * dt));
                rb.spin /= 1 + rb.angularDrag * dt;
                t.position += rb.velocity * dt;
                t.rotation = Quaternion.Axis(rb.spin * dt, new(0, 1, 0)) * t.rotation;
                var now = new HashSet<Collider>();
                foreach (var c in colliders.Where(c => c != box))
                {
                    var d = t.position - c.transform.position;
                    // Boxes never rotate with their object here, unlike a Unity BoxCollider.
                    var h = (box.size + c.size) * 0.5f;
                    float ox = h.x - Math.Abs(d.x), oy = h.y - Math.Abs(d.y), oz = h.z - Math.Abs(d.z);
                    if (ox <= 0 || oy <= 0 || oz <= 0) continue;
                    now.Add(c);
                    if (c.isTrigger) continue;
                    if (ox < oy && ox < oz)
                    {
                        t.position.x += d.x < 0 ? -ox : ox;
                        rb.velocity.x = 0;
                    }
                    else if (oy < oz)
                    {
                        t.position.y += d.y < 0 ? -oy : oy;
                        rb.velocity.y = 0;
                    }
                    else
                    {
                        t.position.z += d.z < 0 ? -oz : oz;
                        rb.velocity.z = 0;
                    }
                }
                foreach (var c in now.Except(rb.touching)) Touch(box, c, c.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
                // Only trigger contacts report an exit; OnCollisionExit is never sent, though
                // Unity sends it.
                foreach (var c in rb.touching.Except(now).Where(c => c.isTrigger)) Touch(box, c, "OnTriggerExit");
                rb.touching = now;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
        /// <summary>
        /// An unknown name gives index -1, so nothing is loaded and nothing is reported, whereas
        /// Unity logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(Engine.scenes, s => s.name == sceneName));
        public static Scene GetActiveScene() => new() { name = Engine.scenes[Engine.active].name, buildIndex = Engine.active };
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public Action onClick;
    }
}
