/*
 * Tracks, by event name, which looping sounds have been started. It uses one shared instance and
 * an audio description loaded once from Resources as AudioDescription. PlayLoopSound adds a name
 * only if it is not already listed, and Initial empties the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps which loop events play; the sound output is a device and is not here.</summary>
public class FMODAudioManager
{
    static private readonly FMODAudioManager ms_Instance = new FMODAudioManager();
    static private readonly FMODAudioDescription ms_DefaultDesc = Resources.Load<FMODAudioDescription>("AudioDescription");

    /// <summary>
    /// Names in the order they were first played; no name appears twice.
    /// </summary>
    public readonly List<string> PlayingLoops = new List<string>();

    static public FMODAudioManager Get()
    {
        return ms_Instance;
    }

    static public FMODAudioDescription GetDefaultDesc()
    {
        return ms_DefaultDesc;
    }

    public void Initial()
    {
        PlayingLoops.Clear();
    }

    public void PlayLoopSound(string eventName)
    {
        if (!PlayingLoops.Contains(eventName))
        {
            PlayingLoops.Add(eventName);
        }
    }
}

/// <summary>
/// Event names for the second boss fight and for the runner, kept in the loaded description asset.
/// </summary>
public class FMODAudioDescription : ScriptableObject
{
    public SecondBossFightAudioParams SecondBossFightParams;
    public RunnerAudioParams RunnerParams;
}

[Serializable]
public class SecondBossFightAudioParams
{
    public string MainMusicEvent;
    public string BossAmbienceEvent;
}

[Serializable]
public class RunnerAudioParams
{
    public string ScooterLoopEvent;
    public string AmbienceOfStartEvent;
}
