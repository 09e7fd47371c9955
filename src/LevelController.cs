/*
 * Maps the saved level number to a stage scene and an enemy difficulty. Levels cycle through ten
 * stages, and each full cycle raises the enemy level by one, up to three. GameController and
 * GuideController read both values from the same "Level" key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    const string C_SCENE_ISLAND = "MainGame";
    const string C_SCENE_CITY = "CityGame";
    const string C_SCENE_ENERGY = "EnergyGame";
    const string C_SCENE_SNOW = "SnowGame";
    const string C_SCENE_SHIP = "ShipGame";
    const string C_SCENE_JUNGLE = "JungleGame";
    const string C_SCENE_HANGAR = "HangarGame";
    const string C_SCENE_SKYFALL = "SkyfallGame";
    const string C_SCENE_ROYALTY = "RoyaltyGame";
    const string C_SCENE_TURBIN = "TurbinGame";
    
    public const int C_STAGE_ISLAND = 1;
    public const int C_STAGE_CITY = 2;
    public const int C_STAGE_ENERGY = 3;
    public const int C_STAGE_SNOW = 4;
    public const int C_STAGE_SHIP = 5;
    public const int C_STAGE_JUNGLE = 6;
    public const int C_STAGE_HANGAR = 7;
    public const int C_STAGE_SKYFALL = 8;
    public const int C_STAGE_ROYALTY = 9;
    public const int C_STAGE_TURBIN = 10;

    public const int C_ENEMY_LEVEL1 = 1;
    public const int C_ENEMY_LEVEL2 = 2;
    public const int C_ENEMY_LEVEL3 = 3;

    public const string C_PLAYER_SCORE = "Last";
    public const string C_LEADER_SCORE = "Top";
    public const string C_PLAYER_STAGE = "Level";
    public const string C_UNLOCK_STAGE = "Mission";

    public const int DEF_PLAYER_SCORE = 0;
    public const int DEF_LEADER_SCORE = 0;
    public const int DEF_PLAYER_STAGE = 1;
    public const int DEF_UNLOCK_STAGE = 1;

    public const int DEF_SFX = 1;
    public const string C_SFX = "SFX";
    public const int DEF_MUSIC = 1;
    public const string C_MUSIC = "Music";

    public const string C_CASH = "Cash";

    /// <summary>
    /// The order follows the stage constants: entry n-1 is the scene for stage n.
    /// </summary>
    readonly string[] c_GameScene = new string[10] {
        C_SCENE_ISLAND, C_SCENE_CITY, C_SCENE_ENERGY, C_SCENE_SNOW, C_SCENE_SHIP,
        C_SCENE_JUNGLE, C_SCENE_HANGAR, C_SCENE_SKYFALL, C_SCENE_ROYALTY, C_SCENE_TURBIN
    };

    public readonly int[] c_LevelStage = new int[10] {
        C_STAGE_ISLAND, C_STAGE_CITY, C_STAGE_ENERGY, C_STAGE_SNOW, C_STAGE_SHIP,
        C_STAGE_JUNGLE, C_STAGE_HANGAR, C_STAGE_SKYFALL, C_STAGE_ROYALTY, C_STAGE_TURBIN
    };
    
    public readonly int[] c_LevelEnemy = new int[3] {C_ENEMY_LEVEL1, C_ENEMY_LEVEL2, C_ENEMY_LEVEL3 };

    public string GameScene(int p_stagelevel) 
    {
        // p_stagelevel is 1-based and must be between 1 and 10, or the index throws.
        return c_GameScene[p_stagelevel - 1];
    }

    public int EnemyLevel()
    {
        int stage = PlayerPrefs.GetInt(C_PLAYER_STAGE, 1);
        // Levels 1 to 10 give enemy level 1. Level 23 gives 22/10=2, which is enemy level 3. Level
        // 35 gives 3, which is clamped to index 2, still enemy level 3.
        int level = (stage-1)/c_LevelStage.Length;
        if (level > c_LevelEnemy.Length - 1)
            level = c_LevelEnemy.Length - 1;
        return c_LevelEnemy[level];
    }
    
    public int StageLevel() 
    {
        int stage = PlayerPrefs.GetInt(C_PLAYER_STAGE, 1);
        // Expects a stored level of at least 1. Level 23 gives 22%10=2, which is stage 3.
        int index = (stage - 1) % c_LevelStage.Length;
        return c_LevelStage[index];
    }
}
