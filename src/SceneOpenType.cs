namespace Brasanix
{
    /// <summary>
    /// How SceneManager opens a scene: beside the others, or on top as a popup.
    /// </summary>
    public enum SceneOpenType
    {
        Additive,
        Popup,
    }
}
