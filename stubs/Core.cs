// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour) and the
// engine's frame loop (Frames), which the host's part drives. Not the engine: no scene files, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags;
        internal bool destroyed;

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && Gone(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns the bare name, unlike Unity, whose ToString also gives the type in brackets.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Marks the object and destroys it at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) Frames.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
        /// <summary>
        /// Destroying only sets a flag and calls neither OnDisable nor OnDestroy, unlike Unity,
        /// which calls both.
        /// </summary>
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // This stub keeps the whole root hierarchy even when given a child; Unity applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Frames.components.Where(c => c is T && !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy).Cast<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Clone(original, parent);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component).transform;
            t.position = position; t.rotation = rotation;
            return copy;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (original is Component c) return Clone(c.gameObject, parent) is GameObject g ? g.GetComponent(c.GetType()) : null;
            if (!(original is GameObject go)) { Object o = (Object)original.MemberwiseClone(); o.destroyed = false; return o; }
            var map = new Dictionary<Object, Object>();
            GameObject copy = go.CopyTree(map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component cc && !(cc is Transform)) Remap(cc, map);
            copy.transform.SetParent(parent, false);
            if (parent == null) { copy.transform.position = go.transform.position; copy.transform.rotation = go.transform.rotation; }
            return copy;
        }

        /// <summary>Points references inside the copy at the copy, as Unity's Instantiate does.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (f.GetValue(c) is Events.UnityEvent ev) f.SetValue(c, ev.CopyFor(x => x is Object k && map.TryGetValue(k, out Object m) ? m : x));
                    else if (f.GetValue(c) is Object[] arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var a = (Object[])arr.Clone();
                        for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out Object m)) a[i] = m;
                        f.SetValue(c, a);
                    }
                }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal readonly List<Component> comps = new List<Component>();
        bool active = true;
        internal bool keep, asset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        GameObject(bool _) { }

        internal bool InScene => !destroyed && !transform.root.gameObject.asset;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// The active flag changes at once, but OnEnable and OnDisable wait for the next frame's
        /// pass in this stub, unlike Unity, which calls them during SetActive.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        void Attach(Component c) { c.gameObject = this; comps.Add(c); Frames.components.Add(c); }
        /// <summary>
        /// Awake waits for the next frame here; Unity calls Awake inside AddComponent when the
        /// object is active.
        /// </summary>
        public Component AddComponent(Type t) { var c = (Component)Activator.CreateInstance(t); Attach(c); return c; }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type t) => comps.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>The first active object with this tag, in creation order.</summary>
        public static GameObject FindWithTag(string tag) =>
            Frames.components.OfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.tag == tag && g.InScene && g.activeInHierarchy);

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(false) { name = name, tag = tag, active = active, hideFlags = hideFlags };
            map[this] = copy;
            foreach (var c in comps.Where(c => !c.destroyed))
            {
                // MemberwiseClone copies private and non-serialized fields as well; Unity's
                // Instantiate copies only serialized data and leaves other fields at their
                // defaults.
                Component n = c.Copy();
                n.destroyed = false; n.ResetState();
                copy.Attach(n);
                if (n is Transform t) copy.transform = t;
                map[c] = n;
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.CopyTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal override void DestroyNow()
        {
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in comps) c.destroyed = true;
            transform.SetParent(null);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        internal virtual Component Copy() => (Component)MemberwiseClone();
        internal virtual void ResetState() { awoken = started = enabledSeen = false; }
        internal bool awoken, started, enabledSeen;
        internal override void DestroyNow()
        {
            if (this is Transform) { gameObject.DestroyNow(); return; }
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Frames.Step(co);
            if (!co.done) Frames.coroutines.Add(co);
            return co;
        }
        public void StopAllCoroutines() { foreach (var co in Frames.coroutines) if (co.owner == this) co.done = true; }
        public static void print(object message) { Console.WriteLine(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeAt;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        Transform parentT;
        internal List<Transform> children = new List<Transform>();

        internal override Component Copy()
        {
            var t = (Transform)MemberwiseClone();
            t.children = new List<Transform>(); t.parentT = null;
            return t;
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scl = lossyScale; Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(scl.x / ps.x, scl.y / ps.y, scl.z / ps.z);
            }
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        /// <summary>A child by name, or by a path of names split with '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public abstract class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class HideInInspector : Attribute { }

    public static class Application
    {
        /// <summary>Settable here so the host can run edit-mode frames.</summary>
        public static bool isPlaying = true;
    }

    /// <summary>
    /// The engine's frame loop, driven by the host (stand-in only). Each frame: Awake and OnEnable on
    /// new active components, Start, one 0.02 s physics step (FixedUpdate, bodies, triggers), Update,
    /// coroutines, then the Destroys asked for during the frame.
    /// </summary>
    public static class Frames
    {
        public const float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static List<Component> components = new List<Component>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Forgets every object, input and stored value: a fresh engine for the next scene.</summary>
        public static void Reset()
        {
            components.Clear(); pendingDestroy.Clear(); coroutines.Clear();
            time = 0; frameCount = 0;
            Input.Clear(); Physics.Clear(); PlayerPrefs.DeleteAll(); Resources.Clear(); Shader.Clear();
            Application.isPlaying = true;
            AudioListener.volume = 1;
            SceneManagement.SceneManager.Clear();
        }

        /// <summary>Marks a hierarchy as an asset (a prefab): it is never run, only copied.</summary>
        public static GameObject Asset(GameObject go) { go.asset = true; return go; }

        static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour) && b != typeof(StateMachineBehaviour); b = b.BaseType)
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(t, name)] = m;
            }
            return m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static bool Runs(Component c) => !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy
            && (Application.isPlaying || c.GetType().GetCustomAttribute<ExecuteInEditMode>() != null);
        static bool Live(Component c) => Runs(c) && (!(c is Behaviour b) || b.enabled);

        static void Each(Func<Component, bool> when, Action<Component> act)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) if (when(c)) act(c);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Each(c => Runs(c) && !c.awoken, c => { c.awoken = true; Call(c, "Awake"); });
            Each(c => c.awoken && !c.destroyed, c =>
            {
                bool live = Live(c);
                if (live != c.enabledSeen) { c.enabledSeen = live; Call(c, live ? "OnEnable" : "OnDisable"); }
            });
            Each(c => Live(c) && !c.started, c => { c.started = true; Call(c, "Start"); });
            Each(c => Live(c) && c.started, c => Call(c, "FixedUpdate"));
            Physics.Step(fixedDeltaTime);
            // No LateUpdate pass follows Update in this stub, unlike Unity.
            Each(c => Live(c) && c.started, c => Call(c, "Update"));
            AudioSource.Advance(fixedDeltaTime);
            time += fixedDeltaTime;
            foreach (var co in coroutines.ToList())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; }
                else if (!co.done && time >= co.wakeAt - 1e-4f) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            foreach (var o in pendingDestroy.ToList()) o.DestroyNow();
            pendingDestroy.Clear();
            SceneManagement.SceneManager.EndFrame();
            components.RemoveAll(c => c.destroyed);
            Input.EndFrame();
            frameCount++;
        }

        internal static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext()) { co.done = true; return; }
            // Any yielded value other than WaitForSeconds, a nested Coroutine included, resumes on
            // the next frame here; Unity waits for a nested coroutine to finish.
            co.wakeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : time;
        }
    }
}
