using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Hamsterdam;
using Hamsterdam.CustomCamera;
using Hamsterdam.Main.Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FightTests
{
    public FightTests()
    {
        // The event is static and outlives a test, so a handler left by an earlier test is cleared
        // before each one.
        SecondMiniBossFightStrategy.TryGoToNextPhaseEvent = null;
    }

    /// <summary>
    /// The cast throws once the fight has ended and the current strategy is no longer the fight, so
    /// the end-of-fight test keeps its own reference instead.
    /// </summary>
    private static eSecondMiniBossPhase Phase => ((SecondMiniBossFightStrategy)GameplayStrategy.Get().CurrentStrategy).GetCurrentPhase();

    [Fact]
    public void EnteringSetsTheStageUpWithTenDegreesMoreOnA4To3Screen()
    {
        Scenes.FightScene scene = Scenes.LoadFight();
        Scenes.Frames(1);
        Boss02Phase03Locators locators = Boss02Phase03Locators.Get();
        Assert.True(CameraCtrlRunnerExt.Get().IsInitialized && scene.Hint.activeSelf);
        Assert.Equal("event:/Music/SecondBossMain event:/Runner/ScooterLoop event:/Ambience/RunnerStart event:/Ambience/SecondBoss", string.Join(" ", FMODAudioManager.Get().PlayingLoops));
        Assert.Same(HamsterdamParameter.Instance.UsingParam.CurvedWorldParams.Boss02Phase03, CurvedWorld_Assistant.Params);
        Assert.Same(locators.CurveWorldCenterLocator, CurvedWorld_Assistant.Pivot);
        Assert.Same(locators.MiniBossLocator, MiniBoss002Ctrl.Get().transform.parent);
        // On a 16:9 screen the boss stands at z 60, throws come from z 75, and both fields of view
        // hold their base values of 60 and 75.
        Assert.Equal("(0, 0, 60) (0, 0, 75) 60 75", string.Join(" ", MiniBoss002Ctrl.Get().transform.position,
            locators.EnemyCarLocator.Find("ProjectileThrowerLocator").position, CameraCtrl.Get().MainCameraFov, CurvedWorld_Assistant.EagleEyeFOV));

        Screen.SetResolution(1024, 768, false);
        Scenes.LoadFight();
        Scenes.Frames(1);
        // Screen is static, so the usual size is restored before asserting; a failure then cannot
        // leave 4:3 set for later tests.
        Screen.SetResolution(1920, 1080, false);
        Assert.Equal(new[] { 70f, 85f }, new[] { CameraCtrl.Get().MainCameraFov, CurvedWorld_Assistant.EagleEyeFOV });
    }

    [Fact]
    public void TheFightThrowsEachPhasesPatternsThenLeavesToTheDummy()
    {
        Scenes.FightScene scene = Scenes.LoadFight();
        List<RunnerBossProjectile> bombs = new List<RunnerBossProjectile>();
        List<string> throws = new List<string>();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Scenes.Frames(1);
        SecondMiniBossFightStrategy fight = (SecondMiniBossFightStrategy)GameplayStrategy.Get().CurrentStrategy;
        Scenes.RunFight(40, (bomb, time) =>
        {
            bombs.Add(bomb);
            // The integer value of Height is the lane; the expected string maps lanes 0 to 3 onto
            // heights 0, 1, 2.5 and 4.
            throws.Add(time + ":" + (int)bomb.Height + ":" + bomb.transform.position.y);
            Assert.Equal(75, bomb.transform.position.z);
        });
        Console.SetOut(console);
        // Seconds from the start : lane : height. C walks from its first entry to its second; D's
        // empty second entry ends its throws; E's last finishing delay outlasts the fight, and
        // the run's countdown (6 s) ends before it without ending it.
        Assert.Equal("0.5:0:0 1.5:1:1 1.5:2:2.5 1.5:3:4 3:0:0 3:1:1 3.5:2:2.5 3.5:3:4 4.5:0:0 4.5:2:2.5 5.5:3:4 6.5:0:0 7:1:1 7.5:2:2.5", string.Join(" ", throws));
        // Bombs are grouped by throw time, so every bomb thrown in the same instant must share one
        // Colors value.
        Assert.All(bombs.GroupBy(bomb => throws[bombs.IndexOf(bomb)].Split(':')[0]), pattern => Assert.Single(pattern.Select(bomb => bomb.Colors).Distinct()));
        // The log ends with a newline, so the split yields a trailing empty string, which [..^1]
        // drops.
        Assert.Equal("Initial A_1,Initial B_1,Initial B_2,Initial C_1,Initial D_1,Initial E_1", string.Join(",", log.ToString().Split(Environment.NewLine)[..^1]));
        Assert.All(scene.Meshes.Concat(scene.Seeds), hidden => Assert.False(hidden.activeSelf));
        Assert.True(scene.Pipe.activeSelf);
        Assert.Equal(134.5f, scene.Pipe.transform.position.z);
        Assert.True(MiniBoss002Ctrl.Get().GetComponent<Animator>().GetBool("FadeIn"));
        Assert.IsType<DummyStrategy>(GameplayStrategy.Get().CurrentStrategy);
        // The comparison uses the engine's ==, under which a destroyed object equals null;
        // Assert.Null would check only the reference.
        Assert.True(RunnerBossProjectileSpawner.Get() == null);
        Assert.Null(SecondMiniBossFightStrategy.TryGoToNextPhaseEvent);
        // The strategy is now the dummy, so the phase is read from the fight captured at start.
        Assert.Equal(eSecondMiniBossPhase.E_1, fight.GetCurrentPhase());
    }

    [Fact]
    public void GameOverStopsTheThrowsAndTakesTheSpawner()
    {
        Scenes.LoadFight();
        // At 2 s A's throws are done; its finishing delay runs.
        Scenes.Frames(8);
        // Four bombs by 2 s are A's throws: one at 0.5 s and three at 1.5 s.
        Assert.Equal(4, Scenes.Bombs().Length);
        // The hit of 3 brings on the game over the test name refers to, and the spawner is gone
        // without waiting a frame.
        PlayerCtrlPhase4.Instance.PimmHPCtrl.GetHit(3);
        Assert.True(RunnerBossProjectileSpawner.Get() == null);
        Scenes.Frames(40);
        Assert.Empty(Scenes.Bombs());
        Assert.Equal(eSecondMiniBossPhase.A_1, Phase);
    }

    [Fact]
    public void TryGoToNextPhaseWaitsForTheStayAndTheThrows()
    {
        Scenes.LoadFight();
        Scenes.Frames(1);
        // A request right after start leaves the phase unchanged.
        SecondMiniBossFightStrategy.TryGoToNextPhaseEvent();
        Assert.Equal(eSecondMiniBossPhase.A_1, Phase);
        // At 2.5 s the stay of 2 s is over, but the last pattern's finishing delay still runs.
        Scenes.Frames(9);
        SecondMiniBossFightStrategy.TryGoToNextPhaseEvent();
        Assert.Equal(eSecondMiniBossPhase.A_1, Phase);
        Scenes.Frames(1);
        // With no further request, the phase moves on one frame later, to C_1 rather than to a B
        // phase.
        Assert.Equal(eSecondMiniBossPhase.C_1, Phase);
    }

    [Fact]
    public void SpaceJumpsToE1OnlyWithTheKeyboardTestFunction()
    {
        Scenes.FightScene scene = Scenes.LoadFight();
        Scenes.Frames(1);
        EngineHost.PressKey(KeyCode.Space);
        // Space without the test flag changes nothing.
        Scenes.Frames(1);
        Assert.Equal(eSecondMiniBossPhase.A_1, Phase);
        SceneMenuMgr.ENABLE_KEYBOARD_TEST_FUNCTION = true;
        EngineHost.PressKey(KeyCode.Space);
        Scenes.Frames(1);
        // The flag is static, so it is reset before the asserts, leaving it off for later tests
        // even if one fails.
        SceneMenuMgr.ENABLE_KEYBOARD_TEST_FUNCTION = false;
        Assert.Equal(eSecondMiniBossPhase.E_1, Phase);
        Assert.All(scene.Seeds, seed => Assert.False(seed.activeSelf));
    }
}
