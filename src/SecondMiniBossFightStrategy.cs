/*
 * Runs a runner-mode mini-boss fight as a chain of phases, each with its own data and
 * bomb-throwing schedule. OnEnter sets up the camera, the curved world and event subscriptions,
 * creates the thrower locator and starts phase A_1; OnExit undoes the subscriptions and cancels
 * pending delayed calls. A self-rescheduling delayed call throws bombs pattern by pattern and data
 * set by data set, and when the schedule runs out it marks the phase finished and tries to
 * advance. A phase advances only when its minimum stay time, counted down in Update, has run out
 * and its throwing has finished. The static TryGoToNextPhaseEvent also lets other code request an
 * advance.
 */
using DG.Tweening;
using Hamsterdam;
using Hamsterdam.CustomCamera;
using Hamsterdam.Main.Player;
using Hamsterdam.Parameter.CustomStructure;
using Hamsterdam.Utility.CustomStructure;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SecondMiniBossFightStrategy : TestRunnerStrategy {

    private static readonly string JUMP_CANCEL_SEEDS_PATH = "Prefab/SeedsJumpCancel@2ndMiniBoss";
    private static readonly string SLIDE_CANCEL_SEEDS_PATH = "Prefab/SeedsSlideCancel@2ndMiniBoss";

    /// <summary>
    /// Static, so the handler added in OnEnter stays attached until OnExit removes it, even across
    /// instances.
    /// </summary>
    public static Action TryGoToNextPhaseEvent;

    private SecondMiniBossFightStructure _usingParam;
    private eSecondMiniBossPhase _currentPhase = eSecondMiniBossPhase.A_1;

    private PlayerCtrlRunnerExt _playerRunnerExtCtrl;

    private RunnerBossProjectileSpawner _projectileSpawner;
    private Transform _projectileThrowerLocator;

    /// <summary>
    /// Records which phases have already run their setup in InitialPhase; it is recreated in
    /// OnEnter, so each fight starts with every phase unvisited.
    /// </summary>
    private IDictionary<eSecondMiniBossPhase, bool> _initializedPhase;

    private SecondMiniBossStructureData _currentData;
    private SecondMiniBossFightBombFlyingData _currentBombFlyingData;
    private SecondMiniBossFightBombFlyingStructure _currentBombFlyingStructure;
    /// <summary>
    /// Index into the current data set's BombThrowingPatterns; set to int.MaxValue once the whole
    /// schedule has been used up.
    /// </summary>
    private int _currentBombIndex;
    /// <summary>
    /// Index into the current structure's BombDatas, i.e. which data set is being thrown.
    /// </summary>
    private int _currentBombDataIndex;

    /// <summary>
    /// Set from MinPhaseStayDuration and lowered every frame in Update; while above zero
    /// TryGoToNextPhase does nothing.
    /// </summary>
    private float _atLeastStayingPhaseDuration;
    /// <summary>
    /// True when the phase has no schedule or its schedule has ended; the second gate in
    /// TryGoToNextPhase.
    /// </summary>
    private bool _phaseFinishProjectileAttack;

    /// <summary>
    /// Assigned a dummy tween in OnEnter and killed in OnExit; nothing else in this class assigns
    /// it.
    /// </summary>
    private Tweener tweener;
    private bool _isMiniBossGetHit;

    internal override void OnEnter()
    {
        base.OnEnter();

        tweener = HamsterdamExtensions.CreateDummyTween();

        _projectileSpawner = RunnerBossProjectileSpawner.Get();

        // Phase data and bomb schedules for every phase come from this parameter set.
        _usingParam = HamsterdamParameter.Instance.UsingParam.SecondMiniBossFightParameter;

        _playerRunnerExtCtrl = PlayerCtrlPhase4.Instance.GetComponent<PlayerCtrlRunnerExt>();

        _initializedPhase = new Dictionary<eSecondMiniBossPhase, bool>();

        Timer.SetStartTimer();

        CameraCtrl.Get().SetSecondMiniBossCamera(1f, null);

        CurvedWorldParam curveWorldParams = HamsterdamParameter.Instance.UsingParam.CurvedWorldParams.Boss02Phase03;
        CurvedWorld_Assistant.SetParams(curveWorldParams);
        CurvedWorld_Assistant.SetPivot(Boss02Phase03Locators.Get().CurveWorldCenterLocator, 0.5f);

        // When the player's HP runs out, throwing stops and the spawner is destroyed.
        PlayerCtrlPhase4.Instance.PimmHPCtrl.HPOverEvent += GameOverProcess;

        TryGoToNextPhaseEvent += TryGoToNextPhase;

        // The mini-boss signals the end of the fight through this event, which switches the
        // gameplay strategy.
        MiniBoss002Ctrl.Get().CallEndGameEvent += CallEndGameHandler;

        // Must come after the spawner is fetched, since it sets a flag on that spawner.
        SpawnMiniBossProjectileThrower();

        Transform parent = Boss02Phase03Locators.Get().MiniBossLocator;

        MiniBoss002Ctrl.Get().transform.SetParent(parent);
        MiniBoss002Ctrl.Get().transform.localPosition = Vector3.zero;

        // 4:3 screens get a field-of-view offset of 10; every other resolution gets 0.
        float offsetFov = UIResolutionMgr.Instance.NowResolution == eResolutionType.eRESOLUTION_4X3 ? 10 : 0;
        CameraCtrl.Get().SetOffsetFov(offsetFov);

        CameraCtrl.Get().InitialCameraFov();
        // The eagle-eye view is 15 wider than the main camera; a main field of view of 60 gives
        // 75.
        CurvedWorld_Assistant.SetEagleEyeFOV(CameraCtrl.Get().MainCameraFov + 15);

        // Needs _usingParam and _initializedPhase set first, because InitialPhase reads both.
        _currentPhase = eSecondMiniBossPhase.A_1;
        InitialPhase();

        UITutorialOtherStage.Instance.OpenRunnerTutorialHint();
    }

    internal override void OnExit()
    {
        base.OnExit();

        // Cancels pending throws and the pending finish flag so they do not fire after the
        // strategy has left.
        StopProjectileAttack();

        PlayerCtrlPhase4.Instance.PimmHPCtrl.HPOverEvent -= GameOverProcess;

        TryGoToNextPhaseEvent -= TryGoToNextPhase;

        if (MiniBoss002Ctrl.Get() != null)
        {
            MiniBoss002Ctrl.Get().CallEndGameEvent -= CallEndGameHandler;
        }

        if (_projectileSpawner != null)
        {
            _projectileSpawner.gameObject.Destroy();
        }

        // Cancels the fade-in that phase E_1 may have scheduled.
        this.RemoveDelayCall(CallMiniBossFadeIn);
        tweener.Kill(false);
    }

    protected override void SetRunnerCamera()
    {
        CameraCtrlRunnerExt.Get().Initial();
    }

    protected override void PlayLoopMusic()
    {
        FMODAudioManager.Get().Initial();
        FMODAudioManager.Get().PlayLoopSound(FMODAudioManager.GetDefaultDesc().SecondBossFightParams.MainMusicEvent);
        FMODAudioManager.Get().PlayLoopSound(FMODAudioManager.GetDefaultDesc().RunnerParams.ScooterLoopEvent);
        FMODAudioManager.Get().PlayLoopSound(FMODAudioManager.GetDefaultDesc().RunnerParams.AmbienceOfStartEvent);
        FMODAudioManager.Get().PlayLoopSound(FMODAudioManager.GetDefaultDesc().SecondBossFightParams.BossAmbienceEvent);

    }

    /// <summary>
    /// init projectile thrower locator
    /// </summary>
    private void SpawnMiniBossProjectileThrower()
    {
        // Sets the spawner's RepeatLastEasyAttack flag before the throw origin is created.
        _projectileSpawner.RepeatLastEasyAttack = true;

        Transform parent = Boss02Phase03Locators.Get().EnemyCarLocator;
        // Bombs are thrown from this new object, placed 55 units along the local z axis of the
        // enemy car locator.
        _projectileThrowerLocator = new GameObject("ProjectileThrowerLocator").transform;
        _projectileThrowerLocator.SetParent(parent);
        _projectileThrowerLocator.localPosition = new Vector3(0, 0, 55f);
    }

    private void CallMiniBossFadeIn()
    {
        // Reached only through the delayed call set up when phase E_1 starts.
        MiniBoss002Ctrl.Get().DoNext();
    }

    #region projectile attack

    private void StartProjectileAttack(float delayTime = 0)
    {
        this.SetDelayCall(delayTime, DelayCall_PrepareProjectileAttack);
    }

    /// <summary>
    /// Throws the current pattern, then moves the indices on and schedules itself again. With two
    /// patterns in one data set: the first call throws pattern 0 and waits
    /// DelayBetweenEachBombThrowing; the second throws pattern 1, the pattern index reaches 2 and
    /// wraps, the data index reaches 1, which is past the end, so the schedule stops and the finish
    /// flag is set after DelayAfterFinishThrowing.
    /// </summary>
    private void DelayCall_PrepareProjectileAttack()
    {
        DoProjectileAttackAnimation();

        _currentBombIndex++;
        if (_currentBombIndex >= _currentBombFlyingData.BombThrowingPatterns.Length)
        {
            _currentBombIndex = 0;
            _currentBombDataIndex++;
            if (_currentBombDataIndex >= _currentBombFlyingStructure.BombDatas.Length)
            {
                // int.MaxValue marks the schedule as used up.
                _currentBombIndex = int.MaxValue;
                StopProjectileAttack();
                this.SetDelayCall(_currentBombFlyingData.DelayAfterFinishThrowing, SetPhaseFinishProjectileAttackTrue);
                return;
            }

            // The wait before the next data set comes from the set just finished, so it is read
            // before the swap.
            float delayAfterFinishThrowing = _currentBombFlyingData.DelayAfterFinishThrowing;
            _currentBombFlyingData = _currentBombFlyingStructure.BombDatas[_currentBombDataIndex];
            // A following data set with no patterns ends the schedule at once, and its own
            // DelayAfterFinishThrowing sets the wait.
            if (_currentBombIndex >= _currentBombFlyingData.BombThrowingPatterns.Length)
            {
                _currentBombIndex = int.MaxValue;
                StopProjectileAttack();
                this.SetDelayCall(_currentBombFlyingData.DelayAfterFinishThrowing, SetPhaseFinishProjectileAttackTrue);
                return;
            }

            this.SetDelayCall(delayAfterFinishThrowing, DelayCall_PrepareProjectileAttack);
            return;
        }
        this.SetDelayCall(_currentBombFlyingData.DelayBetweenEachBombThrowing, DelayCall_PrepareProjectileAttack);
    }

    /// <summary>
    /// Each slot of a pattern stands for a throw height: slot 0 ground, 1 low, 2 medium, 3 high.
    /// Only BOMB entries are thrown, and slots past 3 are skipped. For a pattern of BOMB, other,
    /// BOMB, a ground bomb and a medium bomb are thrown.
    /// </summary>
    private void DoProjectileAttackAnimation()
    {
        SecondMiniBossFightThrowingSetIndex[] bombThrowingPatterns = _currentBombFlyingData.BombThrowingPatterns;
        // One color preset is picked per pattern, so every bomb of that pattern shares it.
        ColorTwoValueAtttribute colorSet = RandomCitizenColorsDescription.Get().GetRandomPreset();

        IList<eBossProjectileType> projectiles = bombThrowingPatterns[_currentBombIndex].GetProjectileList();
        for (int i = 0; i < projectiles.Count; i++)
        {
            eBossProjectileType type = projectiles[i];
            if (type != eBossProjectileType.BOMB)
            {
                continue;
            }

            switch (i)
            {
                case 0:
                    RunnerBossProjectileSpawner.Get().ThrowObjectToPim(eBossProjectileType.BOMB, _projectileThrowerLocator, eRunnerBossProjectileHeight.GROUND, colorSet);
                    break;
                case 1:
                    RunnerBossProjectileSpawner.Get().ThrowObjectToPim(eBossProjectileType.BOMB, _projectileThrowerLocator, eRunnerBossProjectileHeight.SECOND_MINI_BOSS_LOW, colorSet);
                    break;
                case 2:
                    RunnerBossProjectileSpawner.Get().ThrowObjectToPim(eBossProjectileType.BOMB, _projectileThrowerLocator, eRunnerBossProjectileHeight.SECOND_MINI_BOSS_MEDIUM, colorSet);
                    break;
                case 3:
                    RunnerBossProjectileSpawner.Get().ThrowObjectToPim(eBossProjectileType.BOMB, _projectileThrowerLocator, eRunnerBossProjectileHeight.SECOND_MINI_BOSS_HIGH, colorSet);
                    break;
            }
        }
    }

    private void StopProjectileAttack()
    {
        // Removes both the throwing chain and a pending finish flag, so no stale callback can
        // advance the phase.
        this.RemoveDelayCall(DelayCall_PrepareProjectileAttack);
        this.RemoveDelayCall(SetPhaseFinishProjectileAttackTrue);
    }

    #endregion

    protected override void DoCountDownEndProcess()
    {
    }

    private void CallEndGameHandler()
    {
        GameFinish();
    }

    private void GameFinish()
    {
        // Ends the fight by switching the gameplay strategy to its dummy.
        GameplayStrategy.Get().SwitchToDummy();
    }

    private void GameOverProcess()
    {
        // Throwing stops before the spawner is destroyed, so no pending throw reaches a destroyed
        // spawner.
        StopProjectileAttack();

        _projectileSpawner.gameObject.Destroy();
    }

    protected override void SetRunnerEnemies()
    {
    }

    public override void Update()
    {
        base.Update();

        // May go below zero; only whether it is above zero matters.
        _atLeastStayingPhaseDuration -= Time.deltaTime;

        // Test shortcut: Space cancels the current schedule and jumps straight to phase E_1.
        if (SceneMenuMgr.ENABLE_KEYBOARD_TEST_FUNCTION)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                StopProjectileAttack();
                GoToPhase(eSecondMiniBossPhase.E_1);
            }
        }

    }

    #region phase highway

    /// <summary>
    /// Runs setup for the current phase once per fight, loads that phase's data and schedule,
    /// resets the counters and starts throwing. B_1 and B_2 load no data of their own and try to
    /// advance at once, and the shared code after the switch then uses whichever data and structure
    /// are current.
    /// </summary>
    private void InitialPhase()
    {
        if (_currentPhase == eSecondMiniBossPhase.NONE)
        {
            return;
        }

        // A phase seen for the first time is entered as not yet set up.
        if (!_initializedPhase.ContainsKey(_currentPhase))
        {
            _initializedPhase[_currentPhase] = false;
        }

        if (_initializedPhase[_currentPhase])
        {
            return;
        }

        _initializedPhase[_currentPhase] = true;
        Debug.Log("Initial " + _currentPhase);

        switch (_currentPhase)
        {
            case eSecondMiniBossPhase.A_1:
                {
                    _currentData = _usingParam.DataA;
                    _currentBombFlyingStructure = _usingParam.BombFlyingStructureA;
                }
                break;
            case eSecondMiniBossPhase.B_1:
                {
                    TryGoToNextPhase();
                }
                break;
            case eSecondMiniBossPhase.B_2:
                {
                    TryGoToNextPhase();
                }
                break;
            case eSecondMiniBossPhase.C_1:
                {
                    _currentData = _usingParam.DataC;
                    _currentBombFlyingStructure = _usingParam.BombFlyingStructureC;
                }
                break;
            case eSecondMiniBossPhase.D_1:
                {
                    _currentData = _usingParam.DataD;
                    _currentBombFlyingStructure = _usingParam.BombFlyingStructureD;

                    // Every platform group's invisible meshes are switched off, and the nearest of
                    // their positions to the player is kept.
                    ScenePlatformGroup[] sceneBgs = UnityEngine.Object.FindObjectsOfType<ScenePlatformGroup>();
                    float closestDistanceSoFar = float.MaxValue;
                    Vector3 closestForward = Vector3.zero;
                    foreach (ScenePlatformGroup sceneBg in sceneBgs)
                    {
                        Vector3 nearest = sceneBg.GetNeaestInVisibleMeshPosition();
                        sceneBg.DeactiveInVisibleMeshes();

                        if (Vector3.Distance(nearest, PlayerCtrlPhase4.Instance.transform.position) < closestDistanceSoFar)
                        {
                            closestForward = nearest;
                            closestDistanceSoFar = Vector3.Distance(nearest, PlayerCtrlPhase4.Instance.transform.position);
                        }
                    }

                    GameObject pipeObject = ObjectPoolManager.Get().GetObjectForType(eObjetPoolType.SECOND_MINI_BOSS_ENDING_TRUBE, false);
                    // The ending tube goes 94.5 units past the nearest position on z, at x and y
                    // zero; a nearest z of 200 puts it at 294.5. With no platform groups the z
                    // stays 0, giving 94.5.
                    pipeObject.transform.position = new Vector3(0, 0, closestForward.z + 94.5f);
                    break;
                }
            case eSecondMiniBossPhase.E_1:
                {
                    _currentData = _usingParam.DataE;
                    _currentBombFlyingStructure = _usingParam.BombFlyingStructureE;

                    // Every collectible seed in the scene is hidden when the last phase begins.
                    CollectibleSeed[] seeds = GameObject.FindObjectsOfType<CollectibleSeed>();
                    foreach (CollectibleSeed seed in seeds)
                    {
                        seed.gameObject.SetActive(false);
                    }

                    // The mini-boss moves on once the phase's minimum stay time has passed.
                    this.SetDelayCall(_currentData.MinPhaseStayDuration, CallMiniBossFadeIn);

                    break;
                }
        }

        _currentBombIndex = 0;
        _currentBombDataIndex = 0;
        // Starts true so a phase with no schedule can advance once its stay time is over.
        _phaseFinishProjectileAttack = true;
        _atLeastStayingPhaseDuration = _currentData.MinPhaseStayDuration;

        // Cleared so that a structure with no data sets leaves it null.
        _currentBombFlyingData = null;

        // Throwing starts only if the first data set exists and has patterns; otherwise the phase
        // counts as already finished.
        if (_currentBombFlyingStructure.BombDatas.Length > _currentBombDataIndex)
        {
            _currentBombFlyingData = _currentBombFlyingStructure.BombDatas[_currentBombDataIndex];
            if (_currentBombFlyingData.BombThrowingPatterns.Length > 0)
            {
                _phaseFinishProjectileAttack = false;
                StartProjectileAttack(_currentBombFlyingStructure.DelayFirstThrowing);
            }
        }
    }

    private void SetPhaseFinishProjectileAttackTrue()
    {
        // Called when the schedule ends; the advance that follows still waits if stay time
        // remains.
        _phaseFinishProjectileAttack = true;
        TryGoToNextPhase();
    }

    private void GoToPhase(eSecondMiniBossPhase phase)
    {
        _currentPhase = phase;
        InitialPhase();
    }

    /// <summary>
    /// On Phase in this game mean the way of boss attack to pim
    /// </summary>
    private void GoToNextPhase()
    {
        // The next phase is the enum's integer value plus one, so the order of the enum's members
        // sets the phase order.
        int nextPhaseIndex = (int)_currentPhase;
        nextPhaseIndex++;
        _currentPhase = HamsterdamExtensions.ParseEnum<eSecondMiniBossPhase>(nextPhaseIndex);
        InitialPhase();
    }

    private void TryGoToNextPhase()
    {
        // Both gates must pass: stay time used up and throwing finished.
        if (_atLeastStayingPhaseDuration > 0)
        {
            return;
        }

        if (!_phaseFinishProjectileAttack)
        {
            return;
        }

        GoToNextPhase();
    }

    #endregion

    #region getter setter
    public eSecondMiniBossPhase GetCurrentPhase()
    {
        return _currentPhase;
    }

    public override eStrategy StrategyEnumId
    {
        get
        {
            return eStrategy.SECOND_MINI_BOSS_FIGHT;
        }
    }
    #endregion
}
