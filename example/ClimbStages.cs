// The climbing stages: Energy (EnergyGame), Hangar (HangarGame), Skyfall (SkyfallGame), Royalty
// (RoyaltyGame) and Turbin (TurbinGame): rows of platforms spawn above the camera, which climbs
// with the player, and the scenery that their camera and code need.
using UnityEngine;
using static Example.Scenes;

namespace Example
{
    public partial class Stages
    {
        /// <summary>
        /// Climb with the default side of 5 puts Lane1 at (5, -3), Lane2 at (0, -1) and Lane3 at
        /// (-5, 1) under the camera, which is at the origin while the scene is built. The first
        /// ledges then sit at 0.6 of each upper lane's x: (0, -1.5) and (-3, 0.5).
        /// </summary>
        void Energy()
        {
            Energy.EnergyController stage = Climb<Energy.EnergyController>("EnergyView");
            // The side rows reach past the middle, so that every level has a row there.
            stage.m_StageTmpl = new[] { Platform("Ledge", 0, 6), Platform("Ledge", 0, 5.5f), Platform("Floor", -5, 5) };
            stage.m_DustTmpl = new[] { Prop("Dust") };
            stage.m_EnemyTmpl = new[] { Saw(), LaserTurret() };
            stage.m_Enemy2Tmpl = new[] { Ninja(), Spider("Robot"), Navy(), Rifleman<RifleController>("Rifleman"), BladeMan() };
            stage.m_BossTmpl = Cell(Spider("Robot"));
            stage.m_EnemyLot = 2;
            // Upward pieces stack vertically: with width 8 and y 0, the three Wall backdrops sit
            // at y -8, 0 and 8 on x 0, as scene roots with no colliders.
            Follow<Energy.CameraController>().m_CityBack = Transforms(Pieces("Wall", 8f, 0, false, null, true));
            // The monitor is a child of the stage's view at local x -6. Its Left and Right markers
            // sit half a unit either side of it, and Eyes at its own origin.
            MonitorController monitor = Add<MonitorController>(Make("Monitor", stage, -6f, 0));
            monitor.m_Left = Make("Left", monitor, -0.5f, 0).transform;
            monitor.m_Right = Make("Right", monitor, 0.5f, 0).transform;
            monitor.m_Eyes = Make("Eyes", monitor).transform;
            monitor.m_Speed = 0.01f;
        }

        void Hangar()
        {
            // With sweeps off, Climb returns before it builds a StageSwitch; the StageClean
            // trigger made below stands in its place under the camera.
            Hangar.HangarController stage = Climb<Hangar.HangarController>("HangarView", sweeps: false);
            stage.m_StageTmpl = new[] { Platform("Deck", 0, 4), Platform("Deck", 0, 3) };
            stage.m_FloorTmpl = Platform("Floor", 0, 10);
            stage.m_EnemyTmpl = new[] { Saw(), LaserTurret() };
            stage.m_Enemy2Tmpl = new[] { Ninja(), Spider("Robot"), Navy(), Rifleman<RifleController>("Rifleman"), BladeMan() };
            stage.m_BossTmpl = Wasp();
            stage.m_EnemyLot = 2;
            // The rising lift that the player stands on.
            GameObject lift = Make("Lift", null, 0, C_FLOOR - 0.5f);
            Body(lift);
            Box(lift, C_GROUND, 10, 1, false);
            // LiftTop, half a unit up on the lift's top edge, is a thin trigger on the sweep
            // layer, which meets only the ground and row layers.
            Box(Make("LiftTop", lift, 0, 0.5f), C_SWEEP, 10, 0.2f);
            // Parenting the boss switch to the lift makes it follow the lift, rather than keep the
            // fixed height that Climb gave it.
            m_BossSwitch.parent = lift.transform;
            // Found by name, this is the LiftTop child made just above.
            Add<AutoLiftController>(lift.transform.Find("LiftTop").gameObject);
            Hangar.CameraController camera = Follow<Hangar.CameraController>();
            camera.m_HangarBack = Transforms(Pieces("Hangar", 8f, 0, false, null, true));
            camera.m_Lift = lift.transform;
            camera.m_LiftSpeed = 1f;
            // RightWall is the camera's lower-right marker, at (7.1, -4) from its centre.
            camera.m_BottomRight = Wall("RightWall");
            // Seven units below the camera's centre and 16 wide like the view, StageClean is a
            // sweep-layer trigger that moves with the camera.
            GameObject clean = Make("StageClean", m_Camera, 0, -7f);
            Box(clean, C_SWEEP, 16, 0.5f);
            Body(clean);
            Add<StageCleanController>(clean);
        }

        void Skyfall()
        {
            // A side of 3 brings the lanes in to x ±3, so the first ledges sit at (0, -1.5) and
            // (-1.8, 0.5). The x of -0.45 puts PlayerSpawn at (-0.45, -0.4) from the camera.
            Skyfall.SkyfallController stage = Climb<Skyfall.SkyfallController>("SkyfallView", 3f, x: -0.45f);
            stage.m_LeftTmpl = Platform("Cloud", 0, 3);
            stage.m_RightTmpl = Platform("Cloud", 0, 1.5f);
            stage.m_CenterTmpl = Platform("Island", -6, 0);
            stage.m_TreeTmpl = new[] { Prop("Tree") };
            stage.m_EnemyTmpl = new[] { Bomb(), LaserTurret(), Gunner(), Hole() };
            stage.m_Enemy2Tmpl = new[] { Rifleman<Rifle2Controller>("Rifleman2"), Ninja(), BladeMan() };
            stage.m_BossTmpl = Crab();
            // This replaces the interval of 8 that View sets for every stage.
            stage.m_BossInterval = 1;
            stage.m_EnemyLot = 2;
            Follow<Skyfall.CameraController>().m_WaterBack = Transforms(Pieces("Sky", 8f, 0, false, null, true));
            // The Clouds group is a scene root at y 3. Its three Cloud pieces are its children at
            // x -8, 0 and 8, local y 3, so at 6 in the scene.
            LoopController clouds = Add<LoopController>(Make("Clouds", null, 0, 3f));
            clouds.lands = Transforms(Pieces("Cloud", 8f, 3f, false, clouds));
            clouds.m_LoopSpeed = 0.5f;
            clouds.m_TopLeft = Wall("LeftWall");
            // The water is 16 wide with its top at -3.5, half a unit below the shared Ground's
            // top; the water layer meets only the feet layer.
            GameObject water = Make("Water", null, 0, C_FLOOR - 1f);
            Add<FloorController>(water);
            Box(water, C_WATER, 16, 1, false);
        }

        void Royalty()
        {
            Royalty.RoyaltyController stage = Climb<Royalty.RoyaltyController>("RoyaltyView");
            stage.m_StageTmpl = new[] { Voyayer(0, 6), Voyayer(0, 5.5f), Voyayer(-5, 5) };
            stage.m_DustTmpl = new[] { Prop("Dust") };
            stage.m_EnemyTmpl = new[] { Saw(), LaserTurret() };
            stage.m_Enemy2Tmpl = new[] { Ninja(), Spider("Robot"), Rifleman<RifleController>("Rifleman"), BladeMan() };
            stage.m_BossTmpl = Worm(Croach());
            Follow<Royalty.CameraController>().m_CityBack = Transforms(Pieces("Palace", 8f, 0, false, null, true));
        }

        void Turbin()
        {
            Turbin.TurbinController stage = Climb<Turbin.TurbinController>("TurbinView");
            stage.m_StageTmpl = new[] { Platform("Plate", 0, 6), Platform("Plate", 0, 5.5f), Platform("Floor", 0, 10) };
            GameObject circle = Make("Circle");
            Box(circle, C_ROW, 5, 4.5f);
            CircleController turn = Add<CircleController>(circle);
            // The Turbin pivot sits at the circle's centre, with its two Arm children 1.5 either
            // side of it.
            turn.m_TurbinCircle = Make("Turbin", circle).transform;
            turn.m_TwinCircle = new[] { Make("Arm", turn.m_TurbinCircle, -1.5f, 0).transform, Make("Arm", turn.m_TurbinCircle, 1.5f, 0).transform };
            // Both steps start at the circle's centre as solid ground boxes, each with its own
            // body.
            turn.m_TwinFloor = new[] { Step(circle), Step(circle) };
            // Slow enough that a step rises under 1 a second, from which a player can still jump.
            turn.m_Speed = 0.5f;
            // The circle is built and wired in full before Template is taken from it.
            stage.m_CircleTmpl = Template(circle);
            // The slider row's outline is 12 wide. A 4-wide slider centred on either end marker,
            // at ±4, reaches ±6, which is just the outline's half-width.
            GameObject slider = Make("SliderRow");
            Box(slider, C_ROW, 12, 1);
            SliderController slide = Add<SliderController>(slider);
            slide.m_Left = Make("Left", slider, -4f, 0).transform;
            slide.m_Right = Make("Right", slider, 4f, 0).transform;
            slide.m_Slider = Make("Slider", slider).transform;
            Body(slide.m_Slider);
            Box(slide.m_Slider, C_GROUND, 4, 0.5f, false);
            slide.m_Speed = 0.5f;
            stage.m_SliderTmpl = Template(slider);
            stage.m_EnemyTmpl = new[] { Saw(), LaserTurret() };
            stage.m_Enemy2Tmpl = new[] { Ninja(), Spider("Robot"), Rifleman<RifleController>("Rifleman"), BladeMan() };
            stage.m_BossTmpl = Worm(Spider3());
            Follow<Turbin.CameraController>().m_CityBack = Transforms(Pieces("Turbine", 8f, 0, false, null, true));
            // The fan sits at local x 6 of the stage's view, with its Arm one unit above it. Hand
            // starts at that same point but is a child of the view, not of the fan.
            RotateZAnimation fan = Add<RotateZAnimation>(Make("Fan", stage, 6f, 0));
            fan.m_Arm = Make("Arm", fan, 0, 1f).transform;
            fan.m_Hand = Make("Hand", stage, 6f, 1f).transform;
            fan.m_Speed = 1f;
        }

        // A step of a turbine, carried round by CircleController.
        static Transform Step(GameObject circle)
        {
            // A solid 2 by 0.5 box on the ground layer, so feet, enemies, gems and the sweep meet
            // it.
            GameObject step = Make("Step", circle);
            Body(step);
            Box(step, C_GROUND, 2, 0.5f, false);
            return step.transform;
        }

        /// <summary>
        /// Keeps the pieces' order and count, so the first transform is the lowest or leftmost
        /// piece.
        /// </summary>
        static Transform[] Transforms(GameObject[] objects) => System.Array.ConvertAll(objects, g => g.transform);
    }
}
