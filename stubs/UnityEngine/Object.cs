// Stand-in for the Unity engine, which is not rebuilt here: objects, components and the player
// loop, with only the members that src/ and host/ call. Positions and rotations are world values
// (a parent does not move its children); there is no physics and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>The copy is placed before its behaviours wake, as in Unity.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Wake(copy);
            return copy;
        }

        public static void Destroy(GameObject obj) {
            foreach (GameObject child in obj.Tree().ToArray()) {
                child.destroyed = true;
                PlayerLoop.objects.Remove(child);
            }
            obj.transform.parent = null;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        /// <summary>A new object joins the loaded scene.</summary>
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            activeSelf = value;
            if (value) PlayerLoop.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The components on this object and its children that are active in the hierarchy.</summary>
        public T[] GetComponentsInChildren<T>() => Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        /// <summary>A copy of this object with its components and children; only the copied root is renamed.</summary>
        internal GameObject Copy(Transform parent) {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Skip(1)) {
                Component clone = component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awake = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Turns about an axis of the object's own, as Unity's Rotate does by default.</summary>
        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awake, started;

        /// <summary>Calls the named method after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, PlayerLoop.time + time));

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// What the engine does around the scripts: it loads the scenes that the host hands in, runs
    /// each frame (coroutines, Start, Update, Invokes, then a requested load) and calls the
    /// scripts' message methods by name, as Unity does.
    /// </summary>
    public static class PlayerLoop {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit { get; internal set; }
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static double time;
        internal static int next = -1;
        static Action[] scenes;
        static bool building;

        /// <summary>Takes the scene builders in build order and loads the first.</summary>
        public static void Start(params Action[] builders) {
            scenes = builders;
            quit = false;
            Load(0);
        }

        /// <summary>Ends the scene in hand, builds scene level, then wakes all that it holds before any Start.</summary>
        static void Load(int level) {
            foreach (GameObject obj in objects) obj.destroyed = true;
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            Application.loadedLevel = level;
            building = true;
            scenes[level]();
            building = false;
            foreach (GameObject obj in objects.ToArray()) Wake(obj);
        }

        /// <summary>Awake, once, on each behaviour of obj and its children that is active in the hierarchy.</summary>
        internal static void Wake(GameObject obj) {
            if (building) return;
            foreach (GameObject o in obj.Tree().Where(o => o.activeInHierarchy).ToArray())
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToArray()) {
                    behaviour.awake = true;
                    Send(behaviour, "Awake");
                }
        }

        /// <summary>
        /// One frame; events (a click, a collision) come after the Starts and before the Updates, as
        /// in Unity. True when it ended by loading a scene.
        /// </summary>
        public static bool Frame(float seconds, Action events = null) {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            // Coroutines resume first, so that one which yields null waits for the next frame.
            foreach (var routine in routines.Where(r => r.due <= time).ToArray()) {
                routines.Remove(routine);
                if (routine.owner.gameObject.activeInHierarchy) Resume(routine.owner, routine.routine);
            }
            MonoBehaviour[] behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Running(b))) {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            events?.Invoke();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Running(b))) Send(behaviour, "Update");
            foreach (var call in invokes.Where(i => i.due <= time).ToArray()) {
                invokes.Remove(call);
                if (!call.owner.gameObject.destroyed) Send(call.owner, call.method);
            }
            Input.Clear();
            if (next < 0) return false;
            int level = next;
            next = -1;
            Load(level);
            return true;
        }

        static bool Running(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds holds it that long in scaled time.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>Calls the named method of every behaviour on obj, as the physics does with OnCollisionEnter.</summary>
        public static void Send(GameObject obj, string method, object arg) {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, method, arg);
        }

        static void Send(MonoBehaviour behaviour, string method, params object[] args) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            behaviour.GetType().GetMethod(method, flags)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
