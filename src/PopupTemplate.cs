/*
 * Popup with a public Close that forwards to SceneManager.ClosePopup.
 */
namespace Brasanix
{
    class PopupTemplate : Popup
    {
        public void Close()
        {
            Singleton<SceneManager>.Instance.ClosePopup();
        }
    }
}
