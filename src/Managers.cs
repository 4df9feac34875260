/*
 * Small global helpers: classifying the screen's aspect, opening the runner tutorial hint, a
 * static test flag and a pad check.
 */
using System;
using UnityEngine;

public enum eResolutionType { eRESOLUTION_16X9, eRESOLUTION_4X3 }

public class UIResolutionMgr
{
    public static readonly UIResolutionMgr Instance = new UIResolutionMgr();

    public eResolutionType NowResolution
    {
        // Cross-multiplies to avoid division: 1024 × 768 gives 3072 ≤ 3072, so 4X3, and 1920 ×
        // 1080 gives 5760 > 4320, so 16X9. Screens narrower than 4:3 also count as 4X3.
        get { return Screen.width * 3 <= Screen.height * 4 ? eResolutionType.eRESOLUTION_4X3 : eResolutionType.eRESOLUTION_16X9; }
    }
}

public class UITutorialOtherStage : SceneSingleton<UITutorialOtherStage>
{
    [SerializeField] private GameObject runnerTutorialHint;

    public void OpenRunnerTutorialHint()
    {
        runnerTutorialHint.SetActive(true);
    }
}

public class SceneMenuMgr
{
    public static bool ENABLE_KEYBOARD_TEST_FUNCTION;

    public static readonly SceneMenuMgr Instance = new SceneMenuMgr();

    public bool SwitchHandheldMode { get { return false; } }
}

public class GlobalManager
{
    public static readonly GlobalManager Instance = new GlobalManager();

    public bool IsConnectXBoxController()
    {
        // Any non-empty joystick name counts, whatever the pad is; empty names are skipped.
        return Array.Exists(Input.GetJoystickNames(), name => !string.IsNullOrEmpty(name));
    }
}
