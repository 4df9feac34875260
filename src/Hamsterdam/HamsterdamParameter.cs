/*
 * Exposes the tuning parameters through a read-only UsingParam; they are loaded once from
 * Resources under the name Parameter when the class is first used.
 */
using Hamsterdam.Parameter.CustomStructure;
using UnityEngine;

namespace Hamsterdam
{
    public class HamsterdamParameter : ScriptableObject
    {
        public static readonly HamsterdamParameter Instance = Resources.Load<HamsterdamParameter>("Parameter");

        [SerializeField] private ParameterSet usingParam;

        public ParameterSet UsingParam { get { return usingParam; } }
    }
}
