// The host: plays Unity's part. It builds each scene in code when the engine loads it, runs
// frames, and turns a person's typed actions, one command a line, into what Unity would deliver.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Reads one command per line and drives the engine: it loads scenes, delivers input, messages
    /// and contacts, and runs frames. After most commands that change the scene it runs one frame;
    /// show prints the state.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Tags that show prints under their own name, among the live objects it lists.
        /// </summary>
        static readonly string[] C_SHOWN_TAGS = { "Player", "Bazoka", "Helicopter", "Sphere" };
        readonly TextWriter m_Out;

        /// <summary>
        /// Engine log lines go to the same writer as show's output. Scene loads build through
        /// Scenes.Build, so this must run before any scene command. Both hooks are static, so the
        /// last Host made owns them.
        /// </summary>
        public Host(TextWriter output)
        {
            m_Out = output;
            Debug.s_Log = line => m_Out.WriteLine(line);
            PlayerLoop.s_SceneBuilder = Scenes.Build;
        }

        /// <summary>
        /// Runs until standard input ends.
        /// </summary>
        public static void Main()
        {
            var host = new Host(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
                host.Execute(line);
        }

        public void Execute(string line)
        {
            // Empty entries are dropped, so runs of spaces count as one; a blank line or a word
            // starting with # does nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            // Only missing words, unreadable numbers and failed lookups are reported, as a line of
            // output. Any other exception leaves Execute.
            try
            {
                switch (words[0])
                {
                    case "scene":
                        // One call to Frames runs the loading frame and, because the load
                        // happened, the new scene's first frame.
                        PlayerLoop.LoadScene(words[1]);
                        Frames(1);
                        break;
                    case "tap":
                        // An optional fourth word becomes the message's argument: 3 arrives as an
                        // int, 0.5 as a float, and other words as a string.
                        Find(words[1]).SendMessage(words[2], words.Length > 3 ? Parse(words[3]) : null);
                        Frames(1);
                        break;
                    case "press":
                        // The press, release and axis commands run no frame, so input set here is
                        // read by the next command that runs frames.
                        CnInputManager.Press(words[1]);
                        break;
                    case "release":
                        CnInputManager.Release(words[1]);
                        break;
                    case "axis":
                        CnInputManager.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                        break;
                    case "slide":
                        // Sets the slider's value as if dragged, then runs a frame.
                        Slider slider = Find(words[1]).GetComponent<Slider>() ?? throw new ArgumentException($"no slider on {words[1]}");
                        slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                        Frames(1);
                        break;
                    case "touch":
                        // Each object receives the other's collider, so the contact reaches both
                        // sides. If either object lacks a Collider2D, only the frame runs.
                        GameObject a = Find(words[1]), b = Find(words[2]);
                        Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
                        if (ca && cb)
                        {
                            PlayerLoop.Touch(a, cb);
                            PlayerLoop.Touch(b, ca);
                        }
                        Frames(1);
                        break;
                    case "frames":
                        // A count of zero or less runs no frame.
                        Frames(int.Parse(words[1]));
                        break;
                    case "show":
                        Show();
                        break;
                    case "pref":
                        // Parse decides the stored type: "3" is saved as an int, "0.5" or "1e3" as
                        // a float, and anything else as a string.
                        object value = Parse(words[2]);
                        if (value is int i) PlayerPrefs.SetInt(words[1], i);
                        else if (value is float f) PlayerPrefs.SetFloat(words[1], f);
                        else PlayerPrefs.SetString(words[1], (string)value);
                        break;
                    default:
                        m_Out.WriteLine($"unknown command: {words[0]}");
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                m_Out.WriteLine($"cannot {line}: {e.Message}");
            }
        }

        /// <summary>
        /// EndFrame follows each frame, including a frame that ran twice because of a load.
        /// </summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // A frame that loads a scene runs the new scene's first frame too, so that it shows.
                if (PlayerLoop.RunFrame()) PlayerLoop.RunFrame();
                CnInputManager.EndFrame();
            }
        }

        /// <summary>
        /// Tries int before float, so "3" stays an int. The invariant culture makes "." the decimal
        /// point on any machine.
        /// </summary>
        static object Parse(string word)
        {
            if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
            return word;
        }

        // An object by name, or by the path that show prints ("A/B[1]/C": [k] picks among siblings of one name).
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            var (name, index) = Segment(parts[0]);
            var roots = PlayerLoop.SceneObjects.Where(g => g.transform.parent == null && g.name == name).ToList();
            Transform t = index < roots.Count ? roots[index].transform : GameObject.Find(name)?.transform;
            foreach (string part in parts.Skip(1))
            {
                if (t == null) break;
                (name, index) = Segment(part);
                t = Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.name == name).ElementAtOrDefault(index);
            }
            return t != null ? t.gameObject : throw new ArgumentException($"no object {path}");
        }

        /// <summary>
        /// "Step[1]" gives ("Step", 1). A part with no name before "[", such as "[2]", is taken
        /// whole with index 0. A non-number in the brackets throws FormatException.
        /// </summary>
        static (string, int) Segment(string part)
        {
            int open = part.LastIndexOf('[');
            return open > 0 && part.EndsWith("]") ? (part.Substring(0, open), int.Parse(part.Substring(open + 1, part.Length - open - 2))) : (part, 0);
        }

        /// <summary>
        /// This is the inverse of Find. It adds [k] only where siblings share a name, counting
        /// roots among scene roots, so a path printed by show finds the same object while order is
        /// unchanged.
        /// </summary>
        public static string PathOf(Transform t)
        {
            var siblings = t.parent == null
                ? PlayerLoop.SceneObjects.Where(g => g.transform.parent == null).Select(g => g.transform).ToList()
                : Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).ToList();
            var same = siblings.Where(s => s.gameObject.name == t.gameObject.name).ToList();
            string name = same.Count > 1 ? $"{t.gameObject.name}[{same.IndexOf(t)}]" : t.gameObject.name;
            return t.parent == null ? name : PathOf(t.parent) + "/" + name;
        }

        // A box's left and right ends and its top, where it stands in the scene.
        public static (float left, float right, float top) Edges(BoxCollider2D box)
        {
            // The size is used as it stands. Example: Ground at (0, -3.5), 16 by 1, gives left -8,
            // right 8 and top -3.
            Vector3 at = box.transform.position + (Vector3)box.offset;
            return (at.x - box.size.x / 2, at.x + box.size.x / 2, at.y + box.size.y / 2);
        }

        // A live hazard that hurts on contact: a saw, a sword or bolt and a flame until they go out, a bomb, a Lightning lit or dark.
        static bool Hazard(GameObject g) => g.GetComponent<BladeController>() || g.GetComponent<BombController>() || g.GetComponent<Enemy.LightingController>()
            || ((g.GetComponent<Enemy.SwordController>() || g.GetComponent<Enemy.FlameController>()) && g.GetComponent<SpriteRenderer>().enabled);

        // Prints the screen: scene, camera, texts, panels, music, the rows that hold, the hazards, the live tagged objects and the saved preferences.
        void Show()
        {
            // Texts, audio, ground and the listed objects come from active objects only. Panels
            // and buttons are taken from all scene objects, so hidden ones still print with their
            // state.
            var live = PlayerLoop.SceneObjects.Where(g => g.activeInHierarchy).ToList();
            m_Out.WriteLine($"scene {PlayerLoop.s_SceneName}  time x{Time.timeScale}" + (Camera.main ? $"  camera at {Camera.main.transform.position}" : ""));
            foreach (GameObject g in live.Where(g => g.GetComponent<Text>() != null))
                m_Out.WriteLine($"  text {PathOf(g.transform)}: {g.GetComponent<Text>().text}");
            foreach (GameObject g in PlayerLoop.SceneObjects.Where(g => g.name.StartsWith("pnl") || g.name.StartsWith("Panel")))
                m_Out.WriteLine($"  panel {PathOf(g.transform)}: {(g.activeInHierarchy ? "shown" : "hidden")}");
            foreach (GameObject g in PlayerLoop.SceneObjects.Where(g => g.GetComponent<Button>() != null))
                m_Out.WriteLine($"  button {PathOf(g.transform)}: {(g.activeInHierarchy ? "shown" : "hidden")}{(g.GetComponent<Button>().enabled ? "" : ", off")}");
            foreach (AudioSource s in live.Select(g => g.GetComponent<AudioSource>()).Where(s => s != null))
                m_Out.WriteLine($"  audio {PathOf(s.transform)}: clip {s.clip?.name ?? "-"}{(s.isPlaying ? " playing" : "")}, volume {s.volume:0.##}, last {s.lastPlayed?.name ?? "-"}");
            // What holds: the solid rows of the ground layer in the camera's view, by their ends and top, one on its bottom edge (to the print's hundredth) included.
            Transform topLeft = Camera.main?.transform.Find("LeftWall"), bottomRight = Camera.main?.transform.Find("RightWall");
            // With no main camera, or no LeftWall under it, no ground is printed.
            var solid = topLeft ? live.Where(g => g.layer == Stages.C_GROUND).SelectMany(g => g.GetComponents<BoxCollider2D>()).Where(b => b.enabled && !b.isTrigger) : Enumerable.Empty<BoxCollider2D>();
            foreach (BoxCollider2D box in solid)
            {
                var (left, right, top) = Edges(box);
                // With the camera at the origin, the walls give a view from x -7.1 to 7.1 and y -4
                // to 4. Ground, with its top at -3 and bottom at -4, prints "from -8.00 to 8.00
                // top -3.00".
                if (right > topLeft.position.x && left < bottomRight.position.x && top > bottomRight.position.y - 0.005f && top - box.size.y < topLeft.position.y)
                    m_Out.WriteLine($"  ground {PathOf(box.transform)} from {left:0.00} to {right:0.00} top {top:0.00}");
            }
            foreach (GameObject g in live)
            {
                // The first match decides the kind: hazard, then tag, gem, bullet, enemy-bullet
                // and effect. Objects that match none are skipped.
                string kind = Hazard(g) ? "hazard" : C_SHOWN_TAGS.Contains(g.tag) ? g.tag : g.GetComponent<GemController>() ? "gem"
                    : g.GetComponent<BulletController>() ? "bullet" : g.GetComponent<EnemyFireController>() ? "enemy-bullet"
                    : g.GetComponent<EffectController>() ? "effect" : null;
                if (kind == null) continue;
                Rigidbody2D body = g.GetComponent<Rigidbody2D>();
                // Active direct children whose names end in "Anim"; at the start the player shows
                // only IdleAnim, because BuildPlayer hides the others.
                string anims = string.Join(" ", Enumerable.Range(0, g.transform.childCount).Select(g.transform.GetChild)
                    .Where(c => c.gameObject.activeSelf && c.gameObject.name.EndsWith("Anim")).Select(c => c.gameObject.name));
                // Velocity prints only when it is non-zero. A Player-tagged object is read for an
                // Armour child, which BuildPlayer makes.
                m_Out.WriteLine($"  {kind} {PathOf(g.transform)} at {g.transform.position}"
                    + (body && body.velocity != Vector2.zero ? $" velocity {body.velocity}" : "") + (anims != "" ? " " + anims : "")
                    + (g.tag == "Player" && g.transform.Find("Armour").gameObject.activeSelf ? " blinking" : ""));
            }
            // Prints every stored preference as key=value.
            m_Out.WriteLine("  prefs " + string.Join(", ", PlayerPrefs.s_Values.Select(p => $"{p.Key}={p.Value}")));
        }
    }
}
