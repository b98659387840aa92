// Stand-in for Unity's object model (not Unity's code): objects, components, transforms,
// copies and destruction, as the game's scripts and the console host use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>A destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>Acts at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj, float t = 0) { Engine.Destroy(obj, t); }
        /// <summary>
        /// Marks the root of the hierarchy as kept even when given a child, whereas Unity keeps
        /// only root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { Engine.GameObjectOf(target).Root.kept = true; }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.Live().SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Copies a GameObject with its children and components and their public fields; a
        /// reference into the copied hierarchy points into the copy. A Component original copies
        /// its GameObject and returns the copy's component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(Engine.GameObjectOf(original), null, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    foreach (FieldInfo f in Fields(pair.Key.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return map[original];
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Only public fields are copied, so a private [SerializeField] field keeps its default
            // in the copy, unlike Unity.
            for (; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // An array or list of any other element type is shared by the original and the copy,
            // whereas in Unity the copy gets its own.
            return value;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool isPrefab, kept;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This is always the active scene, even for a kept object or a prefab, unlike Unity, which
        /// gives the scene holding the object.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }
        internal GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// This only sets the flag and sends no OnEnable or OnDisable, and Awake waits for the next
        /// frame step, whereas Unity calls them at once.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() { return Add(new T()); }
        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        /// <summary>The first active object in play with the tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, unlike Unity, which throws.
            return Engine.Live().FirstOrDefault(go => go.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    /// <summary>Holds its local values; position and rotation are world values.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Rotates in local space by Euler angles in degrees.</summary>
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Steps the routine now, then once a frame until it or this object ends.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are ignored, so a nested routine or a wait object does not delay the
            // routine as it would in Unity.
            if (routine.MoveNext())
                Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
