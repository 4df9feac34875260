using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class HamsterdamExtensions
{
    public static Tweener CreateDummyTween()
    {
        return DOTween.To(() => 0f, value => { }, 0f, 0f);
    }

    public static T ParseEnum<T>(int value)
    {
        return (T)Enum.ToObject(typeof(T), value);
    }

    /// <summary>Calls after delay seconds of play; one call is pending per owner and call, so
    /// setting it again restarts it.</summary>
    public static void SetDelayCall(this object owner, float delay, Action call)
    {
        owner.RemoveDelayCall(call);
        DelayCallRunner.Get().DelayCalls.Add(new DelayCall { Owner = owner, Call = call, RemainingTime = delay });
    }

    public static void RemoveDelayCall(this object owner, Action call)
    {
        DelayCallRunner.Get().DelayCalls.RemoveAll(delayCall => delayCall.Owner == owner && delayCall.Call == call);
    }

    public static void Destroy(this GameObject gameObject)
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public static int IndexOf<T>(this T[] array, T value)
    {
        return Array.IndexOf(array, value);
    }

    public static void KeepPressed(this Button button, bool keep)
    {
        button.GetComponent<UIStateAnimator>().KeepPressed = keep;
    }

    private class DelayCall
    {
        public object Owner;
        public Action Call;
        public float RemainingTime;
    }

    private class DelayCallRunner : MonoBehaviour
    {
        static private DelayCallRunner ms_Instance;

        public readonly List<DelayCall> DelayCalls = new List<DelayCall>();

        public static DelayCallRunner Get()
        {
            if (ms_Instance == null)
            {
                ms_Instance = new GameObject("DelayCallRunner").AddComponent<DelayCallRunner>();
            }
            return ms_Instance;
        }

        private void Update()
        {
            foreach (DelayCall delayCall in DelayCalls.ToArray())
            {
                // A call that an earlier one of this frame removed or set again is skipped; a due
                // call is removed before it runs, so that it may set itself again.
                if (DelayCalls.Contains(delayCall) && (delayCall.RemainingTime -= Time.deltaTime) <= 0)
                {
                    DelayCalls.Remove(delayCall);
                    delayCall.Call();
                }
            }
        }
    }
}
