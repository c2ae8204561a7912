// Stand-in for the Unity engine's objects, components and scripts: not the engine itself.
// It only lets the project's scripts run here; Player (Player.cs) drives their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public Object() { Player.objects.Add(this); }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Only the name here; Unity adds the type in brackets.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) { if (!IsNull(obj)) Player.pendingDestroy.Add(obj); }
        public static void DestroyObject(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object marks its root as kept here, whereas Unity's DontDestroyOnLoad works only
            // on root objects.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = source.CloneTree(map, null);
            clone.name = source.name + " (Clone)";
            foreach (var pair in map) if (pair.Value is Component c) c.Remap(map);
            clone.Activate();
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool kept;
        internal string scene;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene = Player.buildingScene ?? Player.activeScene;
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Player.gameObjects.Add(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        GameObject() { Player.gameObjects.Add(this); }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        Component Add(Component c)
        {
            c.gameObject = c.gameObject ?? this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = Add((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Enable();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (GameObject go in Tree().Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) mb.Enable();
        }

        void Deactivate()
        {
            // OnDisable goes to every awoken script in the tree, including scripts on children
            // that were already inactive; Unity sends it only to scripts that were enabled.
            foreach (GameObject go in Tree().ToList())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList()) mb.Send("OnDisable");
        }

        internal GameObject CloneTree(Dictionary<object, object> map, Transform parent)
        {
            var clone = new GameObject { name = name, activeSelf_ = activeSelf_, scene = Player.buildingScene ?? Player.activeScene };
            map[this] = clone;
            foreach (Component c in components)
            {
                Component copy = c.Copy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
                clone.components.Add(copy);
                map[c] = copy;
            }
            clone.transform.children = new List<Transform>();
            clone.transform.parent_ = null;
            if (parent != null) clone.transform.SetParent(parent);
            foreach (Transform child in transform.children) child.gameObject.CloneTree(map, clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal Component Copy()
        {
            // MemberwiseClone copies every field, private and non-serialized ones included, while
            // Unity's Instantiate copies only serialized fields.
            var copy = (Component)MemberwiseClone();
            Player.objects.Add(copy);
            return copy;
        }

        // Points the copied fields that refer into the cloned tree at the clone.
        internal void Remap(Dictionary<object, object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(this);
                    if (value != null && map.TryGetValue(value, out object mapped)) f.SetValue(this, mapped);
                    else if (value is Array array && !f.FieldType.GetElementType().IsValueType)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) != null && map.TryGetValue(copy.GetValue(i), out mapped)) copy.SetValue(mapped, i);
                        f.SetValue(this, copy);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && !(value is Array))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) copy.Add(item != null && map.TryGetValue(item, out mapped) ? mapped : item);
                        f.SetValue(this, copy);
                    }
                }
            }
        }
    }

    /// <summary>
    /// No enabled property here, unlike Unity's Behaviour.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Player.behaviours.Add(this);
            Send("Awake");
        }

        internal void Enable()
        {
            Wake();
            Send("OnEnable");
        }

        internal static MethodInfo Message(Type type, string method)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal bool Send(string method)
        {
            MethodInfo m = Message(GetType(), method);
            if (m == null) return false;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            c.Step();
            return c;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate, frame = Player.frameCount });

        public void CancelInvoke(string methodName) => Player.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public void CancelInvoke() => Player.invokes.RemoveAll(i => i.owner == this);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here, while Unity's CreateInstance also sends Awake and
        /// OnEnable to the new object.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
