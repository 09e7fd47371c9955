// Stand-in for the Unity engine's services: Time, PlayerPrefs (in memory), Screen, Debug, Camera,
// plain 2D physics (bodies move by their velocity; no gravity or collision is computed; overlap
// queries test circles and boxes), blank audio and sprites, and PlayerLoop, which runs a frame as
// the engine does when the host asks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float C_STEP = 0.02f;
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime => C_STEP * timeScale;
        public static float fixedDeltaTime => C_STEP * timeScale;
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> s_Values = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static void SetFloat(string key, float value) => s_Values[key] = value;
        public static void SetString(string key, string value) => s_Values[key] = value;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static Action<string> s_Log = Console.WriteLine;
        public static void Log(object message) => s_Log(message?.ToString());
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => GameObject.s_All.Where(g => g.tag == "MainCamera" && g.inScene && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        // The active colliders on the mask's layers whose circle or box overlaps the circle.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            GameObject.s_All.Where(g => g.inScene && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.enabled && c.Overlaps(point, radius)).ToArray();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        internal Vector2? m_MoveTo;

        public void AddForce(Vector2 force) => velocity += force * Time.C_STEP;
        public void AddTorque(float torque) => angularVelocity += torque * Time.C_STEP;
        public void MovePosition(Vector2 position) => m_MoveTo = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual bool Overlaps(Vector2 point, float radius) => false;
        protected Vector2 center => (Vector2)transform.position + offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override bool Overlaps(Vector2 point, float radius)
        {
            Vector2 d = point - center;
            float dx = Math.Max(Math.Abs(d.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(d.y) - size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Overlaps(Vector2 point, float r) => (point - center).magnitude <= radius + r;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        // The last clip played, so that a person can see the music change.
        public AudioClip lastPlayed { get; private set; }
        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) => lastPlayed = c;
    }

    public class Animator : Behaviour { }

    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class Renderer : Behaviour
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // Runs the frames as the engine does, when the host asks.
    public static class PlayerLoop
    {
        internal static readonly List<Object> s_Doomed = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        internal static string s_PendingScene;
        // The builder of the named scene's objects; null where there is no such scene.
        public static Func<string, Action> s_SceneBuilder = name => () => { };
        public static string s_SceneName = "";

        // Takes a built hierarchy out of the scene: a prefab template that Instantiate copies.
        public static GameObject Template(GameObject root)
        {
            root.m_Template = true;
            return root;
        }

        public static IEnumerable<GameObject> SceneObjects => GameObject.s_All.Where(g => g.inScene).ToList();

        // As the engine does, a scene that is not there leaves the current one as it is.
        public static void LoadScene(string name)
        {
            s_PendingScene = null;
            Action build = s_SceneBuilder(name);
            if (build == null)
            {
                Debug.Log($"Scene {name} is not built here");
                return;
            }
            foreach (GameObject g in GameObject.s_All.ToList()) Kill(g);
            s_Doomed.Clear();
            s_Invokes.Clear();
            s_SceneName = name;
            build();
        }

        static IEnumerable<MonoBehaviour> Live() =>
            GameObject.s_All.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        // Runs one frame; true when it ended by loading a scene.
        public static bool RunFrame()
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.enabled && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    mb.Call("Start");
                }
            if (Time.timeScale > 0)
            {
                foreach (var body in SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()))
                {
                    if (body.m_MoveTo is Vector2 to) body.transform.position = new Vector3(to.x, to.y, body.transform.position.z);
                    else body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                    body.m_MoveTo = null;
                    if (body.angularVelocity != 0) body.transform.Rotate(0, 0, body.angularVelocity * Time.fixedDeltaTime);
                }
                foreach (MonoBehaviour mb in Live())
                    if (mb.enabled && mb.m_Started && mb) mb.Call("FixedUpdate");
            }
            foreach (MonoBehaviour mb in Live())
                if (mb.enabled && mb.m_Started && mb) mb.Call("Update");
            Time.time += Time.deltaTime;
            foreach (var due in s_Invokes.Where(i => i.at <= Time.time).ToList())
            {
                s_Invokes.Remove(due);
                if (due.target) due.target.Call(due.method);
            }
            foreach (Object o in s_Doomed.Where(o => o.m_DestroyAt <= Time.time).ToList())
            {
                s_Doomed.Remove(o);
                Kill(o);
            }
            if (s_PendingScene == null) return false;
            LoadScene(s_PendingScene);
            return true;
        }

        static void Kill(Object o)
        {
            if (o is Component c && !(o is Transform))
            {
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            GameObject g = o is Transform t ? t.gameObject : (GameObject)o;
            foreach (Transform child in g.transform.m_Children.ToList()) Kill(child.gameObject);
            g.transform.m_Parent?.m_Children.Remove(g.transform);
            foreach (Component comp in g.m_Components) comp.m_Destroyed = true;
            g.m_Destroyed = true;
            GameObject.s_All.Remove(g);
        }
    }
}
