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
                typeof(HoleController), typeof(ParachuteController), typeof(KnifeController), typeof(RifleController), typeof(BladeManController), typeof(TankController) }, typeof(ParachuteController) },
            new object[] { 4, "SnowView", new[] { typeof(Enemy.LightingController), typeof(HoleController), typeof(RifleController), typeof(FlyController),
                typeof(ParachuteController), typeof(BladeManController), typeof(VolcanoController) }, null },
            new object[] { 5, "ShipView", new[] { typeof(LaserTurretController), typeof(Enemy.LightingController), typeof(RifleController),
                typeof(ParachuteController), typeof(RiderController), typeof(KnifeController), typeof(BladeManController), typeof(BoatController) }, typeof(ParachuteController) },
            new object[] { 6, "JungleView", new[] { typeof(Enemy.WebController), typeof(Spider2Controller), typeof(Enemy.FlameController), typeof(RifleController),
                typeof(SpiderController), typeof(ParachuteController), typeof(KnifeController), typeof(BladeManController), typeof(ZeusController) }, null },
            new object[] { 3, "EnergyView", new[] { typeof(BladeController), typeof(LaserTurretController), typeof(NinjaController), typeof(SpiderController),
                typeof(ParachuteController), typeof(RifleController), typeof(BladeManController), typeof(CellController), typeof(LazerController) }, typeof(SpiderController) },
            new object[] { 7, "HangarView", new[] { typeof(BladeController), typeof(LaserTurretController), typeof(NinjaController), typeof(SpiderController),
                typeof(ParachuteController), typeof(RifleController), typeof(BladeManController), typeof(WaspController) }, null },
            new object[] { 8, "SkyfallView", new[] { typeof(BombController), typeof(LaserTurretController), typeof(GunnerController), typeof(HoleController),
                typeof(Rifle2Controller), typeof(NinjaController), typeof(BladeManController), typeof(CrabController) }, null },
            new object[] { 9, "RoyaltyView", new[] { typeof(VoyayerController), typeof(BladeController), typeof(LaserTurretController), typeof(NinjaController),
                typeof(SpiderController), typeof(RifleController), typeof(BladeManController), typeof(WormController) }, typeof(CroachController) },
            new object[] { 10, "TurbinView", new[] { typeof(CircleController), typeof(SliderController), typeof(BladeController), typeof(LaserTurretController),
                typeof(NinjaController), typeof(SpiderController), typeof(RifleController), typeof(BladeManController), typeof(WormController) }, typeof(Spider3Controller) },
        };

        [Theory]
        [MemberData(nameof(Stages))]
        public void StageRunsFromTheShopToItsClear(int level, string viewName, Type[] classes, Type troop)
        {
            // Holding his fire, so that the bosses live until their troops come.
            Run("pref Fire 0");
            StartStage(level);
            // Held blinking, as after a B gem, so that the run reaches the end.
            Weapon.m_BlindTime = 100000;
            Transform view = Host.Find(viewName).transform;
            Transform land = view.Find("LandStage"), trash = Camera.main.transform.Find("StageTrash");
            var seen = new HashSet<Type>();
            bool fired = false;
            bool climb = level % 10 == 3 || level % 10 >= 7 || level % 10 == 0;
            Transform sweep = Camera.main.transform.Find("StageSwitch");
            SphereController orb = null;
            // Walking right or climbing, with no typed contact, until the boss fight starts by itself.
            void Play()
            {
                if (climb) ClimbFrame(land);
                else Run("axis Horizontal 1", "frames 1");
                foreach (Transform t in Under(view))
                    seen.UnionWith(t.GetComponents<MonoBehaviour>().Select(c => c.GetType()));
                fired |= PlayerLoop.SceneObjects.Any(g => g.GetComponent<EnemyFireController>() != null);
                orb ??= Tagged("Sphere").Select(g => g.GetComponent<SphereController>()).FirstOrDefault();
            }
            for (int i = 0; i < 30000 && Game.m_BossState != GameController.C_BOSS_FIRE; i++) Play();
            Assert.Equal("BossAttack", Get<SoundController>("SoundView").m_MusicAudio.clip.name);
            Assert.Equal(level, orb.m_TargetStage);
            GameObject clear = Object.Instantiate(orb.m_BulletType.First(g => g.GetComponent<GemController>().m_BulletCode == "K"));
            clear.GetComponent<GemController>().m_TargetStage = orb.m_TargetStage;
            Until(() => Clearable(view).Any());
            Run("axis Horizontal 0", "frames 1", $"touch {Host.PathOf(clear.transform)} PlayerView", "frames 1");
            Assert.DoesNotContain(Clearable(view), g => !climb || g.transform.position.y < Camera.main.transform.Find("LeftWall").position.y);

            GameObject boss = Tagged("Helicopter")[0];
            // The boss's troops go under the stage's view, where its clear reaches them.
            if (troop != null) Until(() => Children(view).Any(t => t.GetComponents<MonoBehaviour>().Any(troop.IsInstanceOfType)), 3000);
            Shoot(boss.transform, 1000);
            Assert.Equal(2, Game.m_GameUnit);
            for (int i = 0; i < 30000 && (Game.m_BossState != GameController.C_BOSS_FIRE || !classes.All(seen.Contains)); i++) Play();
            Assert.Subset(seen, classes.ToHashSet());
            Assert.True(fired);
            if (climb)
            {
                Assert.True(Camera.main.transform.position.y > 10);
                if (sweep != null) Assert.DoesNotContain(Children(land), t => t.position.y < sweep.position.y - 1);
                else Assert.DoesNotContain(Children(land), t => t.position.y < trash.position.y);
            }
            else
            {
                Assert.True(Camera.main.transform.position.x > 10);
                Assert.DoesNotContain(Children(land), t => t.position.x < trash.position.x);
            }
            Until(() => Clearable(view).Any());
            Run("axis Horizontal 0", "frames 1");
            // Unless the player's own fire has already brought it down.
            foreach (GameObject last in Tagged("Helicopter").Take(1)) Shoot(last.transform, 1000);
            Run("frames 1");
            Assert.Equal(GameController.GAME_CONGA, Game.gameState);
            Assert.DoesNotContain(Clearable(view), g => !climb || g.transform.position.y < Camera.main.transform.Find("LeftWall").position.y);
            Assert.Equal(level + 1, PlayerPrefs.GetInt("Level"));
            Run("frames 75");
            Assert.True(Shown("Canvas/pnlReset"));
        }

        // Where the player died: the effect that his death leaves.
        static Vector3 DeathAt => PlayerLoop.SceneObjects.Last(g => g.name.StartsWith("PlayerDead")).transform.position;

        [Fact]
        public void ShowListsTheRowsTheHazardsAndTheBlinking()
        {
            StartStage(6);
            Run("show");
            string screen = m_Output.ToString();
            Assert.Contains("Player PlayerView at (-4.00, -2.50) IdleAnim blinking", screen);
            Assert.Matches(@"ground \S+ from -8\.00 to 8\.00 top -3\.00", screen);
            Assert.Matches(@"hazard JungleView/LandStage/\S+/Flame\(Clone\) at", screen);
            // On Ship: a Lightning while its beam is dark, and the hull with the view's bottom edge on its top.
            StartStage(5);
            Enemy.LightingController dark = PlayerLoop.SceneObjects.Select(g => g.GetComponent<Enemy.LightingController>()).First(l => l && !l.m_Laser.activeSelf);
            Camera.main.transform.position += new Vector3(0, Example.Stages.C_FLOOR - Camera.main.transform.Find("RightWall").position.y, 0);
            m_Output.GetStringBuilder().Clear();
            Run("show");
            screen = m_Output.ToString();
            Assert.Contains($"hazard {Host.PathOf(dark.transform)} at", screen);
            Assert.Matches(@"ground \S+ from \S+ to \S+ top -3\.00", screen);
        }

        [Fact]
        public void JungleFlameAndZeusBoltTakeALife()
        {
            StartStage(6);
            Run("axis Horizontal 1");
            Until(() => Text("Canvas/Lives") == "x2");
            // A flame that still burns where he died; then on to Zeus, waiting for the flames on his way to burn out.
            static bool Burning(float x, float y, float from, float to) => PlayerLoop.SceneObjects.Any(g => g.GetComponent<Enemy.FlameController>()
                && g.GetComponent<SpriteRenderer>().enabled && Math.Abs(g.transform.position.y - y) < 1 && g.transform.position.x - x is var d && d > from && d < to);
            Assert.True(Burning(DeathAt.x, DeathAt.y - 0.5f, -1.2f, 1.2f));
            Vector3 Foot() => Player.transform.position - new Vector3(0, 0.5f, 0);
            for (int i = 0; i < 5000 && Game.m_BossState != GameController.C_BOSS_FIRE; i++)
                Run($"axis Horizontal {(Burning(Foot().x, Foot().y, 0, 1.6f) ? 0 : 1)}", "frames 1");
            for (int i = 0; i < 5000 && Text("Canvas/Lives") == "x2"; i++)
                Run($"axis Horizontal {Math.Sign(Tagged("Helicopter")[0].transform.position.x - Player.transform.position.x)}", "frames 1");
            Assert.Equal("x1", Text("Canvas/Lives"));
            Assert.Contains(PlayerLoop.SceneObjects, g => g.name.StartsWith("Bolt") && Math.Abs(g.transform.position.x - DeathAt.x) < 0.5f);
        }

        [Fact]
        public void CityRiderAndTankTroopStandOnTheRowTheyArePutOn()
        {
            Run("pref Fire 0");
            StartStage(2);
            City.CityController city = Get<City.CityController>("CityView");
            // By their roots on the street's top: a Rider as City puts one on a row, a troop as the
            // Tank drops one at its Spawn, which City sets on the street.
            const float street = Example.Stages.C_FLOOR;
            GameObject rider = Object.Instantiate(city.m_EnemyTmpl.First(t => t.GetComponent<RiderController>()), new Vector3(3, street, 0), Quaternion.identity);
            GameObject troop = Object.Instantiate(city.m_BossTmpl.GetComponent<TankController>().m_ParaEnemy, new Vector3(5, street, 0), Quaternion.identity);
            Run("frames 50");
            Assert.Equal(street, rider.transform.position.y, 2);
            Assert.Equal(street, troop.transform.position.y, 2);
        }

        [Fact]
        public void RiflemenBeyondTheViewHoldTheirFire()
        {
            // Snow opens with riflemen on its rows just past the right edge; the player stands still.
            StartStage(4);
            float edge = Camera.main.transform.Find("RightWall").position.x;
            var riflemen = PlayerLoop.SceneObjects.Where(g => g.GetComponent<RifleController>()).ToList();
            Assert.NotEmpty(riflemen);
            for (int i = 0; i < 300; i++)
            {
                Run("frames 1");
                // A shot from one of them would show at the edge, on its way across the view.
                Assert.DoesNotContain(PlayerLoop.SceneObjects, g => g.GetComponent<EnemyFireController>() && g.transform.parent == Weapon.m_TrashView && g.transform.position.x > edge - 1);
            }
            Assert.All(riflemen, g => Assert.True(g.transform.position.x > edge));
        }

        [Fact]
        public void ShipBoatMovesOnWhenItsTroopsRunOutMidLot()
        {
            StartStage(5);
            Ship.ShipController ship = Get<Ship.ShipController>("ShipView");
            BoatController boat = Object.Instantiate(ship.m_BossTmpl, ship.m_LaneStage[1].position, Quaternion.identity).GetComponent<BoatController>();
            boat.SendMessage("SetTargetStage", 5);
            // Two troops left: the lot of four is cut short.
            boat.m_SpawnSize = 2;
            Until(() => boat.m_SpawnSize == 0, 2000);
            float x = boat.transform.position.x;
            Until(() => boat.transform.position.x < x - 1, 500);
        }

        [Fact]
        public void ShipTurretOnThePlayersRowFallsToHisShots()
        {
            StartStage(5);
            Run("axis Horizontal 1");
            GameObject turret = null;
            Until(() => (turret = Tagged("Bazoka").FirstOrDefault(g => g.name.StartsWith("Turret") && g.transform.parent.gameObject.name.StartsWith("Ground"))) != null);
            // It stands on his row, at the height of his shots, which take it down before he gets there.
            float x = turret.transform.position.x;
            Until(() => turret == null, 1000);
            Assert.True(Player.transform.position.x < x);
        }

        [Fact]
        public void ShipLightningHurtsOnItsOwnRowAndNotOnTheDeckAbove()
        {
            StartStage(5);
            Weapon.m_BlindTime = 100000;
            Run("pref Fire 0", "axis Horizontal 1");
            // A deck in view one row over the hull, and a spot on it a unit from any Lightning.
            const float hull = Example.Stages.C_FLOOR;
            var lights = PlayerLoop.SceneObjects.Select(g => g.GetComponent<Enemy.LightingController>()).Where(l => l);
            var decks = PlayerLoop.SceneObjects.Where(g => g.layer == Example.Stages.C_GROUND).SelectMany(g => g.GetComponents<BoxCollider2D>()).Select(Host.Edges);
            float x = float.NaN;
            Until(() => decks.Where(e => e.top == hull + 2 && e.right < Camera.main.transform.Find("RightWall").position.x)
                .SelectMany(e => Enumerable.Range(1, 12).Select(i => e.left + i * (e.right - e.left) / 13))
                .Where(p => !lights.Any(l => Math.Abs(l.transform.position.x - p) < 1)).Select(p => x = p).Any());
            Run("axis Horizontal 0");
            // A Lightning of the stage's placed on the hull under it, by its root as ShipController places it.
            GameObject template = Get<Ship.ShipController>("ShipView").m_EnemyTmpl.First(t => t.GetComponent<Enemy.LightingController>());
            Enemy.LightingController light = Object.Instantiate(template, new Vector3(x, hull, 0), Quaternion.identity).GetComponent<Enemy.LightingController>();
            // The troops about it shot, so that only its beam can hurt him.
            foreach (GameObject troop in Tagged("Bazoka").Where(g => Math.Abs(g.transform.position.x - x) < 4)) Shoot(troop.transform, 1000);
            Weapon.m_BlindTime = 0;
            // Standing on the deck over it while it comes on.
            Player.transform.position = new Vector3(x, hull + 2.5f, 0);
            Until(() => light.m_Laser.activeSelf, 200);
            Run("frames 10");
            Assert.Equal("x3", Text("Canvas/Lives"));
            // Walking into its beam on the hull.
            Player.transform.position = new Vector3(x - 1.5f, hull + 0.5f, 0);
            Until(() => !light.m_Laser.activeSelf, 200);
            Until(() => light.m_Laser.activeSelf, 200);
            Run("axis Horizontal 1");
            Until(() => Text("Canvas/Lives") == "x2", 50);
            Assert.InRange(DeathAt.x, x - 1, x);
        }
    }
}
