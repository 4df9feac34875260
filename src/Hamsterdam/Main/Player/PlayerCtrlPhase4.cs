/*
 * Gives access to the player singleton's HP component, which counts hits against Pim's HP and
 * raises HPOverEvent when it runs out.
 */
using System;
using UnityEngine;

namespace Hamsterdam.Main.Player
{
    public class PlayerCtrlPhase4 : SceneSingleton<PlayerCtrlPhase4>
    {
        /// <summary>
        /// Looked up on the same game object at each access.
        /// </summary>
        public PimmHPCtrl PimmHPCtrl { get { return GetComponent<PimmHPCtrl>(); } }
    }

    /// <summary>Pim's HP. Hits come from the engine's physics.</summary>
    public class PimmHPCtrl : MonoBehaviour
    {
        [SerializeField] private int hp = 3;

        public event Action HPOverEvent;

        public void GetHit(int damage)
        {
            // Hits count only while HP is above 0, so the event fires at most once. At 3 HP a hit
            // of 3 leaves 0 and fires it, and later hits do nothing.
            if (hp > 0 && (hp -= damage) <= 0 && HPOverEvent != null)
            {
                HPOverEvent();
            }
        }
    }

    public class PlayerCtrlRunnerExt : MonoBehaviour { }
}
