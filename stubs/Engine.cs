// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): the
// members the scripts call, a player loop of 1/60 s frames, and a host side (Engine, Input's fields,
// SceneManager.scenes) through which the start program and the tests do the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the slice of Unity the game calls, plus a host side: Engine.Load builds a scene,
    /// Engine.Frames steps fixed frames of 1/60 s scaled by timeScale, and Input's fields set what
    /// the player does.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool dead;

        static bool Gone(Object o) => o is null || o.dead;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        internal Object Dup() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Copy(original, parent, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) =>
            Engine.Copy(original, parent, t => { t.position = position; t.rotation = rotation; });

        /// <summary>
        /// Destruction is immediate here, while Unity delays it to the end of the frame; a
        /// component passed here fails the GameObject cast, where Unity removes only that
        /// component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Kill((GameObject)obj, true);
        public static void Destroy(Object obj, float seconds) => Engine.After(seconds, obj, () => Destroy(obj));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true;
        public Transform transform;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            comps.Add(transform = new Transform { gameObject = this });
            Engine.all.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            self = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            var t = GetComponent<T>();
            // Inactive children are searched too, while Unity returns only components on active
            // objects by default.
            foreach (var child in transform.children) if (t == null) t = child.gameObject.GetComponentInChildren<T>();
            return t;
        }

        public void SendMessage(string method, object arg = null)
        {
            // A method that no script has is silently skipped here; Unity logs an error by
            // default.
            foreach (var b in comps.OfType<MonoBehaviour>().ToArray())
                b.Call(method, arg == null ? new object[0] : new[] { arg });
        }

        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            // The first segment must name a root object here, while Unity searches every depth for
            // a name without a slash.
            var g = Engine.all.FirstOrDefault(o => o.transform.parent is null && o.name == names[0] && o.self);
            foreach (var n in names.Skip(1))
                g = g?.transform.children.Select(c => c.gameObject).FirstOrDefault(o => o.name == n && o.self);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.Euler(0, 0, 0);
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : parent.rotation.Inverse() * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.Inverse() * value;
        }

        public void Translate(Vector3 v, Space space) => position = position + v;
    }

    public enum Space { World }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoke, on, started;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal void Call(string method, params object[] args)
        {
            var key = (GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return;
            var r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.Step();
        }

        public void Invoke(string method, float seconds) => Engine.After(seconds, this, () => Call(method));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        public static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static bool loading;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;

            public void Step()
            {
                if (body.MoveNext()) wait = body.Current is WaitForSeconds w ? w.seconds : 0;
                else routines.Remove(this);
            }
        }

        class Timer
        {
            public float left;
            public Object owner;
            public Action action;
        }

        internal static void After(float seconds, Object owner, Action action) =>
            timers.Add(new Timer { left = seconds, owner = owner, action = action });

        internal static void Wake(GameObject g)
        {
            if (loading) return;
            bool active = g.activeInHierarchy && !g.dead;
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                if (active && !b.awoke) { b.awoke = true; b.Call("Awake"); }
                if (active && !b.on) { b.on = true; b.Call("OnEnable"); }
                // Deactivation clears the flag and drops coroutines but calls no OnDisable, which
                // Unity does call.
                if (!active && b.on) { b.on = false; routines.RemoveAll(r => r.owner == b); }
            }
            foreach (var t in g.transform.children.ToArray()) Wake(t.gameObject);
        }

        internal static GameObject Copy(GameObject original, Transform parent, Action<Transform> place)
        {
            var map = new Dictionary<object, object>();
            var copy = Clone(original, parent, map);
            copy.name += "(Clone)";
            place?.Invoke(copy.transform);
            foreach (var b in map.Values.OfType<MonoBehaviour>())
                for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(b);
                        if (v is Object[] a)
                        {
                            a = (Object[])a.Clone();
                            for (int i = 0; i < a.Length; i++)
                                if (a[i] is not null && map.TryGetValue(a[i], out var n)) a[i] = (Object)n;
                            f.SetValue(b, a);
                        }
                        else if (v is Object && map.TryGetValue(v, out var n)) f.SetValue(b, n);
                    }
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject o, Transform parent, Dictionary<object, object> map)
        {
            var c = new GameObject(o.name) { tag = o.tag, self = o.self };
            c.transform.SetParent(parent);
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            c.transform.localScale = o.transform.localScale;
            map[o] = c;
            map[o.transform] = c.transform;
            foreach (var k in o.comps.Where(k => k is not Transform))
            {
                var n = (Component)k.Dup();
                n.gameObject = c;
                if (n is MonoBehaviour b) b.awoke = b.on = b.started = false;
                c.comps.Add(n);
                map[k] = n;
            }
            foreach (var t in o.transform.children.ToArray()) Clone(t.gameObject, c.transform, map);
            return c;
        }

        internal static void Kill(GameObject g, bool detach)
        {
            g.dead = true;
            foreach (var c in g.comps) c.dead = true;
            // No OnDisable or OnDestroy is called here, unlike Unity.
            foreach (var b in g.comps.OfType<MonoBehaviour>()) b.on = false;
            foreach (var t in g.transform.children) Kill(t.gameObject, false);
            if (!detach) return;
            g.transform.SetParent(null);
            all.RemoveAll(o => o.dead);
            routines.RemoveAll(r => r.owner.dead);
        }

        public static void Load(Action build)
        {
            foreach (var g in all) Kill(g, false);
            all.Clear();
            routines.Clear();
            timers.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var g in all.Where(g => g.transform.parent is null).ToArray()) Wake(g);
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        static void Frame()
        {
            float dt = Time.deltaTime;
            var objects = all.Where(g => g.activeInHierarchy).ToArray();
            var due = routines.ToArray();
            foreach (var r in objects.SelectMany(g => g.comps.OfType<Rigidbody>()).Where(r => !r.isKinematic))
            {
                r.velocity.y -= 9.81f * dt;
                r.transform.position = r.transform.position + r.velocity * dt;
            }
            var scripts = objects.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in scripts) if (b.on && !b.started) { b.started = true; b.Call("Start"); }
            Each(scripts, "Update");
            foreach (var t in timers.ToArray())
                if ((t.left -= dt) <= 0 && timers.Remove(t) && t.owner != null) t.action();
            foreach (var r in due) if (routines.Contains(r) && (r.wait -= dt) <= 0) r.Step();
            DG.Tweening.DOTween.Tick(dt);
            Each(scripts, "LateUpdate");
            GUI.labels.Clear();
            Each(scripts, "OnGUI");
            Input.down = Input.up = false;
            Input.keys.Clear();
        }

        static void Each(MonoBehaviour[] scripts, string method)
        {
            // Behaviour.enabled is never checked, so disabled scripts still get Start, Update,
            // LateUpdate and OnGUI, unlike Unity.
            foreach (var b in scripts) if (b.on && b.started) b.Call(method);
        }
    }

    public static class Input
    {
        public static bool held, down, up;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public enum KeyCode { LeftArrow, RightArrow }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Fixed at timeScale/60 each frame, while Unity measures real elapsed time.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class QualitySettings { public static int vSyncCount; }
    public static class Application { public static int targetFrameRate = -1; }

    public struct Vector2 { public float x, y; }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3();
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double h = degrees * Math.PI / 360, s = Math.Sin(h);
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(h));
        }

        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
            return new Vector3(p.x, p.y, p.z);
        }

        static float Degrees(double radians) => (float)((radians * 180 / Math.PI % 360 + 360) % 360);

        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Atan2(2 * (w * x - y * z), Math.Sqrt(Math.Pow(2 * (x * z + w * y), 2) + Math.Pow(1 - 2 * (x * x + y * y), 2)))),
            Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string html, out Color color)
        {
            var h = html.TrimStart('#');
            if (h.Length == 3) h = string.Concat(h.Select(c => new string(c, 2)));
            if (h.Length == 6) h += "FF";
            color = default;
            // Only 3, 6 or 8 hex digits parse here; named colours and 4-digit forms that Unity
            // accepts fail.
            if (h.Length != 8 || !uint.TryParse(h, NumberStyles.HexNumber, null, out var v)) return false;
            color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TextAsset : Object { public string text; }

    public static class Resources
    {
        /// <summary>
        /// Always reads Resources/&lt;path&gt;.json beside the program and returns a TextAsset
        /// whatever type is asked; a missing file throws, where Unity returns null.
        /// </summary>
        public static Object Load(string path, Type type) =>
            new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")) };
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "prefs.txt");

        /// <summary>
        /// Only ints are kept, in prefs.txt beside the program, and the file is reread on every
        /// call.
        /// </summary>
        static Dictionary<string, int> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(file);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Material { public Color color; }

    public class Mesh
    {
        public Vector3[] vertices, normals;
        public Vector2[] uv;
        public int[] triangles;
        public int subMeshCount => 1;
        public int[] GetTriangles(int submesh) => triangles;
    }

    public class Renderer : Behaviour
    {
        public Material material;
        public Material[] materials => new[] { material };
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public bool emitting = true;
        /// <summary>
        /// Clear here, like ParticleSystem.Play, has an empty body, so nothing is cleared or
        /// played.
        /// </summary>
        public void Clear() { }
    }

    public class MeshFilter : Component { public Mesh mesh; }
    public class ParticleSystem : Component { public void Play() { } }
    public class Light : Behaviour { }
    public class Camera : Behaviour { public Color backgroundColor; }
    public class Collider : Behaviour { }
    public class CapsuleCollider : Collider { }
    public class BoxCollider : Collider { }
    public class Collision { public GameObject gameObject; }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddExplosionForce(float force, Vector3 center, float radius)
        {
            var d = transform.position - center;
            var length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (length > 0 && length < radius) velocity = velocity + d * (force / length);
        }
    }

    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect rect, string text, GUIStyle style) => labels.Add($"{text} ({style.alignment}, {style.fontSize})");
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState { public Color textColor; }
    public enum TextAnchor { UpperRight }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
        public int fontSize;
    }

    public class Image : Behaviour
    {
        public Color color;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int active;

        public static void LoadScene(int index)
        {
            // The scene is built at once here; Unity finishes a LoadScene in the next frame.
            active = index;
            Engine.Load(scenes[index]);
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
