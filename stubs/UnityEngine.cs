// Stand-in for the Unity engine, not Unity: only the members the game's scripts call, and the few the
// host in example/ needs to load scenes and run frames. Nothing is drawn, simulated or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        public static List<GameObject> objects = new List<GameObject>();
        public static Action<string> build;
        public static bool quit;
        internal static int level = -1;
        static List<(IEnumerator routine, float at, MonoBehaviour owner)> routines = new List<(IEnumerator, float, MonoBehaviour)>();

        // One frame: the scene asked for, Start, Update, then the coroutines that are due.
        public static void Frame(float seconds) {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            if (level >= 0) {
                objects.Clear();
                routines.Clear();
                Application.loadedLevel = level;
                level = -1;
                build(Application.levels[Application.loadedLevel]);
            }
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (!behaviour.started && behaviour.gameObject.activeSelf) {
                    behaviour.started = true;
                    behaviour.Call("Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (behaviour.started && behaviour.gameObject.activeSelf) {
                    behaviour.Call("Update", null);
                }
            }
            List<(IEnumerator routine, float at, MonoBehaviour owner)> due = routines.FindAll(r => r.at <= Time.time);
            routines.RemoveAll(r => r.at <= Time.time);
            foreach ((IEnumerator routine, float at, MonoBehaviour owner) in due) {
                Resume(routine, owner);
            }
        }

        internal static void Resume(IEnumerator routine, MonoBehaviour owner) {
            if (routine.MoveNext()) {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((routine, Time.time + (wait == null ? 0f : wait.seconds), owner));
            }
        }

        internal static void Stop(MonoBehaviour owner) {
            routines.RemoveAll(r => r.owner == owner);
        }

        static List<MonoBehaviour> Behaviours() {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects) {
                foreach (Component component in go.components) {
                    if (component is MonoBehaviour) {
                        behaviours.Add((MonoBehaviour)component);
                    }
                }
            }
            return behaviours;
        }
    }

    public class GameObject {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf {
            get { return active; }
        }

        public void SetActive(bool value) {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component component in components) {
                if (component is T) {
                    return (T)component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component {
            List<T> found = new List<T>();
            foreach (Component component in components) {
                if (component is T) {
                    found.Add((T)component);
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName) {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// A message that no component answers is skipped silently here, where Unity by default
        /// logs a missing-receiver error; every component, Transform included, is tried.
        /// </summary>
        public void SendMessage(string methodName, object value) {
            foreach (Component component in components.ToArray()) {
                component.Call(methodName, value);
            }
        }

        public static GameObject Find(string name) {
            return Engine.objects.Find(go => go.active && go.name == name);
        }

        public override string ToString() {
            return name;
        }
    }

    public class Component {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public string name {
            get { return gameObject.name; }
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        internal void Call(string methodName, object value) {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Position is the same field as localPosition here, since there is no parenting, whereas
        /// Unity's position is in world space.
        /// </summary>
        public Vector3 position {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector3 eulerAngles {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public void LookAt(Transform target) {
            float x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
            eulerAngles = new Vector3(Degrees(MathF.Atan2(-y, MathF.Sqrt(x * x + z * z))), Degrees(MathF.Atan2(x, z)), 0);
        }

        static float Degrees(float radians) {
            return (radians * 180f / MathF.PI + 360f) % 360f;
        }
    }

    public class Rigidbody : Component {
        public bool isKinematic;
    }

    public class Collider : Component {
    }

    public class MonoBehaviour : Component {
        internal bool started;

        /// <summary>
        /// Returns nothing, unlike Unity's Coroutine. A routine started in Start or Update that
        /// yields anything but WaitForSeconds resumes in that same frame, where Unity waits for the
        /// next.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(routine, this);
        }

        public void StopAllCoroutines() {
            Engine.Stop(this);
        }

        public static void print(object message) {
            Debug.Log(message);
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() {
            return "(" + Text(x) + ", " + Text(y) + ", " + Text(z) + ")";
        }

        internal static string Text(float value) {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Keeps the Euler angles exactly as given, so 1800 reads back as 1800; Unity keeps a rotation
    /// and returns angles wrapped to 0 to 360.
    /// </summary>
    public struct Quaternion {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }

        public override string ToString() {
            return eulerAngles.ToString();
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() {
            return "RGBA(" + Vector3.Text(r) + ", " + Vector3.Text(g) + ", " + Vector3.Text(b) + ", " + Vector3.Text(a) + ")";
        }
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() {
            return "(x:" + Vector3.Text(x) + ", y:" + Vector3.Text(y) + ", width:" + Vector3.Text(width) + ", height:" + Vector3.Text(height) + ")";
        }
    }

    public static class PlayerPrefs {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        public static int GetInt(string key) {
            int value;
            Load().TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Each call rewrites PlayerPrefs.txt at once; Unity writes prefs to disk on
        /// PlayerPrefs.Save or on quitting.
        /// </summary>
        public static void SetInt(string key, int value) {
            Load()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pref in prefs) {
                lines.Add(pref.Key + " " + pref.Value);
            }
            File.WriteAllLines(file, lines);
        }

        static Dictionary<string, int> Load() {
            if (prefs == null) {
                prefs = new Dictionary<string, int>();
                if (File.Exists(file)) {
                    foreach (string line in File.ReadAllLines(file)) {
                        string[] pref = line.Split(' ');
                        prefs[pref[0]] = int.Parse(pref[1]);
                    }
                }
            }
            return prefs;
        }
    }

    public static class Application {
        public static readonly string[] levels = { "0_MainMenu", "1_Levels", "2_GamePlay" };

        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) {
            Engine.level = index;
        }

        /// <summary>
        /// An unknown name gives index -1, which loads nothing and prints nothing; Unity logs an
        /// error instead.
        /// </summary>
        public static void LoadLevel(string name) {
            LoadLevel(Array.IndexOf(levels, name));
        }

        /// <summary>
        /// Loads just as LoadLevel does and returns no AsyncOperation, unlike Unity.
        /// </summary>
        public static void LoadLevelAsync(int index) {
            LoadLevel(index);
        }

        public static void OpenURL(string url) {
            Console.WriteLine("OpenURL " + url);
        }

        /// <summary>
        /// Prints and sets the flag the host's input loop checks, instead of closing the
        /// application.
        /// </summary>
        public static void Quit() {
            Console.WriteLine("Quit");
            Engine.quit = true;
        }
    }

    public enum KeyCode { Escape }

    public static class Input {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) {
            return held.Contains(key);
        }
    }

    public static class Time {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
    }

    public static class AudioListener {
        public static bool pause;
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI {
    public class Image : MonoBehaviour {
        public Color color = new Color(1, 1, 1, 1);
    }
}
