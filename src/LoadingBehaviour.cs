/*
 * Acts as the step between mission select and gameplay: Start clears the shared MainGameInfo state
 * left by any earlier mission, then loads scene 5 for mission index 7 and scene 4 for every other
 * index.
 */
using UnityEngine;

public class LoadingBehaviour : MonoBehaviour
{
 
		void Start ()
		{
				// Reset runs first so the values are in place before the next scene's scripts
				// start.
				Reset ();

				// Index 7 is the eighth button, OnMission_8; it alone gets scene 5.
				if (GlobalInfo.MainGameInfo.currentMission == 7) {
						Application.LoadLevel (5);
				} else {
						Application.LoadLevel (4);
				}
		}

	 
	 
		void Update ()
		{
	
		}

		/// <summary>
		/// Writes starting values back into the statics: health 100, flags false, counters and
		/// positions zero, weapon M4 and three of the damage values. Unity also calls a method with
		/// this name in the editor when the component is added or reset.
		/// </summary>
		void Reset ()
		{
				GlobalInfo.MainGameInfo.chHor_Speed = 0;
				GlobalInfo.MainGameInfo.chVer_Speed = 0;
				GlobalInfo.MainGameInfo.scrHor_Speed = 0;
				GlobalInfo.MainGameInfo.scrVer_Speed = 0;
				GlobalInfo.MainGameInfo.m4_vertAngle = 0;
				GlobalInfo.MainGameInfo.whiteEagle_vertAngle = 0;
				GlobalInfo.MainGameInfo.health = 100;
				GlobalInfo.MainGameInfo.gameTime = 0;
				GlobalInfo.MainGameInfo.distanceToTarget = 0;
				GlobalInfo.MainGameInfo.fireLaunchedFlag = false;
				GlobalInfo.MainGameInfo.pauseFlag = false;
				GlobalInfo.MainGameInfo.aimFlag = false;
				GlobalInfo.MainGameInfo.shotPeriod = false;
				GlobalInfo.MainGameInfo.sitFlag = false;
				GlobalInfo.MainGameInfo.reloading = false;
				GlobalInfo.MainGameInfo.vehicleExplosionFlag = false;
				GlobalInfo.MainGameInfo.meleeAttackingFlag = false;
				GlobalInfo.MainGameInfo.animActionFlag = false;
				GlobalInfo.MainGameInfo.levelComplete = false;
				GlobalInfo.MainGameInfo.aimReady = false;
				GlobalInfo.MainGameInfo.specialCam = false;
				GlobalInfo.MainGameInfo.autoAim = false;
				GlobalInfo.MainGameInfo.readyToShot = false;

				GlobalInfo.MainGameInfo.crossHair_Pos = Vector2.zero;
				GlobalInfo.MainGameInfo.bulletCounter = 0;
				GlobalInfo.MainGameInfo.grenadeCount = 0;
				GlobalInfo.MainGameInfo.currentBulletCount = 0;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 0;
				GlobalInfo.MainGameInfo.destroyedVehicleCount = 0;
				// A scene change sends no trigger exit, so a player who left a mission inside a
				// secure area would start the next one hidden.
				GlobalInfo.MainGameInfo.inSecArea = false;
				GlobalInfo.MainGameInfo.clearEnemies = false;
				GlobalInfo.MainGameInfo.targetPos = Vector3.zero;
				GlobalInfo.MainGameInfo.switchWeapon = false;
				GlobalInfo.MainGameInfo.aimedPos = Vector3.zero;

				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;

				GlobalInfo.MainGameInfo.m4_Health_Damage = 3;
				GlobalInfo.MainGameInfo.white_Health_Damage = 10f;
				GlobalInfo.MainGameInfo.grenade_Health_Damage = 100f;
		
				GlobalInfo.MainGameInfo.readyToShot = false;
				GlobalInfo.MainGameInfo.levelFail = false;
		}
}
