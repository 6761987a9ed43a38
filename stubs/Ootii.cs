// Stand-in for ootii's character controller and camera rig (AdventureController, AdventureRig):
// while enabled, the controller walks its character by the stick and the rig follows the character
// and turns the camera it carries.
using GlobalInfo;
using UnityEngine;

namespace com.ootii.AI.Controllers
{
	public class AdventureController : MonoBehaviour
	{
		// Units per second at a stick speed of 1.
		public float speed = 6;

		// Walks along the camera's level forward and right, and faces where the camera looks.
		void Update ()
		{
			Transform view = Camera.main.transform;
			Vector3 forward = new Vector3 (view.forward.x, 0, view.forward.z).normalized;
			Vector3 right = new Vector3 (view.right.x, 0, view.right.z).normalized;
			transform.position += (forward * MainGameInfo.chVer_Speed + right * MainGameInfo.chHor_Speed) * speed * Time.deltaTime;
			transform.rotation = Quaternion.Euler (0, System.MathF.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}
	}
}

namespace com.ootii.Cameras
{
	public class AdventureRig : MonoBehaviour
	{
		public Transform anchor;
		// Degrees per unit of look speed.
		public float turnSpeed = 30;
		float yaw;
		float pitch;

		// Orbits the anchor; a look up turns the camera up.
		void LateUpdate ()
		{
			yaw += MainGameInfo.scrHor_Speed * turnSpeed;
			pitch = Mathf.Clamp (pitch - MainGameInfo.scrVer_Speed * turnSpeed, -60, 60);
			transform.position = anchor.position;
			transform.rotation = Quaternion.Euler (pitch, yaw, 0);
		}
	}
}
