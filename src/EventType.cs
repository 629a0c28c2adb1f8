namespace Brasanix
{
    /// <summary>
    /// Events announced through EventManager.
    /// </summary>
    public enum EventType
    {
        CoinAmountChanged,
        ConfigsLoaded,
        GunSkinChanged,
        ProfileReloaded,
        ThemeChanged,
        VipChanged,
    }
}
