/*
 * Handles the player's firing effects, damage and weapon actions. LateUpdate, skipped while
 * crouched, paused or once the level ends, spawns shell casings during firing and turns the shared
 * aimedPos into a signed vertical angle for the rifles. The handlers other than ChangeWeapon are
 * private, so they are reached by name through Unity messages, and most start a coroutine that
 * finishes the action after a delay: grenade throw, reload, hit effects and weapon swap.
 */
using UnityEngine;
using System.Collections;

public class PlayerBehaviour : MonoBehaviour
{

		public AudioSource audioSource;
		private float catridgeTimeCounter;

		public GameObject mgCatridge;
		public GameObject grenade;
		public Transform catridge_Pos;
		public Transform aoc_catridge_Pos;
		public Transform m4_shotPos;
		public Transform grenadeThrowPos;
		private bool hitAction;

		public GameObject mainBlood;
		public GameObject[] hdBloodSplat;
		public GameObject noiseSplat;
		public GameObject bloodParticle;

		public GameObject m4;
		public GameObject ak47;

		public AudioClip human_greande_Clip;
		public AudioClip human_Bullet_Hit;
		public AudioClip human_Death_Clip;

		private int randIndex;
		private Vector3 levelAimPos = Vector3.zero;

		private float originTpAngle;
		private float lastTpAngle;
	

		void Awake ()
		{

				
				
		}

		/// <summary>
		/// Start is a coroutine that waits to the end of the first frame, then swaps audioSource
		/// for the main camera's AudioSource; sounds played earlier use the inspector value.
		/// </summary>
		private IEnumerator Start ()
		{
				yield return new WaitForEndOfFrame ();
				audioSource = Camera.main.GetComponent<AudioSource> ();
			

		}
	 
 

		void Update ()
		{
				
		}

		void LateUpdate ()
		{
				if (GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelFail || GlobalInfo.MainGameInfo.levelComplete)
						return;
			
				if (GlobalInfo.MainGameInfo.shotPeriod) {
						// The counter grows only while shotPeriod is set and keeps leftover time
						// between bursts; at 60 frames a second the 13th frame passes 0.2 and
						// drops one casing, about 4.6 casings a second, from aoc_catridge_Pos for
						// Aoc and catridge_Pos otherwise.
						catridgeTimeCounter += Time.deltaTime;
						if (catridgeTimeCounter > 0.2f) {
								if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc) {
										Instantiate (mgCatridge, catridge_Pos.position, Quaternion.identity);
								} else {
										Instantiate (mgCatridge, aoc_catridge_Pos.position, Quaternion.identity);
								}


								catridgeTimeCounter = 0;
						}
				}

				switch (GlobalInfo.MainGameInfo.currentWeaponType) {
				case GlobalInfo.WeaponType.M4:
						// levelAimPos is the aimed point moved to the muzzle height, giving the level
						// direction toward the target.
						levelAimPos = new Vector3 (GlobalInfo.MainGameInfo.aimedPos.x, m4_shotPos.position.y, GlobalInfo.MainGameInfo.aimedPos.z);

						GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle ((levelAimPos - m4_shotPos.position).normalized, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
						// Both angles are taken from straight up, and the level direction is 90
						// degrees from it, so a larger second angle means the point is below the
						// muzzle and the sign flips; a point 10 ahead and 10 below gives 45,
						// stored as -45.
						originTpAngle = Vector3.Angle (Vector3.up, (levelAimPos - m4_shotPos.position).normalized);
						lastTpAngle = Vector3.Angle (Vector3.up, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
						if (originTpAngle < lastTpAngle)
								GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
						
						break;
				case GlobalInfo.WeaponType.Grenade:

						break;

				case GlobalInfo.WeaponType.Ak47:
						// Same signed angle as for the M4, measured from m4_shotPos and stored in
						// m4_vertAngle; the Aoc case repeats it.
						levelAimPos = new Vector3 (GlobalInfo.MainGameInfo.aimedPos.x, m4_shotPos.position.y, GlobalInfo.MainGameInfo.aimedPos.z);
						GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle ((levelAimPos - m4_shotPos.position).normalized, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
						originTpAngle = Vector3.Angle (Vector3.up, (levelAimPos - m4_shotPos.position).normalized);
						lastTpAngle = Vector3.Angle (Vector3.up, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
						if (originTpAngle < lastTpAngle)
								GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;

						break;
				case GlobalInfo.WeaponType.RPG:

						break;
				case GlobalInfo.WeaponType.Aoc:
						levelAimPos = new Vector3 (GlobalInfo.MainGameInfo.aimedPos.x, m4_shotPos.position.y, GlobalInfo.MainGameInfo.aimedPos.z);

						GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle ((levelAimPos - m4_shotPos.position).normalized, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
						originTpAngle = Vector3.Angle (Vector3.up, (levelAimPos - m4_shotPos.position).normalized);
						lastTpAngle = Vector3.Angle (Vector3.up, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);

						if (originTpAngle < lastTpAngle)
								GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
				
						break;
				case GlobalInfo.WeaponType.White_Eage:

						break;
				
				}
		}

		void OnCharacterGrenadeThrow ()
		{
				audioSource.PlayOneShot (human_greande_Clip);
				StartCoroutine (GrenadeThrowingDelay ());
		}

		/// <summary>
		/// Sent by GameManager.OnSitPressed; each press sits down or stands up.
		/// </summary>
		void OnCharacterSitPressed ()
		{
				GlobalInfo.MainGameInfo.sitFlag = !GlobalInfo.MainGameInfo.sitFlag;
		}

		void OnCharacterReload ()
		{
				StartCoroutine (ReloadDelay ());
		}

		private IEnumerator ReloadDelay ()
		{
				// The reload takes a second and a half; firing and the other actions wait for it.
				yield return new WaitForSeconds (1.5f);
				GlobalInfo.MainGameInfo.reloading = false;
		}

		void OnDamage (float val)
		{
				// Damage is ignored while paused, after the level ends, and once health is already
				// below zero.
				if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelFail || GlobalInfo.MainGameInfo.levelComplete)
						return;
				
				if (GlobalInfo.MainGameInfo.health < 0)
						return;
			
				// Health exactly 0 still takes damage: with health 3 and val 3 it reaches 0 with
				// no death sound, and the next hit takes it below 0 and plays it, after which
				// calls return early.
				GlobalInfo.MainGameInfo.health -= val;

				// hitAction stops overlapping hit effects until HitAction clears it about a second
				// later, while damage is still applied; OnCharacterHit goes to the other scripts
				// on this object and needs no receiver.
				if (!hitAction) {
						audioSource.volume = 1;
						audioSource.PlayOneShot (human_Bullet_Hit);
						StartCoroutine (HitAction ());
						SendMessage ("OnCharacterHit", SendMessageOptions.DontRequireReceiver);
						hitAction = true;
				}

				// The low-health overlay is switched on below 50 and not turned off here.
				if (GlobalInfo.MainGameInfo.health < 50)
						mainBlood.SetActive (true);

				if (GlobalInfo.MainGameInfo.health < 0)
						audioSource.PlayOneShot (human_Death_Clip);
		}

		public void ChangeWeapon ()
		{
				StartCoroutine ("DelayChangeWeapon");
		}

		private IEnumerator DelayChangeWeapon ()
		{
				yield return new WaitForSeconds (0.5f);
				// Only Ak47 and M4 swap models; any other weapon type leaves both as they are.
				if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47) {
						m4.SetActive (false);
						ak47.SetActive (true);
				} else if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4) {
						m4.SetActive (true);
						ak47.SetActive (false);
				}
				// The models have swapped, so the next switch is allowed.
				GlobalInfo.MainGameInfo.switchWeapon = false;
		}
	
		private IEnumerator HitAction ()
		{
				// Integer Random.Range excludes the upper bound, so the index is 0 to 2 and
				// hdBloodSplat needs at least three entries.
				randIndex = Random.Range (0, 3);
				hdBloodSplat [randIndex].SetActive (true);
				noiseSplat.SetActive (true);	

				if (hdBloodSplat [randIndex].GetComponent<TweenAlpha> () != null)
						Destroy (hdBloodSplat [randIndex].GetComponent<TweenAlpha> ());
				if (noiseSplat.GetComponent<TweenAlpha> () != null)
						Destroy (noiseSplat.GetComponent<TweenAlpha> ());

				// Destroy takes effect only at the end of the frame, so waiting keeps the
				// GetComponent calls below from finding the old tweens instead of the new ones.
				yield return new WaitForEndOfFrame ();
		
				// Each splat fades from its start alpha to 0 over one second, matching the
				// one-second wait that then hides them.
				hdBloodSplat [randIndex].AddComponent<TweenAlpha> ();
				hdBloodSplat [randIndex].GetComponent<TweenAlpha> ().from = 0.5f;
				hdBloodSplat [randIndex].GetComponent<TweenAlpha> ().to = 0;
				hdBloodSplat [randIndex].GetComponent<TweenAlpha> ().duration = 1;
		
				noiseSplat.AddComponent<TweenAlpha> ();
				noiseSplat.GetComponent<TweenAlpha> ().from = 0.2f;
				noiseSplat.GetComponent<TweenAlpha> ().to = 0;
				noiseSplat.GetComponent<TweenAlpha> ().duration = 1;

				bloodParticle.SetActive (true);
		
				yield return new WaitForSeconds (1);
				bloodParticle.SetActive (false);
				hdBloodSplat [randIndex].SetActive (false);
				noiseSplat.SetActive (false);

				hitAction = false;
	
	

		}

		private IEnumerator GrenadeThrowingDelay ()
		{
				yield return new WaitForSeconds (0.5f);
				GameObject throwenGrenade = (GameObject)Instantiate (grenade, grenadeThrowPos.position, Quaternion.identity);
				// Pushes the grenade toward targetPos with a force of 7000, so the grenade prefab
				// needs a Rigidbody.
				throwenGrenade.rigidbody.AddForce ((GlobalInfo.MainGameInfo.targetPos - throwenGrenade.transform.position).normalized * 7000);
		}
}
