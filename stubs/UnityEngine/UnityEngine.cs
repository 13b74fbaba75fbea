// A plain stand-in of the Unity engine, so that this project's scripts run here: only the members
// that the scripts and the example call, with no rendering and no physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy();
            // The rotation argument is ignored here, unlike Unity, which gives the copy that
            // rotation.
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            SceneManager.GetActiveScene().roots.Add(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            SceneManager.GetActiveScene().roots.Add(this);
        }

        /// <summary>
        /// This only sets the flag, unlike Unity, where SetActive also runs OnEnable or OnDisable
        /// on the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method on each of its scripts that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently, unlike Unity, whose SendMessage
            // logs an error when nothing receives it.
            foreach (var script in Scripts()) Engine.Call(script, methodName, value);
        }

        /// <summary>
        /// Only whole names are compared, unlike Unity, where a name with '/' is read as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        internal List<MonoBehaviour> Scripts() => components.OfType<MonoBehaviour>().ToList();

        internal GameObject Copy()
        {
            var copy = (GameObject)MemberwiseClone();
            copy.transform = new Transform { gameObject = copy, position = transform.position, eulerAngles = transform.eulerAngles };
            copy.components = components.Select(c => c.CopyTo(copy)).ToList();
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Copy().transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour script) script.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the IEnumerator method at once, up to its first yield.</summary>
        public void StartCoroutine(string methodName) => Engine.Resume(new Engine.Routine { owner = this, body = (IEnumerator)Engine.Call(this, methodName) });
    }

    public class Transform : Component
    {
        public Vector3 position;
        Vector3 angles;
        Transform parent;
        readonly List<Transform> children = new List<Transform>();

        /// <summary>Reads back in [0, 360), as the engine's does.</summary>
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored and position is left as it was, unlike Unity, where
            // false keeps the local position. A null parent throws here, where Unity would make
            // the object a root.
            if (this.parent != null) this.parent.children.Remove(this);
            else SceneManager.GetActiveScene().roots.Remove(gameObject);
            this.parent = parent;
            parent.children.Add(this);
        }

        public void Translate(float x, float y, float z) => position = new Vector3(position.x + x, position.y + y, position.z + z);
    }

    /// <summary>The host's side: runs frames of the active scene's scripts, 60 a second.</summary>
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double until; }

        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;
        static double scaledClock;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = 1f / 60;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            scaledClock += Time.deltaTime;
            Input.NextFrame();
            var scripts = Live().SelectMany(g => g.Scripts()).ToList();
            foreach (var script in scripts.Where(s => !s.started && IsLive(s)))
            {
                script.started = true;
                Call(script, "Start");
            }
            // FixedUpdate runs once a frame here, unlike Unity, which runs it on 0.02 s steps and
            // so zero, one or more times in a 1/60 s frame.
            if (Time.timeScale > 0)
                foreach (var script in scripts.Where(IsLive)) Call(script, "FixedUpdate");
            foreach (var script in scripts.Where(IsLive)) Call(script, "Update");
            foreach (var routine in routines.ToList())
            {
                if (!IsLive(routine.owner)) routines.Remove(routine);
                else if (routine.frame < frameCount && scaledClock >= routine.until) Resume(routine);
            }
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.frame = frameCount;
            routine.until = routine.body.Current is WaitForSeconds wait ? scaledClock + wait.seconds : 0;
            routines.Add(routine);
        }

        /// <summary>Every object active in the active scene, parents before their children.</summary>
        internal static IEnumerable<GameObject> Live() => SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Active);

        static IEnumerable<GameObject> Active(GameObject g) => !g.activeSelf ? Enumerable.Empty<GameObject>()
            : Enumerable.Range(0, g.transform.childCount).SelectMany(i => Active(g.transform.GetChild(i).gameObject)).Prepend(g);

        static bool IsLive(Component component) => Live().Contains(component.gameObject);

        /// <summary>Calls a script's method by name, private ones too, when it has one.</summary>
        internal static object Call(object target, string methodName, object value = null)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum KeyCode { Space }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>The host's part: the key is down in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>Mass 1 and one physics step of 0.02 s: the velocity changes by force × 0.02.</summary>
        public void AddForce(Vector2 force)
        {
            velocity.x += force.x / 50;
            velocity.y += force.y / 50;
        }
    }

    public class Collider2D : Component { }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject other) => gameObject = other;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.GetValueOrDefault(path);

        /// <summary>The host's part: keeps the object out of the scene, as an asset under path.</summary>
        public static void Register(string path, GameObject asset)
        {
            SceneManager.GetActiveScene().roots.Remove(asset);
            assets[path] = asset;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public string name;
        internal readonly List<GameObject> roots = new List<GameObject>();

        public GameObject[] GetRootGameObjects() => roots.ToArray();
    }

    public static class SceneManager
    {
        static Scene active = new Scene();

        /// <summary>The host builds each scene's objects when it loads.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            // The scene is replaced at once, unlike Unity, where LoadScene finishes in the next
            // frame. The old objects are not destroyed, only left out of the active scene.
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active);
        }
    }
}
