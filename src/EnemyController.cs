/*
 * Holds data shared by every enemy type: health, score value, a state code that the per-type
 * controllers read and write, and aiming results. OnEnemyDead is called on a hit: it subtracts
 * damage, spawns hit or death effects through PictureController and awards score. OnChange picks
 * one of eight compass directions toward the player and publishes facing, pose and angle in
 * m_DirectNext, m_AnimKeyNext and m_AngleNext for the caller to apply.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public int m_EnemyType;
    public int m_EnemyLife;
    public int m_EnemyPoint;
    public int m_EnemyState;

    public const int C_ENEMY_FIRE = 11;
    public const int C_ENEMY_DEAD = 12;
    public const int C_ENEMY_MOVE = 13;
    public const int C_ENEMY_IDLE = 14;
    public const int C_ENEMY_HIDE = 15;

    GameController m_GameController;
    PictureController m_PictureController;

    public const int C_VECTOR_UP = 0;
    public const int C_VECTOR_LEFT = 1;
    public const int C_VECTOR_DOWN = 2;
    public const int C_VECTOR_RIGHT = 3;
    public const int C_VECTOR_UPRIGHT = 4;
    public const int C_VECTOR_UPLEFT = 5;
    public const int C_VECTOR_DOWNRIGHT = 6;
    public const int C_VECTOR_DOWNLEFT = 7;

    public Transform m_PlayerPost;
    public float m_AxisBase;
    private Vector2[] directionalVectors;
    public const int C_FIRE_HOZ = 0;
    public const int C_FIRE_HOZUP = 1;
    public const int C_FIRE_HOZDOWN = 2;
    public int m_DirectNext;
    public int m_AnimKeyNext;
    public int m_AngleNext;

    public const int C_DIRECT_LEFT = -1;
    public const int C_DIRECT_RIGHT = 1;
    public Transform m_FirePost;

    void Start()
    {
        m_DirectNext = C_DIRECT_RIGHT;
        // Uses a child named Shoot as the aim origin when there is one, otherwise the enemy's own
        // position.
        if (transform.Find("Shoot") != null)
        {
            m_FirePost = transform.Find("Shoot");
        }
        else
        {
            m_FirePost = transform;
        }

        m_PlayerPost = GameObject.Find("PlayerView").transform.Find("Body");
        m_GameController = GameObject.Find("GameView").GetComponent<GameController>();
        m_PictureController = GameObject.Find("GameView").GetComponent<PictureController>();

        // Life and points are multiplied by the game's m_GameEnemy factor, so a value of 2 doubles
        // both.
        m_EnemyLife *= m_GameController.m_GameEnemy;
        m_EnemyPoint *= m_GameController.m_GameEnemy;

        // sqrt(0.5) is about 0.707, which makes the diagonal vectors unit length like the axis
        // ones. Their order must match the C_VECTOR_ indices.
        m_AxisBase = Mathf.Sqrt(0.5f);
        directionalVectors = new Vector2[] {
            Vector2.up,
            Vector2.left,
            Vector2.down,
            Vector2.right,
            new Vector2(m_AxisBase, m_AxisBase),
            new Vector2(-m_AxisBase, m_AxisBase),
            new Vector2(m_AxisBase, -m_AxisBase),
            new Vector2(-m_AxisBase, -m_AxisBase)
        };
    }

    public void OnEnemyDead(int p_BulletPower)
    {
        // Hits are ignored outside the GAME_START and GAME_CONGA states.
        if (m_GameController.gameState != GameController.GAME_START &&
            m_GameController.gameState != GameController.GAME_CONGA)
        {
            return;
        }
        // Once the enemy is marked dead, further hits before the deferred Destroy takes effect
        // change nothing.
        if (m_EnemyState != C_ENEMY_DEAD)
        {
            m_EnemyLife -= p_BulletPower;
            if (m_EnemyLife <= 0)
            {
                m_GameController.m_TtlKilled++;
                if (m_EnemyType == 0)
                {
                    // A power of exactly 100 selects the Clear variant of the death effect. Type 0
                    // enemies use the Dead/Clear pair and every other type uses the explosion
                    // pair.
                    if (p_BulletPower == 100)
                    {
                        m_PictureController.EnemyClear(transform.position);
                    }
                    else
                    {
                        m_PictureController.SpawnDead(transform.position);
                    }
                }
                else
                {
                    if (p_BulletPower == 100)
                    {
                        m_PictureController.ExplClear(transform.position);
                    }
                    else
                    {
                        m_PictureController.SpawnExpl(transform.position);
                    }
                }

                if (m_EnemyType == 2)
                {
                    // Type 2 enemies also send OnEnemyDestroy to the components on this object.
                    SendMessage("OnEnemyDestroy");
                }
                m_EnemyState = C_ENEMY_DEAD;
                m_GameController.OnScore(m_EnemyPoint);
                Destroy(gameObject);
            }
            else
            {
                if (m_EnemyType == 0)
                {
                    m_PictureController.SpawnBlood(transform.position);
                }
                else
                {
                    m_PictureController.SpawnHitExpl(transform.position);
                }                
            }
        }
    }

    public void OnChange()
    {
          // Vector to the player; its z is dropped when it is passed to Vector2.Dot.
          var directionAimed = (m_PlayerPost.position - m_FirePost.position);
          var t_INDEX = C_VECTOR_UP;
          var t_Vector = directionalVectors[t_INDEX];
          float maxDistance = Vector2.Dot(directionAimed, t_Vector);
          // Picks the direction with the largest dot product, which is the one closest in angle to
          // the player, since all eight are unit vectors; ties keep the earlier index. Example:
          // with the player at (2, 2) relative, right scores 2 but up-right scores about 2.83, so
          // UPRIGHT wins.
          for (int i = 1; i < directionalVectors.Length; i++)
          {
              float distance = Vector2.Dot(directionAimed, directionalVectors[i]);
              if (distance > maxDistance)
              {
                  t_Vector = directionalVectors[i];
                 t_INDEX = i;
                  maxDistance = distance;
              }
          }

          // Straight up or straight down sets no side, so m_DirectNext keeps its last value.
          if (t_INDEX == C_VECTOR_UPRIGHT || t_INDEX == C_VECTOR_DOWNRIGHT || t_INDEX == C_VECTOR_RIGHT)
          {
              m_DirectNext = C_DIRECT_RIGHT;
          }
          else if (t_INDEX == C_VECTOR_UPLEFT || t_INDEX == C_VECTOR_DOWNLEFT || t_INDEX == C_VECTOR_LEFT)
          {
              m_DirectNext = C_DIRECT_LEFT;
          }

          if (t_INDEX == C_VECTOR_UP || t_INDEX == C_VECTOR_UPLEFT || t_INDEX == C_VECTOR_UPRIGHT)
          {
              m_AnimKeyNext = C_FIRE_HOZUP;
          }
          else if (t_INDEX == C_VECTOR_DOWN || t_INDEX == C_VECTOR_DOWNLEFT || t_INDEX == C_VECTOR_DOWNRIGHT)
          {
              m_AnimKeyNext = C_FIRE_HOZDOWN;
          }
          else if (t_INDEX == C_VECTOR_LEFT || t_INDEX == C_VECTOR_RIGHT)
          {
              m_AnimKeyNext = C_FIRE_HOZ;
          }

          m_AngleNext = t_INDEX;
    }
}
