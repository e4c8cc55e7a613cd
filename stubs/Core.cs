// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform), which cannot be had here. Plain: only what the game's scripts call, with Unity's
// signatures, and the behaviour they rely on done for real (lifecycle, hierarchy, lookups, Destroy).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null and converts to false, as Unity's objects do.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives the bare name, whereas Unity's objects give the name followed by their type in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>Destroys a GameObject with its children, or one component.</summary>
        public static void Destroy(Object obj)
        {
            // The object is destroyed at once, inside this call. Unity instead destroys it at the
            // end of the current frame, so there it still compares unequal to null until then.
            if (IsNull(obj)) return;
            if (obj is GameObject) ((GameObject)obj).DestroyHierarchy();
            else if (obj is Component) Component.DestroyAll(new List<Component> { (Component)obj });
            else obj.destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public void SetActive(bool value)
        {
            if (active != value) ChangeHierarchy(() => active = value);
        }

        /// <summary>
        /// Runs a change to activity or parenting, then tells the components of every object whose
        /// activeInHierarchy changed: Awake and OnEnable on activation, OnDisable on deactivation.
        /// </summary>
        internal void ChangeHierarchy(Action change)
        {
            List<GameObject> subtree = Subtree();
            List<bool> before = subtree.Select(go => go.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (b.destroyed || go.activeInHierarchy != now) continue;
                    if (now) b.OnActivated();
                    else b.OnDeactivated();
                }
            }
        }

        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject> { this };
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.Subtree());
            return list;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the component after those it requires, gives its serialized fields what a scene's
        /// deserialization gives them, and wakes it if the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            InitSerializedFields(component);
            if (component is MonoBehaviour) MonoBehaviour.all.Add((MonoBehaviour)component);
            if (component is Behaviour && activeInHierarchy) ((Behaviour)component).OnActivated();
            return component;
        }

        private static void InitSerializedFields(Component component)
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.IsInitOnly || f.GetValue(component) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(component, "");
                    else if (f.FieldType.IsArray) f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>() where T : Component
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>This object and its descendants, skipping inactive objects.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return Subtree().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws for a tag missing from the tag manager.
            return all.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        /// <summary>Calls the named method on every script of this object, with the value when it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.destroyed) mb.Call(methodName, value);
            }
        }

        internal void DestroyHierarchy()
        {
            if (destroyed) return;
            List<GameObject> subtree = Subtree();
            Component.DestroyAll(subtree.SelectMany(go => go.components).ToList());
            foreach (GameObject go in subtree)
            {
                go.destroyed = true;
                all.Remove(go);
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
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

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

        /// <summary>
        /// Destroys components as Unity does at the end of a frame: OnDisable for the enabled ones
        /// on active objects, then OnDestroy for those that woke, then they are gone. As in Unity,
        /// an exception in one of those is logged and the rest go on.
        /// </summary>
        internal static void DestroyAll(List<Component> doomed)
        {
            doomed = doomed.Where(c => !c.destroyed).ToList();
            foreach (Behaviour b in doomed.OfType<Behaviour>())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy) Logged(b.OnDeactivated);
            }
            foreach (MonoBehaviour mb in doomed.OfType<MonoBehaviour>())
            {
                if (!mb.destroyed && mb.awoken) Logged(() => mb.Call("OnDestroy"));
            }
            foreach (Component c in doomed)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour) MonoBehaviour.all.Remove((MonoBehaviour)c);
            }
        }

        private static void Logged(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 local;
        private Vector3 scale = Vector3.one;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        /// <summary>The parent's position plus the local position scaled by the parent's scale; rotation is ignored.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local); }
            set
            {
                if (parentTransform == null) { local = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                local = new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == value) return;
                Vector3 world = position;
                gameObject.ChangeHierarchy(() =>
                {
                    if (parentTransform != null) parentTransform.children.Remove(this);
                    parentTransform = value;
                    if (value != null) value.children.Add(this);
                });
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            // Only a direct child with exactly this name is matched. Unity's Find also takes a
            // slash-separated path down through grandchildren.
            return children.FirstOrDefault(c => c.name == name);
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }
    }
}
