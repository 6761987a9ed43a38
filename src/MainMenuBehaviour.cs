/*
 * Drives the main menu: Start applies the saved sound setting and starts the ads, Update maps
 * Escape to toggling between the menu and the exit panel, and the buttons play a click and then
 * open the story, store pages or privacy page, or quit. menuState records which panel is showing,
 * 0 for the menu and 1 for the exit panel, and the exit handlers keep it in step when pressed
 * directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuBehaviour : MonoBehaviour
{
		private int menuState;
		public Sprite sound_on;
		public Sprite sound_off;
		public Button soundImg;
		public AudioSource butAudioSource;
		public AudioClip butSound;
		public GameObject menuPanel;
		public GameObject exitPanel;
		public GameObject openingStory;
		public GameObject openingStoryBriefingSound;
		public GameObject mainCanvas;

		public string AppFireWorks;
		public string AppAD;
		public string AppAudio;

		void Start ()
		{
				// soundFlag is static, so the choice made here survives scene loads and is
				// reapplied to the global listener volume each time the menu opens.
				if (GlobalInfo.MainGameInfo.soundFlag) {
						AudioListener.volume = 1;
						soundImg.GetComponent<Image> ().sprite = sound_on;
				} else {
						AudioListener.volume = 0;
						soundImg.GetComponent<Image> ().sprite = sound_off;
			
				}
				ConsoliAds.Instance.showAdmobBanner ();//show admob banner here.
				AdController.initAdWithSectionId (AppAudio, AdController.TYPE_AUDIO);
				AdController.loadAudioAd ();
		
				loadDisplayAd ();
				menuState = 0;
		}

		void Update ()
		{

				if (Input.GetKeyDown (KeyCode.Escape)) {
						// The return matters: without it the state-1 branch would see the value
						// just set and close the exit panel in the same frame.
						if (menuState == 0) {
								print ("Go to Exit Panel");
								menuState = 1;
								OnExitButtonPressed ();
								return;
						}

						if (menuState == 1) {
								print ("Go to main menu");
								menuState = 0;
								OnNoExitButtonPressed ();
								return;
						}
				}
		}

		public void OnPlayButtonPressed ()
		{
				mainCanvas.SetActive (false);
				openingStory.SetActive (true);
				butAudioSource.PlayOneShot (butSound);
				// The story runs for up to 45 seconds before the level select loads; OnSkip loads
				// it at once, and the pending coroutine ends with the scene.
				StartCoroutine (GoToLevelSelect ());
		}

		public void OnSkip ()
		{
				Application.LoadLevel (2);
		}

		private IEnumerator GoToLevelSelect ()
		{
				yield return new WaitForSeconds (45f);
				Application.LoadLevel (2);
		}

		public void OnMoreButtonPressed ()
		{
				butAudioSource.PlayOneShot (butSound);
				Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
		}

		public void OnRateButtonPressed ()
		{
				butAudioSource.PlayOneShot (butSound);
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.sniper.game");
		}

		public void PrivacyBtn ()
		{
				Application.OpenURL ("https://privacy.example/privacy-policy.php");
		}

		public void OnSoundButtonPressed ()
		{
				GlobalInfo.MainGameInfo.soundFlag = !GlobalInfo.MainGameInfo.soundFlag;
				if (GlobalInfo.MainGameInfo.soundFlag) {
						AudioListener.volume = 1;
						soundImg.GetComponent<Image> ().sprite = sound_on;
				} else {
						AudioListener.volume = 0;
						soundImg.GetComponent<Image> ().sprite = sound_off;
				}
				butAudioSource.PlayOneShot (butSound);
		}

		public void OnExitButtonPressed ()
		{
				menuState = 1;
				butAudioSource.PlayOneShot (butSound);
				menuPanel.SetActive (false);
				exitPanel.SetActive (true);
		}

		public void OnYesExitButtonPressed ()
		{
				butAudioSource.PlayOneShot (butSound);
				Application.Quit ();
		}

		public void OnNoExitButtonPressed ()
		{
				menuState = 0;
				butAudioSource.PlayOneShot (butSound);
				exitPanel.SetActive (false);
				menuPanel.SetActive (true);
		}

		private void onModuleFailedEvent ()
		{
				// Loads the display ad again by re-running its setup.
				loadDisplayAd ();
		}

		private void loadDisplayAd ()
		{
				AdController.initAdWithSectionId (AppAD, AdController.TYPE_DISPLAY);
				AdController.loadAd ();
		}

		public void OnOpeningStoryEvent ()
		{
				openingStoryBriefingSound.SetActive (false);
		}
}
