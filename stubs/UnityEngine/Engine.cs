// A plain stand-in of the Unity engine, not Unity itself: the frame step and level loads that the
// host drives (Engine), and the engine's static services the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public static class Engine {
        // The loaded objects without a parent.
        public static readonly List<Transform> roots = new List<Transform>();
        // Builds the objects of level n, which scenes would hold.
        public static Action<int> levelBuilder;

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }
        static readonly List<Routine> routines = new List<Routine>();

        internal static IEnumerable<GameObject> Active() =>
            roots.ToList().SelectMany(t => Tree(t.gameObject)).Where(o => o.activeInHierarchy);

        static IEnumerable<GameObject> Tree(GameObject o) =>
            new[] { o }.Concat(o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static List<MonoBehaviour> Scripts() => Active().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour script) => !script.destroyed && script.gameObject.activeInHierarchy;

        // Awake once for the scripts of active objects, Start once before their first Update, Update
        // for the enabled ones, then the coroutines; a level load asked for takes effect at the end.
        public static void Frame(float seconds) {
            Time.deltaTime = seconds * Time.timeScale;
            AwakeAll();
            foreach (var script in Scripts()) {
                if (script.enabled && !script.started && Live(script)) {
                    script.started = true;
                    script.Call("Start");
                }
            }
            foreach (var script in Scripts()) {
                if (script.enabled && script.started && Live(script)) script.Call("Update");
            }
            foreach (var routine in routines.ToList()) {
                routine.wait -= Time.deltaTime;
                if (routine.owner.destroyed || routine.wait <= 0 && !Advance(routine)) routines.Remove(routine);
            }
            Input.keysDown.Clear();
            LoadPendingLevel();
        }

        static void AwakeAll() {
            List<MonoBehaviour> sleeping;
            while ((sleeping = Scripts().Where(s => !s.awoken).ToList()).Count > 0) {
                foreach (var script in sleeping) {
                    if (!script.awoken && Live(script)) {
                        script.awoken = true;
                        script.Call("Awake");
                    }
                }
            }
        }

        // Every object not kept by DontDestroyOnLoad goes, then the host builds the level.
        public static void LoadPendingLevel() {
            int level = Application.pendingLevel;
            if (level < 0) return;
            Application.pendingLevel = -1;
            foreach (var root in roots.ToList()) {
                if (!root.gameObject.kept) root.gameObject.Destroy();
            }
            Application.loadedLevel = level;
            levelBuilder(level);
            AwakeAll();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps) {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine)) routines.Add(routine);
        }

        static bool Advance(Routine routine) {
            if (!routine.steps.MoveNext()) return false;
            routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0;
            return true;
        }

        // A clean state: no objects, settings, input, coroutines or pending load.
        public static void Reset() {
            foreach (var root in roots.ToList()) root.gameObject.Destroy();
            routines.Clear();
            PlayerPrefs.stored.Clear();
            Input.touches = new Touch[0];
            Input.keysDown.Clear();
            Time.timeScale = 1;
            Application.pendingLevel = -1;
        }
    }

    public static class Application {
        internal static int pendingLevel = -1;
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) => pendingLevel = index;
        /// <summary>
        /// Always 1 here; Unity reports how much of a streamed level has downloaded.
        /// </summary>
        public static float GetStreamProgressForLevel(int levelIndex) => 1f;
    }

    public static class Time {
        public static float timeScale = 1f;
        // The frame's time times timeScale.
        public static float deltaTime { get; internal set; }
    }

    // In memory; a key never set reads 0.
    public static class PlayerPrefs {
        public static readonly SortedDictionary<string, object> stored = new SortedDictionary<string, object>();

        public static int GetInt(string key) => stored.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => stored.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static void SetInt(string key, int value) => stored[key] = value;
        public static void SetFloat(string key, float value) => stored[key] = value;
        public static bool HasKey(string key) => stored.ContainsKey(key);
        /// <summary>
        /// Empty here: values live only in memory and nothing is written to disk, unlike Unity's
        /// Save.
        /// </summary>
        public static void Save() { }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Fed by the host: the touches held, and the keys down for one frame.
    public static class Input {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only Escape exists here; Unity's KeyCode has a member for each key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Screen {
        /// <summary>
        /// A fixed, settable 800 here; Unity reports the real pixel width of the screen or window.
        /// </summary>
        public static int width = 800;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class RenderSettings {
        public static Material skybox;
        public static float ambientIntensity = 1f;
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine(name + " plays " + clip.name);
    }

    public class Camera : Behaviour {
        /// <summary>
        /// Here the first enabled Camera on any active object; Unity's Camera.main takes only
        /// enabled cameras tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Active().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Light : Behaviour {
        public float intensity = 1f;
    }

    public class Collider : Component { }

    public class Collision {
        public GameObject gameObject { get; }
        public Collision(GameObject other) => gameObject = other;
    }
}
