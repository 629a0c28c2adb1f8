namespace Brasanix
{
    /// <summary>
    /// One obstacle ring: its arcs (size and position in degrees) and the periods it turns
    /// through (seconds, transition seconds, degrees a second).
    /// </summary>
    [System.Serializable]
    public class ObstacleLayers
    {
        public ObstacleData[] obstacles = new ObstacleData[0];
        public PeriodData[] periods = new PeriodData[0];
    }
}
