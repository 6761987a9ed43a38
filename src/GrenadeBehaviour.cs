using UnityEngine;
using System.Collections;

public class GrenadeBehaviour : MonoBehaviour
{
		public float fuseTime = 2;
		public float radius = 5;

		/// <summary>
		/// After the fuse, everything within the radius is told of the blast; enemies and vehicles
		/// take it their own way.
		/// </summary>
		private IEnumerator Start ()
		{
				yield return new WaitForSeconds (fuseTime);
				foreach (Collider col in Physics.OverlapSphere (transform.position, radius)) {
						col.SendMessage ("OnGrenadeAttacked", SendMessageOptions.DontRequireReceiver);
				}
				Destroy (gameObject);
		}
}
