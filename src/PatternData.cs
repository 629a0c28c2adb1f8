using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// One layer pattern: the levels and floors it may appear on, how it scales, and its obstacle
    /// rings.
    /// </summary>
    public class PatternData : ScriptableObject
    {
        public int minLevel;
        public int maxLevel;
        public int[] availableFloors = new int[0];
        public bool fixedDirection;
        public bool fixedRotation;
        public float speedScale = 1;
        public float portionScale = 1;
        public ObstacleLayers[] obstacleLayers = new ObstacleLayers[0];
    }
}
