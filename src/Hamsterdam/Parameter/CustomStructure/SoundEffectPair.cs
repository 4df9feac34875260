/*
 * A serializable name and audio clip pair, set in the Unity inspector and read through read-only
 * properties.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hamsterdam.Parameter.CustomStructure
{
    [Serializable]
    public class SoundEffectPair
    {
        [SerializeField]
        private string name;

        [SerializeField]
        private AudioClip clip;

        public string Name { get { return name; } }

        public AudioClip Clip { get { return clip; } }
    }
}
