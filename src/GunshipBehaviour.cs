/*
 * Flies the gunship away after a level is won: Update notices levelComplete once, a coroutine
 * waits five seconds, then each frame the craft climbs at 5 units per second until above 30 and
 * flies forward at 15, while both rotors spin faster.
 */
using UnityEngine;
using System.Collections;

public class GunshipBehaviour : MonoBehaviour
{
		private bool startFlag;
		private bool delayFlag;
		private float maxSpeed = 5;
		public Transform back_Motor;
		public Transform top_Motor;

		void Start ()
		{
	
		}
	 
	 
		void Update ()
		{
				if (GlobalInfo.MainGameInfo.levelComplete && !startFlag) {
						startFlag = true;
						StartCoroutine (DelayAction ());
				}
		
				if (delayFlag) {
						if (transform.position.y > 30) {
								transform.Translate (transform.forward * Time.deltaTime * 15, Space.World);
						} else {
								transform.Translate (transform.up * Time.deltaTime * 5, Space.World);
						}

						back_Motor.RotateAroundLocal (Vector3.right, Time.deltaTime * maxSpeed);
						top_Motor.RotateAroundLocal (Vector3.up, Time.deltaTime * maxSpeed);
						// Eases rotor speed toward 30; at deltaTime 0.02 it goes from 5 to 5.5 in
						// one frame.
						maxSpeed = Mathf.Lerp (maxSpeed, 30, Time.deltaTime);
				}
		}

		private IEnumerator DelayAction ()
		{
				yield return new WaitForSeconds (5f);
				delayFlag = true;
				GetComponent<AudioSource> ().enabled = true;
		}
}
