/*
 * Holds the world-map menu pieces the move list uses: each frame the pad's B button calls whatever
 * is subscribed to a static action, and opening the move list turns off the progress menu's
 * controller events and shows its window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStateAnimator : MonoBehaviour
{
    public bool MarkAsLocked;
    public bool KeepPressed;
}

public class GamepadController : MonoBehaviour
{
    public static Action OnPressButtonB;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton1) && OnPressButtonB != null)
        {
            OnPressButtonB();
        }
    }
}

public class WorldMapCtrl : SceneSingleton<WorldMapCtrl>
{
    public Button NowSelectedStageButton;
}

public class UIProgressMenu : SceneSingleton<UIProgressMenu>
{
    public bool IsControllerEventEnabled { get; private set; } = true;

    public void EnableControllerEvent()
    {
        IsControllerEventEnabled = true;
    }

    public void OpenMoveList()
    {
        IsControllerEventEnabled = false;
        UIMoveList.Instance.win_MoveList.SetActive(true);
        if (GlobalManager.Instance.IsConnectXBoxController())
        {
            // The subscription is added on every open; the move-list tests expect closing to leave
            // this action null again.
            GamepadController.OnPressButtonB += UIMoveList.Instance.ClickClose;
        }
    }
}
