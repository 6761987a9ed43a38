/*
 * On a grenade hit, shows the explosion object and unparents the vehicle so it stops following its
 * parent.
 */
using UnityEngine;

public class MilitaryVehicleBehaviour : MonoBehaviour
{

		private bool destroyed;
		public Transform explosion;

		void Start ()
		{
	
		}

	 
	 
		void Update ()
		{
	
		}

		public void OnGrenadeAttacked ()
		{
				destroyed = true;
				explosion.gameObject.SetActive (true);
				transform.parent = null;
		}
}
