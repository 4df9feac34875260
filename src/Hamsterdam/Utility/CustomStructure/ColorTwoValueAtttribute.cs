/*
 * A pair of colors, used as a projectile's colors and as a preset in
 * RandomCitizenColorsDescription.
 */
using System;
using UnityEngine;

namespace Hamsterdam.Utility.CustomStructure
{
    [Serializable]
    public class ColorTwoValueAtttribute
    {
        public Color ColorA;
        public Color ColorB;
    }
}
