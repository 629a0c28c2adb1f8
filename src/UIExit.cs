/*
 * Exit-confirmation popup: Back and the device back button close the popup, and Exit quits the
 * application.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Brasanix
{
    class UIExit : Popup
    {
    	public void Back()
    	{
            Singleton<SceneManager>.Instance.ClosePopup();
        }
    
    	public void Exit()
    	{
            Application.Quit();
        }
    
        public override void OnBackButtonPressed()
        {
            Back();
        }
    }
}
