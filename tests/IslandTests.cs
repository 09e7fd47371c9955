/*
 * Drives the Island stage through the Play base. StartStage opens a numbered stage, optionally
 * after shop taps, and Run takes scripted input commands such as axis, press, frames, tap, touch,
 * slide and scene. Until advances frames until a condition holds. Assertions read the player,
 * weapon and game controllers, PlayerPrefs and UI text. Helpers such as Burst, Gap, Gem, Hit and
 * NextBoss wrap the waits that several tests share, so each test reads as a short sequence of
 * player actions followed by checks on the resulting state.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class IslandTests : Play
    {
        /// <summary>
        /// Counts every child of TrashView, whatever its name; Burst below counts only the ones
        /// named Bullet.
        /// </summary>
        static int Bullets => Weapon.m_TrashView.childCount;

        // Waits for the next burst and counts the shots that it leaves in TrashView.
        int Burst()
        {
            // Waiting for continuous fire and then for hold makes the count fall just after a
            // whole burst ends, not in the middle of one.
            Until(() => Weapon.m_FireState == WeaponController.C_FIRE_CONT);
            Until(() => Weapon.m_FireState == WeaponController.C_FIRE_HOLD);
            return Enumerable.Range(0, Weapon.m_TrashView.childCount).Select(Weapon.m_TrashView.GetChild)
                .Count(t => t.gameObject.name.StartsWith("Bullet"));
        }

        /// <summary>
        /// StartStage(11) is given shop taps, each a Move_Click to an index followed by a
        /// Buy_Click. The assertions expect these to leave the S weapon in hand, doubled bullet
        /// speed and one L in stock.
        /// </summary>
        [Fact]
        public void StageStartsWithLevelAmmoAndLives()
        {
            StartStage(11, "tap GuideView Buy_Click", "tap GuideView Move_Click 1", "tap GuideView Buy_Click", "tap GuideView Move_Click 3", "tap GuideView Buy_Click");
            Run("frames 1");
            Assert.Equal("MainGame", PlayerLoop.s_SceneName);
            Assert.Equal(2, Game.m_GameEnemy);
            Assert.Equal(1, Game.m_GameStage);
            Assert.Equal(WeaponController.FIRE_STYPE, Weapon.m_BulletIndex);
            Assert.Equal(WeaponController.C_SPEED_2X, Weapon.m_BulletSpeed);
            Assert.Equal(1, Game.GetBulletQty("L"));
            Assert.Equal("x3", Text("Canvas/Lives"));
            Assert.Equal(GameController.GAME_START, Game.gameState);
        }

        [Fact]
        public void JoystickMovesAimsLiesDownAndJumps()
        {
            StartStage(1);
            // A single frame runs before x is read, so only the ten frames that follow count
            // toward the expected shift.
            Run("axis Horizontal 1", "frames 1");
            float x = Player.transform.position.x;
            Run("frames 10");
            // Ten fixed steps at full axis. With a step of 0.02 and a speedMove of 5, for
            // instance, the expected shift is 10 × 0.02 × 5 = 1.
            Assert.Equal(x + 10 * Time.C_STEP * Player.speedMove, Player.transform.position.x, 3);
            Run("axis Horizontal -1", "frames 100");
            // A hundred frames to the left carry him to the left wall, which holds him at its x.
            Assert.Equal(Player.m_LeftWall.position.x, Player.transform.position.x, 3);
            Run("axis Horizontal 0", "axis Vertical 1", "frames 2");
            Assert.Equal(PlayerController.C_SHOOT_STANDUP, Player.m_ShootState);
            Run("axis Vertical -1", "frames 2");
            Assert.Equal(PlayerController.C_PLAYER_LAND, Player.m_AnimState);
            float ground = Player.transform.position.y;
            // He jumps from lying down: the axis is released and two frames run before Jump is
            // pressed.
            Run("axis Vertical 0", "frames 2", "press Jump", "frames 2");
            Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 0);
            Assert.True(Player.m_JumpAnim.activeSelf);
            // Gravity brings him back down onto the ground, where he stands.
            Until(() => Player.GetComponent<Rigidbody2D>().velocity.y < 0);
            Until(() => Player.m_IdleAnim.activeSelf, 200);
            Assert.Equal(ground, Player.transform.position.y, 3);
        }

        [Theory]
        [InlineData("N", 4)]
        [InlineData("M", 4)]
        [InlineData("F", 1)]
        [InlineData("L", 1)]
        [InlineData("S", 5)]
        public void EachWeaponFiresItsBurst(string gem, int shots)
        {
            StartStage(1);
            Run("frames 1");
            // N is the starting weapon and gets no OnChange. Every other code is switched to
            // through OnChange, then one burst is counted.
            if (gem != "N") Weapon.OnChange(gem);
            Assert.Equal(shots, Burst());
            // The F shot fires as a single object, and that object carries three children.
            if (gem == "F") Assert.Equal(3, Weapon.m_TrashView.GetChild(0).childCount);
        }

        // Frames between two bursts while Fire2 is held.
        int Gap()
        {
            // The first Until makes counting start at the start of a hold. The loop then runs one
            // frame per pass until the hold ends, so the result is that hold's length in frames.
            Until(() => Weapon.m_FireState == WeaponController.C_FIRE_HOLD);
            int frames = 0;
            for (; Weapon.m_FireState == WeaponController.C_FIRE_HOLD; frames++) Run("frames 1");
            return frames;
        }

        [Fact]
        public void Fire2FiresWhenAutoFireIsOffAndRapidFireDoublesTheRate()
        {
            StartStage(1);
            // The Fire preference is set first and the scene is then reloaded, so the new value is
            // in place when MainGame starts. With auto fire off, sixty frames leave TrashView
            // empty.
            PlayerPrefs.SetInt("Fire", 0);
            Run("scene MainGame", "frames 60");
            Assert.Equal(0, Bullets);
            Run("press Fire2", "frames 60");
            Assert.True(Bullets > 0);
            // The first gap is dropped because it may begin partway through a hold; the second is
            // the full slow gap.
            Gap();
            int slow = Gap();
            Weapon.OnChange("R");
            Gap();
            // R should halve the gap, give or take one frame. A slow gap of 20, for example,
            // accepts 9 to 11.
            Assert.InRange(Gap(), slow / 2 - 1, slow / 2 + 1);
        }

        [Fact]
        public void ShotEnemyDiesWithScoreAndEffect()
        {
            StartStage(11);
            Until(() => Tagged("Bazoka").Length > 0);
            Run("frames 1");
            EnemyController enemy = Tagged("Bazoka")[0].GetComponent<EnemyController>();
            int life = enemy.m_EnemyLife;
            // One life is left on purpose, so the kill below has to come from the spawned shot.
            Shoot(enemy, life - 1);
            Assert.True(enemy != null);
            // A shot that meets it in flight: the contact comes by itself.
            GameObject shot = Object.Instantiate(Weapon.m_BulletType[0], enemy.transform.position + new Vector3(-1, 0.6f, 0), Quaternion.identity);
            shot.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
            shot.GetComponent<BulletController>().m_Power = 1;
            shot.GetComponent<BulletController>().m_Size = 1;
            Run("frames 10");
            Assert.True(enemy == null);
            Assert.Equal((10 * 2 * 2).ToString(), Text("Canvas/Score"));
            Assert.Equal(1, Game.m_TtlKilled);
            Assert.Contains(PlayerLoop.SceneObjects, g => g.GetComponent<EffectController>() != null);
        }

        // A gem that falls where the player stands: he picks it up as it meets him.
        void Gem(string code)
        {
            var sphere = Get<Island.StageController>("StageView").m_WeaponTmpl.GetComponent<SphereController>();
            GameObject gem = Object.Instantiate(sphere.m_BulletType.First(g => g.GetComponent<GemController>().m_BulletCode == code),
                Player.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            gem.GetComponent<GemController>().m_TargetStage = 1;
            Until(() => gem == null, 100);
        }

        [Fact]
        public void ShotOrbDropsAGem()
        {
            StartStage(1);
            Run("axis Horizontal 1");
            Until(() => Tagged("Sphere").Length > 0);
            Run("frames 1");
            Shoot(Tagged("Sphere")[0].transform, 1);
            Assert.Single(PlayerLoop.SceneObjects, g => g.GetComponent<GemController>() != null);
        }

        [Fact]
        public void GemsChangeWeaponsGiveLifeBlinkAndClear()
        {
            StartStage(1);
            Run("frames 1");
            // The expected rules, in order: F switches the weapon; M while F is held only adds an
            // M to stock; S switches and puts the held F back into stock.
            Gem("F");
            Assert.Equal(WeaponController.FIRE_FTYPE, Weapon.m_BulletIndex);
            Gem("M");
            Assert.Equal(WeaponController.FIRE_FTYPE, Weapon.m_BulletIndex);
            Assert.Equal(1, Game.GetBulletQty("M"));
            Gem("S");
            Assert.Equal(WeaponController.FIRE_STYPE, Weapon.m_BulletIndex);
            Assert.Equal(1, Game.GetBulletQty("F"));
            Gem("R");
            Assert.Equal(WeaponController.C_SPEED_2X, Weapon.m_BulletSpeed);
            Gem("H");
            Assert.Equal("x4", Text("Canvas/Lives"));
            Run("frames 60");
            Gem("B");
            // Read in the frame after pickup, so one frame less than the full blink time is
            // accepted.
            Assert.InRange(Weapon.m_BlindTime, PlayerController.C_BLIND_TIME - 1, PlayerController.C_BLIND_TIME);
            Assert.True(Player.transform.Find("Armour").gameObject.activeSelf);
            Until(() => Tagged("Bazoka").Length > 0);
            // K is expected to clear the Bazokas under StageView; Bazokas elsewhere are not
            // checked.
            Gem("K");
            Run("frames 1");
            Assert.DoesNotContain(Tagged("Bazoka"), g => Host.PathOf(g.transform).StartsWith("StageView"));
        }

        [Fact]
        public void WeaponPanelShowsStockAndSwitches()
        {
            // Shop taps before the stage leave stock for the panel to show, starting at one L and
            // one M.
            StartStage(1, "tap GuideView Move_Click 1", "tap GuideView Buy_Click", "tap GuideView Buy_Click", "tap GuideView Move_Click 2", "tap GuideView Buy_Click");
            Run("frames 1", "tap Canvas Gun");
            Assert.True(Shown("Canvas/pnlGun"));
            Assert.Equal("1", Text("Canvas/pnlGun/LType"));
            Assert.Equal("1", Text("Canvas/pnlGun/MType"));
            // Choosing M puts it in hand and, going by the counts, sends the weapon held before
            // back to stock: L goes from 1 to 2 and M from 1 to 0. Choosing M a second time leaves
            // M in hand.
            Run("tap Canvas OnBulletChanged M");
            Assert.Equal(WeaponController.FIRE_MTYPE, Weapon.m_BulletIndex);
            Assert.Equal("2", Text("Canvas/pnlGun/LType"));
            Assert.Equal("0", Text("Canvas/pnlGun/MType"));
            Run("tap Canvas OnBulletChanged M");
            Assert.Equal(WeaponController.FIRE_MTYPE, Weapon.m_BulletIndex);
            Run("tap Canvas GunClose");
            Assert.False(Shown("Canvas/pnlGun"));
        }

        void Hit()
        {
            // The flying enemy's bullet is cloned and renamed Hit, because the touch command finds
            // objects by name and the clone would otherwise carry "(Clone)". The frame that runs
            // first lets the clone take part before the touch.
            GameObject bullet = Object.Instantiate(Get<Island.StageController>("StageView").m_EnemyTmpl[1].GetComponent<FlyController>().m_BulletType);
            bullet.name = "Hit";
            Run("frames 1", "touch Hit PlayerView");
        }

        [Fact]
        public void HitCostsALifeAndRespawnsBlinkingWithStockReArmed()
        {
            StartStage(1, "tap GuideView Move_Click 1", "tap GuideView Buy_Click", "tap GuideView Buy_Click");
            // The hit is only taken once the start-of-stage blink has ended.
            Until(() => Weapon.m_BlindTime == 0);
            // Thirty frames to the right move him off the spawn point, so the x check below shows
            // a real respawn.
            Run("axis Horizontal 1", "frames 30", "axis Horizontal 0");
            Hit();
            Assert.Equal("x2", Text("Canvas/Lives"));
            Assert.Equal(Player.m_PlayerSpawn.position.x, Player.transform.position.x, 3);
            Assert.True(Weapon.m_BlindTime > 0);
            Assert.Equal(WeaponController.FIRE_LTYPE, Weapon.m_BulletIndex);
            Assert.Equal(0, Game.GetBulletQty("L"));
            // A second hit during the respawn blink must not cost another life.
            Hit();
            Assert.Equal("x2", Text("Canvas/Lives"));
        }

        [Fact]
        public void LastLifeEndsTheGame()
        {
            StartStage(1);
            // Score is added before the last life goes. The Cash value checked below depends on
            // this score.
            Game.OnScore(250);
            for (int life = 0; life < 3; life++)
            {
                // Each of the three hits first waits for the blink from the previous respawn to
                // end.
                Until(() => Weapon.m_BlindTime == 0);
                Hit();
            }
            Assert.Equal("x0", Text("Canvas/Lives"));
            Assert.Equal(GameController.GAME_OVER, Game.gameState);
            Assert.Equal("GAME OVER", Text("Canvas/pnlReset/Title"));
            Assert.True(Shown("Canvas/pnlReset"));
            Assert.Equal(102, PlayerPrefs.GetInt("Cash"));
            Assert.True(CustomAds.isRewardLoaded());
        }

        // Walks right until the next boss's fight starts by itself, as the boss switch meets it.
        HeliController NextBoss()
        {
            // The walk stops only once a tagged helicopter exists and the boss state is firing;
            // one more frame runs with the axis at zero.
            Run("axis Horizontal 1");
            Until(() => Tagged("Helicopter").Length > 0 && Game.m_BossState == GameController.C_BOSS_FIRE);
            Run("axis Horizontal 0", "frames 1");
            return Tagged("Helicopter")[0].GetComponent<HeliController>();
        }

        [Fact]
        public void BossesFightAndTheSecondClearsTheStage()
        {
            StartStage(1);
            // A huge blink time keeps the player from being hit for the whole walk.
            Weapon.m_BlindTime = 100000;
            HeliController heli = NextBoss();
            Assert.Equal("BossAttack", Get<SoundController>("SoundView").m_MusicAudio.clip.name);
            Assert.Equal(GameController.C_BOSS_FIRE, Game.m_BossState);
            Shoot(heli, heli.m_EnemyLife);
            Assert.Equal(2, Game.m_GameUnit);
            Assert.Equal("StageTheme", Get<SoundController>("SoundView").m_MusicAudio.clip.name);

            heli = NextBoss();
            Until(() => Tagged("Bazoka").Length > 0);
            // The kill count is made equal to the spawn count before the second boss falls. The
            // clear state and mission results are asserted right after.
            Game.m_TtlKilled = Game.m_TtlSpawn;
            Shoot(heli, heli.m_EnemyLife);
            Run("frames 1");
            Assert.Equal(GameController.GAME_CONGA, Game.gameState);
            Assert.DoesNotContain(Tagged("Bazoka"), g => Host.PathOf(g.transform).StartsWith("StageView"));
            Assert.Equal(3, PlayerPrefs.GetInt("Medal1"));
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(2, PlayerPrefs.GetInt("Mission"));
            Assert.False(Shown("Canvas/pnlReset"));
            // The reset panel appears only after 75 more frames of the clear state.
            Run("frames 75");
            Assert.True(Shown("Canvas/pnlReset"));
            Run("tap Canvas Retry_Click", "frames 1");
            Assert.Equal("STAGE 2", Text("Canvas/GuideView/LabelLevel"));
        }

        [Fact]
        public void PauseStopsTimeAndSettingsAcceptOrCancel()
        {
            StartStage(1);
            Run("frames 1", "tap Canvas Pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Shown("Canvas/pnlPause"));
            Assert.False(Get<SoundController>("SoundView").m_MusicAudio.isPlaying);
            // With time scale at zero, full axis over ten frames must leave x exactly unchanged.
            Run("axis Horizontal 1", "frames 1");
            float x = Player.transform.position.x;
            Run("frames 10");
            Assert.Equal(x, Player.transform.position.x);
            Run("tap Canvas Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Get<SoundController>("SoundView").m_MusicAudio.isPlaying);

            // Set before Settings_Click, so the check below shows that the slider is filled from
            // the preference when the panel opens.
            PlayerPrefs.SetFloat("Music", 0.5f);
            Run("tap Canvas Settings_Click");
            Assert.Equal(0.5f, Get<UnityEngine.UI.Slider>("Canvas/pnlOption/SliderMusic").value);
            // Cancel must keep 0.5 even though the slider moved. The second round accepts 0.2,
            // which must be saved and must close the panel.
            Run("slide Canvas/pnlOption/SliderMusic 0.2");
            Run("tap Canvas CancelSettings");
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Music"));
            Run("tap Canvas Settings_Click");
            Run("slide Canvas/pnlOption/SliderMusic 0.2");
            Run("tap Canvas AcceptSettings");
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("Music"));
            Assert.False(Shown("Canvas/pnlOption"));
        }

        [Fact]
        public void RetryGoesToTheShopAndHomeToTheTitle()
        {
            StartStage(1);
            Run("tap Canvas Retry_Click");
            Assert.Equal("GuideGame", PlayerLoop.s_SceneName);
            Run("tap GuideView Start_Click", "tap Canvas Home_Click");
            Assert.Equal("LaunchGame", PlayerLoop.s_SceneName);
        }

        [Fact]
        public void IslandSpawnsTilesUnitsOrbsAndBossAheadAndDropsThemBehind()
        {
            StartStage(1);
            Weapon.m_BlindTime = 100000;
            var stage = Get<Island.StageController>("StageView");
            Transform land = stage.m_LandStage.transform;
            // Every child of the land stage is sorted by name into tiles or orbs. Any child not
            // named Tile(Clone) counts as an orb. Only a tile seen for the first time is checked
            // to appear at or right of the right wall. The loop stops when the boss appears, and
            // fired records whether any enemy fire was seen on the way.
            var tiles = new System.Collections.Generic.HashSet<Transform>();
            var orbs = new System.Collections.Generic.HashSet<Transform>();
            float camera = Camera.main.transform.position.x;
            bool fired = false;
            Run("axis Horizontal 1");
            Until(() =>
            {
                fired |= PlayerLoop.SceneObjects.Any(g => g.GetComponent<EnemyFireController>() != null);
                foreach (Transform t in Enumerable.Range(0, land.childCount).Select(land.GetChild))
                    if ((t.gameObject.name == "Tile(Clone)" ? tiles : orbs).Add(t) && t.gameObject.name == "Tile(Clone)")
                        Assert.True(t.position.x >= stage.m_RightWall.position.x);
                return Tagged("Helicopter").Length > 0;
            });
            // Up to the boss, the boss interval plus one tiles are expected, with a single orb,
            // rows at three heights, and at least one tile carrying an enemy.
            Assert.Equal(stage.m_BossInterval + 1, tiles.Count);
            Assert.Single(orbs);
            Assert.True(fired);
            Assert.Equal(3, tiles.Select(t => t.position.y).Distinct().Count());
            Assert.Contains(tiles, t => Enumerable.Range(0, t.childCount).Any(i => t.GetChild(i).GetComponent<EnemyController>() != null));
            Assert.True(Camera.main.transform.position.x > camera + 5);
            // A tile goes once it is out of view, its right end left of the view's left edge.
            var ends = tiles.Select(t => (tile: t, right: Host.Edges(t.GetComponent<BoxCollider2D>()).right)).ToList();
            Until(() => tiles.Any(t => t == null));
            Assert.All(ends.Where(e => e.tile == null), e => Assert.True(e.right < Camera.main.transform.Find("LeftWall").position.x));
            Assert.DoesNotContain(tiles, t => t != null && t.position.x < stage.m_LandTrash.position.x);
        }

        [Fact]
        public void WalkingOffARowsEndHeStandsReadyToJumpOrDrops()
        {
            StartStage(1);
            Weapon.m_BlindTime = 100000;
            Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
            Run("axis Horizontal 1");
            // Never held up at the end with his ground check finding nothing, where a jump is refused.
            Until(() =>
            {
                // In every frame until he starts to fall, he must never be held at zero vertical
                // speed in the jump state.
                Assert.False(body.velocity.y == 0 && Player.m_AnimState == PlayerController.C_PLAYER_JUMP);
                return body.velocity.y < 0;
            });
        }
    }
}
