using System;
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
            Run($"touch TrashView/Shot {Host.PathOf(target.transform)}");
        }

        protected static string Text(string path) => Host.Find(path).GetComponent<Text>().text;

        protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

        protected static bool Shown(string path) => Host.Find(path).activeInHierarchy;
    }
}
