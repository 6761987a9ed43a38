/*
 * Runs the mission select screen: Start reads the highest unlocked mission from PlayerPrefs and
 * shows lock images on the rest, each mission button stores a zero-based mission index in
 * MainGameInfo and loads scene 3, and Escape returns to scene 1 after a short delay.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectBehaviour : MonoBehaviour
{

		public GameObject[] lock_Img;
		public AudioSource butSound;
		public AudioClip butClip;
		private int currentMaxLevelNo;

		void Start ()
		{
				// GetInt gives 0 when the key is absent, so a fresh install unlocks only mission
				// 1.
				currentMaxLevelNo = PlayerPrefs.GetInt ("MaxLevels");

				// Shows the locks for indices above the saved value up to 9, so lock_Img needs ten
				// entries; with MaxLevels 3, images 4 to 9 are shown.
				for (int i = currentMaxLevelNo + 1; i < 10; i++) {
						lock_Img [i].SetActive (true);
				}
		}
	 
	 
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						OnReturnToMain ();
				}
		}

		public void OnMission_1 ()
		{
				butSound.Play ();
				print ("Mission_1");
				GlobalInfo.MainGameInfo.currentMission = 0;
				Application.LoadLevel (3);
		}

		public void OnMission_2 ()
		{
				// The click sound plays before the unlock check, so a locked button still sounds
				// but loads nothing; each later handler follows the same pattern with its own
				// threshold.
				butSound.Play ();
				if (currentMaxLevelNo < 1)
						return;

				print ("Mission_2");
				GlobalInfo.MainGameInfo.currentMission = 1;
				Application.LoadLevel (3);
		}

		public void OnMission_3 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 2)
						return;
		
				print ("Mission_3");
				GlobalInfo.MainGameInfo.currentMission = 2;
				Application.LoadLevel (3);
		}

		public void OnMission_4 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 3)
						return;
		
				print ("Mission_4");
				GlobalInfo.MainGameInfo.currentMission = 3;
				Application.LoadLevel (3);
		}

		public void OnMission_5 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 4)
						return;
		
				print ("Mission_5");
				GlobalInfo.MainGameInfo.currentMission = 4;
				Application.LoadLevel (3);
		}

		public void OnMission_6 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 5)
						return;
		
				print ("Mission_6");
				GlobalInfo.MainGameInfo.currentMission = 5;
				Application.LoadLevel (3);
		}

		public void OnMission_7 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 6)
						return;
		
				print ("Mission_7");
				GlobalInfo.MainGameInfo.currentMission = 6;
				Application.LoadLevel (3);
		}

		public void OnMission_8 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 7)
						return;
		
				print ("Mission_8");
				GlobalInfo.MainGameInfo.currentMission = 7;
				Application.LoadLevel (3);
		}

		public void OnMission_9 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 8)
						return;
		
				print ("Mission_9");
				GlobalInfo.MainGameInfo.currentMission = 8;
				Application.LoadLevel (3);
		}

		public void OnMission_10 ()
		{
				butSound.Play ();
				if (currentMaxLevelNo < 9)
						return;
		
				print ("Mission_10");
				GlobalInfo.MainGameInfo.currentMission = 9;
				Application.LoadLevel (3);
		}

		public void OnReturnToMain ()
		{
				butSound.PlayOneShot (butClip);
				StartCoroutine (ReturnToMain ());
		}

		private IEnumerator ReturnToMain ()
		{

				// Half a second lets the PlayOneShot click be heard before the scene unloads.
				yield return new WaitForSeconds (0.5f);
				Application.LoadLevel (1);
		}
}
