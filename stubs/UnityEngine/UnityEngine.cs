// A plain stand-in for the Unity engine, written from this project's calls, not from Unity's code: the
// members the scripts call and the engine's own part. No renderer, no audio device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        // Copies the active state and the components' public fields, as Unity copies serialized ones.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in original.components)
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields())
                {
                    field.SetValue(clone, field.GetValue(component));
                }
                copy.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// Unity holds the object until the current frame's update loop ends. This stub removes it
        /// from the live list and sends OnDestroy at once, so code after Destroy no longer finds
        /// it.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (GameObject.live.Remove(obj))
            {
                Engine.Send(obj, "OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            live.Add(this);
        }

        public static GameObject Find(string name) => live.Find(obj => obj.activeSelf && obj.name == name);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeSelf)
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity sends Awake, OnEnable and OnDisable when the active state changes. This stub only
        /// flips the flag, so a component added while inactive never gets Awake.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        private List<IEnumerator> coroutines = new List<IEnumerator>();

        // Runs to the first yield at once; Engine.Frame resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity's StartCoroutine returns a Coroutine that can be stopped. This one returns
            // nothing, and keeps the routine only while it still has steps.
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        internal void ResumeCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                if ((wait == null || Time.time >= wait.until) && !routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
        }
    }

    // Position is the parent's position plus localPosition; rotation does not move children.
    public class Transform
    {
        private Transform parent;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            this.parent = parent;
            position = world;
        }
    }

    public class WaitForSeconds
    {
        internal float until;

        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        // Frames come at the given delta: nothing to smooth.
        public static float smoothDeltaTime => deltaTime;
    }

    // The host's frame loop, not Unity's API.
    public static class Engine
    {
        // On active objects: Start where not yet run, then Update, then coroutines. Objects made
        // during the frame wait for the next one.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = GameObject.live.Where(obj => obj.activeSelf).SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            behaviours.ForEach(behaviour => Send(behaviour, "Update"));
            behaviours.ForEach(behaviour => behaviour.ResumeCoroutines());
        }

        internal static void Send(GameObject obj, string message) => obj.components.ForEach(component => Send(component, message));

        // Calls the message where the script declares it, private or not, as Unity does.
        internal static void Send(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(component, null);
    }

    public static class Application
    {
        // OnApplicationQuit to every live object first, then destroys them all.
        public static void Quit()
        {
            GameObject[] all = GameObject.live.ToArray();
            Array.ForEach(all, obj => Engine.Send(obj, "OnApplicationQuit"));
            Array.ForEach(all, Object.Destroy);
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1f };
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>
        /// Unity's float Range can return max itself. NextDouble stays below 1, so here max is
        /// never reached.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = Range(0f, 2f * (float)Math.PI), radius = Math.Sqrt(Range(0f, 1f));
                return new Vector2 { x = (float)(radius * Math.Cos(angle)), y = (float)(radius * Math.Sin(angle)) };
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1f;
        private float playingUntil;

        public bool isPlaying => Time.time < playingUntil;

        // Playing from now until the delay and the clip's length have passed.
        public void PlayDelayed(float delay) => playingUntil = Time.time + delay + clip.length;
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Material
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }
}
