// Stand-in for the Unity engine, not the engine itself: a plain scene, a fixed-step frame loop that
// sends the script messages, input set by the host, a box raycast, PlayerPrefs in a text file, and a
// GUI that records what it draws. It holds only the members that the game's scripts, the start and
// the tests call; Engine is the host's side (levels, prefabs, frames).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase { Began }
    public enum KeyCode { Mouse0 }
    public enum ScaleMode { StretchToFill }

    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Copies a GameObject with its children. Each component is built anew and gets the
        /// original's public fields; references into the copied tree point at the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            // Only a GameObject can be copied here: any other Object fails the cast, whereas Unity
            // also accepts a component and clones its whole GameObject. Only public fields are
            // carried over, while Unity copies every serialized field, private ones marked
            // SerializeField included.
            GameObject copy = ((GameObject)original).CopyTree(null, copies);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in copies.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
                    }
                }
            }
            if (copy.InScene && copy.activeInHierarchy)
            {
                copy.Activate(true);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<object, object> copies)
        {
            object copy;
            if (value is Object && copies.TryGetValue(value, out copy))
            {
                return copy;
            }
            if (value is Material)
            {
                return ((Material)value).Copy();
            }
            Array array = value as Array;
            if (array != null)
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; ++i)
                {
                    array.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return array;
            }
            return value;
        }

        /// <summary>
        /// Sends OnDisable then OnDestroy, and takes the object and its children out of the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Anything but a GameObject is ignored, whereas Unity can destroy a single component.
            // Unity also delays destruction to the end of the frame; this stub sends OnDisable and
            // OnDestroy and removes the objects at once, inside the caller's call.
            GameObject go = obj as GameObject;
            if (go == null || go.mDestroyed)
            {
                return;
            }
            if (go.InScene && go.activeInHierarchy)
            {
                go.Activate(false);
            }
            go.Remove();
            go.transform.SetParent(null);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mPrefab;
        internal bool mDestroyed;
        bool mActive = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.mGameObject = this;
            mComponents.Add(transform);
            Engine.msObjects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }
        internal bool InScene { get { return !mDestroyed && (transform.parent == null ? !mPrefab : transform.parent.gameObject.InScene); } }

        /// <summary>
        /// Finds an active object of the scene by name, or by the end of its path ("AUDIO/Music").
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Scene.FirstOrDefault(go => go.activeInHierarchy && (go.path == name || go.path.EndsWith("/" + name)));
        }

        public T GetComponent<T>()
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.mGameObject = this;
            mComponents.Add(component);
            if (InScene && activeInHierarchy)
            {
                Enable(component, true);
            }
            return component;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            mActive = value;
            if (InScene && wasActive != activeInHierarchy)
            {
                Activate(value);
            }
        }

        internal void Activate(bool on)
        {
            foreach (Component component in mComponents.ToArray())
            {
                Enable(component, on);
            }
            foreach (Transform child in transform.mChildren.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Activate(on);
                }
            }
        }

        static void Enable(Component component, bool on)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return;
            }
            if (on && !behaviour.mAwoken)
            {
                behaviour.mAwoken = true;
                behaviour.Send("Awake");
            }
            if (behaviour.enabled)
            {
                behaviour.Send(on ? "OnEnable" : "OnDisable");
            }
        }

        internal void Remove()
        {
            mDestroyed = true;
            Engine.msObjects.Remove(this);
            foreach (MonoBehaviour behaviour in mComponents.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.mAwoken)
                {
                    behaviour.Send("OnDestroy");
                }
            }
            foreach (Transform child in transform.mChildren.ToArray())
            {
                child.gameObject.Remove();
            }
        }

        internal GameObject CopyTree(Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(name);
            copy.mActive = mActive;
            copy.transform.SetParent(parent);
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component component in mComponents.Skip(1))
            {
                Component copied = (Component)Activator.CreateInstance(component.GetType());
                copied.mGameObject = copy;
                copy.mComponents.Add(copied);
                copies[component] = copied;
            }
            foreach (Transform child in transform.mChildren)
            {
                child.gameObject.CopyTree(copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> mChildren = new List<Transform>();
        Transform mParent;
        Vector3 mLocalPosition;

        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return mParent; } }
        public int childCount { get { return mChildren.Count; } }

        public Vector3 position
        {
            // World position is only the sum of the parents' positions: there is no rotation, and
            // parent scale, which Unity applies, is ignored.
            get { return mParent == null ? mLocalPosition : mParent.position + mLocalPosition; }
            set { mLocalPosition = mParent == null ? value : value - mParent.position; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        /// <summary>
        /// Keeps the world position, as the engine does by default.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(this);
            }
            position = worldPosition;
        }
    }

    /// <summary>
    /// Its private messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable,
    /// OnDestroy) are found by reflection. An exception in one is logged and the frame goes on.
    /// </summary>
    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool mAwoken;
        internal bool mStarted;

        internal void Send(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                    }
                    return;
                }
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
    }

    public class Material
    {
        Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 offset)
        {
            mOffsets[name] = offset;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 offset;
            return mOffsets.TryGetValue(name, out offset) ? offset : Vector2.zero;
        }

        internal Material Copy()
        {
            Material copy = new Material();
            copy.mOffsets = new Dictionary<string, Vector2>(mOffsets);
            return copy;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public float time;
        public float pitch = 1;
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    /// <summary>
    /// Looks along +Z. One screen pixel is one world unit and the screen's centre lies on the
    /// camera's position.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main
        {
            // This stub has no tags and takes the Camera of the first active object in the scene
            // list, unlike Unity, which picks the first enabled camera tagged MainCamera.
            get { return Engine.Scene.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0);
            return new Ray(origin, new Vector3(0, 0, 1));
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest collider of an active object whose box, centred on its position and
        /// sized by its localScale, the ray (along +Z) crosses.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.Scene.Where(go => go.activeInHierarchy))
            {
                Collider collider = go.GetComponent<Collider>();
                Vector3 centre = go.transform.position;
                Vector3 size = go.transform.localScale;
                // The ray's direction is not used here: every ray is treated as running along +Z
                // from its origin, unlike Unity.
                if (collider != null
                    && Math.Abs(ray.origin.x - centre.x) <= size.x / 2
                    && Math.Abs(ray.origin.y - centre.y) <= size.y / 2
                    && centre.z + size.z / 2 >= ray.origin.z)
                {
                    float distance = Math.Max(0, centre.z - size.z / 2 - ray.origin.z);
                    if (distance < nearest)
                    {
                        nearest = distance;
                        hit.collider = collider;
                    }
                }
            }
            return hit.collider != null;
        }
    }

    /// <summary>
    /// The host sets a click or a touch with Click and TouchAt; it holds for the next frame only.
    /// </summary>
    public static class Input
    {
        static bool msClick;
        static bool msNextClick;
        static Vector3 msNextPosition;
        static Touch[] msNextTouches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Mouse0 && msClick;
        }

        public static void Click(float x, float y)
        {
            msNextClick = true;
            msNextPosition = new Vector3(x, y, 0);
        }

        public static void TouchAt(float x, float y)
        {
            Touch touch = new Touch();
            touch.phase = TouchPhase.Began;
            touch.position = new Vector2(x, y);
            msNextTouches = new Touch[] { touch };
        }

        internal static void NextFrame()
        {
            msClick = msNextClick;
            if (msClick)
            {
                // mousePosition moves only when a click is set, whereas Unity tracks the pointer
                // every frame.
                mousePosition = msNextPosition;
            }
            touches = msNextTouches;
            msNextClick = false;
            msNextTouches = new Touch[0];
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second, while Unity reports the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 800 x 600 here, whereas Unity gives the size of the actual window or display.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public static class Random
    {
        static System.Random msRandom = new System.Random();

        public static float Range(float min, float max)
        {
            // NextDouble never returns 1, so max is never returned, unlike Unity's float Range,
            // which includes max.
            return min + (float)msRandom.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return max > min ? msRandom.Next(min, max) : min;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, while Unity returns false in release players.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Engine's frame loop never reads this; in Unity it paces the frame rate.
        /// </summary>
        public static int targetFrameRate = -1;

        public static void OpenURL(string url)
        {
            // Only prints the address instead of opening it as Unity does.
            Console.WriteLine("OpenURL " + url);
        }

        public static void LoadLevelAdditive(string name)
        {
            Action build;
            if (Engine.Levels.TryGetValue(name, out build))
            {
                // The level's builder runs at once inside this call; Unity finishes loading the
                // level later, not during the call.
                build();
            }
            else
            {
                // An unknown name is only printed, where Unity logs an error for a level not in
                // the build.
                Console.WriteLine("LoadLevelAdditive " + name);
            }
        }
    }

    /// <summary>
    /// Keeps its keys in PlayerPrefs.txt in the current folder, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> msPrefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (msPrefs == null)
                {
                    msPrefs = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName).Where(l => l.Contains('=')))
                        {
                            msPrefs[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                        }
                    }
                }
                return msPrefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static int GetInt(string key)
        {
            int value;
            return Prefs.ContainsKey(key) && int.TryParse(Prefs[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static float GetFloat(string key)
        {
            float value;
            return Prefs.ContainsKey(key) && float.TryParse(Prefs[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            // Every change is written to the file at once, whereas Unity keeps changes in memory
            // until Save or quitting.
            Save();
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, Prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// Stands in for the renderer: each DrawTexture of the frame is recorded in Engine.Drawn.
    /// </summary>
    public static class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
        {
            Engine.Drawn.Add((image, position, color));
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing, whereas Unity draws the line in the Scene view when called from
        /// OnDrawGizmos.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    /// <summary>
    /// The host's side of the stand-in: the scene, the levels that LoadLevelAdditive builds,
    /// prefabs kept out of the scene, and the frame loop at Time.deltaTime a frame.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> msObjects = new List<GameObject>();

        public static Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        public static List<(Texture texture, Rect rect, Color color)> Drawn = new List<(Texture texture, Rect rect, Color color)>();

        public static List<GameObject> Scene { get { return msObjects.Where(go => go.InScene).ToList(); } }

        /// <summary>
        /// A template for Instantiate: it and its children get no messages and Find misses them.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.mPrefab = true;
            return prefab;
        }

        public static void Frame()
        {
            Input.NextFrame();
            Drawn.Clear();
            GUI.color = Color.white;
            List<MonoBehaviour> behaviours = Scene.SelectMany(go => go.mComponents.OfType<MonoBehaviour>()).ToList();
            // OnGUI is sent once a frame here, while Unity sends it at least once for layout and
            // once for repaint, plus for each input event.
            foreach (string message in new[] { "Start", "Update", "LateUpdate", "OnGUI" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.enabled && behaviour.gameObject.InScene && behaviour.gameObject.activeInHierarchy
                        && behaviour.mStarted == (message != "Start"))
                    {
                        behaviour.mStarted = true;
                        behaviour.Send(message);
                    }
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); ++i)
            {
                Frame();
            }
        }

        /// <summary>
        /// Destroys the whole scene and forgets the levels, the input and the drawing.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Scene.Where(go => go.transform.parent == null))
            {
                Object.Destroy(go);
            }
            msObjects.Clear();
            Levels.Clear();
            Drawn.Clear();
            Input.NextFrame();
            Input.NextFrame();
        }
    }
}
