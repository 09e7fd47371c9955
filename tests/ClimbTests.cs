using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // What keeps a careful player in on the climbing stages: the rows under him stay while the
    // camera follows him a lane up or down, and a respawn lands on a row in view.
    public class ClimbTests : Play
    {
        static float Foot => Player.transform.position.y - 0.5f;

        static float CameraY => Camera.main.transform.position.y;

        static bool Standing => Player.m_AnimState == PlayerController.C_PLAYER_IDLE || Player.m_AnimState == PlayerController.C_PLAYER_RUN;

        [Fact]
        public void SkyfallJumpFromTheStartLandsBackOnTheStartGround()
        {
            StartStage(8);
            Run("press Jump", "frames 2", "release Jump");
            Until(() => CameraY > 0, 100);
            Until(() => Player.GetComponent<Rigidbody2D>().velocity.y < 0);
            Until(() => Standing, 200);
            Assert.Equal(Stages.C_FLOOR, Foot, 2);
        }

        // From the ground straight up onto the high ledge over the start: the camera follows him two
        // lanes up, and the ledge is the lowest lane.
        void ClimbOntoTheHighLedge()
        {
            StartStage(3);
            Weapon.m_BlindTime = 100000;
            Run("press Jump", "frames 2", "release Jump");
            Until(() => Standing && Foot > 0, 200);
            Until(() => CameraY == 4, 100);
        }

        [Fact]
        public void EnergyDropOfOneLaneLandsOnTheRowBelow()
        {
            ClimbOntoTheHighLedge();
            Run("axis Horizontal 1");
            Until(() => Standing && Foot < 0, 300);
            Run("axis Horizontal 0", "frames 10");
            Assert.Equal(Stages.C_FLOOR + 2, Foot, 2);
            Until(() => CameraY == 2, 100);
        }

        [Fact]
        public void EnergyRespawnLandsOnARowInViewWithoutLiftingTheCamera()
        {
            ClimbOntoTheHighLedge();
            Weapon.m_BlindTime = 0;
            GameObject saw = Object.Instantiate(Get<Energy.EnergyController>("EnergyView").m_EnemyTmpl[0]);
            saw.name = "Hit";
            Run("frames 1", "touch Hit PlayerView");
            Assert.Equal("x2", Text("Canvas/Lives"));
            Until(() => Standing, 200);
            // On the first row that the stage built, over the middle, a lane over the high ledge.
            Assert.Equal(Stages.C_FLOOR + 6, Foot, 2);
            Assert.Equal(4, CameraY, 3);
            Assert.True(Player.transform.Find("Armour").gameObject.activeSelf);
        }
    }
}
