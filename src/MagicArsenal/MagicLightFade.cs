using UnityEngine;

namespace MagicArsenal
{
	/// <summary>
	/// Fades a Light to zero over life seconds and, if killAfterLife is set, destroys the object
	/// afterwards.
	/// </summary>
	public class MagicLightFade : MonoBehaviour {
	
		[Header("Seconds to dim the light")]
		public float life = 0.2f;
		public bool killAfterLife = true;
		Light li;// declare light variable
		float initIntensity;// to store initil intensity the light

		// Use this for initialization
		void Start () {

			// Check if there a light object to dim
			if(gameObject.GetComponent<Light>()){

				li = gameObject.GetComponent<Light>(); // assigning Light object to `li` variable
				initIntensity = li.intensity; // memory initial
			}
			else print("No light object found on " + gameObject.name);
		
	
		}
	
		// Update is called once per frame
		void Update () {

			// Check if there a light object to dim
			if(gameObject.GetComponent<Light>()){

				// Removes a fixed share of the starting intensity each frame; with life 0.2 and 60
				// fps, each frame removes about 1/12 of it. A life of 0 divides by zero.
				li.intensity -= initIntensity * (Time.deltaTime/life); // changing an intensity of the light by percentage

				/* Check if there a precondition to kill the gameobject when the light off*/
				if(killAfterLife && li.intensity <= 0f){Destroy(gameObject);}
			}
		}
	}
}
