// Stand-in for the Unity engine (no Unity here): the object model, with Unity's messages (Awake, OnEnable, Start, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Cloner.Clone(src);
            copy.name = src.name + "(Clone)";
            Engine.Refresh(copy);
            return original is GameObject ? copy : copy.GetComponent(original.GetType());
        }

        /// <summary>
        /// Destruction happens at once and the two-argument form ignores its delay, whereas Unity
        /// destroys at the end of the frame, after any delay.
        /// </summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }
        public static void Destroy(Object obj, float t) { DestroyImmediate(obj); }
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) Engine.DestroyTree(go);
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                // Only OnDestroy is sent, with no OnDisable first, and it goes even to a component
                // that never woke, whereas Unity sends OnDisable before OnDestroy and sends
                // OnDestroy only to components that were active.
                Engine.Send(c, "OnDestroy");
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // The whole root of the given object is kept, whereas Unity keeps only root objects
            // and warns when it is given a child.
            go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.ActiveObjects())
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool keep, prefab;
        bool active = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            var t = new Transform();
            t.go = this;
            components.Add(t);
            Engine.roots.Add(this);
            foreach (Type type in types) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return !transform.root.gameObject.prefab && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.Subtree()) t.gameObject.active = state;
            Engine.Refresh(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        /// <summary>"/A/B" from a root, "A/B" or "A" anywhere; active objects only.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            IEnumerable<GameObject> starts = path.StartsWith("/")
                ? Engine.roots.Where(r => r.activeInHierarchy)
                : Engine.ActiveObjects();
            foreach (GameObject start in starts.Where(g => g.name == parts[0]).ToList())
            {
                Transform t = start.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started, live;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public new string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken) Engine.Refresh(go);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal Func<bool> wait;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(co);
            // The coroutine runs to its first yield here, and on an inactive object Step drops it
            // silently, where Unity logs an error and starts nothing.
            Engine.Step(co);
            return co;
        }
        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = -1 });
        }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform value, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (_parent != null) _parent.children.Remove(this);
            else Engine.roots.Remove(go);
            _parent = value;
            if (value != null) value.children.Add(this);
            else Engine.roots.Add(go);
            // Only the world position and rotation are restored, whereas Unity also adjusts the
            // local scale to keep the world scale.
            if (worldPositionStays) { position = p; rotation = r; }
            Engine.Refresh(go);
        }

        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This enumerates a copy of the child list, so reparenting children inside a foreach still
        /// reaches every one, whereas Unity's enumerator reads the live list and can skip children
        /// that leave.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform t in c.Subtree()) yield return t;
        }

        /// <summary>A child by name or relative path, inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Translate(Vector3 translation) { position += rotation * translation; }
    }

    /// <summary>Copies a hierarchy for Instantiate: every component with its serialized fields,
    /// references inside the hierarchy pointing at the copies.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Shell(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, (Component)pair.Value, map);
            return copy;
        }

        static GameObject Shell(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            bool building = Engine.building;
            Engine.building = true;
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            go.SetActive(src.activeSelf);
            Transform t = go.transform, st = src.transform;
            map[src] = go;
            map[st] = t;
            if (parent != null) { Engine.roots.Remove(go); t._parent = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent == null) { t.localPosition = st.position; t.localRotation = st.rotation; }
            foreach (Component c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children) Shell(child.gameObject, t, map);
            Engine.building = building;
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type type = src.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // For plain classes not derived from Object, private fields are copied too,
                    // whereas Unity serializes their fields only when they are public or marked
                    // SerializeField.
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !IsPlain(type)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map));
                }
            }
        }

        static bool IsPlain(Type type) { return !typeof(Object).IsAssignableFrom(type); }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            // Delegates are shared with the original, whereas Unity does not serialize them, so
            // its clone keeps only what its own field initializers set.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in list) nl.Add(Copy(e, map));
                return nl;
            }
            if (t.IsValueType || t.IsSerializable)
            {
                object n = t.IsValueType ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
