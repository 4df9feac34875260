/*
 * Holds the main camera's runner settings: a field of view built from a default plus an offset,
 * and a fixed local position for the second mini boss view. CameraCtrlRunnerExt only records that
 * it was initialized.
 */
using System;
using UnityEngine;

namespace Hamsterdam.CustomCamera
{
    public class CameraCtrl : SceneSingleton<CameraCtrl>
    {
        [SerializeField] private float defaultFov = 60;
        [SerializeField] private Vector3 secondMiniBossViewPosition = new Vector3(0, 6, -8);

        private float _offsetFov;

        public float MainCameraFov { get { return GetComponent<Camera>().fieldOfView; } }

        public void SetSecondMiniBossCamera(float duration, Action onFinish)
        {
            transform.localPosition = secondMiniBossViewPosition;
            if (onFinish != null)
            {
                // Goes through SetDelayCall, so calling again with the same onFinish before it is
                // due restarts the wait instead of adding a second call.
                this.SetDelayCall(duration, onFinish);
            }
        }

        public void SetOffsetFov(float offsetFov)
        {
            // Only stored; it takes effect at the next InitialCameraFov, so set it first. An
            // offset of 5 gives 60 + 5 = 65.
            _offsetFov = offsetFov;
        }

        public void InitialCameraFov()
        {
            GetComponent<Camera>().fieldOfView = defaultFov + _offsetFov;
        }
    }

    public class CameraCtrlRunnerExt : SceneSingleton<CameraCtrlRunnerExt>
    {
        public bool IsInitialized { get; private set; }

        public void Initial()
        {
            IsInitialized = true;
        }
    }
}
