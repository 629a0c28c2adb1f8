namespace Brasanix
{
    /// <summary>
    /// One period of a ring's turning: seconds, transition seconds into the next, degrees a second.
    /// </summary>
    [System.Serializable]
    public class PeriodData
    {
        public float duration;
        public float transition;
        public float speed;
    }
}
