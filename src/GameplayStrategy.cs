/*
 * Owns the current runner strategy. It enters the second mini boss fight on Start and forwards
 * each frame's Update to it. On SwitchToDummy it leaves the current strategy through OnExit before
 * entering a DummyStrategy.
 */
using UnityEngine;

/// <summary>The runner scene's start: enters the second mini boss fight.</summary>
public class GameplayStrategy : SceneSingleton<GameplayStrategy>
{
    public TestRunnerStrategy CurrentStrategy { get; private set; }

    private void Start()
    {
        Enter(new SecondMiniBossFightStrategy());
    }

    private void Update()
    {
        CurrentStrategy.Update();
    }

    public void SwitchToDummy()
    {
        CurrentStrategy.OnExit();
        Enter(new DummyStrategy());
    }

    private void Enter(TestRunnerStrategy strategy)
    {
        // Set before OnEnter, so code run by OnEnter sees the new strategy as current.
        CurrentStrategy = strategy;
        strategy.OnEnter();
    }
}
