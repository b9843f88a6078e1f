// Stand-in for the Unity engine (not Unity's code): scene objects and their components, prefab
// cloning, the messages and coroutines of behaviours, scene loading, and Engine, the door through
// which the host steps the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<object, object> clones = new Dictionary<object, object>();
            GameObject clone = original.Clone(clones);
            clone.name = original.name + "(Clone)";
            // Fields that point inside the original point at the clone's own parts.
            foreach (Component component in clones.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is object value && clones.TryGetValue(value, out object own))
                            field.SetValue(component, own);
            foreach (Component component in clones.Values.OfType<Component>().ToList())
                component.gameObject.Woken(component);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Instantiate(original);
            clone.transform.position = position;
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject clone = Instantiate(original);
            clone.transform.SetParent(parent);
            clone.transform.position = position;
            return clone;
        }

        public static void Destroy(GameObject obj, float t = 0)
        {
            Engine.destroys.Add((obj, Engine.time + t));
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()))
                .FirstOrDefault(c => c != null);
        }

        /// <summary>A Transform added in place of the first one, as a RectTransform is, replaces it.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            Woken(component);
            return component;
        }

        internal void Woken(Component component)
        {
            if (activeInHierarchy && component is MonoBehaviour)
            {
                Engine.Send(component, "Awake");
                Engine.Send(component, "OnEnable");
            }
        }

        internal GameObject Clone(Dictionary<object, object> clones)
        {
            GameObject clone = (GameObject)MemberwiseClone();
            clones[this] = clone;
            Engine.objects.Add(clone);
            clone.components = components.Select(c => c.CopyFor(clone, clones)).ToList();
            clone.transform = (Transform)clones[transform];
            clone.transform.parent = null;
            clone.transform.children = new List<Transform>();
            foreach (Transform child in transform.children)
                child.gameObject.Clone(clones).transform.SetParent(clone.transform, false);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyFor(GameObject owner, Dictionary<object, object> clones)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            clones[this] = copy;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The stand-in's own door for the host: it steps the frames and sends the app's pause.</summary>
    public static class Engine
    {
        /// <summary>Makes the scene of a build index when SceneManager.LoadScene asks for it.</summary>
        public static System.Action<int> SceneBuilder;
        /// <summary>What Debug.Log wrote, and the names of the clips heard, until the host clears them.</summary>
        public static readonly List<string> Log = new List<string>(), Heard = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        internal static float time;
        internal static int? sceneToLoad;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<System.Action> posted = new List<System.Action>();

        public static void Step(float deltaTime)
        {
            time += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
                Send(behaviour, "Update");
            Physics2D.Step(deltaTime);
            foreach (var r in routines.Where(r => r.due <= time || !objects.Contains(r.owner.gameObject)).ToList())
            {
                routines.Remove(r);
                if (objects.Contains(r.owner.gameObject))
                    Resume(r.owner, r.routine);
            }
            List<System.Action> actions = posted.ToList();
            posted.Clear();
            actions.ForEach(a => a());
            foreach (var d in destroys.Where(d => d.due <= time).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                objects.ToList().ForEach(Remove);
                destroys.Clear();
                SceneBuilder(index);
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                Send(behaviour, "OnApplicationPause", paused);
        }

        /// <summary>Runs an action at the end of the frame, as a plug-in's callback from its own thread is handed on.</summary>
        internal static void Post(System.Action action)
        {
            posted.Add(action);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Send(Component component, string message, params object[] args)
        {
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, args);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().ToList();
        }

        static void Remove(GameObject obj)
        {
            if (!objects.Remove(obj))
                return;
            obj.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>())
                Send(behaviour, "OnDestroy");
            obj.transform.SetParent(null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every scene object goes and the scene of that index is made.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
