using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // Each stage from the shop to its clear: lanes, units, orb, boss and result.
    public class StageTests : Play
    {
        // The enemies that the stage's OnEnemyClear reaches: tagged children of its tiles and of its view.
        static IEnumerable<GameObject> Clearable(Transform view) =>
            Children(view).Concat(Children(view.Find("LandStage")).SelectMany(Children)).Where(t => t.gameObject.tag == "Bazoka").Select(t => t.gameObject);

        static IEnumerable<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

        static IEnumerable<Transform> Under(Transform t) => Children(t).SelectMany(c => Under(c).Prepend(c));

        public static IEnumerable<object[]> Stages => new[]
        {
            new object[] { 2, "CityView", new[] { typeof(RiderController), typeof(BazodaController), typeof(GunnerController), typeof(Enemy.FlameController),
                typeof(ParachuteController), typeof(KnifeController), typeof(RifleController), typeof(BladeManController), typeof(TankController) } },
            new object[] { 4, "SnowView", new[] { typeof(Enemy.LightingController), typeof(HoleController), typeof(RifleController), typeof(FlyController),
                typeof(ParachuteController), typeof(BladeManController), typeof(VolcanoController) } },
            new object[] { 5, "ShipView", new[] { typeof(LaserTurretController), typeof(Enemy.LightingController), typeof(RifleController),
                typeof(ParachuteController), typeof(RiderController), typeof(KnifeController), typeof(BladeManController), typeof(BoatController) } },
            new object[] { 6, "JungleView", new[] { typeof(Enemy.WebController), typeof(Spider2Controller), typeof(Enemy.FlameController), typeof(RifleController),
                typeof(SpiderController), typeof(ParachuteController), typeof(KnifeController), typeof(BladeManController), typeof(WormController) } },
        };

        [Theory]
        [MemberData(nameof(Stages))]
        public void StageRunsFromTheShopToItsClear(int level, string viewName, Type[] classes)
        {
            StartStage(level);
            Transform view = Host.Find(viewName).transform;
            var seen = new HashSet<Type>();
            bool fired = false;
            Run("axis Horizontal 1");
            Until(() =>
            {
                foreach (Transform t in Under(view))
                    seen.UnionWith(t.GetComponents<MonoBehaviour>().Select(c => c.GetType()));
                fired |= PlayerLoop.SceneObjects.Any(g => g.GetComponent<EnemyFireController>() != null);
                return classes.All(seen.Contains) && Tagged("Sphere").Length > 0 && Tagged("Helicopter").Length > 0;
            }, 30000);
            Assert.True(fired);
            Assert.True(Camera.main.transform.position.x > 10);

            SphereController orb = Tagged("Sphere")[0].GetComponent<SphereController>();
            Assert.Equal(level, orb.m_TargetStage);
            GameObject clear = Object.Instantiate(orb.m_BulletType.First(g => g.GetComponent<GemController>().m_BulletCode == "K"));
            clear.GetComponent<GemController>().m_TargetStage = orb.m_TargetStage;
            Until(() => Clearable(view).Any());
            Run("axis Horizontal 0", "frames 1", $"touch {Host.PathOf(clear.transform)} PlayerView", "frames 1");
            Assert.Empty(Clearable(view));

            GameObject boss = Tagged("Helicopter")[0];
            Run($"touch BossSwitch {Host.PathOf(boss.transform)}/Switch", "frames 2");
            Assert.Equal("BossAttack", Get<SoundController>("SoundView").m_MusicAudio.clip.name);
            Shoot(boss.transform, 1000);
            Assert.Equal(2, Game.m_GameUnit);
            Run("axis Horizontal 1");
            Until(() => Tagged("Helicopter").Length > 0 && Clearable(view).Any());
            Run("axis Horizontal 0", "frames 1");
            Shoot(Tagged("Helicopter")[0].transform, 1000);
            Run("frames 1");
            Assert.Equal(GameController.GAME_CONGA, Game.gameState);
            Assert.Empty(Clearable(view));
            Assert.Equal(level + 1, PlayerPrefs.GetInt("Level"));
            Run("frames 75");
            Assert.True(Shown("Canvas/pnlReset"));
        }
    }
}
