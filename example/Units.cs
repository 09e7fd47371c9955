// Enemy and boss templates that the stage controllers copy: each with its EnemyController (or
// VehicleController), the children and fields its class reads, numbers that make it move and fire,
// and blank art.
using UnityEngine;
using static Example.Scenes;

namespace Example
{
    public partial class Stages
    {
        // A unit's root at its feet (the height a row places it at): tag Bazoka, a trigger on the
        // enemy layer above the feet and its EnemyController.
        public static GameObject Unit(string name, int type = 0, int life = 1)
        {
            GameObject unit = Make(name, null, 0, 0, GameController.C_TAG_ENEMY);
            // The box is 0.6 wide and 1.2 tall, and lifting it by 0.6 makes it span y 0 to 1.2.
            // That leaves the root on the box's bottom edge, at the feet.
            Box(unit, C_ENEMY, 0.6f, 1.2f).offset = new Vector2(0, 0.6f);
            EnemyController enemy = Add<EnemyController>(unit);
            // Only type and life vary by caller. For example, Bomb and Flyer pass type 1,
            // LaserTurret passes life 2 and Volcano passes type 2 with life 10. Every unit built
            // here is worth 10 points, against the 100 that Boss gives.
            enemy.m_EnemyType = type;
            enemy.m_EnemyLife = life;
            enemy.m_EnemyPoint = 10;
            return unit;
        }

        // A unit placed by its Spawn child (or its foot) at a row's top has its root at its middle.
        static Transform Spawn(GameObject unit)
        {
            // With no offset the 1.2-tall box is centred on the root and spans -0.6 to 0.6. This
            // undoes what Unit set, so it must run after Unit.
            unit.GetComponent<BoxCollider2D>().offset = Vector2.zero;
            // At -0.6 the child sits on the recentred box's bottom edge. A row that places the
            // unit by this child therefore still puts its feet on the row, with the root 0.6
            // above.
            return Make("Spawn", unit, 0, -0.6f).transform;
        }

        public static Transform[] Posts(GameObject unit, int count)
        {
            // The caller's count sets the array length, and every slot is filled by the loop
            // below.
            var posts = new Transform[count];
            for (int i = 0; i < count; i++)
                posts[i] = Make("Fire" + i, unit, 0.4f, 0.3f * (1 - i)).transform;
            return posts;
        }

        public GameObject Bomb()
        {
            // Type 1, and BombController is the only behaviour added; the unit gets no Body child
            // or art.
            GameObject unit = Unit("Bomb", 1);
            Add<BombController>(unit);
            return Template(unit);
        }

        public GameObject Flyer()
        {
            GameObject unit = Unit("Flyer", 1);
            FlyController fly = Add<FlyController>(unit);
            // The Body child holds the flyer's only sprite, at the root.
            Add<SpriteRenderer>(Make("Body", unit));
            fly.m_StateSpeed = 2f;
            fly.m_BulletType = m_EnemyBullet;
            fly.m_BulletSpeed = 4f;
            fly.m_AttackSpeed = 1f;
            fly.m_AttackInterval = 2f;
            // Three posts: 0.3 above, level with and 0.3 below the root, all 0.4 ahead.
            fly.m_FirePost = Posts(unit, 3);
            fly.m_VertiOffset = 1.5f;
            fly.m_HorizOffset = 0.5f;
            return Template(unit);
        }

        public GameObject Gunner()
        {
            GameObject unit = Unit("Gunner");
            GunnerController gunner = Add<GunnerController>(unit);
            // Spawn also recentres the collider, so Gunner's root ends at its middle rather than
            // its feet.
            gunner.m_Spawn = Spawn(unit);
            // Fire sits 0.3 ahead and 0.3 up, just above the recentred root.
            Make("Fire", unit, 0.3f, 0.3f);
            gunner.m_Body = Frames("Body", unit).transform;
            gunner.m_Foot = Frames("Foot", unit).transform;
            gunner.m_BulletBazoka = m_Shell;
            gunner.m_BulletForce = 3f;
            gunner.m_AttackSpeed = 1f;
            gunner.m_AttackInterval = 2f;
            gunner.m_MoveSpeed = 1f;
            return Template(unit);
        }

        public GameObject Bazooka()
        {
            GameObject unit = Unit("Bazooka");
            BazodaController bazooka = Add<BazodaController>(unit);
            // The returned Spawn transform is dropped here. The call is kept for its collider
            // recentring and the Spawn child it adds.
            Spawn(unit);
            // Stand carries the Body sprite, while Sit is left empty. Both are separate children
            // that the controller holds as GameObjects.
            bazooka.m_BodyStand = Make("Stand", unit);
            Add<SpriteRenderer>(Make("Body", bazooka.m_BodyStand));
            bazooka.m_BodySit = Make("Sit", unit);
            bazooka.m_FirePost = Posts(unit, 3);
            bazooka.bulletPrefab = m_Shell;
            bazooka.speedBullet = 4f;
            bazooka.m_StateSpeed = 1f;
            bazooka.m_StateInterval = 1f;
            bazooka.m_AttackSpeed = 1f;
            bazooka.m_AttackInterval = 2f;
            return Template(unit);
        }

        // A rifleman of either class: both walk between posts and fire in three directions.
        public GameObject Rifleman<T>(string name) where T : MonoBehaviour, new()
        {
            GameObject unit = Unit(name);
            T rifle = Add<T>(unit);
            Add<SpriteRenderer>(Make("Body", unit));
            Frames("Foot", unit);
            // T is only known to be a MonoBehaviour, so its fields cannot be reached by member
            // access here. Wire receives each field as a name and value pair, and these names must
            // match the fields of whichever class is passed as T.
            Wire(rifle, ("m_EnemySpeed", 1f), ("bulletPrefab", m_EnemyBullet), ("speedBullet", 4f), ("speedAttack", 1f),
                ("m_AttackFreq", 2f), ("m_FirePost", Posts(unit, 3)));
            return Template(unit);
        }

        public GameObject Navy()
        {
            // Lander recentres the collider on the root. Footed, at the end, moves the root back
            // down to the feet.
            GameObject unit = Lander("Navy");
            ParachuteController navy = Add<ParachuteController>(unit);
            // The mask has only the bit for layer C_WATER set, so one layer counts as water. The
            // same pattern gives m_WhatIsGround in Feet.
            Serialized(navy, "m_WhatIsWater", (LayerMask)(1 << C_WATER));
            // Feet puts JumpCheck at -0.6, on the bottom of the centred box, and also sets the
            // controller's ground mask.
            navy.m_GroundCheck = Feet(navy);
            // FloorCheck is 0.5 ahead and 1.5 up. Footed later raises it to 2.1.
            navy.m_FloorCheck = Make("FloorCheck", unit, 0.5f, 1.5f).transform;
            navy.m_JumpAnim = Make("JumpAnim", unit);
            Frames("Foot", navy.m_JumpAnim);
            navy.m_MoveAnim = Make("MoveAnim", unit);
            Frames("Foot", navy.m_MoveAnim);
            Add<SpriteRenderer>(Make("Body", navy.m_MoveAnim));
            navy.m_SwimAnim = Make("SwimAnim", unit);
            Add<SpriteRenderer>(Make("Body", navy.m_SwimAnim));
            // Only MoveAnim stays active, so the unit starts showing its walking feet and body.
            navy.m_JumpAnim.SetActive(false);
            navy.m_SwimAnim.SetActive(false);
            navy.m_Shoot = Make("Shoot", unit).transform;
            // Five posts, from 0.3 down to -0.9 in steps of 0.3, all 0.4 ahead.
            navy.m_FirePost = Posts(unit, 5);
            navy.m_SpeedMove = 1f;
            navy.m_JumpForce = 300f;
            navy.bulletPrefab = m_EnemyBullet;
            navy.speedBullet = 4f;
            navy.speedAttack = 1f;
            navy.m_AttackFreq = 2f;
            navy.m_FollowInterval = 1f;
            navy.m_FollowSpeed = 1f;
            // Footed moves every child present at this point. It has to run after the last child
            // is made, or any child added later would stay 0.6 too low.
            return Template(Footed(unit));
        }

        public GameObject BladeMan()
        {
            GameObject unit = Unit("BladeMan");
            BladeManController blade = Add<BladeManController>(unit);
            // BladeMan has a single fire point 0.3 ahead at root height and no Body or Foot
            // children.
            blade.m_FirePost = Make("Fire", unit, 0.3f, 0).transform;
            blade.m_EnemySpeed = 1.5f;
            return Template(unit);
        }

        // A unit that falls and walks: a body, and a foot (Feet) that lands.
        static GameObject Lander(string name, int type = 0)
        {
            GameObject unit = Unit(name, type);
            // The second argument is 1 for every lander built here. The only other call in the
            // code, from Footed's opposite, uses the default.
            Body(unit, 1);
            // A centred box spans -0.6 to 0.6. This matches Feet's default y of -0.6, which puts
            // the foot on the box's bottom edge.
            unit.GetComponent<BoxCollider2D>().offset = Vector2.zero;
            return unit;
        }

        // A lander that a row places by its root (City's Riders, the Tank's troops): its root moved
        // down to its foot, as Unit's is; a row that places it by its JumpCheck puts it as before.
        static GameObject Footed(GameObject unit)
        {
            // This puts back Unit's offset, so the box again spans 0 to 1.2 above the root.
            unit.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.6f);
            // Shifting every child by 0.6 keeps it in the same place relative to the box.
            // JumpCheck goes from -0.6 to 0, which puts it at the root, and a FloorCheck at 1.5
            // goes to 2.1.
            for (int i = 0; i < unit.transform.childCount; i++)
                unit.transform.GetChild(i).localPosition += new Vector3(0, 0.6f, 0);
            return unit;
        }

        // A boss root: tag Helicopter, a collider, children Spawn and Fire, and the child trigger
        // that meets the boss switch.
        public static T Boss<T>(string name, int life = 10) where T : VehicleController, new()
        {
            // A boss root has no parent and starts at the origin, tagged with the boss tag rather
            // than the enemy tag.
            GameObject boss = Make(name, null, 0, 0, GameController.C_TAG_BOSS);
            // The box is 2 wide and 1 tall and centred on the root, so it spans x -1 to 1 and y
            // -0.5 to 0.5.
            Box(boss, C_ENEMY, 2, 1);
            T vehicle = Add<T>(boss);
            vehicle.m_EnemyLife = life;
            vehicle.m_EnemyPoint = 100;
            // A single-element body list holding the root itself. Worm reads the root's box
            // separately through m_Body.
            vehicle.m_BossBody = new[] { boss.transform };
            // Spawn sits on the box's bottom edge at -0.5. Fire sits 0.1 lower, just under the
            // box. Tank, Boat, Wasp, Zeus and Worm look these children up by name, so renaming
            // either makes Find return null.
            Make("Spawn", boss, 0, -0.5f);
            Make("Fire", boss, 0, -0.6f);
            // The switch box is 12 wide and 1 tall and centred on the boss, so it reaches 6 to
            // each side on the switch layer.
            Box(Make("Switch", boss), C_SWITCH, 12, 1);
            // Template's return is not used. Callers reach the boss object through the returned
            // component's gameObject after setting their class's fields.
            Template(boss);
            return vehicle;
        }

        public GameObject Heli(GameObject troop)
        {
            HeliController heli = Boss<HeliController>("Heli");
            // The troop template comes from the caller. The heli drops m_SpawnSize of them, 3,
            // with 0.5 as the spawn interval.
            heli.m_ParaEnemy = troop;
            heli.m_BulletType = m_EnemyBullet;
            heli.m_BulletSpeed = 3f;
            heli.m_SpeedAttack = 1f;
            heli.m_AttackFreq = 2f;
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
            // The orb's own circle is on the enemy layer, while each gem's circle goes on the gem
            // layer.
            Collider<CircleCollider2D>(orb, C_ENEMY);
            Add<SpriteRenderer>(orb);
            SphereController sphere = Add<SphereController>(orb);
            sphere.m_Force = 200f;
            sphere.m_Speed = 1f;
            sphere.m_Offest = 0.3f;
            // The array length must stay equal to codes.Length. The loop fills slot i from code i,
            // so a longer codes array would index past the end.
            sphere.m_BulletType = new GameObject[8];
            string[] codes = { "M", "F", "L", "S", "R", "B", "H", "K" };
            for (int i = 0; i < codes.Length; i++)
            {
                // Each gem is its own root, named Gem plus its code, for example GemM or GemK, and
                // carries that code in GemController.
                GameObject gem = Make("Gem" + codes[i]);
                Add<GemController>(gem).m_BulletCode = codes[i];
                Body(gem, 1);
                Collider<CircleCollider2D>(gem, C_GEM);
                Box(gem, C_GEM, 0.5f, 0.5f, false);
                Add<SpriteRenderer>(gem);
                // The gem template is stored in the orb's array, not returned separately. The
                // array order follows the codes order.
                sphere.m_BulletType[i] = Template(gem);
            }
            return Template(orb);
        }

        // A platform: its collider on the ground layer, with Left and Right on its top edge.
        public static GameObject Tile(string name, float width)
        {
            GameObject tile = Make(name);
            // Shifting the box by width / 2 makes it span x 0 to width and y -0.5 to 0.5. For
            // width 4, the box is centred at (2, 0).
            Box(tile, C_GROUND, width, 1, false).offset = new Vector2(width / 2, 0);
            // Left at (0, 0.5) and Right at (width, 0.5) are the top corners. With width 4, Right
            // is at (4, 0.5).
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

        // A ground check child with its solid circle, the foot, whose bottom is at the check.
        static Transform Feet(Component unit, string name = "JumpCheck", float y = -0.6f)
        {
            // The foot is a child of the component's object, at (0, y). Collider receives false
            // here, as Box does for solid colliders elsewhere in this code.
            CircleCollider2D foot = Collider<CircleCollider2D>(Make(name, unit, 0, y), C_FEET, false);
            foot.radius = 0.1f;
            // Raising the circle by its radius puts its bottom on the child's origin. With radius
            // 0.1 the circle spans y 0 to 0.2 above the check point.
            foot.offset = new Vector2(0, foot.radius);
            // The ground mask is set on the same component that receives the foot, by field name.
            // Each controller passed in must therefore have a field called m_WhatIsGround.
            Serialized(unit, "m_WhatIsGround", (LayerMask)(1 << C_GROUND));
            return foot.transform;
        }

        public GameObject Rider()
        {
            // Type 1 here, while Navy and Knife use the default type.
            GameObject unit = Lander("Rider", 1);
            RiderController rider = Add<RiderController>(unit);
            rider.m_GroundCheck = Feet(rider);
            rider.m_FloorCheck = Make("FloorCheck", unit, 0.5f, 1.5f).transform;
            Add<SpriteRenderer>(Make("Body", unit));
            // Wheel and HozPost start 0.4 below the centre. Footed raises them to 0.2 above the
            // root, and UpPost from -0.2 to 0.4.
            rider.m_Wheel = Make("Wheel", unit, 0, -0.4f).transform;
            rider.m_HozPost = Make("HozPost", unit, 0, -0.4f).transform;
            rider.m_UpPost = Make("UpPost", unit, 0.2f, -0.2f).transform;
            rider.m_SpeedMove = 2f;
            rider.m_JumpForce = 300f;
            rider.m_FollowInterval = 1f;
            rider.m_FollowSpeed = 1f;
            return Template(Footed(unit));
        }

        public GameObject Sword(string name = "Sword")
        {
            // Bullet builds the named template with the given controller. The controller is
            // fetched again so its timing can be set.
            GameObject sword = Bullet<Enemy.SwordController>(name);
            Enemy.SwordController hurt = sword.GetComponent<Enemy.SwordController>();
            // Every template that uses a sword shares these timings: Knife, Ninja, Crab's Claw and
            // Zeus's Bolt. Each call still makes its own template.
            hurt.m_FireSpeed = 1f;
            hurt.m_FireInterval = 0.5f;
            return sword;
        }

        public GameObject Knife()
        {
            // The Knife template is named Ninja, the same name Ninja() uses. It is not passed
            // through Footed, so its root stays at its middle.
            GameObject unit = Lander("Ninja");
            KnifeController knife = Add<KnifeController>(unit);
            knife.m_GroundCheck = Feet(knife);
            knife.m_FloorCheck = Make("FloorCheck", unit, 0.5f, 1.5f).transform;
            // FireCheck is 3 ahead and 1.5 below the centre, under and in front of the unit.
            knife.m_FireCheck = Make("FireCheck", unit, 3f, -1.5f).transform;
            knife.m_SwordPost = Make("SwordPost", unit, 0.4f, 0).transform;
            knife.m_IdleAnim = Make("IdleAnim", unit);
            knife.m_RunAnim = Make("RunAnim", unit);
            // Jump and fire animations come from Frames, while idle and run are plain children.
            knife.m_JumpAnim = Frames("JumpAnim", unit).gameObject;
            knife.m_FireAnim = Frames("FireAnim", unit).gameObject;
            knife.m_SwordTmpl = Sword();
            knife.m_SwordSpeed = 4f;
            knife.m_StateSpeed = 1f;
            knife.m_StateInterval = 2f;
            knife.m_AttackSpeed = 1f;
            knife.m_AttackInterval = 2f;
            knife.m_FollowSpeed = 1f;
            knife.m_FollowInterval = 1f;
            knife.m_JumpForce = 300f;
            knife.m_RunSpeed = 1.5f;
            return Template(unit);
        }

        public static GameObject Flame()
        {
            GameObject flame = Make("Flame");
            // The flame hurts through its own 1 by 1 box on the enemy-shot layer and carries no
            // EnemyController.
            Box(flame, C_ENEMY_SHOT, 1, 1);
            Add<SpriteRenderer>(flame);
            Enemy.FlameController burn = Add<Enemy.FlameController>(flame);
            // It burns once: long enough for a walking player to reach the row it stands on.
            burn.m_FlameAnim = Arts("Flame", 10);
            burn.m_FlameSpeed = 1f;
            burn.m_FlameInterval = 1f;
            return Template(flame);
        }

        // A hazard that a unit switches on and off: it hurts the player and stays.
        static GameObject Laser(Object unit, float height = 2)
        {
            // The child is raised by half its height, so its box rises from the parent's origin.
            // At the default height 2 it is centred at 1 and spans 0 to 2.
            GameObject laser = Make("Laser", unit, 0, height / 2);
            Box(laser, C_ENEMY_SHOT, 0.3f, height);
            Add<EnemyFireController>(laser).m_IsDestroy = true;
            // The laser starts inactive, and only its owner's controller switches it on.
            laser.SetActive(false);
            return laser;
        }

        public static GameObject Lightning()
        {
            GameObject unit = Make("Lightning");
            // Lightning has no collider or EnemyController of its own. Spawn at -0.6 places it for
            // a row, and the laser child is the only part that hurts.
            Make("Spawn", unit, 0, -0.6f);
            Enemy.LightingController light = Add<Enemy.LightingController>(unit);
            // Its beam fills the gap up to the row above, which lies two over the row it stands on.
            light.m_Laser = Laser(unit, 1);
            light.m_StateInterval = 1f;
            light.m_StateSpeed = 1f;
            return Template(unit);
        }

        public static GameObject LaserTurret()
        {
            // Its root and Spawn at its foot: a row places it by either on its top.
            GameObject unit = Unit("Turret", 1, 2);
            // Spawn at (0, 0) coincides with the root, which Unit left at the feet.
            Make("Spawn", unit);
            LaserTurretController turret = Add<LaserTurretController>(unit);
            // The turret controller gets the same EnemyController that Unit added, so both act on
            // one life of 2.
            turret.m_EnemyController = unit.GetComponent<EnemyController>();
            // The laser keeps its default height of 2, so it rises from the turret's feet to 2
            // above.
            turret.m_Laser = Laser(unit);
            turret.m_StateInterval = 1f;
            turret.m_StateSpeed = 1f;
            return Template(unit);
        }

        public GameObject Hole()
        {
            GameObject unit = Unit("Hole", 1);
            HoleController hole = Add<HoleController>(unit);
            Add<SpriteRenderer>(Make("Body", unit));
            // The shell leaves from 0.5 above the root at a fire angle of 45.
            hole.m_FirePost = Make("Fire", unit, 0, 0.5f).transform;
            hole.m_BulletTmpl = m_Shell;
            hole.m_StateSpeed = 1f;
            hole.m_StateInterval = 1f;
            hole.m_AnimSpeed = 1f;
            hole.m_AnimInterval = 0.1f;
            hole.m_FireAngle = 45f;
            return Template(unit);
        }

        public GameObject Web()
        {
            GameObject web = Make("Web");
            Enemy.WebController nest = Add<Enemy.WebController>(web);
            // The two corners mark out an area 3 wide and 2 tall, from x -1.5 to 1.5 and y 0 to 2
            // around the web's root.
            nest.m_TopLeft = Make("TopLeft", web, -1.5f, 2f).transform;
            nest.m_BottomRight = Make("BottomRight", web, 1.5f, 0).transform;
            nest.m_SpawnSize = 2;
            // The spider is a separate root. It is kept only as the web's m_Spider2 template, and
            // the web spawns 2 of them.
            GameObject spider = Unit("Spider2");
            Body(spider);
            Spider2Controller jump = Add<Spider2Controller>(spider);
            // The jump controller is linked to the spider's own EnemyController, as LaserTurret's
            // is.
            jump.m_EnemyController = spider.GetComponent<EnemyController>();
            jump.m_Force = 2f;
            jump.m_MoveInterval = 1f;
            jump.m_MoveSpeed = 1f;
            nest.m_Spider2 = Template(spider);
            return Template(web);
        }

        public static GameObject Spider(string name = "Spider")
        {
            GameObject unit = Unit(name, 1);
            // Only an Animator and the controller are added, with no sprite or art.
            Add<Animator>(unit);
            Add<SpiderController>(unit).m_EnemySpeed = 1f;
            return Template(unit);
        }

        public GameObject Tank(GameObject troop)
        {
            TankController tank = Boss<TankController>("Tank");
            tank.m_ParaEnemy = troop;
            // This relies on the Spawn child that Boss made at -0.5.
            tank.m_SpawnPost = tank.transform.Find("Spawn");
            tank.m_SpeedMove = 1f;
            tank.m_SpawnSpeed = 1f;
            tank.m_SpawnInterval = 1f;
            tank.m_SpawnSize = 10;
            tank.m_StateInterval = 3f;
            tank.m_StateSpeed = 1f;
            // Both wheels sit on the box's bottom edge at -0.5, 0.6 to either side of centre. Each
            // spins through its own RotateAnimation at speed 2.
            tank.m_Wheels = new[] { Make("Wheel", tank, -0.6f, -0.5f).transform, Make("Wheel", tank, 0.6f, -0.5f).transform };
            foreach (Transform wheel in tank.m_Wheels) Add<RotateAnimation>(wheel.gameObject).m_Speed = 2f;
            return tank.gameObject;
        }

        public GameObject Volcano()
        {
            // Volcano is built from Unit, not Boss, so it has Unit's 0.6 by 1.2 box and an
            // EnemyController. Its tag is changed to the boss tag on the next line.
            GameObject boss = Unit("Volcano", 2, 10);
            boss.tag = GameController.C_TAG_BOSS;
            // Spawn recentres the box and adds Spawn at -0.6, so the root ends at the middle.
            Spawn(boss);
            Make("Fire", boss, 0, 0.5f);
            // The same 12 by 1 switch trigger that Boss adds to its roots.
            Box(Make("Switch", boss), C_SWITCH, 12, 1);
            VolcanoController volcano = Add<VolcanoController>(boss);
            volcano.m_BulletBazoka = m_Shell;
            volcano.m_BulletForce = 3f;
            volcano.m_StateSpeed = 2f;
            // The direction is set to -1 here, while every other template leaves its controller's
            // default.
            volcano.m_EnemyDirect = -1;
            return Template(boss);
        }

        public GameObject Boat(GameObject troop)
        {
            BoatController boat = Boss<BoatController>("Boat");
            boat.m_NavyEnemy = troop;
            // Left and Right are 1.5 from centre, 0.5 beyond the boss box's half-width of 1.
            boat.m_Left = Make("Left", boat, -1.5f, 0).transform;
            boat.m_Right = Make("Right", boat, 1.5f, 0).transform;
            // Spawn and Fire are found by the names Boss gave them.
            boat.m_Spawn = boat.transform.Find("Spawn");
            boat.m_Fire = boat.transform.Find("Fire");
            boat.m_SpawnSpeed = 1f;
            boat.m_SpawnInterval = 0.5f;
            // A supply of troops that outlasts the fight: the boat drops them until it sinks.
            boat.m_SpawnSize = 1000;
            boat.m_MoveSpeed = 1f;
            boat.m_AttackSpeed = 1f;
            boat.m_AttackInterval = 2f;
            boat.m_BulletType = m_Shell;
            boat.m_BulletForce = 3f;
            return boat.gameObject;
        }

        public GameObject Worm(GameObject spawn)
        {
            WormController worm = Boss<WormController>("Worm");
            worm.m_SpawnEnemy = spawn;
            worm.m_AnimBody = Add<SpriteRenderer>(Make("Body", worm));
            // This is the 2 by 1 box that Boss added to the root.
            worm.m_Body = worm.GetComponent<BoxCollider2D>();
            // It spits down from its head, 2 over its centre, at the player on the floor that it rises from.
            worm.m_Fire = worm.transform.Find("Fire").gameObject;
            // This moves Boss's Fire child from -0.6 to 2 above the centre. It must come after
            // Find.
            worm.m_Fire.transform.localPosition = new Vector3(0, 2, 0);
            worm.m_BulletType = m_EnemyBullet;
            worm.m_BulletForce = 3f;
            worm.m_AnimSpeed = 1f;
            worm.m_AnimInterval = 0.1f;
            worm.m_StateSpeed = 1f;
            worm.m_StateInterval = 1f;
            worm.m_SpawnSpeed = 1f;
            worm.m_SpawnInterval = 1f;
            worm.m_SpawnSize = 3;
            worm.m_AttackSpeed = 1f;
            worm.m_AttackInterval = 1f;
            return worm.gameObject;
        }

        public static GameObject Croach()
        {
            GameObject unit = Unit("Croach");
            // Attack sits 0.3 above the feet-level root that Unit leaves.
            Make("Attack", unit, 0, 0.3f);
            Add<CroachController>(unit).m_EnemySpeed = 1f;
            return Template(unit);
        }

        public static GameObject Saw()
        {
            GameObject saw = Make("Saw");
            Box(saw, C_ENEMY_SHOT, 1, 1);
            // The Spin child made by Frames is also the value handed to BladeController.
            Add<BladeController>(saw).m_AnimController = Frames("Spin", saw);
            return Template(saw);
        }

        public GameObject Ninja()
        {
            GameObject unit = Unit("Ninja");
            // The sprite goes on the root itself, while Body at 0.3 up is a plain child.
            Add<SpriteRenderer>(unit);
            NinjaController ninja = Add<NinjaController>(unit);
            ninja.m_Body = Make("Body", unit, 0, 0.3f).transform;
            // FireUp and FireDown are 1.5 above and below the root.
            ninja.m_FireUp = Make("FireUp", unit, 0, 1.5f).transform;
            ninja.m_FireDown = Make("FireDown", unit, 0, -1.5f).transform;
            ninja.m_SwordPost = Make("SwordPost", unit, 0.4f, 0.3f).transform;
            ninja.m_SwordTmpl = Sword();
            ninja.m_SwordSpeed = 4f;
            ninja.m_StateSpeed = 1f;
            ninja.m_StateInterval = 1f;
            ninja.m_AttackSpeed = 1f;
            ninja.m_AttackInterval = 2f;
            return Template(unit);
        }

        public GameObject Cell(GameObject robot)
        {
            // The cell's own life is 1, while the eye below, built by Unit, has life 5.
            CellController cell = Boss<CellController>("Cell", 1);
            Make("Line", cell);
            cell.m_RobotEnemy = robot;
            // The doors are 3 to each side, beyond the box's half-width of 1, and each has its own
            // sprite.
            cell.m_Door1 = Make("Door1", cell, -3f, 0).transform;
            cell.m_Door2 = Make("Door2", cell, 3f, 0).transform;
            Add<SpriteRenderer>(cell.m_Door1.gameObject);
            Add<SpriteRenderer>(cell.m_Door2.gameObject);
            GameObject eye = Unit("Lazer", 2, 5);
            // Both roots start at the origin. Reparenting keeps the eye's world position, so it
            // ends at the cell's centre.
            eye.transform.parent = cell.transform;
            cell.m_LazerCell = eye.transform;
            cell.m_LeftCell = Make("LeftCell", eye, -0.5f, 0).transform;
            cell.m_RightCell = Make("RightCell", eye, 0.5f, 0).transform;
            LazerController lazer = Add<LazerController>(eye);
            // The eye's controller links back to the cell, and the cell holds the eye through
            // m_LazerCell.
            lazer.m_CellController = cell;
            // The laser is a child of the eye at the default height 2, so it rises 2 above the
            // eye.
            lazer.m_Fire = Laser(eye);
            cell.m_SpeedMove = 1f;
            cell.m_SpawnSpeed = 1f;
            cell.m_SpawnInterval = 1f;
            cell.m_SpawnSize = 4;
            cell.m_StateSpeed = 1f;
            cell.m_StateInterval = 1f;
            return cell.gameObject;
        }

        public GameObject Wasp()
        {
            WaspController wasp = Boss<WaspController>("Wasp");
            wasp.m_FirePost = wasp.transform.Find("Fire");
            // Fire2 is level with Boss's Fire at -0.6, but 0.5 ahead of it.
            wasp.m_Fire2Post = Make("Fire2", wasp, 0.5f, -0.6f).transform;
            wasp.m_LaserBullet = m_EnemyBullet;
            wasp.m_SpeedBullet = 3f;
            wasp.m_SpeedAttack = 1f;
            wasp.m_AttackFreq = 2f;
            wasp.m_SpeedMove = 2f;
            return wasp.gameObject;
        }

        public GameObject Crab()
        {
            CrabController crab = Boss<CrabController>("Crab");
            Body(crab);
            crab.m_Foot = Make("Foot", crab).transform;
            // Each of the four legs is a Frames child of Foot, not of the root.
            foreach (string leg in new[] { "LFront", "LBack", "RFront", "RBack" }) Frames(leg, crab.m_Foot);
            // LFire and RFire sit 1 to each side, on the box's side edges.
            crab.m_LFire = Make("LFire", crab, -1f, 0).transform;
            crab.m_RFire = Make("RFire", crab, 1f, 0).transform;
            crab.m_SwordTmpl = Sword("Claw");
            crab.m_SwordInterval = 2;
            crab.m_BulletForce = 3f;
            crab.m_SpeedAttack = 1f;
            crab.m_AttackFreq = 2f;
            crab.m_SpeedMove = 2f;
            return crab.gameObject;
        }

        public GameObject Zeus()
        {
            ZeusController zeus = Boss<ZeusController>("Zeus");
            zeus.m_Foot = Frames("Foot", zeus).transform;
            zeus.m_FirePost = zeus.transform.Find("Fire");
            // His bolt strikes from his Fire point (0.6 under him, at the camera's height) down to the ground.
            float reach = -0.6f - C_FLOOR;
            zeus.m_SwordTmpl = Sword("Bolt");
            // Shifting the box by -reach/2 makes it hang from the bolt's origin downward. With
            // reach 3.4 it is centred at -1.7 and spans 0 to -3.4.
            Box(zeus.m_SwordTmpl, C_ENEMY_SHOT, 0.3f, reach).offset = new Vector2(0, -reach / 2);
            zeus.m_SwordInterval = 2;
            zeus.m_SpeedAttack = 1f;
            zeus.m_AttackFreq = 2f;
            zeus.m_SpeedMove = 2f;
            return zeus.gameObject;
        }

        public static GameObject Spider3()
        {
            GameObject unit = Unit("Spider3");
            Add<SpriteRenderer>(unit);
            // Attack sits 0.3 up, as on Croach, with a sprite on the root.
            Make("Attack", unit, 0, 0.3f);
            Spider3Controller spider = Add<Spider3Controller>(unit);
            spider.m_EnemySpeed = 1f;
            spider.m_AnimSpeed = 1f;
            spider.m_AnimInterval = 0.1f;
            return Template(unit);
        }

        // A platform for the climbing stages, with Left, Right, Center and Spawn on its top edge.
        public static GameObject Platform(string name, float left, float right)
        {
            GameObject tile = Make(name);
            // The box spans x left to right and y -1 to 0, so the markers at y 0 lie on its top
            // edge. For left -2 and right 3, it is 5 wide and centred at (0.5, -0.5).
            Box(tile, C_GROUND, right - left, 1, false).offset = new Vector2((left + right) / 2, -0.5f);
            Make("Left", tile, left, 0);
            Make("Right", tile, right, 0);
            // Center and Spawn are the same point, midway between left and right.
            Make("Center", tile, (left + right) / 2, 0);
            Make("Spawn", tile, (left + right) / 2, 0);
            return Template(tile);
        }

        // A Royalty platform: conveyor lands run by VoyayerController, with its three markers. Its
        // wrap is undone by its own MovePosition, so the belt drifts: it runs slowly enough (under 2
        // a minute) that the row stays under a player who climbs at a person's pace.
        public static GameObject Voyayer(float left, float right)
        {
            GameObject tile = Make("Voyayer");
            // The row as a whole, so that a sweep takes it with its lands.
            Box(tile, C_GROUND, right - left, 1).offset = new Vector2((left + right) / 2, -0.5f);
            Make("Voyayer_02", tile, left, 0);
            Make("Voyayer_03", tile, right, 0);
            Make("Voyayer_12", tile, (left + right) / 2, 0);
            VoyayerController belt = Add<VoyayerController>(tile);
            // The count is ceil((right - left) / 1.96) + 1. For left 0 and right 4, 4 / 1.96 is
            // about 2.04, which rounds up to 3, giving 4 lands. Dividing by 2 instead would give
            // only 3.
            belt.m_Lands = new GameObject[(int)System.Math.Ceiling((right - left) / 1.96f) + 1];
            for (int i = 0; i < belt.m_Lands.Length; i++)
            {
                // Lands start at left and are 2 apart, each centred 0.5 down like the row. With 4
                // lands from left 0, they are at x 0, 2, 4 and 6, so the last extends past right.
                GameObject land = Make("Land", tile, left + i * 2f, -0.5f);
                Body(land);
                // Each land's 2 by 1 box matches its spacing, so neighbouring lands touch edge to
                // edge.
                Box(land, C_GROUND, 2, 1, false);
                Add<SpriteRenderer>(land).bounds = new Bounds(new Vector3(2, 1, 0));
                belt.m_Lands[i] = land;
            }
            // The two motors sit at the row's ends, at the same depth as the lands.
            belt.m_Motors = new[] { Make("Motor", tile, left, -0.5f).transform, Make("Motor", tile, right, -0.5f).transform };
            belt.m_LoopSpeed = 0.03f;
            belt.m_MotorSpeed = 1f;
            return Template(tile);
        }
    }
}
