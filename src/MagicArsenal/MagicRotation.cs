using UnityEngine;

namespace MagicArsenal{
		/// <summary>
		/// Spins the object at constant degrees per second around each axis.
		/// </summary>
		public class MagicRotation : MonoBehaviour {
			[Header("Rotate axises by degrees per second")]
			public Vector3 rotateVector = Vector3.zero;

			public enum spaceEnum {Local, World}; // Defining constant as a list
			public spaceEnum rotateSpace; // Declaring list as global variable

			void Start () {
			
			}
		
			/// <summary>
			/// Multiplying by deltaTime keeps the speed independent of frame rate; a rotateVector
			/// of (0,90,0) turns a quarter turn per second.
			/// </summary>
			void Update () {
				
				/* Realisation which run only if the option has chosen */
				if(rotateSpace == spaceEnum.Local){ 
					transform.Rotate(rotateVector * Time.deltaTime);
				}
				/* Realisation which run only if the option has chosen */
				if(rotateSpace == spaceEnum.World){
					transform.Rotate(rotateVector * Time.deltaTime, Space.World);
				}
			}
		}
}
