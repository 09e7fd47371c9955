// Stand-in for the Unity engine's services: Time, PlayerPrefs (in memory), Screen, Debug, Camera,
// plain 2D physics (gravity, landing on what does not fall, trigger contacts, the layer collision
// matrix and overlap queries, on circles and boxes), blank audio and sprites, and PlayerLoop, which runs a frame as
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
        public static Vector2 gravity => new Vector2(0, -9.81f);
        static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();

        // The layer collision matrix: two layers that ignore each other neither collide nor touch.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_Ignored.Add(pair);
            else s_Ignored.Remove(pair);
        }

        internal static bool Meet(Collider2D a, Collider2D b) =>
            !s_Ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)));

        // The active colliders on the mask's layers whose circle or box overlaps the circle.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            GameObject.s_All.Where(g => g.inScene && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.enabled && c.Overlaps(point, radius)).ToArray();

        const float C_SKIN = 0.05f;
        const float C_FRICTION = 0.4f;
        static readonly HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        // One fixed step: the bodies moved by MovePosition go first, so that what stands on them
        // follows; the others ride what they stand on, move, fall and land. Then the contacts that
        // began are sent, the colliders swept in order of their left edges.
        internal static void Simulate(float dt)
        {
            var live = PlayerLoop.SceneObjects.Where(g => g.activeInHierarchy).ToList();
            var bodies = live.SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList();
            var moved = bodies.Where(b => b.m_MoveTo != null).ToList();
            foreach (Rigidbody2D body in moved)
            {
                Vector2 to = body.m_MoveTo.Value;
                body.transform.position = new Vector3(to.x, to.y, body.transform.position.z);
                body.m_MoveTo = null;
                body.m_Ground = null;
            }
            var shapes = live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled && !c.doomed)
                .Select(c => new Shape { collider = c, body = c.attachedRigidbody }).ToList();
            var supports = shapes.Where(s => !s.collider.isTrigger && (s.body == null || s.body.gravityScale == 0)).ToList();
            foreach (Shape s in supports) s.box = s.collider.box;
            foreach (Rigidbody2D body in bodies.Where(b => !moved.Contains(b)))
            {
                Transform t = body.transform;
                if (body.m_Ground != null && body.m_Ground.enabled) t.position += body.m_Ground.transform.position - body.m_GroundAt;
                body.m_Ground = null;
                body.velocity += gravity * body.gravityScale * dt;
                t.position += (Vector3)(body.velocity * dt);
                if (body.angularVelocity != 0) t.Rotate(0, 0, body.angularVelocity * dt);
                if (body.gravityScale > 0 && body.velocity.y <= 0) Land(body, dt, shapes, supports);
            }
            foreach (Shape s in shapes) s.box = s.collider.box;
            shapes.Sort((a, b) => a.box.min.x.CompareTo(b.box.min.x));
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count && shapes[j].box.min.x <= shapes[i].box.max.x; j++)
                {
                    Collider2D a = shapes[i].collider, b = shapes[j].collider;
                    if (!(a.isTrigger || b.isTrigger) || shapes[i].body == shapes[j].body || !Meet(a, b)) continue;
                    if (shapes[i].box.max.y < shapes[j].box.min.y || shapes[j].box.max.y < shapes[i].box.min.y || !a.Overlaps(b)) continue;
                    if (!PlayerLoop.Started(a.gameObject) || !PlayerLoop.Started(b.gameObject)) continue;
                    touching.Add((a, b));
                    if (s_Touching.Contains((a, b)) || s_Touching.Contains((b, a))) continue;
                    PlayerLoop.Touch(a.gameObject, b);
                    PlayerLoop.Touch(b.gameObject, a);
                }
            s_Touching.Clear();
            s_Touching.UnionWith(touching);
        }

        class Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public (Vector2 min, Vector2 max) box;
        }

        // A falling body's solid collider that came down into a solid one that does not fall stops on
        // top of it (the highest, where several), its downward speed gone, and stands on it; the
        // friction of Unity's default material slows what slides there.
        static void Land(Rigidbody2D body, float dt, List<Shape> shapes, List<Shape> supports)
        {
            float fall = body.velocity.y * dt;
            float lift = 0;
            Collider2D ground = null;
            foreach (Shape own in shapes.Where(s => s.body == body && !s.collider.isTrigger))
            {
                var (min, max) = own.collider.box;
                // A round foot slides off a corner: it rests only with its centre over the support.
                float mid = (min.x + max.x) / 2;
                foreach (Shape s in supports)
                {
                    if (s.body == body || !Meet(own.collider, s.collider)) continue;
                    var (cmin, cmax) = s.box;
                    bool above = min.y - fall >= cmax.y - C_SKIN || (min.y + max.y) / 2 > (cmin.y + cmax.y) / 2;
                    bool over = own.collider is CircleCollider2D ? mid >= cmin.x && mid <= cmax.x : max.x > cmin.x && min.x < cmax.x;
                    if (over && min.y < cmax.y && above && cmax.y - min.y > lift)
                    {
                        lift = cmax.y - min.y;
                        ground = s.collider;
                    }
                }
            }
            if (ground == null) return;
            body.transform.position += new Vector3(0, lift, 0);
            body.velocity.y = 0;
            body.velocity.x = Math.Sign(body.velocity.x) * Math.Max(0, Math.Abs(body.velocity.x) - C_FRICTION * -gravity.y * body.gravityScale * dt);
            // It rides what a body moves (a lift, a belt), not what a script puts elsewhere.
            body.m_Ground = ground.attachedRigidbody != null ? ground : null;
            body.m_GroundAt = ground.transform.position;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        internal Vector2? m_MoveTo;
        internal Collider2D m_Ground;
        internal Vector3 m_GroundAt;

        public void AddForce(Vector2 force) => velocity += force * Time.C_STEP;
        public void AddTorque(float torque) => angularVelocity += torque * Time.C_STEP;
        public void MovePosition(Vector2 position) => m_MoveTo = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual bool Overlaps(Vector2 point, float radius) => false;
        internal virtual Vector2 extents => Vector2.zero;
        protected Vector2 center => transform.position + transform.rotation * offset;
        internal (Vector2 min, Vector2 max) box => (center - extents, center + extents);
        internal bool doomed => (m_DestroyAt >= 0 && m_DestroyAt <= Time.time) || (gameObject.m_DestroyAt >= 0 && gameObject.m_DestroyAt <= Time.time);

        // The body on this object or the nearest parent, which moves this collider.
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        internal bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle) return Overlaps(circle.center, circle.radius);
            if (this is CircleCollider2D) return other.Overlaps(center, extents.x);
            var (min, max) = box;
            var (omin, omax) = other.box;
            return max.x >= omin.x && min.x <= omax.x && max.y >= omin.y && min.y <= omax.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extents => size / 2;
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
        internal override Vector2 extents => new Vector2(radius, radius);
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
                foreach (MonoBehaviour mb in Live())
                    if (mb.enabled && mb.m_Started && mb) mb.Call("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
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

        internal static bool Started(GameObject g) => g.GetComponents<MonoBehaviour>().All(mb => mb.m_Started || !mb.enabled);

        // A contact: OnTriggerEnter2D, with the other's collider, to the target's scripts that have started.
        public static void Touch(GameObject target, Collider2D other)
        {
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
                if (mb.m_Started && mb.enabled) mb.Call("OnTriggerEnter2D", other);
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
