/*
 * Looks up an audio clip by name in a serialized list of name and clip pairs.
 */
using Hamsterdam.Parameter;
using Hamsterdam.Parameter.CustomStructure;
using UnityEngine;
using UnityEngine.Serialization;

public class SfxDescription : ScriptableObject
{

    [SerializeField]
    private SoundEffectPair[] _soundEffectPair;

    public AudioClip GetClip(string name)
    {
        foreach (SoundEffectPair pair in _soundEffectPair)
        {
            // The first pair whose name compares equal wins; with no match the method returns
            // null.
            if (pair.Name.CompareTo(name) == 0)
            {
                return pair.Clip;
            }
        }
        return null;
    }
}
