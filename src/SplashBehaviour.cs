/*
 * Loads build scene 1 as soon as the splash scene starts.
 */
using UnityEngine;

public class SplashBehaviour : MonoBehaviour
{

		void Start ()
		{
				Application.LoadLevel (1);
		}
	 
	 
		void Update ()
		{
	
		}
}
