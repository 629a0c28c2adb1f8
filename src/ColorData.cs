/*
 * Color palettes edited in the inspector, each pattern holding a gradient and a set of discrete
 * colors.
 */
using UnityEngine;

namespace Brasanix
{
    [System.Serializable]
    public class ColorPattern
    {
        public Gradient gradient;
        public Color[] Colors;
    }

    public class ColorData : MonoBehaviour
    {
        public ColorPattern[] colorPatterns;
    }
}
