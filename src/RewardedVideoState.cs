namespace Brasanix
{
    /// <summary>
    /// How a rewarded video request ended.
    /// </summary>
    public enum RewardedVideoState
    {
        Closed,
        NotReady,
        Failed,
        Watched,
    }
}
