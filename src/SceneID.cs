namespace Brasanix
{
    /// <summary>
    /// Scene identifiers; each value is its scene's index in SceneNames.ScenesNameArray.
    /// </summary>
    public enum SceneID
    {
        GameManager,
        Gameplay,
        Home,
        Shop,
        Rate,
        Revive,
        Exit,
        Complete,
        GlobalUI,
    }
}
