// Stand-in for the Unity engine (UnityEngine.CoreModule and friends), which can't be had here.
// It keeps objects, components and hierarchies in memory so the mod's setup code runs; nothing is
// rendered, simulated or played. Assets that come from the game (Addressables, asset bundles) are
// blank placeholder objects: on a placeholder, Find, GetChild and GetComponent make the child or
// component that is asked for, so code that edits a game prefab finds something to edit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum KeyCode { None = 0, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, F = 102, G = 103, H = 104, Z = 122, X = 120, C = 99, V = 118, B = 98 }
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum LightType { Spot, Directional, Point }
    public enum SpaceSimple { World, Self }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;
        public int GetInstanceID() => GetHashCode();

        protected internal virtual Object CloneObject() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = (T)Clone(original, null);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = Instantiate(original, position, rotation);
            ((copy as GameObject)?.transform ?? (copy as Component)?.transform)?.SetParent(parent);
            return copy;
        }
        public static Object Instantiate(Object original) => Clone(original, null);

        static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            Object copy;
            if (original is GameObject go) copy = go.CloneTree(parent);
            else if (original is Component c) copy = c.gameObject.CloneTree(parent).GetComponent(c.GetType());
            else copy = original.CloneObject();
            copy.name = original.name + "(Clone)";
            if (original is GameObject || original is Component) SceneRunner.Awaken((copy as GameObject) ?? ((Component)copy).gameObject);
            return copy;
        }

        /// <summary>
        /// Destroys at once, while Unity's Destroy waits until the end of the current frame; the
        /// overload with a delay ignores it and destroys at once too.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);
        public static void Destroy(Object obj, float t) => DestroyImmediate(obj);
        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) { SceneRunner.Teardown(c); c.gameObject.components.Remove(c); c.destroyed = true; }
            else obj.destroyed = true;
        }
        /// <summary>
        /// Does nothing, while Unity moves the object out of the scene so a scene load keeps it;
        /// here SceneRunner.Unload destroys it with the rest.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>The active components of a type on the objects of the running scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => SceneRunner.Objects().SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the instance, while Unity's CreateInstance also calls Awake and OnEnable
        /// on it.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>True for a blank stand-in of a game asset; see the note at the top.</summary>
        internal bool placeholder;
        bool active = true;
        /// <summary>True for an object of the running scene, false for a prefab or an asset.</summary>
        internal bool inScene;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; components.Add(new Transform { gameObject = this }); SceneRunner.Enter(this, SceneRunner.playing); }
        public GameObject(string name, params Type[] types) : this(name) { foreach (var t in types) AddComponent(t); }

        internal static GameObject Placeholder(string name) { var o = new GameObject(name) { placeholder = true }; o.inScene = false; return o; }

        /// <summary>Throws once the object is destroyed, as the engine does for a destroyed object's members.</summary>
        public Transform transform => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (inScene && wasActive != activeInHierarchy) SceneRunner.Toggle(this, value);
            if (value) SceneRunner.Awaken(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene && activeInHierarchy) SceneRunner.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(type.IsInstanceOfType);
            if (found == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                found = AddComponent(type);
            return found;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var own = components.OfType<T>().FirstOrDefault();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                if (!includeInactive && !child.gameObject.activeSelf) continue;
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return placeholder ? GetComponent<T>() : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>(components.OfType<T>());
            foreach (var child in transform.children)
                if (includeInactive || child.gameObject.activeSelf) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (found != null) return found;
            }
            return default;
        }
        /// <summary>
        /// Always null, while Unity returns an active object with that name.
        /// </summary>
        public static GameObject Find(string name) => null;
        /// <summary>
        /// Does nothing, while Unity calls the named method on every script of the object.
        /// </summary>
        public void SendMessage(string methodName) { }

        internal GameObject CloneTree(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(parent, map);
            foreach (Component c in map.Values.OfType<Component>()) SceneRunner.Remap(c, map);
            return copy;
        }

        GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { placeholder = placeholder, active = active, layer = layer, tag = tag };
            map[this] = copy;
            copy.transform.CopyFrom(transform);
            map[transform] = copy.transform;
            foreach (var c in components.Skip(1))
            {
                var cc = (Component)c.CloneObject();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children.ToArray())
                child.gameObject.CloneTree(copy.transform, map).name = child.gameObject.name;
            if (parent != null) copy.transform.SetParent(parent);
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            transform.SetParent(null);
            foreach (var c in components) SceneRunner.Teardown(c);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name ?? base.name; set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    /// <summary>Holds the scripts' lifecycle, which SceneRunner drives; Invoke calls the method by name once its time has come.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal List<(string method, float due)> invoked = new List<(string, float)>();
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => invoked.Add((methodName, Time.time + time));
        /// <summary>
        /// Queues one call only: the repeat rate is ignored, while Unity calls again every
        /// repeatRate seconds until cancelled.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invoke(methodName, time);
        public void CancelInvoke() => invoked.Clear();
        public void CancelInvoke(string methodName) => invoked.RemoveAll(i => i.method == methodName);
        protected internal override Object CloneObject()
        {
            var copy = (MonoBehaviour)base.CloneObject();
            copy.invoked = new List<(string, float)>();
            copy.awoken = copy.started = false;
            return copy;
        }
        /// <summary>
        /// Runs the whole routine before returning and ignores what it yields, while Unity resumes
        /// it frame by frame, so WaitForSeconds and the other yields have no effect here.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { while (routine.MoveNext()) { } return new Coroutine(); }
        public void StopCoroutine(Coroutine routine) { }
        public void StopAllCoroutines() { }
        public static void print(object message) => Debug.Log(message);
    }
    public class Coroutine { }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void CopyFrom(Transform other) { localPosition = other.localPosition; localRotation = other.localRotation; localScale = other.localScale; }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>
        /// worldPositionStays is ignored and the local values are kept, so the world pose follows
        /// the new parent; Unity with true changes the local values to keep the world pose.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            // With a parent, the setter only subtracts the parent's position, while Unity also
            // undoes the parent's rotation and scale, so the getter gives the set value back only
            // under an unrotated, unit-scaled parent.
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            // Sets the local rotation directly, so under a rotated parent the world rotation read
            // back differs, while Unity's setter takes a world rotation.
            set => localRotation = value;
        }
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Transform GetChild(int index)
        {
            if (gameObject.placeholder) while (children.Count <= index) NewChild("Child" + children.Count);
            return children[index];
        }
        Transform NewChild(string childName)
        {
            var child = GameObject.Placeholder(childName).transform;
            SceneRunner.Enter(child.gameObject, gameObject.inScene);
            child.SetParent(this);
            return child;
        }
        /// <summary>Finds a child by name or slash path; on a placeholder, a missing one is made.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (var part in n.Split('/'))
            {
                var next = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (next == null && current.gameObject.placeholder) next = current.NewChild(part);
                if (next == null) return null;
                current = next;
            }
            return current;
        }
        public Transform FindChild(string n) => Find(n);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parent) if (t == p) return true; return false; }
        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void LookAt(Transform target) => LookAt(target.position);
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        /// <summary>
        /// Undoes position and rotation but not scale, while Unity also divides by the lossy scale,
        /// so this inverts TransformPoint only at unit scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
        public void SetAsFirstSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } }
        public int GetSiblingIndex() => parentTransform?.children.IndexOf(this) ?? 0;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// Width and height come from sizeDelta alone with the origin at zero, while Unity adds the
        /// parent's size for stretched anchors and puts the origin at minus pivot times size.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Debug
    {
        public static event Action<string, LogType> logged;
        static void Write(object message, LogType type) { Console.WriteLine("[" + type + "] " + message); logged?.Invoke(message?.ToString(), type); }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60f;
        public static float fixedDeltaTime = 1f / 60f;
        public static float time;
        public static float fixedTime;
        public static float unscaledDeltaTime = 1f / 60f;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static Vector3 insideUnitSphere => new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)).normalized * value;
        public static Vector3 onUnitSphere => new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)).normalized;
        public static Vector2 insideUnitCircle => new Vector2(Range(-1f, 1f), Range(-1f, 1f)).normalized * value;
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        /// <summary>
        /// GetKeyDown and GetKey are true for as long as a key is in pressed, and GetKeyUp never
        /// is, while Unity's GetKeyDown and GetKeyUp are true only in the frame the key changes.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKey(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static string persistentDataPath = System.IO.Path.GetTempPath();
        /// <summary>
        /// Never raised, while Unity raises it when the player quits.
        /// </summary>
        public static event Action quitting;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -30f, 0);
        /// <summary>
        /// Every query misses: the Raycast and SphereCast overloads return false with a default
        /// hit, and the overlap and cast-all calls return empty arrays, while Unity tests the
        /// scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => new Collider[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q) => new Collider[0];
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) => new RaycastHit[0];
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Always 0, while Unity's GetMask sets a bit per named layer and NameToLayer gives the
        /// layer's index, or -1 for an unknown name.
        /// </summary>
        public static int GetMask(params string[] names) => 0;
        public static int NameToLayer(string name) => 0;
    }

    /// <summary>
    /// attachedRigidbody looks only on the collider's own object, while Unity also finds a
    /// Rigidbody on a parent the collider belongs to.
    /// </summary>
    public class Collider : Component { public bool enabled { get; set; } = true; public bool isTrigger { get; set; } public Bounds bounds { get; set; } public Rigidbody attachedRigidbody => GetComponent<Rigidbody>(); }
    public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } }
    public class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } }
    public class CapsuleCollider : Collider { public float radius { get; set; } public float height { get; set; } }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>
        /// Adds force divided by mass for every mode, while Unity scales Force and Acceleration by
        /// the time step and leaves mass out of VelocityChange and Acceleration; with mass 2, a
        /// force (4, 0, 0) adds (2, 0, 0) in any mode.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += force / mass; }
    }
    public struct Bounds
    {
        public Vector3 center, size;
        public Vector3 extents => size * 0.5f;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Stays null unless code assigns it, while Unity's Camera.main finds the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main;
        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// Both conversions return the point unchanged, while Unity projects it through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 WorldToViewportPoint(Vector3 p) => p;
    }
    public class Canvas : Behaviour { public int sortingOrder { get; set; } }
    public class CanvasGroup : Behaviour { public float alpha { get; set; } = 1f; public bool interactable { get; set; } public bool blocksRaycasts { get; set; } }
    public class Light : Behaviour { public Color color { get; set; } = Color.white; public float range { get; set; } = 10f; public float intensity { get; set; } = 1f; public LightType type { get; set; } }
    public class AudioSource : Behaviour { }
    public class Animation : Behaviour { }

    public class Mesh : Object { }
    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }
    public class Shader : Object
    {
        /// <summary>
        /// Returns a new shader for any name on every call, while Unity returns the same shader
        /// each time and null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }
    /// <summary>Keeps the shader and the property values set on it, keyed by property name.</summary>
    public class Material : Object
    {
        internal Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
        internal Material() { }
        protected internal override Object CloneObject() => new Material(this);
        public string[] shaderKeywords { get; set; } = new string[0];
        public int renderQueue { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        /// <summary>
        /// Without a shader every name counts as present; with one, only names already set on this
        /// material do, while Unity asks the shader. The id overload is always true.
        /// </summary>
        public bool HasProperty(string n) => props.ContainsKey(n) || shader == null;
        public bool HasProperty(int id) => true;
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => props[n] = f;
        /// <summary>
        /// Keys the value by the id's decimal text, so it isn't found by the property's name, while
        /// Unity treats a property's id and name as one property.
        /// </summary>
        public void SetFloat(int id, float f) => props[id.ToString()] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0f;
        public void SetInt(string n, int i) => props[n] = (float)i;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetTextureScale(string n, Vector2 s) => props[n + "_ST"] = s;
        public void SetTextureOffset(string n, Vector2 o) => props[n + "_Offset"] = o;
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public void EnableKeyword(string k) => shaderKeywords = shaderKeywords.Union(new[] { k }).ToArray();
        public void DisableKeyword(string k) => shaderKeywords = shaderKeywords.Where(x => x != k).ToArray();
        public bool IsKeywordEnabled(string k) => shaderKeywords.Contains(k);
        public string[] GetTexturePropertyNames() => props.Where(p => p.Value is Texture).Select(p => p.Key).ToArray();
        public void CopyPropertiesFromMaterial(Material m) { foreach (var p in m.props) props[p.Key] = p.Value; }
    }
    public class MaterialPropertyBlock
    {
        /// <summary>
        /// The setters ignore their values, and Renderer's SetPropertyBlock and GetPropertyBlock do
        /// nothing, so no per-renderer override is kept.
        /// </summary>
        public void SetColor(string n, Color c) { }
        public void SetFloat(string n, float f) { }
        public void SetFloat(int id, float f) { }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => shared.FirstOrDefault() ?? (gameObject.placeholder ? (sharedMaterial = new Material()) : null); set => shared = new[] { value }; }
        public Material[] sharedMaterials { get => shared; set => shared = value; }
        /// <summary>Like Unity, reading this gives the renderer its own copies of its materials.</summary>
        public Material material { get { if (shared.Length == 0 || shared[0] == null) sharedMaterial = new Material(); return shared[0]; } set => sharedMaterial = value; }
        /// <summary>
        /// Each read replaces the materials with fresh copies, so copies from an earlier read are
        /// no longer the renderer's; Unity copies them on first access and returns those
        /// afterwards.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (shared.Length == 0 && gameObject.placeholder) shared = new[] { new Material() };
                return shared = shared.Select(m => m == null ? null : new Material(m)).ToArray();
            }
            set => shared = value;
        }
        public bool forceRenderingOff { get; set; }
        public int sortingOrder { get; set; }
        public void SetPropertyBlock(MaterialPropertyBlock b) { }
        public void GetPropertyBlock(MaterialPropertyBlock b) { }
        protected internal override Object CloneObject() { var r = (Renderer)base.CloneObject(); r.shared = (Material[])shared.Clone(); return r; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class MeshFilter : Component { public Mesh sharedMesh { get; set; } public Mesh mesh { get; set; } }
    public class LineRenderer : Renderer { public float widthMultiplier { get; set; } public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } }
    public class TrailRenderer : Renderer { public float time { get; set; } public bool emitting { get; set; } public float widthMultiplier { get; set; } public void Clear() { } }
    public class ParticleSystemRenderer : Renderer { public Material trailMaterial { get; set; } public Mesh mesh { get; set; } }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }
    public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        /// <summary>
        /// Gives a straight line, while Unity's EaseInOut makes a curve with flat ends.
        /// </summary>
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
        public static AnimationCurve Constant(float t0, float t1, float v) => Linear(t0, v, t1, v);
        /// <summary>
        /// Interpolates linearly between neighbouring keys and clamps outside them, while Unity
        /// uses each key's tangents; keys (0, 0) and (2, 10) give 5 at time 1 and 10 at time 3.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }
    public struct Keyframe { public float time, value; public Keyframe(float time, float value) { this.time = time; this.value = value; } }

    /// <summary>Keeps its module settings; nothing is simulated.</summary>
    public class ParticleSystem : Component
    {
        MainModule mainModule = new MainModule();
        ColorOverLifetimeModule colorModule = new ColorOverLifetimeModule();
        EmissionModule emissionModule = new EmissionModule();
        ShapeModule shapeModule = new ShapeModule();
        public MainModule main => mainModule;
        public ColorOverLifetimeModule colorOverLifetime => colorModule;
        public EmissionModule emission => emissionModule;
        public ShapeModule shape => shapeModule;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Stop(bool withChildren, ParticleSystemStopBehavior b) => isPlaying = false;
        public void Clear() { }
        public void Emit(int count) { }
        protected internal override Object CloneObject()
        {
            var p = (ParticleSystem)base.CloneObject();
            p.mainModule = mainModule.Copy(); p.colorModule = colorModule.Copy(); p.emissionModule = emissionModule.Copy(); p.shapeModule = shapeModule.Copy();
            return p;
        }

        public class MainModule
        {
            internal MainModule Copy() => (MainModule)MemberwiseClone();
            public MinMaxGradient startColor { get; set; } = Color.white;
            public MinMaxCurve startSize { get; set; } = 1f;
            public float startSizeMultiplier { get; set; } = 1f;
            public MinMaxCurve startLifetime { get; set; } = 1f;
            public float startLifetimeMultiplier { get; set; } = 1f;
            public MinMaxCurve startSpeed { get; set; } = 1f;
            public float startSpeedMultiplier { get; set; } = 1f;
            public MinMaxCurve startDelay { get; set; }
            public float duration { get; set; } = 1f;
            public bool loop { get; set; }
            public bool playOnAwake { get; set; } = true;
            public float simulationSpeed { get; set; } = 1f;
            public int maxParticles { get; set; } = 1000;
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
            public ParticleSystemScalingMode scalingMode { get; set; }
        }
        public class ColorOverLifetimeModule
        {
            internal ColorOverLifetimeModule Copy() => (ColorOverLifetimeModule)MemberwiseClone();
            public bool enabled { get; set; }
            public MinMaxGradient color { get; set; } = Color.white;
        }
        public class EmissionModule
        {
            internal EmissionModule Copy() => (EmissionModule)MemberwiseClone();
            public bool enabled { get; set; } = true;
            public MinMaxCurve rateOverTime { get; set; }
            public float rateOverTimeMultiplier { get; set; }
        }
        public class ShapeModule
        {
            internal ShapeModule Copy() => (ShapeModule)MemberwiseClone();
            public float radius { get; set; } = 1f;
            public Vector3 scale { get; set; } = Vector3.one;
        }
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color color, colorMin, colorMax;
            public Gradient gradient;
            public MinMaxGradient(Color color) : this() { this.color = color; }
            public MinMaxGradient(Gradient gradient) : this() { this.gradient = gradient; mode = ParticleSystemGradientMode.Gradient; }
            public MinMaxGradient(Color min, Color max) : this() { colorMin = min; colorMax = max; mode = ParticleSystemGradientMode.TwoColors; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
        public struct MinMaxCurve
        {
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float constant) : this() { this.constant = constant; }
            public MinMaxCurve(float min, float max) : this() { constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public class RuntimeAnimatorController : Object { }
    public class AnimatorOverrideController : RuntimeAnimatorController { }
    /// <summary>Records the parameters the code sets; there is no animation.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Parameters are kept by id, a name's id being its hash as in AnimationParameters.</summary>
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public void SetFloat(string n, float v) => floats[n.GetHashCode()] = v;
        public void SetFloat(int id, float v) => floats[id] = v;
        public void SetFloat(string n, float v, float dampTime, float deltaTime) => SetFloat(n, v);
        public float GetFloat(string n) => floats.TryGetValue(n.GetHashCode(), out var v) ? v : 0f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string n) => bools.TryGetValue(n, out var v) && v;
        public void SetInteger(string n, int v) => SetFloat(n, v);
        public int GetInteger(string n) => (int)GetFloat(n);
        /// <summary>
        /// A trigger stays set until ResetTrigger, while Unity clears it once a transition uses it.
        /// </summary>
        public void SetTrigger(string n) => bools[n] = true;
        public void ResetTrigger(string n) => bools[n] = false;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { }
        public void CrossFadeInFixedTime(string stateName, float duration, int layer = -1) { }
        public void CrossFadeInFixedTime(string stateName, float duration, int layer, float fixedTime) { }
        public void CrossFade(string stateName, float duration, int layer = -1) { }
        /// <summary>
        /// Always 0 for any name, while Unity gives -1 for a layer that doesn't exist.
        /// </summary>
        public int GetLayerIndex(string layerName) => 0;
        public void SetLayerWeight(int layerIndex, float weight) { }
        /// <summary>
        /// Always 0, as SetLayerWeight does nothing, while Unity returns the weight last set.
        /// </summary>
        public float GetLayerWeight(int layerIndex) => 0f;
        public void Update(float deltaTime) { }
    }

    /// <summary>
    /// An asset bundle read from a file. The bundle's art isn't here, so a bundle opens when its
    /// file exists and hands out a blank placeholder for every asset name asked for (the same one
    /// each time); a missing file gives null, as in Unity.
    /// </summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static AssetBundle LoadFromFile(string path) => System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileName(path) } : null;
        public T LoadAsset<T>(string assetName) where T : Object => (T)LoadAsset(assetName, typeof(T));
        public Object LoadAsset(string assetName, Type type)
        {
            string key = type.FullName + ":" + assetName;
            if (!loaded.TryGetValue(key, out var asset)) loaded[key] = asset = Placeholders.Make(type, assetName);
            return asset;
        }
        /// <summary>
        /// Gives only assets already handed out by LoadAsset, while Unity returns every asset in
        /// the bundle.
        /// </summary>
        public T[] LoadAllAssets<T>() where T : Object => loaded.Values.OfType<T>().ToArray();
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    /// <summary>The game's built-in assets, as blank placeholders (character bodies as RoR2.GameBodies makes them): the same one for the same path.</summary>
    public static class Resources
    {
        static readonly AssetBundle builtIn = new AssetBundle();
        static readonly Dictionary<string, GameObject> bodies = new Dictionary<string, GameObject>();
        public static T Load<T>(string path) where T : Object
        {
            const string bodyFolder = "Prefabs/CharacterBodies/";
            // A path naming no asset still gives a placeholder, while Unity's Resources.Load
            // returns null for it.
            if (typeof(T) != typeof(GameObject) || !path.StartsWith(bodyFolder)) return builtIn.LoadAsset<T>(path);
            if (!bodies.TryGetValue(path, out GameObject body)) bodies[path] = body = RoR2.GameBodies.Make(path.Substring(bodyFolder.Length));
            return (T)(Object)body;
        }
    }

    /// <summary>Makes the blank placeholder that stands for a game or bundle asset of a type.</summary>
    public static class Placeholders
    {
        public static Object Make(Type type, string assetName)
        {
            string shortName = System.IO.Path.GetFileNameWithoutExtension(assetName);
            if (type == typeof(GameObject)) return GameObject.Placeholder(shortName);
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.Placeholder(shortName).GetComponent(type);
            if (type == typeof(Material)) return new Material { name = shortName };
            if (type == typeof(Texture)) return new Texture2D { name = shortName };
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = shortName;
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
