/*
 * Rating popup with five stars. ClickStar colours the stars and enables Rate; Rate shows a
 * thank-you, opens the store page for four or five stars, logs the count and closes the popup
 * after one second.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

namespace Brasanix
{
	class UIRate : Popup
	{
		[SerializeField]
		Image[] stars;
		
		[SerializeField]
		Button closeButton;

		[SerializeField]
		Button rateButton;
		
		[SerializeField]
		Button thankButton;

		Color gray   = Color.gray;
		Color yellow = new Color( 255.0f / 255.0f, 199.0f / 255.0f, 0);

		int count = 0;

		void OnEnable()
		{
			// Assumes stars holds at least five images; each opening resets to no rating with Rate
			// disabled.
			for(int i=0; i<5; i++)
		    	stars[i].color = gray;

		   	closeButton.gameObject.SetActive(true);
		   	rateButton.gameObject.SetActive(true);
			rateButton.interactable = false;
			thankButton.gameObject.SetActive(false);
		}
		
		public void ClickStar(int index)
		{
			// Example: index 2 gives count 3, with stars 0 to 2 yellow and 3 to 4 gray; index -1
			// clears all stars and disables Rate.
			count = index + 1;
			for(int i=0; i<=index; i++)
				stars[i].color = yellow;
			
			for(int i=index+1; i<5; i++)
				stars[i].color = gray;
			
			rateButton.interactable = index >= 0;
		}
		
		public void Close()
		{
			Singleton<SceneManager>.Instance.ClosePopup();
        }
        
        public override void OnBackButtonPressed()
        {
        	Singleton<SceneManager>.Instance.ClosePopup();
		}

		public void Rate()
		{
			if(count >= 4)
			    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.stackball");
			
			// Hiding both buttons leaves only the thank-you visible until DelayClose closes the
			// popup.
			closeButton.gameObject.SetActive(false);
			rateButton.gameObject.SetActive(false);
			rateButton.interactable = false;
			thankButton.gameObject.SetActive(true);
			
			StartCoroutine(DelayClose());
			
			Singleton<Analytics>.Instance.LogEvent(string.Format("rate_{0}", count));
		}
		
		IEnumerator DelayClose()
		{
			yield return new WaitForSeconds(1.0f);
			Singleton<SceneManager>.Instance.ClosePopup();
		}
    }
}
