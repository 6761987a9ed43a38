/*
 * Adds 10 health when the player enters this trigger, then destroys itself so it works once.
 */
using UnityEngine;

public class HealthTriggerBehaviour : MonoBehaviour
{

		void Start ()
		{
	
		}
	
		void Update ()
		{
	
		}

		void OnTriggerEnter (Collider col)
		{
				if (col.CompareTag ("MainPlayer")) {
						GlobalInfo.MainGameInfo.health += 10;
						Destroy (this.gameObject);
				}
		}
}
