// Stand-in for the Unity engine (UnityEngine), which cannot run here: a plain replacement with only
// what the game's scripts call, plus the engine's own part in Engine (the scene's objects, assets
// and frames) and the driver's input (Input.Press, Release, mousePosition).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum KeyCode { Escape = 27, Mouse0 = 323 }

    /// <summary>
    /// Equality here is exact, field by field, while Unity's == on Vector3 treats very close
    /// vectors as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public class Object
    {
        public virtual string name { get; set; }
        public HideFlags hideFlags;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        static bool Gone(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject is cloned here: a Component reaches Clone as null, while Unity clones
        /// the component's GameObject and returns the matching copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone(original as GameObject);

        // As in Unity, an object destroyed during a frame goes at the frame's end.
        public static void Destroy(Object obj)
        {
            // A Component fails this cast, while Unity removes just that component; no OnDestroy
            // is called, and outside Engine.Frame the object goes at once, while Unity always
            // waits until after the current Update loop.
            var gameObject = (GameObject)obj;
            if (Engine.doomed != null)
            {
                Engine.doomed.Add(gameObject);
                return;
            }
            gameObject.transform.SetParent(null);
            foreach (var go in gameObject.Tree().ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(go);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var root = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (root.parent != null)
                root = root.parent;
            root.gameObject.kept = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so typeof(GameObject) gives an empty array here, while
            // Unity returns the active GameObjects.
            var found = Engine.Active().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
            var typed = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return typed;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, kept;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called here, unlike Unity.
            active = value;
            Wake();
        }

        // Awake runs once, when the object is first active with all its parents.
        void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (var component in components.ToList())
                component.Wake();
            foreach (var child in transform.children.ToList())
                child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
                component.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        /// <summary>
        /// Inactive children are included here; Unity's call without arguments skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(go => go.components.OfType<T>()).ToArray();

        internal void Wake()
        {
            if (awake || destroyed)
                return;
            awake = true;
            Engine.Call(this, "Awake");
        }
    }

    public class MonoBehaviour : Component { }

    // No rotation or scale: a position is its parent's position plus the local one.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        public Vector3 localPosition;

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.position + localPosition;
            set => localPosition = mParent == null ? value : value - mParent.position;
        }

        public Transform parent { get => mParent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            var world = position;
            mParent?.children.Remove(this);
            mParent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    // An orthographic view, one world unit per screen unit: a screen point is an offset from the camera.
    public class Camera : Component
    {
        /// <summary>
        /// The first active camera is returned whatever its tag, while Unity returns the first
        /// enabled one tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault();
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0f), Vector3.forward);
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    /// <summary>
    /// RaycastAll needs no collider and ignores the ray's direction, while Unity hits only
    /// colliders along the ray.
    /// </summary>
    public static class Physics
    {
        // Hits every active object that lies within half a unit of the ray in x and y.
        public static RaycastHit[] RaycastAll(Ray ray) => Engine.Active()
            .Select(go => go.transform)
            .Where(t => Math.Abs(t.position.x - ray.origin.x) < 0.5f && Math.Abs(t.position.y - ray.origin.y) < 0.5f)
            .Select(t => new RaycastHit { transform = t, point = new Vector3(ray.origin.x, ray.origin.y, t.position.z) })
            .ToArray();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new(), down = new(), up = new();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        // The driver's part: a key pressed or released shows in the next frame.
        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Values live in memory; Save writes them to a file that the next run reads back.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        internal static Dictionary<string, object> values = Load();

        internal static Dictionary<string, object> Load() => !File.Exists(file) ? new Dictionary<string, object>() : File.ReadAllLines(file)
            .Select(line => line.Split('\t', 3))
            .ToDictionary(p => p[0], p => p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2]);

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>
        /// Nothing is written unless Save is called; Unity also writes the preferences when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(file, values.Select(p =>
            $"{p.Key}\t{(p.Value is int ? "i" : p.Value is float ? "f" : "s")}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

        // The driver's part: what a Resources folder holds under that path.
        public static void Register(string path, GameObject asset) => assets[path] = Engine.Asset(asset);
    }

    public class Animator : Component
    {
        string state;
        /// <summary>
        /// The state changes at once and the transition duration is ignored, as is the layer index
        /// below; in Unity the change shows only after the Animator updates, and the old state
        /// stays current during a transition.
        /// </summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public record struct AnimatorStateInfo(string state)
    {
        public bool IsName(string name) => state == name;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer { }

    public class AudioClip : Object { }

    // The sound device's stand-in: a played clip is written to the console.
    public class AudioSource : Component
    {
        public float pitch = 1f;
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound: {clip.name} at pitch {pitch:0.00}");
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Stop() => isPlaying = false;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable runs on the new instance here, unlike Unity.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : PropertyAttribute { }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class CreateAssetMenuAttribute : Attribute { public string menuName; }

    // The engine's own part, which Unity does for the game: the scene's objects, assets and frames.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed;

        internal static List<GameObject> Active() => objects.Where(go => go.activeInHierarchy).ToList();

        // Runs one frame: Start once, then Update, on each component whose object is active with
        // all its parents; then the frame's key-downs and key-ups end.
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            doomed = new List<GameObject>();
            foreach (var c in Active().SelectMany(go => go.components).ToList())
                if (!c.started && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            foreach (var c in Active().SelectMany(go => go.components).ToList())
                if (c.started && c.gameObject.activeInHierarchy)
                    Call(c, "Update");
            var destroyed = doomed;
            doomed = null;
            destroyed.Where(go => !go.destroyed).ToList().ForEach(Object.Destroy);
            Input.down.Clear();
            Input.up.Clear();
        }

        // Makes a prefab: an object outside the scene, never woken, found or hit.
        public static GameObject Asset(GameObject prefab)
        {
            prefab.asset = true;
            return prefab;
        }

        // Sets a serialized field, private ones included, as the scene loader does.
        public static void Serialize(Object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        // Starts over as a new run does: empties the scene, assets and input, and reads back the
        // saved PlayerPrefs.
        public static void Clear()
        {
            PlayerPrefs.values = PlayerPrefs.Load();
            foreach (var go in objects.ToList())
                if (!go.destroyed)
                    Object.Destroy(go);
            Resources.assets.Clear();
            Input.held.Clear();
        }

        internal static void Call(Component component, string method)
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    found.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        // Clones an object with its children and components: serialized fields are copied, and
        // references into the cloned tree point at the clones.
        internal static GameObject Clone(GameObject original)
        {
            var clones = new Dictionary<Object, Object>();
            var root = CloneTree(original, null, clones);
            foreach (var component in clones.Values.OfType<Component>())
                foreach (var field in Serialized(component.GetType()))
                    if (field.GetValue(component) is Object value && clones.TryGetValue(value, out var clone))
                        field.SetValue(component, clone);
            root.name = original.name + "(Clone)";
            root.SetActive(original.activeSelf);
            return root;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(original.name) { active = parent != null && original.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                foreach (var field in Serialized(component.GetType()))
                    field.SetValue(clone, field.GetValue(component));
                clone.gameObject = copy;
                copy.components.Add(clone);
                clones[component] = clone;
            }
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, copy.transform, clones);
            return copy;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        yield return field;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys every root object that DontDestroyOnLoad did not keep.
        public static void LoadScene(string sceneName)
        {
            // sceneName is ignored and nothing is loaded, while Unity replaces the old scene with
            // the named scene's objects.
            foreach (var go in Engine.objects.Where(go => go.transform.parent == null && !go.kept && !go.asset).ToList())
                Object.Destroy(go);
        }
    }
}
