// Enemy and boss templates that the stage controllers copy: each with its EnemyController (or
// VehicleController), the children and fields its class reads, numbers that make it move and fire,
// and blank art.
using UnityEngine;
using static Example.Scenes;

namespace Example
{
    public partial class Stages
    {
        // A unit's root: tag Bazoka, a collider and its EnemyController.
        public static GameObject Unit(string name, int type = 0, int life = 1)
        {
            GameObject unit = Make(name, null, 0, 0, GameController.C_TAG_ENEMY);
            Add<BoxCollider2D>(unit).size = new Vector2(0.6f, 1.2f);
            EnemyController enemy = Add<EnemyController>(unit);
            enemy.m_EnemyType = type;
            enemy.m_EnemyLife = life;
            enemy.m_EnemyPoint = 10;
            return unit;
        }

        public static Transform[] Posts(GameObject unit, int count)
        {
            var posts = new Transform[count];
            for (int i = 0; i < count; i++)
                posts[i] = Make("Fire" + i, unit, 0.4f, 0.3f * (1 - i)).transform;
            return posts;
        }

        public GameObject Bomb()
        {
            GameObject unit = Unit("Bomb", 1);
            Add<BombController>(unit);
            return Template(unit);
        }

        public GameObject Flyer()
        {
            GameObject unit = Unit("Flyer", 1);
            FlyController fly = Add<FlyController>(unit);
            Add<SpriteRenderer>(Make("Body", unit));
            fly.m_StateSpeed = 2f;
            fly.m_BulletType = m_EnemyBullet;
            fly.m_BulletSpeed = 4f;
            fly.m_AttackSpeed = 1f;
            fly.m_AttackInterval = 0.5f;
            fly.m_FirePost = Posts(unit, 3);
            fly.m_VertiOffset = 1.5f;
            fly.m_HorizOffset = 0.5f;
            return Template(unit);
        }

        public GameObject Gunner()
        {
            GameObject unit = Unit("Gunner");
            GunnerController gunner = Add<GunnerController>(unit);
            gunner.m_Spawn = Make("Spawn", unit, 0, -0.6f).transform;
            Make("Fire", unit, 0.3f, 0.3f);
            gunner.m_Body = Frames("Body", unit).transform;
            gunner.m_Foot = Frames("Foot", unit).transform;
            gunner.m_BulletBazoka = m_Shell;
            gunner.m_BulletForce = 3f;
            gunner.m_AttackSpeed = 1f;
            gunner.m_AttackInterval = 1f;
            gunner.m_MoveSpeed = 1f;
            return Template(unit);
        }

        public GameObject Bazooka()
        {
            GameObject unit = Unit("Bazooka");
            BazodaController bazooka = Add<BazodaController>(unit);
            Make("Spawn", unit, 0, -0.6f);
            bazooka.m_BodyStand = Make("Stand", unit);
            Add<SpriteRenderer>(Make("Body", bazooka.m_BodyStand));
            bazooka.m_BodySit = Make("Sit", unit);
            bazooka.m_FirePost = Posts(unit, 3);
            bazooka.bulletPrefab = m_Shell;
            bazooka.speedBullet = 4f;
            bazooka.m_StateSpeed = 1f;
            bazooka.m_StateInterval = 1f;
            bazooka.m_AttackSpeed = 1f;
            bazooka.m_AttackInterval = 0.5f;
            return Template(unit);
        }

        public GameObject Rifleman()
        {
            GameObject unit = Unit("Rifleman");
            RifleController rifle = Add<RifleController>(unit);
            Add<SpriteRenderer>(Make("Body", unit));
            Frames("Foot", unit);
            rifle.m_EnemySpeed = 1f;
            rifle.bulletPrefab = m_EnemyBullet;
            rifle.speedBullet = 4f;
            rifle.speedAttack = 1f;
            rifle.m_AttackFreq = 0.5f;
            rifle.m_FirePost = Posts(unit, 3);
            return Template(unit);
        }

        public GameObject Navy()
        {
            GameObject unit = Unit("Navy");
            Add<Rigidbody2D>(unit);
            ParachuteController navy = Add<ParachuteController>(unit);
            Serialized(navy, "m_WhatIsGround", (LayerMask)(1 << C_GROUND));
            Serialized(navy, "m_WhatIsWater", (LayerMask)(1 << C_WATER));
            navy.m_GroundCheck = Make("JumpCheck", unit, 0, -0.6f).transform;
            Add<CircleCollider2D>(navy.m_GroundCheck.gameObject).radius = 0.1f;
            navy.m_FloorCheck = Make("FloorCheck", unit, 0.5f, 1.5f).transform;
            navy.m_JumpAnim = Make("JumpAnim", unit);
            Frames("Foot", navy.m_JumpAnim);
            navy.m_MoveAnim = Make("MoveAnim", unit);
            Frames("Foot", navy.m_MoveAnim);
            Add<SpriteRenderer>(Make("Body", navy.m_MoveAnim));
            navy.m_SwimAnim = Make("SwimAnim", unit);
            Add<SpriteRenderer>(Make("Body", navy.m_SwimAnim));
            navy.m_Shoot = Make("Shoot", unit).transform;
            navy.m_FirePost = Posts(unit, 5);
            navy.m_SpeedMove = 1f;
            navy.m_JumpForce = 300f;
            navy.bulletPrefab = m_EnemyBullet;
            navy.speedBullet = 4f;
            navy.speedAttack = 1f;
            navy.m_AttackFreq = 0.5f;
            navy.m_FollowInterval = 1f;
            navy.m_FollowSpeed = 1f;
            return Template(unit);
        }

        public GameObject BladeMan()
        {
            GameObject unit = Unit("BladeMan");
            BladeManController blade = Add<BladeManController>(unit);
            blade.m_FirePost = Make("Fire", unit, 0.3f, 0).transform;
            blade.m_EnemySpeed = 1.5f;
            return Template(unit);
        }

        // A boss root: tag Helicopter, a collider, children Spawn and Fire, and the child trigger
        // that meets the boss switch.
        public static T Boss<T>(string name, int life = 10) where T : VehicleController, new()
        {
            GameObject boss = Make(name, null, 0, 0, GameController.C_TAG_BOSS);
            Add<BoxCollider2D>(boss).size = new Vector2(2, 1);
            T vehicle = Add<T>(boss);
            vehicle.m_EnemyLife = life;
            vehicle.m_EnemyPoint = 100;
            vehicle.m_BossBody = new[] { boss.transform };
            Make("Spawn", boss, 0, -0.5f);
            Make("Fire", boss, 0, -0.6f);
            Add<BoxCollider2D>(Make("Switch", boss));
            Template(boss);
            return vehicle;
        }

        public GameObject Heli(GameObject troop)
        {
            HeliController heli = Boss<HeliController>("Heli");
            heli.m_ParaEnemy = troop;
            heli.m_BulletType = m_EnemyBullet;
            heli.m_BulletSpeed = 3f;
            heli.m_SpeedAttack = 1f;
            heli.m_AttackFreq = 0.5f;
            heli.m_SpeedMove = 2f;
            heli.m_SpawnSpeed = 1f;
            heli.m_SpawnInterval = 0.5f;
            heli.m_SpawnSize = 3;
            return heli.gameObject;
        }

        // The weapon orb with its eight gems, weighted as SphereController rolls them.
        public GameObject Orb()
        {
            GameObject orb = Make("Orb", null, 0, 0, GameController.C_TAG_GEM);
            Add<CircleCollider2D>(orb);
            Add<SpriteRenderer>(orb);
            SphereController sphere = Add<SphereController>(orb);
            sphere.m_Force = 50f;
            sphere.m_Speed = 1f;
            sphere.m_Offest = 0.3f;
            sphere.m_BulletType = new GameObject[8];
            string[] codes = { "M", "F", "L", "S", "R", "B", "H", "K" };
            for (int i = 0; i < codes.Length; i++)
            {
                GameObject gem = Make("Gem" + codes[i]);
                Add<GemController>(gem).m_BulletCode = codes[i];
                Add<Rigidbody2D>(gem);
                Add<CircleCollider2D>(gem);
                Add<BoxCollider2D>(gem);
                Add<SpriteRenderer>(gem);
                sphere.m_BulletType[i] = Template(gem);
            }
            return Template(orb);
        }

        // A platform: its collider on the ground layer, with Left and Right on its top edge.
        public static GameObject Tile(string name, float width)
        {
            GameObject tile = Make(name);
            tile.layer = C_GROUND;
            BoxCollider2D box = Add<BoxCollider2D>(tile);
            box.size = new Vector2(width, 1);
            box.offset = new Vector2(width / 2, 0);
            Make("Left", tile, 0, 0.5f);
            Make("Right", tile, width, 0.5f);
            return Template(tile);
        }

        public static GameObject Prop(string name)
        {
            GameObject prop = Make(name);
            Add<SpriteRenderer>(prop);
            return Template(prop);
        }
    }
}
