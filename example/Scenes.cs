/*
 * Builds the two test scenes in code and advances time for the example run. Each loader clears the
 * host, opens a scene with EngineHost.BeginScene, creates the game objects with the children and
 * private serialized fields that the game components read, and closes it with EndScene. The
 * returned FightScene or WorldMapScene keeps references for later checks. Child places objects
 * along z only, and Set writes private fields by reflection. Frames and RunFight step the host by
 * a fixed 0.25 s per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hamsterdam.CustomCamera;
using Hamsterdam.Main.Player;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The engine's part: loads the scenes as its scene loading would, and runs frames.</summary>
public static class Scenes
{
    /// <summary>
    /// Seconds per frame; 4 frames make 1 s.
    /// </summary>
    public const float Step = 0.25f;

    /// <summary>
    /// Objects of the fight scene that the checks read after the fight has run.
    /// </summary>
    public class FightScene
    {
        public GameObject Hint, Pipe;
        public GameObject[] Meshes, Seeds;
    }

    public class WorldMapScene
    {
        public UIMoveList MoveList;
        public Animator Animator;
        public GameObject Window, ShowVideo, ControllerButton, TestVideo;
        public Button Close, CloseVideo, StageButton;
        /// <summary>
        /// Eight move buttons; LoadWorldMap builds one child view per slot, named btn_View1 to
        /// btn_View8.
        /// </summary>
        public Button[] Views = new Button[8];
        public TextMeshProUGUI Title, TechniqueName, Description, Back;
        public ShopModelCamera ShopCamera;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(Step);
        }
    }

    /// <summary>
    /// Every live projectile in the scene, in no set order.
    /// </summary>
    public static RunnerBossProjectile[] Bombs() => UnityEngine.Object.FindObjectsOfType<RunnerBossProjectile>();

    /// <summary>Runs frames from the fight's first one, telling each bomb thrown and the time.</summary>
    public static void RunFight(int count, Action<RunnerBossProjectile, float> thrown)
    {
        // Bombs already reported; each frame's search is compared against this list, so a bomb is
        // reported only once.
        List<RunnerBossProjectile> bombs = new List<RunnerBossProjectile>();
        for (int frame = 1; frame <= count; frame++)
        {
            EngineHost.Frame(Step);
            // ToArray takes the new bombs as a fixed list before the loop adds them to bombs,
            // which Except reads.
            foreach (RunnerBossProjectile bomb in Bombs().Except(bombs).ToArray())
            {
                bombs.Add(bomb);
                // The time is the end of this frame: frame 1 is 0.25 s and frame 40 is 10 s.
                thrown(bomb, frame * Step);
            }
        }
    }

    /// <summary>
    /// Rebuilds the fight scene. Pim sits at the origin. The locators' children sit at z 100, 60
    /// and 20. The invisible meshes sit at z 140 and 40 in Platforms01 and at z 90 in Platforms02,
    /// so their distances to Pim equal these z values.
    /// </summary>
    public static FightScene LoadFight()
    {
        EngineHost.Clear();
        EngineHost.BeginScene();
        FightScene scene = new FightScene();
        new GameObject("GameplayStrategy", typeof(GameplayStrategy));
        new GameObject("MainCamera", typeof(Camera), typeof(CameraCtrl), typeof(CameraCtrlRunnerExt));
        new GameObject("Pim", typeof(PlayerCtrlPhase4), typeof(PimmHPCtrl), typeof(PlayerCtrlRunnerExt));
        Boss02Phase03Locators locators = new GameObject("Boss02Phase03Locators").AddComponent<Boss02Phase03Locators>();
        locators.CurveWorldCenterLocator = Child(locators.gameObject, "CurveWorldCenterLocator", 100).transform;
        locators.MiniBossLocator = Child(locators.gameObject, "MiniBossLocator", 60).transform;
        locators.EnemyCarLocator = Child(locators.gameObject, "EnemyCarLocator", 20).transform;
        new GameObject("MiniBoss002", typeof(MiniBoss002Ctrl), typeof(Animator));
        new GameObject("RunnerBossProjectileSpawner", typeof(RunnerBossProjectileSpawner));
        UITutorialOtherStage tutorial = new GameObject("UITutorialOtherStage").AddComponent<UITutorialOtherStage>();
        // The tutorial hint starts inactive, so a later activeSelf of true shows that it was
        // opened.
        Set(tutorial, "runnerTutorialHint", scene.Hint = Child(tutorial.gameObject, "RunnerTutorialHint", 0, false));
        ScenePlatformGroup near = new GameObject("Platforms01").AddComponent<ScenePlatformGroup>();
        ScenePlatformGroup far = new GameObject("Platforms02").AddComponent<ScenePlatformGroup>();
        scene.Meshes = new[] { Child(near.gameObject, "InVisibleMesh01", 140), Child(near.gameObject, "InVisibleMesh02", 40), Child(far.gameObject, "InVisibleMesh03", 90) };
        // The ranges split the meshes: [..2] gives Platforms01 the first two, and [2..] gives
        // Platforms02 the third.
        Set(near, "inVisibleMeshes", scene.Meshes[..2]);
        Set(far, "inVisibleMeshes", scene.Meshes[2..]);
        scene.Seeds = new[] { new GameObject("Seed01", typeof(CollectibleSeed)), new GameObject("Seed02", typeof(CollectibleSeed)) };
        ObjectPoolManager pool = new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
        // The pipe's name matches eObjetPoolType.SECOND_MINI_BOSS_ENDING_TRUBE.ToString() and it
        // starts inactive; ObjectPoolManager.GetObjectForType needs both to hand it out.
        Set(pool, "pooledObjects", new[] { scene.Pipe = Child(pool.gameObject, "SECOND_MINI_BOSS_ENDING_TRUBE", 0, false) });
        EngineHost.EndScene();
        return scene;
    }

    /// <summary>
    /// Rebuilds the world map with its move list; withPad plugs a named pad before the scene
    /// begins.
    /// </summary>
    public static WorldMapScene LoadWorldMap(bool withPad)
    {
        EngineHost.Clear();
        if (withPad)
        {
            EngineHost.PlugPad("Controller (Xbox One For Windows)");
        }
        EngineHost.BeginScene();
        WorldMapScene scene = new WorldMapScene();
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("GamepadController", typeof(GamepadController));
        WorldMapCtrl worldMap = new GameObject("WorldMap").AddComponent<WorldMapCtrl>();
        // The stage button becomes the world map's selected button and is also kept for checks.
        worldMap.NowSelectedStageButton = scene.StageButton = Child(worldMap.gameObject, "btn_Stage01").AddComponent<Button>();
        new GameObject("UIProgressMenu", typeof(UIProgressMenu));
        UIMoveList moveList = scene.MoveList = new GameObject("UIMoveList").AddComponent<UIMoveList>();
        // The move list window starts inactive.
        GameObject window = moveList.win_MoveList = scene.Window = Child(moveList.gameObject, "win_MoveList", 0, false);
        GameObject[] views = new GameObject[scene.Views.Length];
        for (int i = 0; i < views.Length; i++)
        {
            // Each view carries a UIStateAnimator and a pic_btnTop/lab_Unlock label, which is the
            // path Program reads the label from.
            views[i] = Child(window, "btn_View" + (i + 1), 0, true, typeof(UIStateAnimator));
            scene.Views[i] = views[i].AddComponent<Button>();
            Child(Child(views[i], "pic_btnTop"), "lab_Unlock").AddComponent<TextMeshProUGUI>();
        }
        scene.ShowVideo = Child(window, "grp_ShowVideo");
        scene.TestVideo = moveList.grp_TestVideo = Child(window, "grp_TestVideo");
        scene.CloseVideo = (moveList.btn_CloseVideo = Child(scene.TestVideo, "btn_CloseVideo")).AddComponent<Button>();
        // Field names and values go in pairs. txt_MoveName gets an array of eight nulls, and
        // Controller_Button starts inactive.
        Set(moveList, "UIAnimator", scene.Animator = moveList.gameObject.AddComponent<Animator>(),
            "btn_Close", (scene.Close = Child(window, "btn_Close").AddComponent<Button>()).gameObject,
            "lab_Title", scene.Title = Child(window, "lab_Title").AddComponent<TextMeshProUGUI>(),
            "btn_View", views, "txt_MoveName", new TextMeshProUGUI[views.Length],
            "lab_TechniqueName", scene.TechniqueName = Child(window, "lab_TechniqueName").AddComponent<TextMeshProUGUI>(),
            "lab_Description", scene.Description = Child(window, "lab_Description").AddComponent<TextMeshProUGUI>(),
            "grp_ShowVideo", scene.ShowVideo, "videoRawImage", Child(scene.ShowVideo, "img_Video").AddComponent<RawImage>(),
            "nsVideoPlayerMaterial", new Material(), "Controller_Button", scene.ControllerButton = Child(window, "Controller_Button", 0, false),
            "lab_Back", scene.Back = Child(window, "lab_Back").AddComponent<TextMeshProUGUI>());
        scene.ShopCamera = new GameObject("ShopModelCamera", typeof(Camera), typeof(ShopModelCamera)).GetComponent<ShopModelCamera>();
        EngineHost.EndScene();
        return scene;
    }

    /// <summary>
    /// Makes a named child with the given components under parent at local (0, 0, z), active or
    /// not. Every parent here sits at the origin, so the local z is also the world z.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, float z = 0, bool active = true, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(0, 0, z);
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// Writes private instance fields by name, reading the arguments as name, value pairs. With
    /// these flags GetField finds only non-public fields declared on the target's own type, not
    /// public fields and not private ones of a base class. A name it does not find gives null, and
    /// SetValue then throws; an odd count runs past the end of the array.
    /// </summary>
    private static void Set(object target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
        }
    }
}
