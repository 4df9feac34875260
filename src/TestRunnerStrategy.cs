/*
 * Base of the runner strategies. OnEnter sets the camera, the music and the enemies in that order,
 * through hooks that subclasses override. Update ticks a countdown whose end, by default, switches
 * GameplayStrategy to the dummy strategy.
 */
using Hamsterdam;
using UnityEngine;

public enum eStrategy { DUMMY, SECOND_MINI_BOSS_FIGHT }

/// <summary>A runner mode that GameplayStrategy enters, updates every frame and leaves.</summary>
public abstract class TestRunnerStrategy
{
    protected readonly CountDownTimer Timer = new CountDownTimer();

    internal virtual void OnEnter()
    {
        SetRunnerCamera();
        PlayLoopMusic();
        SetRunnerEnemies();
    }

    internal virtual void OnExit()
    {
    }

    protected virtual void SetRunnerCamera()
    {
    }

    protected virtual void PlayLoopMusic()
    {
    }

    protected virtual void SetRunnerEnemies()
    {
    }

    protected virtual void DoCountDownEndProcess()
    {
        GameplayStrategy.Get().SwitchToDummy();
    }

    public virtual void Update()
    {
        if (Timer.Tick(Time.deltaTime))
        {
            DoCountDownEndProcess();
        }
    }

    public abstract eStrategy StrategyEnumId { get; }
}

public class CountDownTimer
{
    private float _remainingTime;
    private bool _isCounting;

    public void SetStartTimer()
    {
        // Until this is called, Tick never reports an end; each call restarts the count from
        // RunTime.
        _remainingTime = HamsterdamParameter.Instance.UsingParam.RunTime;
        _isCounting = true;
    }

    public bool Tick(float deltaTime)
    {
        bool wasCounting = _isCounting;
        _remainingTime -= deltaTime;
        _isCounting = wasCounting && _remainingTime > 0;
        // True only on the tick when a running countdown reaches 0. With a RunTime of 1 and 0.25 s
        // ticks, the fourth tick returns true and later ticks return false.
        return wasCounting && !_isCounting;
    }
}

/// <summary>
/// Its timer is never started here, so its Update never reports an end.
/// </summary>
public class DummyStrategy : TestRunnerStrategy
{
    public override eStrategy StrategyEnumId { get { return eStrategy.DUMMY; } }
}
