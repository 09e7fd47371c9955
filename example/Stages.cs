// The stage scenes: one builder for what every stage holds (GameView, PlayerView, SoundView,
// TrashView, the UI, the camera with its markers, the boss switch, the ground under the player's
// start) and each stage's own view with the templates that its controller fills.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Example.Scenes;

namespace Example
{
    public partial class Stages
    {
        public const int C_WATER = 4;
        public const int C_GROUND = 8;
        public const int C_PLAYER = 9;
        public const int C_FEET = 10;
        public const int C_ENEMY = 11;
        public const int C_SHOT = 12;
        public const int C_ENEMY_SHOT = 13;
        public const int C_SWITCH = 14;
        public const int C_SWEEP = 15;
        public const int C_GEM = 16;
        // A row's outline where its solid parts move: only the sweep meets it, and takes the row whole.
        public const int C_ROW = 17;
        // The project's layer collision matrix: the pairs of layers that meet; all others ignore each other.
        static readonly (int, int)[] C_MEETS = { (C_PLAYER, C_ENEMY), (C_PLAYER, C_ENEMY_SHOT), (C_PLAYER, C_GEM), (C_FEET, C_GROUND),
            (C_FEET, C_WATER), (C_ENEMY, C_SHOT), (C_ENEMY, C_GROUND), (C_ENEMY_SHOT, C_GROUND), (C_SWITCH, C_SWITCH), (C_SWEEP, C_GROUND), (C_SWEEP, C_ROW), (C_GEM, C_GROUND) };
        public const float C_FLOOR = -3f;

        public GameController m_Game;
        public Transform m_Camera;
        public GameObject m_Player;
        public Transform m_Trash;
        public Transform m_BossSwitch;
        public GameObject m_EnemyBullet;
        public GameObject m_Shell;

        // The named stage's builder, or null where there is no such stage.
        public static System.Action Build(string name) => name switch
        {
            "MainGame" => () => new Stages().Island(),
            "CityGame" => () => new Stages().City(),
            "SnowGame" => () => new Stages().Snow(),
            "ShipGame" => () => new Stages().Ship(),
            "JungleGame" => () => new Stages().Jungle(),
            "EnergyGame" => () => new Stages().Energy(),
            "HangarGame" => () => new Stages().Hangar(),
            "SkyfallGame" => () => new Stages().Skyfall(),
            "RoyaltyGame" => () => new Stages().Royalty(),
            "TurbinGame" => () => new Stages().Turbin(),
            _ => null,
        };

        public Transform Wall(string name) => m_Camera.Find(name);

        // A collider on a physics layer: solid, or a trigger that only reports contacts.
        public static T Collider<T>(Object owner, int layer, bool trigger = true) where T : Collider2D, new()
        {
            GameObject go = Owner(owner);
            go.layer = layer;
            T collider = Add<T>(go);
            collider.isTrigger = trigger;
            return collider;
        }

        public static BoxCollider2D Box(Object owner, int layer, float width, float height, bool trigger = true)
        {
            BoxCollider2D box = Collider<BoxCollider2D>(owner, layer, trigger);
            box.size = new Vector2(width, height);
            return box;
        }

        // A body that falls (gravity 1), or one that moves only as its velocity or its scripts say (0).
        public static Rigidbody2D Body(Object owner, float gravity = 0)
        {
            Rigidbody2D body = Add<Rigidbody2D>(Owner(owner));
            body.gravityScale = gravity;
            return body;
        }

        // Sets the named fields that the target's class has, as the scene's saved values would.
        public static void Wire(object target, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields)
                target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(target, value);
        }

        // A stage's view: its controller, LandStage, the lanes (one height each, a unit apart) and
        // the camera markers and orb that the stage controllers read.
        public T View<T>(string name, params float[] lanes) where T : MonoBehaviour, new()
        {
            GameObject view = Make(name);
            T stage = Add<T>(view);
            Wire(stage, ("m_GameController", m_Game), ("m_LandStage", Make("LandStage", view)),
                ("m_LaneStage", lanes.Select((y, i) => Make("Lane_" + i, view, i - 8f, y).transform).ToArray()),
                ("m_LandSpawn", Wall("StageSpawn")), ("m_LandTrash", Wall("StageTrash")), ("m_RightWall", Wall("RightWall")),
                ("m_BossSpawn", Wall("BossSpawn")), ("m_WeaponTmpl", Orb()), ("m_BossInterval", 8), ("m_LeftWall", Wall("LeftWall")));
            return stage;
        }

        // A climbing stage's view: its lanes ride with the camera (Lane1 right and low, Lane3 left
        // and high) over the scene's first rows (the ground at Lane1, ledges at Lane2 and Lane3
        // reaching toward the middle, a jump apart); the boss switch lies across the view at the
        // player's feet, and where the controller sweeps rows through it, a StageSwitch is below,
        // low enough that a row one lane under Lane1 stays for a player who drops a lane, and the
        // row he jumps from stays while the camera follows the jump up to two lanes. He respawns
        // over x, where every level has a row, just under the height that lifts the camera.
        public T Climb<T>(string name, float side = 5f, bool sweeps = true, float x = 0) where T : MonoBehaviour, new()
        {
            T stage = View<T>(name);
            Wire(stage, ("m_Lane1", Make("Lane1", m_Camera, side, C_FLOOR).transform), ("m_Lane2", Make("Lane2", m_Camera, 0, C_FLOOR + 2).transform),
                ("m_Lane3", Make("Lane3", m_Camera, -side, C_FLOOR + 4).transform));
            Wall("PlayerSpawn").localPosition = new Vector3(x, C_FLOOR + 2.6f, 0);
            foreach (Transform lane in new[] { Wall("Lane2"), Wall("Lane3") })
                Box(Make("Ledge", stage.transform.Find("LandStage"), lane.position.x * 0.6f, lane.position.y - 0.5f), C_GROUND, 4, 1, false);
            m_BossSwitch.GetComponent<BoxCollider2D>().size = new Vector2(16, 0.5f);
            m_BossSwitch.position = new Vector3(0, C_FLOOR, 0);
            if (!sweeps) return stage;
            GameObject sweep = Make("StageSwitch", m_Camera, 0, C_FLOOR - 6);
            Box(sweep, C_SWEEP, 16, 0.5f);
            Body(sweep);
            Add<StageSwitchController>(sweep).m_GameController = m_Game;
            return stage;
        }

        // The sea along the bottom of the view, on the water layer: what falls between the tiles swims,
        // and swims out onto the lowest tiles.
        void Sea() => Box(Make("Sea", m_Camera, 0, C_FLOOR - 0.8f), C_WATER, 40, 1, false);

        // The stage's camera controller, following the player.
        public T Follow<T>() where T : MonoBehaviour, new()
        {
            T camera = Add<T>(m_Camera.gameObject);
            Wire(camera, ("m_PlayerPost", m_Player.transform), ("m_PlayerBody", m_Player.transform.Find("Body")),
                ("m_GameController", m_Game), ("m_LeftWall", Wall("LeftWall")), ("m_BossSwitch", m_BossSwitch),
                ("m_PlayerSpawn", Wall("PlayerSpawn")), ("m_CamSpeed", 5f), ("m_CameraSpeed", 5f), ("m_Lane1", Wall("Lane1")),
                ("m_Lane2", Wall("Lane2")), ("m_Lane3", Wall("Lane3")));
            return camera;
        }

        // Evenly spaced ground (on the ground layer) or backdrop pieces that a camera wraps.
        public static GameObject[] Pieces(string name, float width, float y, bool ground, Object parent = null, bool upward = false)
        {
            var pieces = new GameObject[3];
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = upward ? Make(name, parent, 0, y + (i - 1) * width) : Make(name, parent, (i - 1) * width, y);
                if (!ground) continue;
                Box(pieces[i], C_GROUND, width, 1, false);
            }
            return pieces;
        }

        Stages()
        {
            GameObject cam = Make("Main Camera", null, 0, 0, "MainCamera");
            cam.transform.position = new Vector3(0, 0, -10);
            Add<Camera>(cam).orthographicSize = 4f;
            Make("LeftWall", cam, -7.1f, 4f);
            Make("RightWall", cam, 7.1f, -4f);
            // What a side stage drops left of it, by a row's left end, is out of view: rows are 6 wide at most.
            Make("StageTrash", cam, -13.5f, -6f);
            Make("StageSpawn", cam, 9f, 6f);
            Make("BossSpawn", cam, 5f, 0);
            Make("PlayerSpawn", cam, -4f, C_FLOOR + 0.5f);
            m_Camera = cam.transform;

            GameObject ground = Make("Ground", null, 0, C_FLOOR - 0.5f);
            Box(ground, C_GROUND, 16, 1, false);

            m_Trash = Add<TrashController>(Make("TrashView")).transform;
            SoundController sound = Add<SoundController>(Make("SoundView"));
            sound.m_MainAudio = Audio(sound.gameObject, null);
            sound.m_MusicAudio = Audio(Make("Music", sound), "StageTheme");

            GameObject view = Make("GameView");
            m_Game = Add<GameController>(view);
            m_Game.m_LevelController = Add<LevelController>(view);
            InputController input = Add<InputController>(view);
            LifeController life = Add<LifeController>(view);
            PictureController picture = Add<PictureController>(view);
            m_Game.m_LifeController = life;
            m_Game.m_SoundController = life.m_SoundController = picture.m_SoundController = sound;
            life.m_GameController = m_Game;
            picture.m_Exploison = Effect("Explosion");
            picture.m_NormExpl = Effect("NormExpl");
            picture.m_ExploisonXL = Effect("ExplosionXL");
            picture.m_PlayerDead = life.m_PlayerDead = Effect("PlayerDead");
            picture.m_EnemyDead = Effect("EnemyDead");
            picture.m_Blood = Effect("Blood");
            picture.m_Fire = Effect("Fire");

            BuildPlayer(sound);
            input.m_PlayerController = life.m_PlayerController = m_Player.GetComponent<PlayerController>();
            life.m_WeaponController = m_Game.m_WeaponController = m_Player.GetComponent<WeaponController>();
            life.m_PlayerPost = m_Player.transform.Find("Body");
            BuildUI(life);

            m_BossSwitch = Make("BossSwitch", null, -4f, 0).transform;
            Box(m_BossSwitch, C_SWITCH, 0.5f, 8);
            Body(m_BossSwitch);
            Add<BossSwitchController>(m_BossSwitch.gameObject);

            m_EnemyBullet = Bullet<EnemyFireController>("EnemyBullet");
            m_Shell = Bullet<EnemyFireController>("Shell", C_ENEMY_SHOT, 1);
        }

        // The layer collision matrix is the project's setting: set once, for every scene.
        static Stages()
        {
            foreach (var (a, b) in Enumerable.Range(0, 32).SelectMany(a => Enumerable.Range(a, 32 - a), (a, b) => (a, b)))
                Physics2D.IgnoreLayerCollision(a, b, !C_MEETS.Contains((a, b)) && !C_MEETS.Contains((b, a)));
        }

        public static GameObject Template(GameObject root) => PlayerLoop.Template(root);

        public static GameObject Effect(string name)
        {
            GameObject effect = Make(name);
            Add<SpriteRenderer>(effect);
            EffectController play = Add<EffectController>(effect);
            play.m_Tick = 0.1f;
            play.m_Speed = 1f;
            return Template(effect);
        }

        // A shot: its script, a body (straight, or falling in an arc with gravity 1) and a small trigger.
        public static GameObject Bullet<T>(string name, int layer = C_ENEMY_SHOT, float gravity = 0) where T : MonoBehaviour, new()
        {
            GameObject bullet = Make(name);
            Add<T>(bullet);
            Body(bullet, gravity);
            Collider<CircleCollider2D>(bullet, layer).radius = 0.1f;
            Add<SpriteRenderer>(bullet);
            return Template(bullet);
        }

        public static FrameAnimation Frames(string name, Object parent, float x = 0, float y = 0)
        {
            GameObject go = Make(name, parent, x, y);
            Add<SpriteRenderer>(go);
            FrameAnimation anim = Add<FrameAnimation>(go);
            anim.m_Speed = 1f;
            anim.m_Interval = 0.1f;
            return anim;
        }

        void BuildPlayer(SoundController sound)
        {
            m_Player = Make("PlayerView", null, -4f, C_FLOOR + 0.5f, "Player");
            Body(m_Player, 1);
            // His box, from his feet to 0.6 over his middle.
            Box(m_Player, C_PLAYER, 0.6f, 1.1f, false).offset = new Vector2(0, 0.05f);
            PlayerController player = Add<PlayerController>(m_Player);
            WeaponController weapon = Add<WeaponController>(m_Player);
            Serialized(player, "m_WhatIsWater", (LayerMask)(1 << C_WATER));
            player.speedMove = 3f;
            player.jumpForce = 500f;
            player.m_BlindInterval = 0.04f;
            player.m_GameController = weapon.m_GameController = m_Game;
            player.m_WeaponController = weapon;
            player.m_LeftWall = Wall("LeftWall");
            player.m_RightWall = Wall("RightWall");
            player.m_PlayerSpawn = Wall("PlayerSpawn");
            Feet(player, "jumpCheck", -0.5f);
            Add<SpriteRenderer>(Make("Armour", m_Player));
            Make("Body", m_Player, 0, 0.2f);
            Make("Hand", m_Player, 0, 0.2f);
            GameObject Anim(string name)
            {
                GameObject anim = Make(name, m_Player);
                Frames("Shoot", anim).m_Enable = false;
                return anim;
            }
            player.m_IdleAnim = Anim("IdleAnim");
            player.m_MoveAnim = Anim("MoveAnim");
            player.m_LandAnim = Anim("LandAnim");
            player.m_SwimAnim = Anim("SwimAnim");
            player.m_JumpAnim = Anim("JumpAnim");
            foreach (GameObject anim in new[] { player.m_MoveAnim, player.m_LandAnim, player.m_SwimAnim, player.m_JumpAnim })
                anim.SetActive(false);
            GameObject foot = Make("Foot", player.m_JumpAnim);
            Add<SpriteRenderer>(foot);
            JumpAnimation jump = Add<JumpAnimation>(foot);
            jump.m_Speed = 1f;
            jump.m_Interval = 0.1f;

            weapon.speedBullet = 10f;
            weapon.m_FireSpeed = 1f;
            weapon.m_FireInterval = 0.5f;
            weapon.m_FireFreqInterval = 0.05f;
            weapon.m_SoundController = sound;
            weapon.m_PlayerController = player;
            weapon.m_TrashView = m_Trash;
            // The muzzles stay within TrashController's margin of the player, so a player at a wall can shoot.
            weapon.m_ShootIdleStand = Make("ShootIdleStand", m_Player, 0.25f, 0.2f).transform;
            weapon.m_ShootRunMoveUp = Make("ShootRunMoveUp", m_Player, 0.25f, 0.5f).transform;
            weapon.m_ShootRunMoveDown = Make("ShootRunMoveDown", m_Player, 0.25f, -0.1f).transform;
            weapon.m_ShootLandStand = Make("ShootLandStand", m_Player, 0.25f, -0.3f).transform;
            weapon.m_ShootJump = Make("ShootJump", m_Player, 0.25f, 0).transform;
            weapon.m_ShootIdleStandUp = Make("ShootIdleStandUp", m_Player, 0.1f, 0.7f).transform;
            weapon.m_ShootIdleStandDown = Make("ShootIdleStandDown", m_Player, 0.1f, -0.5f).transform;
            weapon.m_ShootSwimStand = Make("ShootSwimStand", m_Player, 0.25f, -0.2f).transform;
            weapon.m_ShootSwimStandUp = Make("ShootSwimStandUp", m_Player, 0.1f, 0.3f).transform;
            weapon.m_ShootSwimMoveUp = Make("ShootSwimMoveUp", m_Player, 0.25f, 0.1f).transform;

            GameObject fire = Make("BulletF");
            Body(fire);
            Add<SpriteRenderer>(fire);
            foreach (var (x, y) in new[] { (0.3f, 0f), (-0.15f, 0.26f), (-0.15f, -0.26f) })
            {
                GameObject ball = Make("Ball", fire, x, y);
                Add<BulletController>(ball);
                Collider<CircleCollider2D>(ball, C_SHOT).radius = 0.1f;
            }
            weapon.m_BulletType = new[] { Bullet<BulletController>("BulletN", C_SHOT), Bullet<BulletController>("BulletM", C_SHOT),
                Template(fire), Bullet<BulletController>("BulletL", C_SHOT), Bullet<BulletController>("BulletS", C_SHOT) };
        }

        void BuildUI(LifeController life)
        {
            GameObject canvas = Make("Canvas");
            OptionController option = Add<OptionController>(canvas);
            m_Game.m_OptionController = option;
            m_Game.scoreText = Label("Score", canvas, "0");
            life.m_BloodText = Label("Lives", canvas);
            life.m_BloodBar = Add<Image>(Make("LifeBar", canvas));

            option.pnlPause = Make("pnlPause", canvas);
            option.pnlOption = Make("pnlOption", canvas);
            option.m_SliderMaster = Add<Slider>(Make("SliderMaster", option.pnlOption));
            option.m_SliderMusic = Add<Slider>(Make("SliderMusic", option.pnlOption));
            option.m_SliderSFX = Add<Slider>(Make("SliderSFX", option.pnlOption));
            option.pnlOption.SetActive(false);

            option.pnlGun = Make("pnlGun", canvas);
            option.m_STypeText = Label("SType", option.pnlGun);
            option.m_MTypeText = Label("MType", option.pnlGun);
            option.m_LTypeText = Label("LType", option.pnlGun);
            option.m_RTypeText = Label("RType", option.pnlGun);
            option.m_FTypeText = Label("FType", option.pnlGun);
            option.m_WeaponR = Add<Image>(Make("WeaponR", option.pnlGun));
            Button Weapon(string name)
            {
                GameObject button = Make(name, option.pnlGun);
                Add<Image>(button);
                return Add<Button>(button);
            }
            option.m_WeaponS = Weapon("WeaponS");
            option.m_WeaponL = Weapon("WeaponL");
            option.m_WeaponF = Weapon("WeaponF");
            option.m_WeaponM = Weapon("WeaponM");

            option.pnlReset = Make("pnlReset", canvas);
            option.m_LabelTitle = Label("Title", option.pnlReset, "STAGE CLEAR");
            option.m_ImgNoDead = Add<Image>(Make("ImgNoDead", option.pnlReset));
            option.m_ImgKill90 = Add<Image>(Make("ImgKill90", option.pnlReset));
            option.m_ImgStage = Add<Image>(Make("ImgStage", option.pnlReset));
            option.m_MarkNoDead = Add<Image>(Make("MarkNoDead", option.pnlReset));
            option.m_MarkKill90 = Add<Image>(Make("MarkKill90", option.pnlReset));
            option.m_MarkStage = Add<Image>(Make("MarkStage", option.pnlReset));
        }
    }
}
