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
            GameObject view = Make("StageView");
            Island.StageController stage = Add<Island.StageController>(view);
            stage.m_GameController = m_Game;
            stage.m_LandStage = Make("LandStage", view);
            stage.m_LaneStage = new[] { Make("Lane0", view, -8f, C_FLOOR - 0.5f).transform,
                Make("Lane1", view, -7f, C_FLOOR + 1.5f).transform, Make("Lane2", view, -6f, C_FLOOR + 3.5f).transform };
            stage.m_LandSpawn = Wall("StageSpawn");
            stage.m_LandTrash = Wall("StageTrash");
            stage.m_RightWall = Wall("RightWall");
            stage.m_BossSpawn = Wall("BossSpawn");
            stage.m_StageTmpl = new[] { Tile("Tile", 4f), Tile("Tile", 6f) };
            stage.m_TileSpawn = new[] { 2, 3 };
            stage.m_TreeTmpl = new[] { Prop("Tree"), Prop("Palm") };
            stage.m_StoneTmpl = Prop("Stone");
            stage.m_EnemyTmpl = new[] { Bomb(), Flyer(), Gunner(), Bazooka() };
            stage.m_Enemy2Tmpl = new[] { Rifleman(), Flyer(), Navy(), BladeMan() };
            stage.m_WeaponTmpl = Orb();
            stage.m_GemInterval = 5;
            stage.m_BossTmpl = Heli(Navy());
            stage.m_BossInterval = 8;

            Island.CameraController camera = Add<Island.CameraController>(m_Camera.gameObject);
            camera.m_PlayerPost = m_Player.transform;
            camera.m_CamSpeed = 5f;
            camera.m_BossSwitch = m_BossSwitch;
        }
    }
}
