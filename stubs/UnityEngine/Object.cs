// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): objects in a hierarchy with their components, the
// OnEnable/OnDisable life cycle and coroutines. The frames are run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c))
                            found.Add(c);
            return found.ToArray();
        }

        // As in Unity, an object the engine destroyed compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Each object here gets a RectTransform as its transform, unlike Unity, where a new
            // GameObject gets a plain Transform.
            components.Add(new RectTransform { gameObject = this });
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            _activeSelf = value;
            transform.Refresh();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // No Awake is called on the new component here, unlike Unity, which calls Awake before
            // OnEnable.
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                Engine.behaviours.Add(b);
                b.Refresh();
            }
            return c;
        }

        /// <summary>
        /// Calls the named method on every MonoBehaviour of this object that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // A method that no component has is skipped without a word here, unlike Unity's
            // default SendMessage, which logs an error when there is no receiver.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    Engine.Invoke(c, methodName);
        }

        /// <summary>
        /// A path from a root, such as "/Canvas/Curtain"; active objects only.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            GameObject root = Engine.objects.Find(o => o.transform.parent == null && o.name == parts[0] && o.activeSelf);
            if (root == null || parts.Length == 1)
                return root;
            Transform found = root.transform.FindChild(string.Join("/", parts, 1, parts.Length - 1));
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool live;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; Refresh(); }
        }

        // OnEnable when the component becomes enabled and active in the hierarchy, OnDisable the other way.
        internal void Refresh()
        {
            bool now = _enabled && gameObject.activeInHierarchy;
            if (now == live)
                return;
            live = now;
            Engine.Invoke(this, now ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator steps;
            public float wakeTime;
            public int wakeFrame;
        }

        internal bool started;
        readonly List<Routine> routines = new List<Routine>();

        public void StartCoroutine(string methodName)
        {
            Routine routine = new Routine { steps = (IEnumerator)Engine.Invoke(this, methodName) };
            routines.Add(routine);
            Resume(routine);
        }

        // A WaitForSeconds waits that much game time, anything else one frame.
        void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.wakeTime = wait != null ? Time.time + wait.seconds : 0f;
            routine.wakeFrame = Time.frameCount + 1;
        }

        internal void StepCoroutines()
        {
            foreach (Routine routine in routines.ToArray())
                if (Time.frameCount >= routine.wakeFrame && Time.time >= routine.wakeTime)
                    Resume(routine);
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // World position here only adds up the parents' local positions, unlike Unity, which
            // also applies each parent's rotation and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                    _parent.children.Remove(this);
                // Setting parent keeps localPosition here, so the world position moves with the
                // new parent, unlike Unity's parent setter, which keeps the world position.
                _parent = value;
                if (value != null)
                    value.children.Add(this);
                Refresh();
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A path of child names such as "a/b"; inactive children too.
        /// </summary>
        public Transform FindChild(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.Find(c => c.name == part);
                if (found == null)
                    return null;
            }
            return found;
        }

        internal void Refresh()
        {
            foreach (Component c in gameObject.components.ToArray())
                if (c is Behaviour b)
                    b.Refresh();
            foreach (Transform child in children.ToArray())
                child.Refresh();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
