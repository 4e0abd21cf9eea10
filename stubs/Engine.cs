// Stand-in for Unity's engine services the scripts call: input, physics, animation, audio, assets,
// rendering objects and settings. Each keeps and reads back its state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Engine services kept as plain static or per-object state: the host sets input and registers
    /// assets, and the internal EndFrame, Advance and Step methods clear one-frame presses, move
    /// audio time, move bodies, send trigger events and finish scene loads from the component list
    /// in Frames.
    /// </summary>
    public enum KeyCode { None, E, H, Q, R, T }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    /// <summary>The keyboard and mouse: the host sets held axes and one-frame presses.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// An axis or button name never set reads as 0 or false here, while Unity throws an
        /// ArgumentException for a name missing from its input settings and can ease GetAxis toward
        /// a key's value rather than jump to it.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // Host side (stand-in only).
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        /// <summary>The button goes down for the next frame only.</summary>
        public static void PressButton(string buttonName) { buttons.Add(buttonName); }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        internal static void EndFrame() { buttons.Clear(); keys.Clear(); }
        internal static void Clear() { axes.Clear(); EndFrame(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    /// <summary>Assets under a path, as the host registered them (prefabs are not written here).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type systemTypeInstance) => Load(path) is Object o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Frames.Asset(go);
            assets[path] = asset;
        }
        internal static void Clear() { assets.Clear(); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>A new shader is known by its name from then on.</summary>
        public Shader(string name) { this.name = name; shaders[name] = this; }
        public static Shader Find(string name) => shaders.TryGetValue(name, out var s) ? s : null;
        internal static void Clear() { shaders.Clear(); }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Takes the size from the PNG header; false for data that is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is read, and only its size: JPG data gives false here, while Unity's
            // LoadImage also decodes JPG and fills the pixels.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class RenderTexture : Object { }
    public class AudioClip : Object { public float length; }
    public class AnimationClip : Object { public float length; }
    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public AnimationClip this[string name] { get => clips.TryGetValue(name, out var c) ? c : null; set => clips[name] = value; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Parameters and the state asked for are kept; there is no state machine.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>The state the last Play asked for (stand-in only).</summary>
        public string playedState { get; private set; }

        internal override Component Copy()
        {
            var a = (Animator)base.Copy();
            a.bools = new Dictionary<string, bool>(bools); a.floats = new Dictionary<string, float>(floats);
            return a;
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public void SetFloat(string name, float value) { floats[name] = value; }
        /// <summary>A trigger stays set until a state consumes it; here it reads as a set bool.</summary>
        public void SetTrigger(string name) { bools[name] = true; }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { playedState = stateName; }
        public void Play(int stateNameHash, int layer = -1) { playedState = "#" + stateNameHash; }
    }

    public class AudioListener : Behaviour { public static float volume = 1; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>A disabled source or one on an inactive object does not play.</summary>
        public void Play() { if (enabled && gameObject.activeInHierarchy) isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; }
        /// <summary>
        /// Plays nothing and leaves isPlaying as it was, while Unity plays the clip once through
        /// this source at volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            // The object made here stays in the scene after the clip ends, while Unity destroys
            // its one shot audio object once the clip has finished.
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var au = go.AddComponent<AudioSource>();
            au.clip = clip; au.volume = volume; au.Play();
        }

        /// <summary>Playback moves on by the frame's time at the source's pitch and stops at the clip's end.</summary>
        internal static void Advance(float dt)
        {
            foreach (var au in Frames.components.OfType<AudioSource>())
            {
                if (!au.isPlaying || au.clip == null || au.clip.length <= 0) continue;
                au.time += dt * au.pitch;
                if (au.time >= 0 && au.time < au.clip.length) continue;
                if (au.loop) au.time = (au.time % au.clip.length + au.clip.length) % au.clip.length;
                else au.Stop();
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Light : Behaviour { public float range = 10, intensity = 1; }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public Color backgroundColor;
        public float fieldOfView = 60;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];
        /// <summary>
        /// Gives the shared first entry and throws IndexOutOfRangeException when materials is
        /// empty, while Unity's material gives this renderer its own copy, so a change here reaches
        /// every renderer sharing it.
        /// </summary>
        public Material material => materials[0];
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public static class RenderSettings { public static Color ambientLight; }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        internal Vector3 force;
        public void AddForce(Vector3 f) { force += f; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        /// <summary>The collider as a world box: its centre and half size (rotation is not applied).</summary>
        internal abstract (Vector3 c, Vector3 half) Box();
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override (Vector3, Vector3) Box() => (transform.TransformPoint(center), Vector3.Scale(Abs(transform.lossyScale), size) / 2);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override (Vector3, Vector3) Box() =>
            (transform.TransformPoint(center), Vector3.Scale(Abs(transform.lossyScale), new Vector3(radius, Math.Max(height / 2, radius), radius)));
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static IEnumerable<Collider> Live() => Frames.components.OfType<Collider>().Where(c => c.enabled && !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        /// <summary>The nearest collider along the ray; one that holds the origin is passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var col in Live())
            {
                var (c, h) = col.Box();
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Axis(origin, i), v = Axis(d, i), lo = Axis(c, i) - Axis(h, i), hi = Axis(c, i) + Axis(h, i);
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < 0 || near > maxDistance || near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = col, distance = near, point = origin + d * near };
            }
            return hitInfo.collider != null;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Raycast(start, end - start, out hitInfo, (end - start).magnitude);

        static bool Overlap(Collider a, Collider b)
        {
            var (ca, ha) = a.Box(); var (cb, hb) = b.Box();
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        /// <summary>Moves bodies by their forces, then tells both sides of each new trigger overlap.</summary>
        internal static void Step(float dt)
        {
            // Only AddForce moves a body: there is no gravity, drag or collision response, unlike
            // a Unity Rigidbody, which falls under gravity by default.
            foreach (var rb in Frames.components.OfType<Rigidbody>().Where(r => !r.destroyed && r.gameObject.activeInHierarchy))
            {
                rb.velocity += rb.force / rb.mass * dt;
                rb.force = Vector3.zero;
                rb.transform.position += rb.velocity * dt;
            }
            var live = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var t in live.Where(c => c.isTrigger))
                foreach (var o in live.Where(o => o.gameObject != t.gameObject && Overlap(t, o)))
                {
                    now.Add((t, o));
                    if (touching.Contains((t, o))) continue;
                    // Only OnTriggerEnter is sent and no Rigidbody is needed, while Unity also
                    // sends OnTriggerStay and OnTriggerExit and needs a Rigidbody on one side.
                    foreach (var m in t.gameObject.comps.OfType<MonoBehaviour>().ToList()) Frames.Call(m, "OnTriggerEnter", o);
                    foreach (var m in o.gameObject.comps.OfType<MonoBehaviour>().ToList()) Frames.Call(m, "OnTriggerEnter", t);
                }
            touching = now;
        }
        internal static void Clear() { touching.Clear(); }
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    /// <summary>
    /// A load finishes at the end of the frame after the one that asked for it: the name asked for becomes
    /// the active scene and every object not kept by DontDestroyOnLoad is destroyed.
    /// </summary>
    public static class SceneManager
    {
        static string active = "";
        static (string name, int frame, AsyncOperation op)? loading;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { isDone = false, progress = 0 };
            loading = (sceneName, Frames.frameCount, op);
            return op;
        }
        internal static void EndFrame()
        {
            if (loading == null || loading.Value.frame >= Frames.frameCount) return;
            active = loading.Value.name;
            foreach (var t in Frames.components.OfType<Transform>().Where(t => t.parent == null && !t.gameObject.keep && t.gameObject.InScene).ToList())
                t.gameObject.DestroyNow();
            loading.Value.op.isDone = true; loading.Value.op.progress = 1;
            loading = null;
        }
        internal static void Clear() { active = ""; loading = null; }
    }
}
