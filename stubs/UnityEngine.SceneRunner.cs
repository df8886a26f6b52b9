// Stand-in for Unity's player loop, which can't be had here. Once Play is called, objects made or
// instantiated belong to the running scene: their scripts get Awake and OnEnable when they come
// in, Start before their first frame, FixedUpdate, due Invokes, Update and LateUpdate on each
// Step, OnDisable and OnEnable when deactivated and activated again, and OnDisable and OnDestroy
// when destroyed, each script of the object before any of them is marked destroyed. Instantiate
// copies serializable classes by value and points the copy's references into the copy. Prefabs
// and assets stay out of the scene. Time advances by the fixed step on each Step; nothing is
// simulated or rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class SceneRunner
    {
        public static bool playing { get; private set; }
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MethodInfo MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Starts play mode: objects made from now on are in the scene.</summary>
        public static void Play() => playing = true;

        /// <summary>Destroys every object of the scene, as loading a new scene does.</summary>
        public static void Unload()
        {
            foreach (GameObject o in objects.Where(o => o.inScene && !o.destroyed && o.transform.parent == null).ToArray()) Object.Destroy(o);
        }

        /// <summary>Runs one frame of the fixed step.</summary>
        public static void Step()
        {
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.fixedDeltaTime;
            Time.fixedTime = Time.time;
            Time.frameCount++;
            foreach (MonoBehaviour b in Running()) if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Running()) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in Running())
            {
                foreach (var due in b.invoked.Where(i => i.due <= Time.time).ToArray())
                {
                    b.invoked.Remove(due);
                    Call(b, due.method);
                }
            }
            foreach (MonoBehaviour b in Running()) Call(b, "Update");
            foreach (MonoBehaviour b in Running()) Call(b, "LateUpdate");
        }

        internal static IEnumerable<GameObject> Objects()
        {
            objects.RemoveAll(o => o.destroyed);
            return objects.Where(o => o.inScene && o.activeInHierarchy).ToArray();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject o in Objects())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                    if (!b.destroyed && b.enabled && b.awoken && o.activeInHierarchy) yield return b;
        }

        internal static void Enter(GameObject o, bool inScene)
        {
            o.inScene = inScene;
            if (inScene) objects.Add(o);
        }

        /// <summary>Runs Awake and OnEnable on the scripts of an object and its children that haven't had them.</summary>
        internal static void Awaken(GameObject o)
        {
            if (!o.inScene || !o.activeInHierarchy) return;
            foreach (Component c in o.components.ToArray()) Awaken(c);
            foreach (Transform child in o.transform.children.ToArray()) Awaken(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        /// <summary>Runs OnEnable or OnDisable on the awoken scripts of an object and its active children, as activating or deactivating it does.</summary>
        internal static void Toggle(GameObject o, bool enable)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                if (b.awoken && !b.destroyed && b.enabled) Call(b, enable ? "OnEnable" : "OnDisable");
            foreach (Transform child in o.transform.children.ToArray()) if (child.gameObject.activeSelf) Toggle(child.gameObject, enable);
        }

        internal static void Teardown(Component c)
        {
            if (!(c is MonoBehaviour b) || !b.awoken || b.destroyed) return;
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
            Call(b, "OnDestroy");
        }

        /// <summary>Points the references of a cloned component at the clones of what it referred to, as Instantiate does.</summary>
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "<gameObject>k__BackingField") f.SetValue(c, Remapped(f.GetValue(c), map));
        }

        static object Remapped(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && value.GetType().Assembly != typeof(object).Assembly && !(value is Delegate))
            {
                // A serializable class is copied by value, as Unity serializes it, with its references remapped.
                object copy = MemberwiseClone.Invoke(value, null);
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(copy, Remapped(f.GetValue(value), map));
                return copy;
            }
            if (value is Array array && !array.GetType().GetElementType().IsPrimitive)
            {
                Type element = array.GetType().GetElementType();
                if (!typeof(Object).IsAssignableFrom(element) && !(element.IsValueType && !element.IsEnum)) return value;
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    object item = copy.GetValue(i);
                    if (item is Object) copy.SetValue(Remapped(item, map), i);
                    else if (item != null && element.IsValueType)
                    {
                        foreach (FieldInfo f in element.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                            if (f.GetValue(item) is Object) f.SetValue(item, Remapped(f.GetValue(item), map));
                        copy.SetValue(item, i);
                    }
                }
                return copy;
            }
            return value;
        }

        /// <summary>Calls a script's message method by name, as Unity does; an exception is logged and the loop goes on.</summary>
        static void Call(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(b.GetType(), name)] = method;
            }
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
