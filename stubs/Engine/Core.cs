// Stand-in for UnityEngine's objects, components and lifecycle: plain, runs the scripts without a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => o is object && !o.destroyed;
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => EngineLoop.ScheduleDestroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, position, rotation);

        public static T FindObjectOfType<T>() where T : Object =>
            EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            clone.transform.SetParent(parent, false);
            if (position.HasValue) {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            EngineLoop.Activate(clone);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map) {
            var copy = new GameObject(source.name);
            if (source.transform is RectTransform)
                copy.AddComponent<RectTransform>();
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source.transform] = t;
            foreach (var comp in source.components)
                if (!(comp is Transform))
                    map[comp] = copy.Attach((Component)Activator.CreateInstance(comp.GetType(), true));
            foreach (var child in source.transform.children) {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(t, false);
            }
            return copy;
        }

        /// Copies the fields that Unity would serialize; references into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            for (var type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    bool engineField = type.Assembly == typeof(Object).Assembly;
                    if (!engineField && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly || !Serialized(f.FieldType)))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            if (from is Behaviour b)
                ((Behaviour)to).enabledValue = b.enabledValue;
        }

        static bool Serialized(Type t) {
            if (t.IsArray)
                return Serialized(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map) {
            // A UnityEvent field gets a new empty event, so listeners set on the original are not
            // carried over, unlike Unity, which copies an event's persistent listeners to the
            // clone.
            if (value is Events.UnityEventBase)
                return Activator.CreateInstance(value.GetType());
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array) {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            EngineLoop.objects.Add(this);
        }
        public GameObject(string name, params Type[] types) : this(name) {
            foreach (var t in types)
                AddComponent(t);
        }

        internal Component Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
                EngineLoop.behaviours.Add(mb);
            return c;
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (value == activeSelfValue || destroyed)
                return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy)
                EngineLoop.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(transform) ? transform : ReplaceTransform(new RectTransform());
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour mb && activeInHierarchy)
                EngineLoop.Awaken(mb);
            return c;
        }

        Transform ReplaceTransform(Transform t) {
            var old = transform;
            t.gameObject = this;
            components[components.IndexOf(old)] = t;
            transform = t;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.SetParent(old.parent, false);
            old.SetParent(null, false);
            foreach (var child in old.children.ToList())
                child.SetParent(t, false);
            return t;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        internal T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> found, bool includeInactive) {
            if (!includeInactive && !g.activeInHierarchy)
                return;
            found.AddRange(g.components.OfType<T>());
            foreach (var child in g.transform.children)
                Collect(child.gameObject, found, includeInactive);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component {
        internal bool enabledValue = true;

        public bool enabled {
            get => enabledValue;
            set {
                if (value == enabledValue)
                    return;
                enabledValue = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    EngineLoop.EnabledChanged(mb, value);
            }
        }
        public bool isActiveAndEnabled => enabledValue && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) {
            if (routine != null)
                routine.done = true;
        }
        public void StopCoroutine(IEnumerator routine) {
            foreach (var c in EngineLoop.coroutines)
                if (c.owner == this && c.stack.Count > 0 && c.stack.Last() == routine)
                    c.done = true;
        }
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);
        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time });
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // the parent's scale applies to a child's place; rotation is left out (Quaternion keeps only its angles)
        public Vector3 position {
            get => parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition);
            set => localPosition = parentValue == null ? value : Vector3.Scale(Inverse(parentValue.lossyScale), value - parentValue.position);
        }
        // a zero scale has no inverse: that axis's local place becomes 0
        static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        public Quaternion rotation {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = Quaternion.Euler(parentValue == null ? value.eulerAngles : value.eulerAngles - parentValue.rotation.eulerAngles);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        /// <summary>
        /// Adds the angles to the local Euler angles. For turns about more than one axis this
        /// differs from Unity, which applies the turn as a rotation in local space.
        /// </summary>
        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// A settable value that starts at 100 by 100, whereas in Unity rect is read-only and
        /// worked out from the anchors and size.
        /// </summary>
        public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
    }

    public class ScriptableObject : Object {
        /// <summary>
        /// Calls no Awake or OnEnable and leaves name null, unlike Unity, which runs both on
        /// creation and gives an empty name.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
