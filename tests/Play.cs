using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // Drives the host as a person would, with the saved preferences of a fresh device.
    public abstract class Play
    {
        protected readonly StringWriter m_Output = new StringWriter();
        readonly Host m_Host;

        protected Play()
        {
            PlayerPrefs.s_Values.Clear();
            UnityEngine.Random.InitState(7);
            Time.timeScale = 1f;
            m_Host = new Host(m_Output);
            Run("release Jump", "release Fire2", "axis Horizontal 0", "axis Vertical 0", "frames 1");
        }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines) m_Host.Execute(line);
        }

        // From the shop (with its taps) into the stage of the saved Level.
        protected void StartStage(int level, params string[] shop)
        {
            Run($"pref Level {level}", "pref Cash 100", "scene GuideGame");
            Run(shop);
            Run("tap GuideView Start_Click");
        }

        protected static GameObject[] Tagged(string tag) => PlayerLoop.SceneObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        protected static GameController Game => Get<GameController>("GameView");

        protected static WeaponController Weapon => Get<WeaponController>("PlayerView");

        protected static PlayerController Player => Get<PlayerController>("PlayerView");

        protected void Until(Func<bool> done, int frames = 5000)
        {
            for (int i = 0; i < frames && !done(); i++) Run("frames 1");
            Assert.True(done());
        }

        // A shot of the given power, made from the weapon's own bullet, touching the target.
        protected void Shoot(Component target, int power)
        {
            GameObject shot = Object.Instantiate(Weapon.m_BulletType[0], target.transform.position, Quaternion.identity);
            shot.name = "Shot";
            shot.transform.parent = Weapon.m_TrashView;
            shot.GetComponent<BulletController>().m_Power = power;
            shot.GetComponent<BulletController>().m_Size = 1;
            // A contact reaches the shot once it has started, a frame after it is made.
            Run("frames 1", $"touch TrashView/Shot {Host.PathOf(target.transform)}");
        }

        // One frame of a climb, as a person plays it: standing, pick the lowest row within a jump
        // above, walk until it is within a jump's reach and jump; in the air, steer over it.
        protected void ClimbFrame(Transform land)
        {
            Transform player = Player.transform;
            float foot = player.position.y - 0.5f, x = player.position.x;
            BoxCollider2D under = Rows(land).FirstOrDefault(r => Math.Abs(Top(r) - foot) < 0.1f && x >= Left(r) && x <= Right(r));
            // On a row, or on the scene's ground; a rising step may leave him in his jump pose.
            bool standing = (under != null || Player.m_AnimState != PlayerController.C_PLAYER_JUMP) && Math.Abs(player.GetComponent<Rigidbody2D>().velocity.y) < 0.01f;
            if (standing)
            {
                // Rows that stay put first: what moves may carry him off.
                m_Target = Rows(land).Where(b => Top(b) > foot + 0.5f && Top(b) < foot + 4.5f).OrderBy(b => b.GetComponent<Rigidbody2D>() != null).ThenBy(Top)
                    .ThenBy(b => Math.Abs(Over(b, x) - x)).FirstOrDefault();
            }
            float dx = m_Target == null ? 0 : Over(m_Target, x) - x;
            // Jump within reach, or at the end of the row underfoot rather than walk off it.
            bool edge = under != null && (dx > 0 ? x > Right(under) - 0.5f : x < Left(under) + 0.5f);
            // On what moves he keeps still until it brings the target within reach.
            bool wait = standing && under?.GetComponent<Rigidbody2D>() != null && Math.Abs(dx) >= 1.5f;
            if (standing && m_Target != null && (Math.Abs(dx) < 1.5f || edge) && !wait) Run("press Jump");
            Run($"axis Horizontal {(Math.Abs(dx) < 0.1f || wait ? 0 : Math.Sign(dx))}", "frames 1", "release Jump");
        }

        BoxCollider2D m_Target;

        // What can be stood on among the rows: solid boxes, the rows' own or their moving parts'.
        static IEnumerable<BoxCollider2D> Rows(Transform land) => Enumerable.Range(0, land.childCount).Select(land.GetChild)
            .SelectMany(t => Rows(t).Prepend(t.GetComponent<BoxCollider2D>())).Where(b => b != null && b.enabled && !b.isTrigger);

        static float Left(BoxCollider2D box) => Host.Edges(box).left;

        static float Right(BoxCollider2D box) => Host.Edges(box).right;

        // The point of the row's top nearest to x, half a unit inside its ends.
        static float Over(BoxCollider2D box, float x) => Math.Clamp(x, Left(box) + 0.5f, Right(box) - 0.5f);

        static float Top(BoxCollider2D box) => Host.Edges(box).top;

        protected static string Text(string path) => Host.Find(path).GetComponent<Text>().text;

        protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

        protected static bool Shown(string path) => Host.Find(path).activeInHierarchy;
    }
}
