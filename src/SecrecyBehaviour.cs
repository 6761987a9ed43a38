/*
 * Marks whether the player is hidden: each physics step inside the trigger sets inSecArea to the
 * crouch flag, or to true regardless of crouching when sec_Type is 1, and leaving clears it.
 */
using UnityEngine;

public class SecrecyBehaviour : MonoBehaviour
{
		public int sec_Type = -1;

		void Start ()
		{
	
		}
	 
	 
		void Update ()
		{
	
		}

		void OnTriggerStay (Collider col)
		{
				if (col.gameObject.CompareTag ("MainPlayer")) {
			
						if (GlobalInfo.MainGameInfo.sitFlag) {
								GlobalInfo.MainGameInfo.inSecArea = true;
						} else {
								GlobalInfo.MainGameInfo.inSecArea = false;
						}

						if (sec_Type == 1)
								GlobalInfo.MainGameInfo.inSecArea = true;
				}

		}

		void OnTriggerExit (Collider col)
		{
				if (col.gameObject.CompareTag ("MainPlayer"))
						GlobalInfo.MainGameInfo.inSecArea = false;
		}
}
