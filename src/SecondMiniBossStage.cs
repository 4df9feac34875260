/*
 * Scene pieces of the second mini boss fight: locator transforms, the boss's fade in and end
 * event, static curved world settings, random citizen colors, a pool that hands out the ending
 * pipe, and platform groups whose invisible meshes give the position nearest Pim.
 */
using System;
using Hamsterdam.Main.Player;
using Hamsterdam.Parameter.CustomStructure;
using Hamsterdam.Utility.CustomStructure;
using UnityEngine;

/// <summary>The fight's phases in fight order; NONE follows the last one.</summary>
public enum eSecondMiniBossPhase { A_1, B_1, B_2, C_1, D_1, E_1, NONE }

public class Boss02Phase03Locators : SceneSingleton<Boss02Phase03Locators>
{
    public Transform CurveWorldCenterLocator;
    public Transform MiniBossLocator;
    public Transform EnemyCarLocator;
}

public class MiniBoss002Ctrl : SceneSingleton<MiniBoss002Ctrl>
{
    public event Action CallEndGameEvent;

    public void DoNext()
    {
        // FadeIn is set before CallEndGameEvent is raised, so handlers already see the boss fading
        // in.
        GetComponent<Animator>().SetBool("FadeIn", true);
        if (CallEndGameEvent != null)
        {
            CallEndGameEvent();
        }
    }
}

/// <summary>What the curved world shader, the engine's, reads.</summary>
public static class CurvedWorld_Assistant
{
    /// <summary>
    /// Static, so the values stay set across scene loads until the next Set call.
    /// </summary>
    public static CurvedWorldParam Params { get; private set; }
    public static Transform Pivot { get; private set; }
    public static float EagleEyeFOV { get; private set; }

    public static void SetParams(CurvedWorldParam curvedWorldParam)
    {
        Params = curvedWorldParam;
    }

    public static void SetPivot(Transform pivot, float blendTime)
    {
        Pivot = pivot;
    }

    public static void SetEagleEyeFOV(float fov)
    {
        EagleEyeFOV = fov;
    }
}

public class RandomCitizenColorsDescription : ScriptableObject
{
    static private readonly RandomCitizenColorsDescription ms_Instance = Resources.Load<RandomCitizenColorsDescription>("RandomCitizenColors");

    [SerializeField] private ColorTwoValueAtttribute[] presets;

    static public RandomCitizenColorsDescription Get()
    {
        return ms_Instance;
    }

    public ColorTwoValueAtttribute GetRandomPreset()
    {
        // The int overload of Range excludes the top value, so every preset can be picked; presets
        // must not be empty.
        return presets[UnityEngine.Random.Range(0, presets.Length)];
    }
}

public enum eObjetPoolType { SECOND_MINI_BOSS_ENDING_TRUBE }

public class ObjectPoolManager : SceneSingleton<ObjectPoolManager>
{
    [SerializeField] private GameObject[] pooledObjects;

    public GameObject GetObjectForType(eObjetPoolType type, bool onlyPooled)
    {
        // Only an inactive object whose name equals the type's name is handed out, so an object
        // already in use is not handed out twice.
        GameObject pooledObject = Array.Find(pooledObjects, o => o.name == type.ToString() && !o.activeSelf);
        if (pooledObject == null)
        {
            // A newly made object is not added to the pool. With onlyPooled the caller gets null
            // instead, as with a second request for the fight scene's single pipe.
            return onlyPooled ? null : new GameObject(type.ToString());
        }
        pooledObject.SetActive(true);
        return pooledObject;
    }
}

public class ScenePlatformGroup : MonoBehaviour
{
    [SerializeField] private GameObject[] inVisibleMeshes;

    /// <summary>
    /// Scans every mesh for the one closest to Pim; on ties the first one wins, and with no meshes
    /// the result is Vector3.zero. With Pim at the origin and meshes at z 140 and 40, it returns
    /// (0, 0, 40). PlayerCtrlPhase4.Instance must already be set.
    /// </summary>
    public Vector3 GetNeaestInVisibleMeshPosition()
    {
        Vector3 playerPosition = PlayerCtrlPhase4.Instance.transform.position;
        Vector3 nearest = Vector3.zero;
        float nearestDistance = float.MaxValue;
        foreach (GameObject mesh in inVisibleMeshes)
        {
            float distance = Vector3.Distance(mesh.transform.position, playerPosition);
            if (distance < nearestDistance)
            {
                nearest = mesh.transform.position;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    public void DeactiveInVisibleMeshes()
    {
        foreach (GameObject mesh in inVisibleMeshes)
        {
            mesh.SetActive(false);
        }
    }
}

public class CollectibleSeed : MonoBehaviour { }
