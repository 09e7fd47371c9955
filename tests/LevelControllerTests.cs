/*
 * Checks that a saved Level preference picks the stage, its scene and the enemy level. In these
 * cases stages repeat every ten levels, so 11 is stage 1 again, and the enemy level rises by one
 * per ten levels and is still 3 at 31.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LevelControllerTests
    {
        [Theory]
        [InlineData(1, 1, "MainGame", 1)]
        [InlineData(10, 10, "TurbinGame", 1)]
        [InlineData(11, 1, "MainGame", 2)]
        [InlineData(21, 1, "MainGame", 3)]
        [InlineData(31, 1, "MainGame", 3)]
        public void SavedLevelPicksStageAndEnemyLevel(int level, int stage, string scene, int enemy)
        {
            PlayerPrefs.SetInt("Level", level);
            var levels = new GameObject("GameView").AddComponent<LevelController>();
            Assert.Equal(stage, levels.StageLevel());
            Assert.Equal(scene, levels.GameScene(levels.StageLevel()));
            Assert.Equal(enemy, levels.EnemyLevel());
        }
    }
}
