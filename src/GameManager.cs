/*
 * Runs one mission of the game: it places the player at the mission's start point, sets the
 * starting ammunition, grenades and timer, and plays a mission briefing that a tap can skip. It
 * then turns touch input into the aim and movement speeds, fire, reload, grenade and melee actions
 * stored in GlobalInfo.MainGameInfo, for other components to read. Most state is shared through
 * that static object rather than held here; flags such as pauseFlag, shotPeriod, reloading,
 * aimFlag, sitFlag and animActionFlag decide which actions are allowed. Update drives firing and
 * the HUD, and about once a second it checks whether the mission is won or lost. When the mission
 * ends, the handlers at the bottom show the result panels, pause, resume, and load the menu
 * scenes.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public TouchController myTouchController;
    /// <summary>
    /// Multiplier applied to the touch look axes after scaling by frame time, before they are
    /// clamped to [-1, 1].
    /// </summary>
    public float touchInterpolation = 3;

    public Transform mainCharacter;
    public GameObject typewriterEffect;

    public GameObject bulletTrail;
    public GameObject bulletParticle;
    public GameObject aocBulletTrail;
    public GameObject aocBulletParticle;

    public GameObject heliBulletTrail;
    public GameObject heliBulletParticle;

    public GameObject concreteImpactParticle;
    public GameObject metalImpactParticle;
    public GameObject woodImpactParticle;
    public GameObject railwaystationImpactParticle;

    public GameObject cameraHandler;

    /// <summary>
    /// Both arrays are indexed by the current mission number. The mission counts as won once its
    /// levelMembers entry has no child transforms left.
    /// </summary>
    public GameObject[] levelMembers;
    public GameObject[] levelEnvironment;

    public GameObject comingSoonSound;

    public GameObject grenadeOffset;
    public GameObject aimSprite;
    public GameObject objectiveCompleteLabel;

    public GameObject mainUIPanel;
    public GameObject pausePanel;
    public GameObject clearPanel;
    public GameObject failPanel;
    public GameObject backgroundPanel;
    public GameObject comingSoonPanel;
    public GameObject bottomRightPanel;
    public GameObject grenadeButton;

    public UILabel missionNumber;
    public UILabel scoreText;
    public UILabel bulletAmmo_Label;
    public UILabel grenadeAmmo_Label;
    public UILabel time_Label;
    public UILabel level_Fails_no_Health;
    public UILabel level_Fails_no_Time;

    public UISlider healthBar;
    public UISlider secrecySlider;

    public GameObject switchWeaponButton;

    public GameObject blackPanel;
    public GameObject buttonSoundObject;

    public GameObject finalMissionBriefingObject;
    public GameObject finalActionCamera;

    /// <summary>
    /// Seconds between automatic shots while fire is held, and also the delay before readyToShot is
    /// raised. At 0.3 that is about 3.3 shots a second.
    /// </summary>
    public float shot_Range = 0.3f;
    /// <summary>
    /// Counts unpaused time since the scene started. It is never reset in this class, so
    /// readyToShot is set on every frame after the first 0.3 seconds.
    /// </summary>
    private float shotTimeCount = 0;
    /// <summary>
    /// Time held toward the next automatic shot. It is not cleared when fire is released, so the
    /// remainder carries over: released at 0.2 s, the next press fires after another 0.1 s.
    /// </summary>
    private float shotDelay_Time = 0;

    private bool finalMission = false;

    /// <summary>
    /// Spawn points indexed by mission number; Awake copies both position and rotation from the
    /// entry.
    /// </summary>
    public Transform[] initPos;

    /// <summary>
    /// Accumulates time so that win and fail checks run about once a second instead of every frame.
    /// </summary>
    private float checkLevelTime = 0;
    private float uiDisplayValue;

    private float uiTimeValue;

    public GameObject actionCamera;
    public GameObject[] missionBriefingsCam;
    public GameObject[] missionBriefingsUI;

    /// <summary>
    /// Set only when a win is handled; the replay handler reads it to decide whether to step the
    /// mission index back.
    /// </summary>
    private bool missionSuccess;

    /// <summary>
    /// Set by OnSkip so that the briefing coroutine, when its wait ends, returns without repeating
    /// the setup OnSkip already did.
    /// </summary>
    private bool skipFlag;
    private Ray tpCenterScreenRay;
    /// <summary>
    /// Latched on the first handled win, so the win sequence and LevelCleared start only once.
    /// </summary>
    private bool levelFinished = false;

    /// <summary>
    /// Raycast mask built in Start. It covers every layer except layer 10.
    /// </summary>
    private int layerMask = 0;

    private Animator mainAnim;

    /// <summary>
    /// The centre-screen hit and raycastFlag are written by the aiming step in Update and read
    /// later in the same frame by the firing step. While sitFlag is set they keep their last
    /// values.
    /// </summary>
    private RaycastHit hitInfo;
    private bool raycastFlag;
    private Vector2 temp;
    private Collider[] findColliders;
    /// <summary>
    /// Becomes true once the briefing ends or is skipped. Until then Update only watches for a skip
    /// tap.
    /// </summary>
    private bool briefingFinishFlag;
    /// <summary>
    /// Taken from the main camera in Start. It stays null if that camera has no AudioSource.
    /// </summary>
    private AudioSource mainAudioSource;

    public AudioClip human_m16_singleShot;
    public AudioClip helicopterSound;
    public AudioClip human_greande_Attacking;
    public AudioClip human_running_Sound;
    public AudioClip human_meleeAttacking;
    public AudioClip human_reloading;

    public AudioClip levelSuccess;
    public AudioClip levelFailure;

    /// <summary>
    /// Centre of the melee overlap sphere, recomputed on each melee attack.
    /// </summary>
    private Vector3 meleePos = Vector3.zero;

    public GameObject m16;
    public GameObject pistol;

    /// <summary>
    /// Prepares the mission before any Start runs. It moves the player to the mission's spawn, sets
    /// the loadout and turns on that mission's environment and enemy group.
    /// </summary>
    void Awake()
    {
        // The mission index comes from the shared game state, so initPos must hold at least
        // currentMission + 1 entries.
        mainCharacter.position = initPos[GlobalInfo.MainGameInfo.currentMission].position;
        mainCharacter.rotation = initPos[GlobalInfo.MainGameInfo.currentMission].rotation;

        mainAnim = mainCharacter.GetComponent<Animator>();

        // Mission 6 shows the pistol model instead of the M16. The switch below still records the
        // weapon type as M4, with a single bullet.
        if (GlobalInfo.MainGameInfo.currentMission == 6)
        {
            m16.SetActive(false);
            pistol.SetActive(true);
        }


        // Every mission 0–9 hides the weapon switch button and starts the clock at 120 seconds
        // with an M4. Only the ammunition differs: 30 bullets and 2 grenades, except 1 bullet in
        // mission 6 and 3 grenades in mission 2. Any other mission number skips this setup.
        switch (GlobalInfo.MainGameInfo.currentMission)
        {

            case 0:
                switchWeaponButton.SetActive(false);

                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment [GlobalInfo.MainGameInfo.currentMission].SetActive (true);
                levelMembers [GlobalInfo.MainGameInfo.currentMission].SetActive (true);

                break;
            case 1:

                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;

                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            case 2:
                // Mission 2 is the only mission that turns on the grenade offset object and the
                // grenade button.
                grenadeOffset.SetActive(true);
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 3;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                    levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                    levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                    grenadeButton.SetActive(true);

                break;
            case 3:
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            case 4:
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            case 5:
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            case 6:
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 1;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            case 7:
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            case 8:
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            case 9:
                switchWeaponButton.SetActive(false);

                // set currently assigned weapons information
                GlobalInfo.MainGameInfo.currentBulletCount = 30;
                GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
                GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
                GlobalInfo.MainGameInfo.gameTime = 120;
                levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;

            // For mission numbers outside 0–9, no environment, enemy group or loadout is set here.
            default:
                break;
        }
    }

    /// <summary>
    /// Start is a coroutine, so Unity runs it up to its first yield on the first frame and resumes
    /// it 0.1 seconds later for the rest of the setup.
    /// </summary>
    IEnumerator Start()
    {
        scoreText.text = GlobalInfo.MainGameInfo.score.ToString();

        ConsoliAds.Instance.LogScreen("Mission : " + GlobalInfo.MainGameInfo.currentMission);
        ConsoliAds.Instance.hideAdmobBanner();

        // The short wait comes before the lookup of the "ButtonSound" object below.
        yield return new WaitForSeconds(0.1f);

        // Looks up the object by name at run time, replacing any value set in the Inspector. The
        // click handlers further down play its AudioSource.
        buttonSoundObject = GameObject.Find("ButtonSound");
        // Parenting the object to the main camera makes it move with that camera.
        buttonSoundObject.transform.parent = Camera.main.transform;

        finalMission = false;

        GlobalInfo.MainGameInfo.isInTrigger = false;
        mainUIPanel.SetActive(false);
        // Gameplay stays frozen during the briefing. pauseFlag makes Update skip input, firing and
        // the timers, and the HUD and touch controller stay hidden until MissionBriefing or OnSkip
        // turns them back on.
        GlobalInfo.MainGameInfo.pauseFlag = true;
        myTouchController.gameObject.SetActive(false);
        actionCamera.SetActive(true);

        briefingFinishFlag = false;

        // Keeps mainAudioSource null when the main camera has no AudioSource.
        if (Camera.main.GetComponent<AudioSource>() != null)
        {
            mainAudioSource = Camera.main.GetComponent<AudioSource>();
        }

        // The saved sound setting mutes or unmutes all audio through the global listener volume.
        if (GlobalInfo.MainGameInfo.soundFlag)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        // MissionBriefing runs up to its first wait before control returns here.
        StartCoroutine(MissionBriefing());

        // 1 << 10 is 1024, a mask with only layer 10 set. Inverting it selects every other layer,
        // so the aim ray passes through objects on layer 10.
        layerMask = 1 << 10;
        layerMask = ~layerMask;
    }

    /// <summary>
    /// Shows the briefing for the current mission for 10.1 seconds, then hands control to the
    /// player. OnSkip can cut it short, and then this coroutine exits after its wait.
    /// </summary>
    IEnumerator MissionBriefing()
    {
        missionBriefingsUI [GlobalInfo.MainGameInfo.currentMission].SetActive (true);
        missionBriefingsCam [GlobalInfo.MainGameInfo.currentMission].SetActive (true);
        typewriterEffect.SetActive (true);
        // OnSkip may run during this wait; skipFlag, checked next, tells the coroutine to stop.
        yield return new WaitForSeconds (10.1f);

        // OnSkip has already hidden the briefing, enabled the player and unpaused, so this setup
        // must not run a second time.
        if (skipFlag)
        yield break;

        typewriterEffect.SetActive (false);
        missionBriefingsUI [GlobalInfo.MainGameInfo.currentMission].SetActive (false);
        missionBriefingsCam [GlobalInfo.MainGameInfo.currentMission].SetActive (false);

        // Each mission 0–9 does the same thing: it enables the character controller and camera rig
        // and activates the player. Other mission numbers leave the player as it is.
        switch (GlobalInfo.MainGameInfo.currentMission)
        {
            case 0:
        mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController> ().enabled = true;
        cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig> ().enabled = true;
        mainCharacter.gameObject.SetActive (true);
                break;
            case 1:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 2:

                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 3:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 4:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 5:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 6:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 7:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 8:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 9:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            default:

                break;
        }

        // Turning off the briefing camera lets the gameplay camera take over.
        actionCamera.SetActive(false);

        mainUIPanel.SetActive(true);
        myTouchController.gameObject.SetActive(true);

        // Clearing pauseFlag and setting briefingFinishFlag closes the skip gate at the top of
        // Update and starts normal gameplay on the next frame.
        GlobalInfo.MainGameInfo.pauseFlag = false;
        briefingFinishFlag = true;
        missionNumber.gameObject.SetActive (true);
        // The label is 1-based: mission index 0 shows "Mission 1".
        missionNumber.text = "Mission " + (GlobalInfo.MainGameInfo.currentMission + 1).ToString ();
    }

    // Update is called once per frame
    void Update()
    {
        // The briefing gate. While paused and before the briefing ends, a mouse or touch press
        // skips the briefing and nothing else in Update runs. After the briefing, pauseFlag alone
        // no longer stops this method here.
        if (GlobalInfo.MainGameInfo.pauseFlag && !briefingFinishFlag)
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnSkip();
            }
            return;
        }

        // This runs on every frame after the briefing gate, paused or not. By the time the menu
        // handlers read "MaxLevels", it has been written as 10 on each frame since the briefing
        // ended.
        PlayerPrefs.SetInt("MaxLevels", 10);

        // The stealth bar only changes once the player has fired; fireLaunchedFlag is set in
        // OnShotPressed and never cleared in this class.
        if (GlobalInfo.MainGameInfo.fireLaunchedFlag)
        {
            if (GlobalInfo.MainGameInfo.inSecArea)
            {
                // Inside the area the bar rises at 0.1 per second, so it goes from empty to full
                // in 10 seconds. Outside it falls at 0.015 per second, so it goes from full to
                // empty in about 67 seconds.
                secrecySlider.value += Time.deltaTime * 0.1f;

            }
            else
            {
                secrecySlider.value -= Time.deltaTime * 0.015f;
            }
        }

        // An empty stealth bar counts as death. Health is forced to 0 so the health branch of
        // CheckLevelFailure handles it, once: a failed level is not failed again.
        if (secrecySlider.value <= 0 && !GlobalInfo.MainGameInfo.levelComplete)
        {
            GlobalInfo.MainGameInfo.health = 0;
            CheckLevelFailure();
        }
            

        // Escape toggles the pause menu, but not after a win or a loss. Escape pressed again
        // within the 0.5-second resume delay calls resume again, because pauseFlag is still set
        // during that delay.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (GlobalInfo.MainGameInfo.levelComplete || GlobalInfo.MainGameInfo.levelFail)
                return;

            if (GlobalInfo.MainGameInfo.pauseFlag)
            {
                OnResumeButtonClicked();
            }
            else
            {
                OnPauseButtonClicked();
            }
        }

        // Everything below, including input, firing, HUD refresh, the countdown and the win and
        // fail checks, stops while paused.
        if (GlobalInfo.MainGameInfo.pauseFlag)
        {
            return;
        }

        // Once 0.3 s of unpaused time has passed, this raises the shared readyToShot flag on every
        // frame.
        shotTimeCount += Time.deltaTime;
        if (shotTimeCount > shot_Range)
        {
            GlobalInfo.MainGameInfo.readyToShot = true;
        }

        // The look speed is scaled by frame time and touchInterpolation, then clamped. For
        // example, an axis value of 10 at 0.016 s per frame gives 10 × 0.016 × 3 = 0.48.
        GlobalInfo.MainGameInfo.scrHor_Speed = myTouchController.GetAxis ("Mouse X") * Time.deltaTime * touchInterpolation;
        GlobalInfo.MainGameInfo.scrVer_Speed = myTouchController.GetAxis ("Mouse Y") * Time.deltaTime * touchInterpolation;

        // The movement axes are halved before clamping. A full stick value of 1 gives 0.5, and the
        // clamp only matters for inputs above 2.
        GlobalInfo.MainGameInfo.chVer_Speed = myTouchController.GetAxis ("Vertical") * 0.5f;
        GlobalInfo.MainGameInfo.chHor_Speed = myTouchController.GetAxis ("Horizontal") * 0.5f;

        GlobalInfo.MainGameInfo.scrHor_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.scrHor_Speed, -1, 1f);
        GlobalInfo.MainGameInfo.scrVer_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.scrVer_Speed, -1, 1f);

        GlobalInfo.MainGameInfo.chVer_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.chVer_Speed, -1, 1f);
        GlobalInfo.MainGameInfo.chHor_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.chHor_Speed, -1, 1f);

        // Either axis off centre plays the running sound; both at rest pause it.
        if (GlobalInfo.MainGameInfo.chVer_Speed != 0 || GlobalInfo.MainGameInfo.chHor_Speed != 0)
        {
            // Starts the running loop only when nothing is playing, so a gunshot one-shot still
            // playing on this source delays the running sound.
            if (!mainAudioSource.isPlaying)
            {
                mainAudioSource.volume = 1;
                mainAudioSource.clip = human_running_Sound;
                mainAudioSource.Play();
            }
        }
        else if (GlobalInfo.MainGameInfo.chVer_Speed == 0 && GlobalInfo.MainGameInfo.chHor_Speed == 0 && (mainAudioSource != null))
        {
            // Pause keeps the clip's position, so the running sound resumes where it stopped.
            mainAudioSource.Pause();
        }
            
        // Press and release are handled separately. Holding the button keeps shotPeriod set, and
        // the firing step below repeats shots from that flag.
        if (myTouchController.GetButtonDown ("FireButton"))
        {
            OnShotPressed ();
        }

        if (myTouchController.GetButtonUp ("FireButton"))
        {
            OnShotReleased ();
        }

        // Aiming is only updated while standing. A crouched player keeps the last target and hit
        // information.
        if (!GlobalInfo.MainGameInfo.sitFlag)
        {
            // The ray goes through the exact centre of the screen, where the crosshair is drawn.
            tpCenterScreenRay = Camera.main.ScreenPointToRay (new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, 0));
            // The ray has no length limit and ignores layer 10 through layerMask.
            if (Physics.Raycast (tpCenterScreenRay, out hitInfo, Mathf.Infinity, layerMask))
            {
                GlobalInfo.MainGameInfo.targetPos = hitInfo.point;
                raycastFlag = true;
            }
            else
            {
                // On a miss, the target is set to a point 200 units along the ray, so shots still
                // have a direction.
                GlobalInfo.MainGameInfo.targetPos = tpCenterScreenRay.GetPoint (200);
                raycastFlag = false;
            }

            // aimedPos is always the 200-unit point, even when the ray hits something nearer,
            // unlike targetPos.
            GlobalInfo.MainGameInfo.aimedPos = tpCenterScreenRay.GetPoint (200);

            // The crosshair turns red (0.8, 0.1, 0.1) only while the centre ray rests on an
            // AIPlayer. Otherwise it is white.
            if (raycastFlag)
            {
                if (hitInfo.collider.CompareTag ("AIPlayer"))
                {
                    aimSprite.GetComponent<UISprite> ().color = new Color (0.8f, 0.1f, 0.1f, 1.0f);
                }
                else
                {
                    aimSprite.GetComponent<UISprite> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
                }
            }
            else
            {
                aimSprite.GetComponent<UISprite> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        // Automatic fire runs while fire is held and no reload is in progress. shotPeriod is
        // cleared by release, by leaving aim, or by an empty magazine.
        if ((GlobalInfo.MainGameInfo.shotPeriod) && !GlobalInfo.MainGameInfo.reloading)
        {
            shotDelay_Time += Time.deltaTime;
            // Fires a shot once enough time has built up. Because the counter resets to 0 rather
            // than subtracting, any time over the interval is dropped, so the real rate can be a
            // little below 1 / shot_Range.
            if (shotDelay_Time >= shot_Range)
            {
                shotDelay_Time = 0;

                // A shot is taken only while ammunition remains. An empty magazine on a shot tick
                // goes to the auto-reload branch instead.
                if (GlobalInfo.MainGameInfo.currentBulletCount > 0)
                {
                    GlobalInfo.MainGameInfo.currentBulletCount--;

                    // M4, Gattling and Aoc play the single-shot clip. Ak47 passes this test but
                    // matches none of the inner branches, so for it only the volume is set.
                    if ((GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47) ||
                        (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4) ||
                        (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc) ||
                        (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Gattling))
                    {
                        mainAudioSource.volume = 1;
                        if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
                        {
                            mainAudioSource.PlayOneShot(human_m16_singleShot);
                        }
                        else if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Gattling)
                        {
                            mainAudioSource.PlayOneShot(human_m16_singleShot);
                        }
                        else if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc)
                        {
                            mainAudioSource.PlayOneShot(human_m16_singleShot);
                        }
                    }
                }
                else
                {
                    // The empty-magazine path first ends the burst, hides the shot effects and
                    // notifies the character.
                    OnShotReleased();

                    GlobalInfo.MainGameInfo.shotPeriod = false;

                // Mission 6 never auto-reloads. Returning here ends this whole Update for the
                // frame, so the HUD and timers skip one refresh.
                if (GlobalInfo.MainGameInfo.currentMission == 6)
                    return;
                
                    // Auto-reload refills to each weapon's magazine size: M4 30, White_Eage 7,
                    // Ak47 35, Aoc 30. Aoc also toggles aim first. Other types keep their count
                    // but still go into the reloading state below.
                    switch (GlobalInfo.MainGameInfo.currentWeaponType)
                    {
                        case GlobalInfo.WeaponType.M4:
                            GlobalInfo.MainGameInfo.currentBulletCount = 30;
                            mainAudioSource.PlayOneShot(human_reloading);
                            break;
                        case GlobalInfo.WeaponType.White_Eage:
                        
                            GlobalInfo.MainGameInfo.currentBulletCount = 7;
                            break;
                        case GlobalInfo.WeaponType.Ak47:
                            mainAudioSource.PlayOneShot(human_reloading);
                            GlobalInfo.MainGameInfo.currentBulletCount = 35;
                            break;
                        case GlobalInfo.WeaponType.Aoc:
                            OnAimPressed();
                            mainAudioSource.PlayOneShot(human_reloading);
                            GlobalInfo.MainGameInfo.currentBulletCount = 30;
                            break;
                        default:
                            break;
                    }
                // Marks the reload and tells the character so it can play the reload. reloading is
                // not cleared in this class.
                GlobalInfo.MainGameInfo.reloading = true;
                mainCharacter.SendMessage("OnCharacterReload", SendMessageOptions.DontRequireReceiver);
                }

                // Impact effects use the last raycast hit. Effects spawn 0.3 units above the hit
                // point. Only AIPlayer hits deal damage. An empty tick starts a reload and hits nothing.
                if (raycastFlag && !GlobalInfo.MainGameInfo.reloading)
                {
                    if (hitInfo.collider.CompareTag ("Sand"))
                    {
                        Instantiate (concreteImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3 (0, 0.3f, 0), Quaternion.identity);
                    }
                    if (hitInfo.collider.CompareTag ("Metal"))
                    {
                        Instantiate (metalImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3 (0, 0.3f, 0), Quaternion.identity);
                    }
                    if (hitInfo.collider.CompareTag ("Wood"))
                    {
                        Instantiate (woodImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3 (0, 0.3f, 0), Quaternion.identity);
                    }
                    if (hitInfo.collider.CompareTag ("AIPlayer"))
                    {
                        hitInfo.collider.gameObject.SendMessage ("OnDamage", hitInfo.point, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        // Sets the ammo label with each weapon's magazine size as the denominator. M4 in mission 0
        // shows only the count, and White_Eage leaves the label as it was.
        switch (GlobalInfo.MainGameInfo.currentWeaponType)
        {
            case GlobalInfo.WeaponType.M4:
                if (GlobalInfo.MainGameInfo.currentMission != 0)
                {
                    bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString () + "/30";
                }
                else if (GlobalInfo.MainGameInfo.currentMission == 0)
                {
                    bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString ();
                }
                break;
            case GlobalInfo.WeaponType.White_Eage:
                break;
            case GlobalInfo.WeaponType.Ak47:
                bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString () + "/35";
                break;
            case GlobalInfo.WeaponType.Aoc:
                bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString () + "/30";
                break;
            default:
                bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString () + "/500";
                break;
        }

        // Health is clamped to 0–100 and scaled to the slider's 0–1 range. For example, 75 gives
        // 0.75 and 130 gives 1.
        uiDisplayValue = GlobalInfo.MainGameInfo.health;
        uiDisplayValue = Mathf.Clamp (uiDisplayValue, 0, 100);
        healthBar.value = uiDisplayValue / 100;

        // Grenades are shown out of 3. Mission 13 clears the label and mission 0 shows only the
        // count.
        grenadeAmmo_Label.text = GlobalInfo.MainGameInfo.currentGrenadeCount.ToString () + "/3";

        if (GlobalInfo.MainGameInfo.currentMission == 13)
            grenadeAmmo_Label.text = string.Empty;
        else if (GlobalInfo.MainGameInfo.currentMission == 0)
            grenadeAmmo_Label.text = GlobalInfo.MainGameInfo.currentGrenadeCount.ToString ();

        // The countdown only runs on unpaused frames after the briefing.
        GlobalInfo.MainGameInfo.gameTime -= Time.deltaTime;
        uiTimeValue = GlobalInfo.MainGameInfo.gameTime;
        // Only the lower bound matters here, since the upper bound is the value itself. A negative
        // time shows as 0, and 119.6 shows as "119".
        uiTimeValue = Mathf.Clamp (uiTimeValue, 0, uiTimeValue);
        time_Label.text = Mathf.FloorToInt (uiTimeValue).ToString ();

        checkLevelTime += Time.deltaTime;

        // The checks run when more than a second has built up, and the counter then resets to 0.
        // The win check runs before the fail check on each pass.
        if ((checkLevelTime > 1))
        {
            CheckLevelObjectives ();
            CheckLevelFailure ();

            checkLevelTime = 0;
        }

        // On every 120th frame (every 2 seconds at 60 fps), a full garbage collection runs and
        // unused assets are unloaded. This only happens on unpaused frames, since paused frames
        // return earlier.
        if (Time.frameCount % 120 == 0)
        {
            System.GC.Collect ();
            Resources.UnloadUnusedAssets ();
        }
    }

    /// <summary>
    /// Toggles aim mode. Entering aim shows the crosshair, except with the Aoc. Leaving aim hides
    /// it, ends any burst and hides the standard shot effects. Callers such as fire, grenade and
    /// melee use this to make sure the player is aiming.
    /// </summary>
    public void OnAimPressed()
    {

        // When paused, busy with an animation or crouched, the toggle is ignored. Callers that
        // expect aimFlag to flip then find it unchanged.
        if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.sitFlag)
            return;

        GlobalInfo.MainGameInfo.aimFlag = !GlobalInfo.MainGameInfo.aimFlag;

        if (GlobalInfo.MainGameInfo.aimFlag)
        {
            if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                aimSprite.SetActive (true);
        }
        else
        {
            // Leaving aim also stops automatic fire by clearing shotPeriod, even while the fire
            // button is still held.
            aimSprite.SetActive (false);
            GlobalInfo.MainGameInfo.shotPeriod = false;
            bulletTrail.SetActive (false);
            bulletParticle.SetActive (false);
        }
    }

    /// <summary>
    /// Starts automatic fire. It sets the flags that Update's firing step reads, makes sure the
    /// player is aiming, and shows the standard trail and muzzle particle for missions 0–9.
    /// </summary>
    private void OnShotPressed()
    {

        // With an empty magazine, pressing fire does nothing. Refilling happens only through the
        // auto-reload in Update or the reload button.
        if (GlobalInfo.MainGameInfo.currentBulletCount <= 0)
        {
            return;
        }

        if (GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.reloading)
            return;

        switch (GlobalInfo.MainGameInfo.currentWeaponType)
        {
            case GlobalInfo.WeaponType.M4:
                break;
            case GlobalInfo.WeaponType.White_Eage:
                break;
        }
        // fireLaunchedFlag starts the stealth bar logic in Update from this point on.
        GlobalInfo.MainGameInfo.fireLaunchedFlag = true;
        GlobalInfo.MainGameInfo.shotPeriod = true;

        // Aim is entered after shotPeriod is set. This order matters: leaving aim clears
        // shotPeriod, but entering aim does not.
        if (!GlobalInfo.MainGameInfo.aimFlag)
        {
            OnAimPressed ();
        }

        // For missions 0–9, the character is notified and the standard trail and particle are
        // shown, whatever the weapon type. Other mission numbers only get the flags set above.
        switch (GlobalInfo.MainGameInfo.currentMission)
        {
            case 0:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 1:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 2:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 3:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 4:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 5:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 6:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 7:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 8:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            case 9:
                mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
                bulletTrail.SetActive(true);
                bulletParticle.SetActive(true);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Ends automatic fire and hides the shot effects. It is called from the fire button release,
    /// the empty magazine path, crouching, and the win and fail handlers.
    /// </summary>
    private void OnShotReleased()
    {

        // While an animation action runs, this returns before clearing shotPeriod, so the burst
        // continues.
        if (GlobalInfo.MainGameInfo.animActionFlag)
            return;

        GlobalInfo.MainGameInfo.shotPeriod = false;
        // For missions 0–9, the character is notified and the effect set for the current weapon is
        // hidden: the Aoc's own trail and particle, or the standard ones for every other weapon.
        switch (GlobalInfo.MainGameInfo.currentMission)
        {
            case 0:

                mainCharacter.SendMessage ("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive (false);
                    bulletParticle.SetActive (false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 1:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 2:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 3:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 4:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 5:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 6:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 7:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 8:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            case 9:

                mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
                if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
                {
                    bulletTrail.SetActive(false);
                    bulletParticle.SetActive(false);
                }
                else
                {
                    aocBulletParticle.SetActive(false);
                    aocBulletTrail.SetActive(false);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Crouch toggle. It first leaves aim and stops firing, so the player does not crouch while
    /// shooting.
    /// </summary>
    public void OnSitPressed()
    {

        if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.reloading)
            return;

        // Leaving aim here also clears shotPeriod and hides the crosshair before the character
        // receives the crouch message.
        if (GlobalInfo.MainGameInfo.aimFlag)
            OnAimPressed ();

        OnShotReleased();

        mainCharacter.SendMessage ("OnCharacterSitPressed", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Manual reload. It refills the magazine to its full size and enters the reloading state. It
    /// is ignored while paused, during an animation, while firing or while already reloading.
    /// </summary>
    public void OnReloadButtonPressed()
    {
        if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.reloading)
        {
            return;
        }

        switch (GlobalInfo.MainGameInfo.currentWeaponType)
        {

            case GlobalInfo.WeaponType.M4:
                // A full magazine returns early, so reloading is not set and no reload message is
                // sent.
                if (GlobalInfo.MainGameInfo.currentBulletCount == 30)
                {

                    return;
                }
                else
                {
                    GlobalInfo.MainGameInfo.currentBulletCount = 30;
                    mainAudioSource.PlayOneShot(human_reloading);
                }
                break;
            // White_Eage gets no refill or sound, but it still falls through to set reloading and
            // send the reload message.
            case GlobalInfo.WeaponType.White_Eage:
                break;
            case GlobalInfo.WeaponType.Ak47:
                if (GlobalInfo.MainGameInfo.currentBulletCount == 35)
                {

                    return;
                }
                else
                {
                    GlobalInfo.MainGameInfo.currentBulletCount = 35;
                    mainAudioSource.PlayOneShot(human_reloading);
                }
                break;

            case GlobalInfo.WeaponType.Aoc:
            // The Aoc leaves aim before the magazine check, so even a full Aoc magazine drops out
            // of aim.
            if (GlobalInfo.MainGameInfo.aimFlag)
            {
                OnAimPressed();
            }
                if (GlobalInfo.MainGameInfo.currentBulletCount == 30)
                {

                    return;
                }
                else
                {
                    GlobalInfo.MainGameInfo.currentBulletCount = 30;
                    mainAudioSource.PlayOneShot(human_reloading);
                }
                break;
            // Weapon types not listed, such as Gattling, cannot be reloaded by hand.
            default:
                return;
        }

        // Reached only after a refill or for White_Eage. The character handles the reload, since
        // reloading is not cleared in this class.
        GlobalInfo.MainGameInfo.reloading = true;
        mainCharacter.SendMessage("OnCharacterReload", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Throws a grenade. It requires the player to be idle and standing, enters aim if needed and
    /// uses one grenade.
    /// </summary>
    public void OnGrenadeThrow()
    {

        if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.reloading) {
            return;
        }

        // A negative count is reset to 0 before refusing the throw.
        if (GlobalInfo.MainGameInfo.currentGrenadeCount <= 0)
        {
            GlobalInfo.MainGameInfo.currentGrenadeCount = 0;
            return;
        }


        // Aim is entered so the throw uses the current aim direction.
        if (!GlobalInfo.MainGameInfo.aimFlag)
        {
            OnAimPressed ();
        }
        mainCharacter.SendMessage ("OnCharacterGrenadeThrow", SendMessageOptions.DontRequireReceiver);

        // The count drops after the character has been sent the throw message. With 2 grenades,
        // two throws leave 0 and the third is refused above.
        GlobalInfo.MainGameInfo.currentGrenadeCount--;
    }

    /// <summary>
    /// Melee attack. It finds an enemy near the front of the player, damages at most one, and
    /// always plays the character's melee action.
    /// </summary>
    public void OnMeleeAttacking()
    {

        // meleeAttackingFlag is checked here but not set in this class.
        if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.reloading || GlobalInfo.MainGameInfo.meleeAttackingFlag)
            return;

        if (!GlobalInfo.MainGameInfo.aimFlag)
            OnAimPressed ();

        // The centre of the sphere is 2.5 units above the player's pivot and 1 unit in front, in
        // the player's own orientation.
        meleePos = mainCharacter.position + mainCharacter.up * 2.5f + mainCharacter.forward * 1f;
        // The radius is 5 units, so colliders within roughly 5 units of that point, including some
        // behind the player, are caught.
        findColliders = Physics.OverlapSphere (meleePos, 5.0f);

        // The first AIPlayer in the returned array gets the hit. The break stops there, so one
        // attack damages at most one enemy and plays the sound once.
        foreach (Collider col in findColliders)
        {
            if (col.CompareTag ("AIPlayer"))
            {
                col.SendMessage ("OnMeleeAttacked", SendMessageOptions.DontRequireReceiver);
                mainAudioSource.PlayOneShot (human_meleeAttacking);
                break;
            }
        }

        // The animation message is sent even when no enemy was in range.
        mainCharacter.SendMessage ("OnCharacterMeleeAttacking", SendMessageOptions.DontRequireReceiver);

    }

    /// <summary>
    /// Runs in two stages over separate checks. One check sees the mission's enemy group empty and
    /// sets levelComplete, and the next check, about a second later, runs the win sequence.
    /// levelComplete is shared state, so anything that sets it ends the mission the same way.
    /// </summary>
    private void CheckLevelObjectives()
    {
        // A loss already recorded takes precedence and blocks the win. levelFinished makes the
        // branch run only once.
        if (GlobalInfo.MainGameInfo.levelComplete && !levelFinished && !GlobalInfo.MainGameInfo.levelFail)
        {
            levelFinished = true;
            missionSuccess = true;

            blackPanel.SetActive(true);
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            // Pausing and zeroing the movement axes stops player input and movement at once. Shots
            // are released so the effects turn off.
            GlobalInfo.MainGameInfo.pauseFlag = true;
            GlobalInfo.MainGameInfo.chHor_Speed = 0;
            GlobalInfo.MainGameInfo.chVer_Speed = 0;
            OnShotReleased();

            // The ad is shown before LevelCleared starts. The success sound plays on
            // mainAudioSource, which LevelCleared mutes after 3 seconds.
            ConsoliAds.Instance.ShowAd(1);

            StartCoroutine(LevelCleared());
            mainAudioSource.PlayOneShot(levelSuccess);
            return;
        }
        else if (GlobalInfo.MainGameInfo.levelComplete && levelFinished)
        {
            // The win has already been handled, so the enemy count is not checked again.
            return;
        }

        // Every mission 0–9 uses the same rule: the mission is complete when its levelMembers
        // object has no child transforms. Other mission numbers never complete here.
        switch (GlobalInfo.MainGameInfo.currentMission)
        {
            case 0:

                if (levelMembers [GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }
                break;

            case 1:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }
                break;

            case 2:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }
                break;

            case 3:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }

                break;

            case 4:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }
                break;

            case 5:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }
                break;

            case 6:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }

                break;

            case 7:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }

                break;

            case 8:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }
                break;

            case 9:

                if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
                {
                    GlobalInfo.MainGameInfo.levelComplete = true;
                }

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Public hook that hides the objective-complete label.
    /// </summary>
    public void OnObjectiveLabelActionFinished()
    {
        objectiveCompleteLabel.SetActive(false);
    }

    /// <summary>
    /// Swaps between M4 and Ak47, each with a full magazine. It is blocked while another switch is
    /// in progress, since switchWeapon is set here and not cleared in this class.
    /// </summary>
    public void OnSwitchWeapon()
    {

        if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.reloading || GlobalInfo.MainGameInfo.switchWeapon)
            return;

        GlobalInfo.MainGameInfo.switchWeapon = true;
        // M4 becomes Ak47 with 35 rounds, and Ak47 becomes M4 with 30. Any other weapon keeps its
        // type and count but still sets switchWeapon and sends both messages.
        if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
        {
            GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.Ak47;
            GlobalInfo.MainGameInfo.currentBulletCount = 35;
        }
        else if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47)
        {
            GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
            GlobalInfo.MainGameInfo.currentBulletCount = 30;
        }

        // ChangeWeapon is sent before OnCharacterSwitchWeapon, and both go to the character.
        mainCharacter.SendMessage ("ChangeWeapon", SendMessageOptions.DontRequireReceiver);
        mainCharacter.SendMessage ("OnCharacterSwitchWeapon", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Win sequence. It adds the score, waits, moves to the next mission index, and shows either
    /// the clear panel or, after mission index 9, the closing sequence followed by a coming-soon
    /// panel.
    /// </summary>
    IEnumerator LevelCleared()
    {
        // The bonus is health times the bullets left. For example, 80 health with 12 rounds adds
        // 960.
        GlobalInfo.MainGameInfo.score += GlobalInfo.MainGameInfo.health * GlobalInfo.MainGameInfo.currentBulletCount;
        scoreText.text = GlobalInfo.MainGameInfo.score.ToString();

        // Waits for the win sound and the black panel before the result screens appear.
        yield return new WaitForSeconds(3f);

        ConsoliAds.Instance.ShowAd(3);
        mainAudioSource.volume = 0;
        // The index is advanced here, before the player picks a button. The replay handler steps
        // it back, and the next-level handler keeps it.
        GlobalInfo.MainGameInfo.currentMission++;

        // Finishing mission index 9 takes the index to 10, which triggers the closing sequence.
        if (GlobalInfo.MainGameInfo.currentMission > 9)
        {
            finalMission = true;
            blackPanel.SetActive(false);
            finalActionCamera.SetActive(true);
            finalMissionBriefingObject.SetActive(true);
            // Gives the closing camera sequence 10 seconds to play.
            yield return new WaitForSeconds(10);

            // Brings the index back to the last valid mission, so a reloaded scene can still index
            // the per-mission arrays.
            GlobalInfo.MainGameInfo.currentMission = 9;

            comingSoonPanel.SetActive(true);
            comingSoonPanel.GetComponent<TweenAlpha>().PlayForward();
            backgroundPanel.SetActive(true);
            backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
            blackPanel.SetActive(false);
        }
        else
        {
            // The result panel and its background fade in together through their alpha tweens.
            clearPanel.SetActive(true);
            clearPanel.GetComponent<TweenAlpha>().PlayForward();
            backgroundPanel.SetActive(true);
            backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
            blackPanel.SetActive(false);
        }
        // pauseFlag is set again at the end so gameplay stays stopped while a result panel is
        // shown.
        GlobalInfo.MainGameInfo.pauseFlag = true;
    }

    /// <summary>
    /// Time and health are tested separately, so one call can run both fail paths. Nothing happens
    /// once a win has been handled or the level has already failed.
    /// </summary>
    private void CheckLevelFailure()
    {

        if (GlobalInfo.MainGameInfo.levelComplete && levelFinished)
            return;

        if (GlobalInfo.MainGameInfo.levelFail)
            return;

        // Time runs out at 1 second rather than 0. Checks run about once a second, so the fail
        // triggers before the display reaches 0 or shortly after.
        if (GlobalInfo.MainGameInfo.gameTime <= 1)
        {
            mainAudioSource.volume = 0;
            OnShotReleased();
            // Disabling the Animator freezes the character's pose.
            if (mainCharacter.GetComponent<Animator> () != null)
            {
                mainCharacter.GetComponent<Animator>().enabled = false;
            }
            GlobalInfo.MainGameInfo.levelFail = true;
            myTouchController.gameObject.SetActive(false);
            mainUIPanel.SetActive(false);
            level_Fails_no_Time.gameObject.SetActive (true);
            mainAudioSource.PlayOneShot (levelFailure);
            StartCoroutine(TimesUp());

            ConsoliAds.Instance.ShowAd(3);
        }

        // This is also reached when the stealth bar empties, because Update sets health to 0 in
        // that case.
        if (GlobalInfo.MainGameInfo.health <= 0)
        {
            mainAudioSource.volume = 0;
            OnShotReleased();
            if (mainCharacter.GetComponent<Animator> () != null)
            {
                mainCharacter.GetComponent<Animator>().enabled = false;
            }
            GlobalInfo.MainGameInfo.levelFail = true;
            myTouchController.gameObject.SetActive(false);
            mainUIPanel.SetActive(false);
            level_Fails_no_Health.gameObject.SetActive (true);
            mainAudioSource.PlayOneShot (levelFailure);

            // Each branch starts its own delayed-panel coroutine. Only time-out pauses at once;
            // Death pauses after its wait.
            StartCoroutine(Death());

            ConsoliAds.Instance.ShowAd(3);
        }
    }

    /// <summary>
    /// Time-out ending: it pauses at once, then fades in the fail panel after 3 seconds.
    /// </summary>
    IEnumerator TimesUp()
    {
        GlobalInfo.MainGameInfo.pauseFlag = true;

        yield return new WaitForSeconds(3f);
        backgroundPanel.SetActive(true);
        backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
        failPanel.SetActive(true);
        failPanel.GetComponent<TweenAlpha>().PlayForward();

    }

    /// <summary>
    /// Death ending: the character disappears at once. Because pauseFlag stays false during the
    /// 3-second wait, Update keeps running the timer and HUD during that time.
    /// </summary>
    IEnumerator Death()
    {
        // The Animator was only disabled in CheckLevelFailure, so it is still found here and the
        // character is hidden.
        if (mainCharacter.GetComponent<Animator> () != null) {
            mainCharacter.gameObject.SetActive (false);
        }
        yield return new WaitForSeconds(3f);

        GlobalInfo.MainGameInfo.pauseFlag = true;
        backgroundPanel.SetActive(true);
        backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
        failPanel.SetActive(true);
        failPanel.GetComponent<TweenAlpha>().PlayForward();

    }

    void OnGUI()
    {

        if (GlobalInfo.MainGameInfo.pauseFlag)
        {

            return;
        }
    }

    /// <summary>
    /// Opens the pause menu. It shows an ad, mutes the gameplay source, stops gameplay through
    /// pauseFlag and fades in the pause panel.
    /// </summary>
    public void OnPauseButtonClicked()
    {
        ConsoliAds.Instance.ShowAd(2);
        // Only mainAudioSource is muted; other sources and AudioListener.volume stay as they are.
        mainAudioSource.volume = 0;
        GlobalInfo.MainGameInfo.pauseFlag = true;

        mainUIPanel.SetActive(false);    
        myTouchController.gameObject.SetActive(false);
        backgroundPanel.SetActive(true);
        backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
        pausePanel.SetActive(true);
        pausePanel.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Closes the pause menu. Sound comes back and the panels fade out at once, but control returns
    /// only after OnResumeAction's delay.
    /// </summary>
    public void OnResumeButtonClicked()
    {
        buttonSoundObject.GetComponent<AudioSource>().Play();
        mainAudioSource.volume = 1;

        pausePanel.GetComponent<TweenAlpha>().PlayReverse();
        backgroundPanel.GetComponent<TweenAlpha>().PlayReverse();
        // Keeping pauseFlag set until the fade has played stops input from acting during the
        // transition.
        StartCoroutine(OnResumeAction());

    }

    /// <summary>
    /// After 0.5 seconds, gameplay resumes and the pause panels are turned off once their fade-out
    /// has had time to play.
    /// </summary>
    IEnumerator OnResumeAction()
    {
        yield return new WaitForSeconds(0.5f);
        GlobalInfo.MainGameInfo.pauseFlag = false;
        myTouchController.gameObject.SetActive(true);
        mainUIPanel.SetActive(true);

        pausePanel.SetActive(false);
        backgroundPanel.SetActive(false);
    }

    /// <summary>
    /// Returns to scene 1 after storing the mission reached. It hides the HUD so nothing can be
    /// pressed during the 1-second delay.
    /// </summary>
    public void OnMainMenuButtonPressed()
    { 
        buttonSoundObject.GetComponent<AudioSource>().Play();
        ConsoliAds.Instance.ShowAd(0);
        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);

        // "MaxLevels" is raised to the current mission index only when the stored value is lower.
        int maxLevels = PlayerPrefs.GetInt("MaxLevels");
        if (GlobalInfo.MainGameInfo.currentMission > maxLevels)
        {
            PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
        }

        // The 1-second delay before the scene loads lets the button click sound play.
        StartCoroutine(SceneRestart());
    }

    /// <summary>
    /// Loads build scene 1 after a 1-second delay.
    /// </summary>
    IEnumerator SceneRestart()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Reloads scene 3 for the same mission. After a normal win it first undoes the index increment
    /// that LevelCleared made.
    /// </summary>
    public void OnReplayButtonPressed()
    {
        buttonSoundObject.GetComponent<AudioSource>().Play();
        ConsoliAds.Instance.ShowAd(0);
        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);

        int maxLevels = PlayerPrefs.GetInt("MaxLevels");
        if (GlobalInfo.MainGameInfo.currentMission > maxLevels)
        {
            PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
        }

        // After a failure the index was never advanced, so it is reused as it is.
        if (missionSuccess)
        {

            if(!finalMission)
            {
                // After a win in missions 0–8, LevelCleared advanced the index by one. Stepping
                // back means mission 3 replays mission 3, not mission 4.
                GlobalInfo.MainGameInfo.currentMission--;
                StartCoroutine(SceneMenu());                
            }
            else
            {
                // LevelCleared already held the index at the last mission.
                StartCoroutine(SceneMenu());
            }
        }
        else
        {
            StartCoroutine(SceneMenu());
        }
    }

    /// <summary>
    /// Loads build scene 3 after a 1-second delay. Both replay and next-level use it, with the
    /// mission index deciding which mission loads.
    /// </summary>
    IEnumerator SceneMenu()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(3);
    }

    /// <summary>
    /// Moves on after a win. The index LevelCleared advanced is kept, so scene 3 starts the
    /// following mission.
    /// </summary>
    public void OnNextLevelPressed()
    {
        buttonSoundObject.GetComponent<AudioSource>().Play();

        int maxLevels = PlayerPrefs.GetInt("MaxLevels");
        if (GlobalInfo.MainGameInfo.currentMission > maxLevels)
        {
            PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
        }

        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);

        StartCoroutine(SceneMenu());
    }

    /// <summary>
    /// Public hook that hides the typewriter text object.
    /// </summary>
    public void OnFinishText()
    {
        typewriterEffect.SetActive(false);
    }

    /// <summary>
    /// Skips the briefing. It does the same hand-over as the end of MissionBriefing, at once, and
    /// marks the skip so the coroutine does not repeat it.
    /// </summary>
    public void OnSkip()
    {
        typewriterEffect.SetActive (false);
        // MissionBriefing reads this after its 10.1-second wait and exits early.
        skipFlag = true;

        missionBriefingsUI [GlobalInfo.MainGameInfo.currentMission].SetActive (false);
        missionBriefingsCam [GlobalInfo.MainGameInfo.currentMission].SetActive (false);

        // This matches MissionBriefing's per-mission block: for missions 0–9 it enables the
        // controller and rig and activates the player.
        switch (GlobalInfo.MainGameInfo.currentMission)
        {
            case 0:
        mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController> ().enabled = true;
        cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig> ().enabled = true;
        mainCharacter.gameObject.SetActive (true);
                break;

            case 1:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);
                break;

            case 2:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 3:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 4:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 5:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 6:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 7:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 8:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            case 9:
                mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
                cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
                mainCharacter.gameObject.SetActive(true);

                break;

            default:

                break;
        }

        actionCamera.SetActive(false);

        mainUIPanel.SetActive(true);
        myTouchController.gameObject.SetActive(true);

        GlobalInfo.MainGameInfo.pauseFlag = false;
        // Closes the skip gate in Update, so later taps are no longer treated as skips.
        briefingFinishFlag = true;

        StopCoroutine(MissionBriefing());
        missionNumber.gameObject.SetActive (true);
        // The mission label is 1-based, the same as at the end of MissionBriefing.
        missionNumber.text = "Mission " + (GlobalInfo.MainGameInfo.currentMission + 1).ToString ();
    }

    /// <summary>
    /// Public hook that hides the typewriter object when the briefing text ends.
    /// </summary>
    public void OnMissionBriefTextFinished()
    {
        typewriterEffect.SetActive(false);
    }

    /// <summary>
    /// Public hook that turns off the coming-soon sound object.
    /// </summary>
    public void OnComingSoonBriefFinished()
    {
        comingSoonSound.SetActive(false);
    }

}
