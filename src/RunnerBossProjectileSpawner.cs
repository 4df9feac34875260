/*
 * Creates boss projectiles as plain game objects. Each is placed at its thrower's position plus a
 * lane height and parented to the spawner singleton.
 */
using Hamsterdam.Utility.CustomStructure;
using UnityEngine;

public enum eBossProjectileType { NONE, BOMB }

public enum eRunnerBossProjectileHeight
{
    GROUND,
    SECOND_MINI_BOSS_LOW,
    SECOND_MINI_BOSS_MEDIUM,
    SECOND_MINI_BOSS_HIGH
}

/// <summary>Throws the bosses' projectiles at Pim. Their flight is the engine's physics.</summary>
public class RunnerBossProjectileSpawner : SceneSingleton<RunnerBossProjectileSpawner>
{
    public bool RepeatLastEasyAttack;

    /// <summary>
    /// One height per eRunnerBossProjectileHeight value in enum order: GROUND 0, LOW 1, MEDIUM 2.5,
    /// HIGH 4.
    /// </summary>
    [SerializeField] private float[] laneHeights = { 0f, 1f, 2.5f, 4f };

    public void ThrowObjectToPim(eBossProjectileType type, Transform thrower, eRunnerBossProjectileHeight height, ColorTwoValueAtttribute colors)
    {
        RunnerBossProjectile projectile = new GameObject(type.ToString()).AddComponent<RunnerBossProjectile>();
        // Parented to the spawner, so destroying the spawner also destroys its projectiles.
        projectile.transform.SetParent(transform);
        // A thrower at (0, 0, 20) and SECOND_MINI_BOSS_MEDIUM give (0, 2.5, 20).
        projectile.transform.position = thrower.position + new Vector3(0, laneHeights[(int)height], 0);
        projectile.Type = type;
        projectile.Height = height;
        projectile.Colors = colors;
    }
}

public class RunnerBossProjectile : MonoBehaviour
{
    public eBossProjectileType Type;
    public eRunnerBossProjectileHeight Height;
    public ColorTwoValueAtttribute Colors;
}
