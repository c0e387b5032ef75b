// Stand-in for the Unity engine (not the engine): only the members that the game's scripts call,
// written from those calls. Objects, components, transforms, the frame loop, scene loading and
// player prefs work in memory so the scripts run for real; nothing is drawn and no sound is heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DG.Tweening;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool Alive => !destroyed;

        // As in the engine, a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && o.Alive;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Clone(original, parent, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) EngineLoop.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // The mark goes on the root, so a child target keeps its whole hierarchy; in Unity,
            // DontDestroyOnLoad only works on root objects and warns for any other.
            if (g != null) g.transform.Root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in EngineLoop.objects)
            {
                if (!g.activeInHierarchy) continue;
                if (g is T found) return found;
                foreach (Component c in g.components)
                    if (c is T t && c.Alive) return t;
            }
            return null;
        }

        // Clones the whole hierarchy; every reference into it is pointed at the copy, and arrays
        // and lists are copied. As in the engine, the copy's name ends in "(Clone)".
        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            Transform tr = copy.transform;
            if (parent != null) tr.SetParent(parent, false);
            else { tr.localPosition = source.transform.position; tr.localRotation = source.transform.rotation; }
            if (position.HasValue) tr.position = position.Value;
            if (rotation.HasValue) tr.rotation = rotation.Value;
            copy.WakeUp();
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.ToList())
            {
                if (c is Transform || !c.Alive) continue;
                var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            // Every instance field is copied, private ones included, and an object that is not in
            // the copied tree, an array or a generic list is shared with the original; Unity's
            // Instantiate copies only serialized fields and gives serializable class instances
            // their own copy.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform here, where a new GameObject in Unity gets a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && Alive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only Awake is called here; the OnEnable and, on deactivation, OnDisable that Unity
            // calls are not.
            if (activeInHierarchy) WakeUp();
        }

        // Awake runs once for each behaviour of an active object, when it is added or becomes active.
        internal void WakeUp()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                if (m.awoken) continue;
                m.awoken = true;
                EngineLoop.Call(m, "Awake");
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.WakeUp();
        }

        // Public lists, arrays and strings start empty, as the engine's serialization leaves them.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null)
                    f.SetValue(c, f.FieldType == typeof(string) ? "" : f.FieldType.IsSZArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
                        : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(f.FieldType) : null);
            components.Add(c);
            WakeUp();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && c.Alive) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.Where(c => c.Alive).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            // A method that no component has is skipped silently here; Unity's SendMessage logs an
            // error by default when nothing receives it.
            foreach (Component c in components.ToList()) EngineLoop.Call(c, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Alive => !destroyed && gameObject != null && gameObject.Alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal Transform Root => parent == null ? this : parent.Root;

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        // A child follows its parent's position and scale (rotation is not applied to positions).
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Unscale(value - parent.position, parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Degrees from 0 to 360 that Quaternion.Euler turns back into the rotation.
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = rotation;
                float Degrees(float radians) => (radians * 180f / MathF.PI + 360f) % 360f;
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(2 * (q.w * q.x - q.y * q.z), -1f, 1f))),
                    Degrees(MathF.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y))),
                    Degrees(MathF.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z))));
            }
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            // Only the world position is kept; Unity also keeps world rotation and scale when
            // worldPositionStays is true.
            if (worldPositionStays) position = world;
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class RectTransform : Transform { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    // Blank placeholders for art and sound: they carry a name and nothing else.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        // What was played, for the program that runs the loop to report; nothing is heard.
        public static readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// The first active Camera found here, where Unity returns the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public int pixelHeight => Screen.height;
        public int pixelWidth => Screen.width;

        // An orthographic view centred on the camera, orthographicSize world units above and below.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float unit = pixelHeight / (2f * orthographicSize);
            // The camera's rotation is ignored here, unlike Unity.
            return new Vector3((p.x - c.x) * unit + pixelWidth / 2f, (p.y - c.y) * unit + pixelHeight / 2f, p.z - c.z);
        }
    }

    public class HideInInspector : Attribute { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message)
        {
            EngineLoop.errors.Add(message?.ToString());
            Console.WriteLine("ERROR: " + message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape, Space, C, W, H, R }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// GetKey is the same as GetKeyDown here: true only in a frame whose keys include it, where
        /// Unity's GetKey stays true for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void Quit() => EngineLoop.quit = true;
        /// <summary>
        /// Only prints the address; no browser opens.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Would open " + url);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static float Range(float min, float max) => min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    // Kept in a file, one "key=value" a line; filePath chooses the file.
    public static class PlayerPrefs
    {
        static string path = "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string filePath { get => path; set { path = value; values = null; } }

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        /// <summary>
        /// Each change is written to the file at once; Unity writes prefs on PlayerPrefs.Save or
        /// when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
    }

    // The engine's part that the program running the frames drives: the objects of the scene,
    // frames, end-of-frame destroys and scene loads. Scene builders are registered by that program.
    public static class EngineLoop
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<string> errors = new List<string>();
        public static int sceneIndex = -1;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static int? pendingScene;

        public static IEnumerable<GameObject> Objects => objects.Where(g => g.Alive);

        public static void RequestScene(int index) => pendingScene = index;

        // Every object not kept across loads is destroyed, then the scene is built.
        public static void LoadScene(int index)
        {
            pendingScene = null;
            foreach (GameObject g in objects.ToList())
                if (!g.transform.Root.gameObject.keptOnLoad) DestroyNow(g);
            DOTween.KillStale();
            sceneIndex = index;
            scenes[index]();
        }

        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.down = new HashSet<KeyCode>(keys);
            // Of the engine's message methods, only Start and Update run in a frame here;
            // LateUpdate, FixedUpdate, OnEnable and coroutines, which Unity runs, are not run.
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour m in running)
                if (!m.started && m.Alive && m.gameObject.activeInHierarchy) { m.started = true; Call(m, "Start"); }
            foreach (MonoBehaviour m in running)
                if (m.started && m.Alive && m.enabled && m.gameObject.activeInHierarchy) Call(m, "Update");
            DOTween.Update(deltaTime);
            Input.down.Clear();
            foreach (var item in destroyQueue.ToList())
                if (item.time <= Time.time) { destroyQueue.Remove(item); DestroyNow(item.obj); }
            if (pendingScene.HasValue) LoadScene(pendingScene.Value);
        }

        static List<MonoBehaviour> Running() => objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();

        // Starts over with no objects, tweens, time or errors (each test begins here).
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            DOTween.KillStale();
            destroyQueue.Clear();
            errors.Clear();
            AudioSource.played.Clear();
            pendingScene = null;
            sceneIndex = -1;
            quit = false;
            Time.time = 0;
        }

        static void DestroyNow(Object obj)
        {
            if (!obj.Alive) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.transform.SetParent(null, false);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // Calls a method by name as the engine does, logging what it throws and going on.
        internal static void Call(object target, string method)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                Guard(() => m.Invoke(target, null));
                return;
            }
        }

        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in the engine, the load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestScene(sceneBuildIndex);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
