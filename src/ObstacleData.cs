namespace Brasanix
{
    /// <summary>
    /// One obstacle arc of a ring: its size and position in degrees.
    /// </summary>
    [System.Serializable]
    public class ObstacleData
    {
        public float size;
        public float position;
    }
}
