namespace Brasanix
{
    /// <summary>
    /// The title overlay over gameplay: the back key asks to exit, and it closes itself once the
    /// player starts firing.
    /// </summary>
    class UIHome : Scene
    {
        void Update()
        {
            if (Gameplay.Instance != null && Gameplay.Instance.Touched)
                Singleton<SceneManager>.Instance.CloseScene(SceneID.Home);
        }

        public override void OnBackButtonPressed()
        {
            Singleton<SceneManager>.Instance.OpenScene(SceneID.Exit, null, SceneOpenType.Popup);
        }
    }
}
