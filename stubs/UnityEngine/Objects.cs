// A plain stand-in for Unity's engine (UnityEngine), not Unity itself: its objects and components,
// with only the members that the scripts under src/, the iTween replacement and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) {
            return o != null && !o.destroyed;
        }

        public static void Destroy(Object o) {
            // Destruction takes effect at once here, while Unity delays it until the current
            // frame's update loop has run. A GameObject passed in is only flagged, and its
            // components are kept.
            o.destroyed = true;
            Component c = o as Component;
            if (c != null) {
                c.gameObject.components.Remove(c);
                Engine.behaviours.Remove(c as MonoBehaviour);
            }
        }
    }

    public class ExecuteInEditMode : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        public GameObject() {
            Engine.Objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new() {
            return (T)Add(new T());
        }

        public Component AddComponent(string className) {
            return Add((Component)Activator.CreateInstance(typeof(GameObject).Assembly.GetType("UnityEngine." + className)));
        }

        Component Add(Component c) {
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) {
                Engine.behaviours.Add(b);
                b.Call("Awake");
            }
            return c;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) {
                if (c is T) return (T)c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component {
            List<T> found = new List<T>();
            foreach (Component c in components) {
                if (c is T) found.Add((T)c);
            }
            foreach (Transform child in transform.children) {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        /// <summary>
        /// A method name that no script has does nothing here, whereas Unity by default logs an
        /// error when a message has no receiver.
        /// </summary>
        public void SendMessage(string methodName) {
            foreach (Component c in components.ToArray()) {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) b.Call(methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Vector3 eulerAngles;

        public Transform parent {
            // This only appends to the new parent's children. Unity also detaches the transform
            // from its old parent, keeps its world position, and offers a getter.
            set { value.children.Add(this); }
        }

        public Transform FindChild(string childName) {
            return children.Find(t => t.gameObject.name == childName);
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        // Calls the script's own method of that name (Awake, Start, Update, OnGUI...), as Unity does.
        internal void Call(string methodName) {
            MethodInfo m;
            if (!methods.TryGetValue((GetType(), methodName), out m)) {
                m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                methods[(GetType(), methodName)] = m;
            }
            if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void StartCoroutine(IEnumerator routine) {
            Engine.Advance(new Engine.Routine { steps = routine });
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public Texture2D mainTexture;
    }

    public class Texture2D : Object { }

    public class AudioClip : Object
    {
        // A placeholder clip is silent, but lasts this long.
        public float length = 0.3f;
    }

    public enum AudioRolloffMode { Linear }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float minDistance;
        public float maxDistance;
        public AudioRolloffMode rolloffMode;
        float _endTime = -1;

        public bool isPlaying { get { return Time.time < _endTime; } }

        public void Play() {
            Console.WriteLine("sound: " + clip.name);
            // No sound plays here: the clip name is printed, and the clip counts as playing for
            // clip.length seconds of frame time, or forever when looping.
            _endTime = loop ? float.MaxValue : Time.time + clip.length;
        }

        public void Stop() {
            _endTime = -1;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string boolName, bool value) {
            bools[boolName] = value;
        }

        public bool GetBool(string boolName) {
            bool value;
            return bools.TryGetValue(boolName, out value) && value;
        }
    }
}
