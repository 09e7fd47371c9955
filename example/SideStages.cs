// The side-scrolling stages: City (CityGame), Snow (SnowGame), Ship (ShipGame) and Jungle
// (JungleGame), each with its view, the templates that its controller fills and its camera.
using UnityEngine;
using static Example.Scenes;

namespace Example
{
    public partial class Stages
    {
        void City()
        {
            // The lanes go to x = index - 8, so Lane_0 is at (-8, -3), Lane_1 at (-7, -1.5) and
            // Lane_2 at (-6, 0.5). Island and Snow start half a unit lower.
            City.CityController stage = View<City.CityController>("CityView", C_FLOOR, C_FLOOR + 1.5f, C_FLOOR + 3.5f);
            stage.m_StageTmpl = new[] { Tile("Tile", 4f), Tile("Tile", 6f) };
            stage.m_DustTmpl = new[] { Prop("Dust") };
            stage.m_EnemyTmpl = new[] { Rider(), Bazooka(), Gunner(), Flame() };
            stage.m_Enemy2Tmpl = new[] { Hole(), Navy(), Knife(), Rifleman<RifleController>("Rifleman"), BladeMan() };
            stage.m_BossTmpl = Tank(Navy());
            City.CameraController camera = Follow<City.CameraController>();
            // There are three solid 16 by 1 pieces at x -16, 0 and 16 with y -3.5, so their tops
            // are at -3, and the middle one lies exactly over the shared Ground.
            camera.m_CityGround = Pieces("Street", 16f, C_FLOOR - 0.5f, true);
            // Backdrop pieces at y 1 with no colliders, 16 apart like the street.
            camera.m_CityBack = Pieces("Building", 16f, 1f, false);
        }

        void Snow()
        {
            // This stage keeps its own tile, spawn and tree templates, and has a sea below in
            // place of street pieces.
            Snow.SnowController stage = View<Snow.SnowController>("SnowView", C_FLOOR - 0.5f, C_FLOOR + 1.5f, C_FLOOR + 3.5f);
            stage.m_SnowTmpl = new[] { Tile("Snow", 4f), Tile("Snow", 6f) };
            stage.m_IceTmpl = new[] { Tile("Ice", 4f), Tile("Ice", 6f) };
            stage.m_TileSpawn = new[] { 2, 3 };
            stage.m_TreeTmpl = new[] { Prop("Pine") };
            stage.m_EnemyTmpl = new[] { Lightning(), Hole() };
            stage.m_Enemy2Tmpl = new[] { Rifleman<RifleController>("Rifleman"), Flyer(), Navy(), BladeMan() };
            stage.m_BossTmpl = Volcano();
            Follow<Snow.CameraController>();
            // The sea is centred 3.8 below the camera and is 40 wide, wider than the 14.2-unit
            // view, so it covers the view's bottom wherever the camera goes.
            Sea();
        }

        void Ship()
        {
            Ship.ShipController stage = View<Ship.ShipController>("ShipView", C_FLOOR, C_FLOOR + 1.5f, C_FLOOR + 3.5f);
            stage.m_StageTmpl = new[] { Tile("Deck", 4f), Tile("Deck", 6f) };
            // LaserTurret appears twice in the enemy templates.
            stage.m_EnemyTmpl = new[] { LaserTurret(), LaserTurret(), Lightning() };
            stage.m_Enemy2Tmpl = new[] { Rifleman<RifleController>("Rifleman"), Navy(), Rider(), Knife(), BladeMan() };
            stage.m_BossTmpl = Boat(Navy());
            // Hull is this stage's only ground set on its camera; no backdrop pieces are given.
            Follow<Ship.CameraController>().m_CityGround = Pieces("Hull", 16f, C_FLOOR - 0.5f, true);
        }

        void Jungle()
        {
            Jungle.JungleController stage = View<Jungle.JungleController>("JungleView", C_FLOOR, C_FLOOR + 1.5f, C_FLOOR + 3.5f);
            stage.m_StageTmpl = new[] { Tile("Branch", 4f), Tile("Branch", 6f) };
            stage.m_TileSpawn = new[] { 2, 3 };
            stage.m_EnemyTmpl = new[] { Web(), Flame() };
            stage.m_Enemy2Tmpl = new[] { Rifleman<RifleController>("Rifleman"), Spider(), Navy(), Knife(), BladeMan() };
            stage.m_BossTmpl = Zeus();
            Jungle.CameraController camera = Follow<Jungle.CameraController>();
            // The Background group is a scene root at the origin; the Ruin pieces below are its
            // children at x -16, 0 and 16 with local y 1.
            camera.m_BackGroup = Make("Background").transform;
            camera.m_CityGround = Pieces("Ground", 16f, C_FLOOR - 0.5f, true);
            camera.m_CityBack = Pieces("Ruin", 16f, 1f, false, camera.m_BackGroup);
        }
    }
}
