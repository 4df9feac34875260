/*
 * Serializable tuning data read from the parameter asset: the run's countdown length, the second
 * mini boss fight's per-phase data and bomb throwing schedules, and the curved world bend for one
 * stage. Each class keeps its values in private serialized fields behind read-only properties, so
 * code only reads them. A bomb schedule nests as a structure, then its steps, then each step's
 * throwing sets, and each set lists projectile types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hamsterdam.Parameter.CustomStructure
{
    /// <summary>
    /// Root of the tree that HamsterdamParameter.UsingParam returns; CountDownTimer reads RunTime
    /// from it.
    /// </summary>
    [Serializable]
    public class ParameterSet
    {
        [SerializeField] private float runTime;
        [SerializeField] private SecondMiniBossFightStructure secondMiniBossFightParameter;
        [SerializeField] private CurvedWorldParams curvedWorldParams;

        /// <summary>Seconds of the run's countdown.</summary>
        public float RunTime { get { return runTime; } }
        public SecondMiniBossFightStructure SecondMiniBossFightParameter { get { return secondMiniBossFightParameter; } }
        public CurvedWorldParams CurvedWorldParams { get { return curvedWorldParams; } }
    }

    [Serializable]
    public class CurvedWorldParams
    {
        [SerializeField] private CurvedWorldParam boss02Phase03;

        public CurvedWorldParam Boss02Phase03 { get { return boss02Phase03; } }
    }

    [Serializable]
    public class CurvedWorldParam
    {
        /// <summary>
        /// Horizontal and vertical bend; this whole object is what CurvedWorld_Assistant.SetParams
        /// stores.
        /// </summary>
        [SerializeField] private float bendHorizontal;
        [SerializeField] private float bendVertical;
    }

    [Serializable]
    public class SecondMiniBossFightStructure
    {
        /// <summary>
        /// Data entries exist for the letters A, C, D and E; there is no field for B.
        /// </summary>
        [SerializeField] private SecondMiniBossStructureData dataA;
        [SerializeField] private SecondMiniBossStructureData dataC;
        [SerializeField] private SecondMiniBossStructureData dataD;
        [SerializeField] private SecondMiniBossStructureData dataE;
        /// <summary>
        /// A bomb schedule for each of the same four letters.
        /// </summary>
        [SerializeField] private SecondMiniBossFightBombFlyingStructure bombFlyingStructureA;
        [SerializeField] private SecondMiniBossFightBombFlyingStructure bombFlyingStructureC;
        [SerializeField] private SecondMiniBossFightBombFlyingStructure bombFlyingStructureD;
        [SerializeField] private SecondMiniBossFightBombFlyingStructure bombFlyingStructureE;

        public SecondMiniBossStructureData DataA { get { return dataA; } }
        public SecondMiniBossStructureData DataC { get { return dataC; } }
        public SecondMiniBossStructureData DataD { get { return dataD; } }
        public SecondMiniBossStructureData DataE { get { return dataE; } }
        public SecondMiniBossFightBombFlyingStructure BombFlyingStructureA { get { return bombFlyingStructureA; } }
        public SecondMiniBossFightBombFlyingStructure BombFlyingStructureC { get { return bombFlyingStructureC; } }
        public SecondMiniBossFightBombFlyingStructure BombFlyingStructureD { get { return bombFlyingStructureD; } }
        public SecondMiniBossFightBombFlyingStructure BombFlyingStructureE { get { return bombFlyingStructureE; } }
    }

    [Serializable]
    public class SecondMiniBossStructureData
    {
        [SerializeField] private float minPhaseStayDuration;

        public float MinPhaseStayDuration { get { return minPhaseStayDuration; } }
    }

    [Serializable]
    public class SecondMiniBossFightBombFlyingStructure
    {
        [SerializeField] private float delayFirstThrowing;
        /// <summary>
        /// The schedule's steps, each with its own throwing sets and two delays.
        /// </summary>
        [SerializeField] private SecondMiniBossFightBombFlyingData[] bombDatas;

        public float DelayFirstThrowing { get { return delayFirstThrowing; } }
        public SecondMiniBossFightBombFlyingData[] BombDatas { get { return bombDatas; } }
    }

    [Serializable]
    public class SecondMiniBossFightBombFlyingData
    {
        /// <summary>
        /// This step's throwing sets; each holds its own list of projectile types.
        /// </summary>
        [SerializeField] private SecondMiniBossFightThrowingSetIndex[] bombThrowingPatterns;
        [SerializeField] private float delayBetweenEachBombThrowing;
        [SerializeField] private float delayAfterFinishThrowing;

        public SecondMiniBossFightThrowingSetIndex[] BombThrowingPatterns { get { return bombThrowingPatterns; } }
        public float DelayBetweenEachBombThrowing { get { return delayBetweenEachBombThrowing; } }
        public float DelayAfterFinishThrowing { get { return delayAfterFinishThrowing; } }
    }

    [Serializable]
    public class SecondMiniBossFightThrowingSetIndex
    {
        [SerializeField] private eBossProjectileType[] projectiles;

        public IList<eBossProjectileType> GetProjectileList()
        {
            // Returns the serialized array itself as an IList. It has a fixed size, so Add or
            // Remove throws NotSupportedException, while setting an element changes the asset's
            // data.
            return projectiles;
        }
    }
}
