using UnityEngine;

public class AIPlayerBehaviour : MonoBehaviour
{
		public float health = 10;
		public float damage = 2;
		public float fireInterval = 2;
		private float fireTimeCounter;

		/// <summary>
		/// Fires back once the player has fired, unless the player hides in a secure area or the
		/// game is paused, failed or won.
		/// </summary>
		void Update ()
		{
				if (!GlobalInfo.MainGameInfo.fireLaunchedFlag || GlobalInfo.MainGameInfo.inSecArea || GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelFail || GlobalInfo.MainGameInfo.levelComplete)
						return;

				fireTimeCounter += Time.deltaTime;
				if (fireTimeCounter >= fireInterval) {
						fireTimeCounter = 0;
						GameObject player = GameObject.FindWithTag ("MainPlayer");
						if (player != null)
								player.SendMessage ("OnDamage", damage);
				}
		}

		/// <summary>
		/// A bullet from GameManager; its damage depends on the player's current weapon.
		/// </summary>
		void OnDamage (Vector3 hitPoint)
		{
				switch (GlobalInfo.MainGameInfo.currentWeaponType) {
				case GlobalInfo.WeaponType.Ak47:
						TakeDamage (GlobalInfo.MainGameInfo.ak_Health_Damage);
						break;
				case GlobalInfo.WeaponType.White_Eage:
						TakeDamage (GlobalInfo.MainGameInfo.white_Health_Damage);
						break;
				default:
						TakeDamage (GlobalInfo.MainGameInfo.m4_Health_Damage);
						break;
				}
		}

		void OnGrenadeAttacked ()
		{
				TakeDamage (GlobalInfo.MainGameInfo.grenade_Health_Damage);
		}

		void OnMeleeAttacked ()
		{
				TakeDamage (health);
		}

		/// <summary>
		/// At no health the enemy is destroyed, so it leaves its mission's levelMembers group.
		/// </summary>
		private void TakeDamage (float val)
		{
				health -= val;
				if (health <= 0)
						Destroy (gameObject);
		}
}
