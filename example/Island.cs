// The Island stage (MainGame): three lanes of tiles that spawn ahead of the camera, their units,
// an orb every m_GemInterval tiles and a helicopter boss dropping paratroopers.
using UnityEngine;
using static Example.Scenes;

namespace Example
{
    public partial class Stages
    {
        void Island()
        {
            Island.StageController stage = View<Island.StageController>("StageView", C_FLOOR - 0.5f, C_FLOOR + 1.5f, C_FLOOR + 3.5f);
            stage.m_StageTmpl = new[] { Tile("Tile", 4f), Tile("Tile", 6f) };
            stage.m_TileSpawn = new[] { 2, 3 };
            stage.m_TreeTmpl = new[] { Prop("Tree"), Prop("Palm") };
            stage.m_StoneTmpl = Prop("Stone");
            stage.m_EnemyTmpl = new[] { Bomb(), Flyer(), Gunner(), Bazooka() };
            stage.m_Enemy2Tmpl = new[] { Rifleman<RifleController>("Rifleman"), Flyer(), Navy(), BladeMan() };
            stage.m_BossTmpl = Heli(Navy());
            Follow<Island.CameraController>();
            Sea();
        }
    }
}
