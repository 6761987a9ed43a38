// The engine's part that scene files play on a phone: builds the objects of scenes 0 to 5 that the
// scripts read, with their public fields set. Art and sound are blank placeholders.
using System.Linq;
using com.ootii.AI.Controllers;
using com.ootii.Cameras;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register ()
	{
		Engine.RegisterScene (0, () => Make<SplashBehaviour> ("Splash"));
		Engine.RegisterScene (1, MainMenu);
		Engine.RegisterScene (2, LevelSelect);
		Engine.RegisterScene (3, () => Make<LoadingBehaviour> ("Loading"));
		// Scene 5 is mission 8's map; the same objects serve it.
		Engine.RegisterScene (4, Gameplay);
		Engine.RegisterScene (5, Gameplay);
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true, Vector3 position = default)
	{
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.parent = parent.transform;
		o.transform.position = position;
		o.SetActive (active);
		return o;
	}

	static T Make<T> (string name, GameObject parent = null, bool active = true) where T : Component, new() => Make (name, parent, active).AddComponent<T> ();

	static UILabel Label (string name, GameObject parent, bool active = true, string text = "")
	{
		UILabel label = Make<UILabel> (name, parent, active);
		label.text = text;
		return label;
	}

	// Hidden until shown; fades in over half a second.
	static GameObject Panel (string name)
	{
		TweenAlpha tween = Make<TweenAlpha> (name, null, false);
		tween.from = 0;
		tween.duration = 0.5f;
		return tween.gameObject;
	}

	static GameObject Box (GameObject o, Vector3 size, Vector3 center, bool isTrigger = false)
	{
		Collider c = o.AddComponent<Collider> ();
		c.size = size;
		c.center = center;
		c.isTrigger = isTrigger;
		return o;
	}

	static GameObject Prefab (string name)
	{
		GameObject prefab = Engine.Prefab (name);
		prefab.AddComponent<Rigidbody> ();
		return prefab;
	}

	static AudioClip Clip (string name) => new AudioClip (name);

	static AudioSource Playing (GameObject o, AudioClip clip)
	{
		AudioSource source = o.AddComponent<AudioSource> ();
		source.clip = clip;
		source.Play ();
		return source;
	}

	static void MainMenu ()
	{
		MainMenuBehaviour menu = Make<MainMenuBehaviour> ("MainMenu");
		menu.mainCanvas = Make ("MainCanvas");
		menu.menuPanel = Make ("MenuPanel", menu.mainCanvas);
		menu.exitPanel = Make ("ExitPanel", menu.mainCanvas, false);
		menu.soundImg = Make<Button> ("SoundButton", menu.menuPanel);
		menu.soundImg.gameObject.AddComponent<Image> ();
		menu.sound_on = new Sprite ("sound_on");
		menu.sound_off = new Sprite ("sound_off");
		menu.butAudioSource = Make<AudioSource> ("ButtonAudio");
		menu.butSound = Clip ("button");
		menu.openingStory = Make ("OpeningStory", null, false);
		menu.openingStoryBriefingSound = Make ("OpeningStoryBriefingSound", menu.openingStory);
		Playing (menu.openingStoryBriefingSound, Clip ("opening story"));
		menu.AppFireWorks = "fireworks";
		menu.AppAD = "display";
		menu.AppAudio = "audio";
	}

	static void LevelSelect ()
	{
		LevelSelectBehaviour select = Make<LevelSelectBehaviour> ("LevelSelect");
		select.lock_Img = Enumerable.Range (1, 10).Select (i => Make ("Lock" + i, select.gameObject, false)).ToArray ();
		select.butSound = Make<AudioSource> ("ButtonAudio");
		select.butClip = Clip ("button");
	}

	static void Gameplay ()
	{
		GameManager gm = Make<GameManager> ("GameManager");
		gm.myTouchController = Make<TouchController> ("TouchController");

		// The character is shown when the briefing ends; its collider is on layer 10, which the aim
		// ray leaves out.
		GameObject player = Box (Make ("Player", null, false), new Vector3 (1, 2, 1), new Vector3 (0, 1, 0));
		player.tag = "MainPlayer";
		player.layer = 10;
		player.AddComponent<Animator> ();
		player.AddComponent<AdventureController> ().enabled = false;
		gm.mainCharacter = player.transform;
		PlayerBehaviour pb = player.AddComponent<PlayerBehaviour> ();
		pb.m4 = Make ("M4", player);
		pb.ak47 = Make ("AK47", player, false);
		pb.catridge_Pos = Make ("CatridgePos", player, true, new Vector3 (0.4f, 1.5f, 0.3f)).transform;
		pb.aoc_catridge_Pos = Make ("AocCatridgePos", player, true, new Vector3 (0.4f, 1.4f, 0.3f)).transform;
		pb.m4_shotPos = Make ("M4ShotPos", player, true, new Vector3 (0.3f, 1.5f, 0.8f)).transform;
		pb.grenadeThrowPos = Make ("GrenadeThrowPos", player, true, new Vector3 (0.3f, 1.8f, 0.5f)).transform;
		pb.mgCatridge = Prefab ("ShellCasing");
		// Thrown by 7000 for one step, a grenade of 6 lands some 14 units ahead.
		pb.grenade = Prefab ("Grenade");
		pb.grenade.rigidbody.mass = 6;
		pb.grenade.AddComponent<GrenadeBehaviour> ();
		pb.mainBlood = Make ("MainBlood", null, false);
		pb.hdBloodSplat = Enumerable.Range (1, 3).Select (i => Make ("BloodSplat" + i, null, false)).ToArray ();
		pb.noiseSplat = Make ("NoiseSplat", null, false);
		pb.bloodParticle = Make ("BloodParticle", player, false);
		pb.human_greande_Clip = Clip ("grenade throw");
		pb.human_Bullet_Hit = Clip ("bullet hit");
		pb.human_Death_Clip = Clip ("death");

		AdventureRig rig = Make<AdventureRig> ("CameraRig");
		rig.enabled = false;
		rig.anchor = player.transform;
		gm.cameraHandler = rig.gameObject;
		GameObject mainCamera = Make ("Main Camera", rig.gameObject, true, new Vector3 (0, 1.6f, -3));
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera> ();
		mainCamera.AddComponent<AudioSource> ();
		gm.actionCamera = Make<Camera> ("ActionCamera", null, false).gameObject;
		gm.finalActionCamera = Make<Camera> ("FinalActionCamera", null, false).gameObject;
		gm.buttonSoundObject = Make<AudioSource> ("ButtonSound").gameObject;

		gm.bulletTrail = Make ("BulletTrail", player, false);
		gm.bulletParticle = Make ("BulletParticle", player, false);
		gm.aocBulletTrail = Make ("AocBulletTrail", player, false);
		gm.aocBulletParticle = Make ("AocBulletParticle", player, false);
		gm.heliBulletTrail = Make ("HeliBulletTrail", null, false);
		gm.heliBulletParticle = Make ("HeliBulletParticle", null, false);
		gm.concreteImpactParticle = Prefab ("ConcreteImpact");
		gm.metalImpactParticle = Prefab ("MetalImpact");
		gm.woodImpactParticle = Prefab ("WoodImpact");
		gm.railwaystationImpactParticle = Prefab ("RailwayStationImpact");

		GameObject ui = gm.mainUIPanel = Make ("MainUI");
		gm.missionNumber = Label ("MissionNumber", ui, false);
		gm.scoreText = Label ("Score", ui);
		gm.bulletAmmo_Label = Label ("BulletAmmo", ui);
		gm.grenadeAmmo_Label = Label ("GrenadeAmmo", ui);
		gm.time_Label = Label ("Time", ui);
		gm.healthBar = Make<UISlider> ("HealthBar", ui);
		gm.secrecySlider = Make<UISlider> ("SecrecySlider", ui);
		gm.secrecySlider.value = 1;
		gm.aimSprite = Make<UISprite> ("Crosshair", ui, false).gameObject;
		gm.switchWeaponButton = Make ("SwitchWeaponButton", ui);
		gm.grenadeButton = Make ("GrenadeButton", ui, false);
		gm.bottomRightPanel = Make ("BottomRightPanel", ui);
		gm.m16 = Make ("M16Icon", ui);
		gm.pistol = Make ("PistolIcon", ui, false);
		gm.grenadeOffset = Make ("GrenadeOffset", null, false);
		gm.typewriterEffect = Make ("TypewriterEffect", null, false);
		gm.objectiveCompleteLabel = Label ("ObjectiveComplete", null, false, "Objective complete").gameObject;
		gm.level_Fails_no_Health = Label ("FailNoHealth", null, false, "You are dead");
		gm.level_Fails_no_Time = Label ("FailNoTime", null, false, "Time is up");
		gm.pausePanel = Panel ("PausePanel");
		gm.clearPanel = Panel ("ClearPanel");
		gm.failPanel = Panel ("FailPanel");
		gm.backgroundPanel = Panel ("BackgroundPanel");
		gm.comingSoonPanel = Panel ("ComingSoonPanel");
		gm.comingSoonSound = Make ("ComingSoonSound", gm.comingSoonPanel);
		Playing (gm.comingSoonSound, Clip ("coming soon"));
		gm.blackPanel = Make ("BlackPanel", null, false);
		gm.finalMissionBriefingObject = Make ("FinalMissionBriefing", null, false);

		gm.human_m16_singleShot = Clip ("m16 shot");
		gm.helicopterSound = Clip ("helicopter");
		gm.human_greande_Attacking = Clip ("grenade attack");
		gm.human_running_Sound = Clip ("running");
		gm.human_meleeAttacking = Clip ("melee");
		gm.human_reloading = Clip ("reloading");
		gm.levelSuccess = Clip ("level success");
		gm.levelFailure = Clip ("level failure");

		gm.initPos = new Transform [10];
		gm.levelEnvironment = new GameObject [10];
		gm.levelMembers = new GameObject [10];
		gm.missionBriefingsCam = new GameObject [10];
		gm.missionBriefingsUI = new GameObject [10];
		for (int i = 0; i < 10; i++) {
			// Each mission's map lies 200 units from the last; its start faces along z.
			Vector3 start = new Vector3 (i * 200, 0, 0);
			string n = (i + 1).ToString ();
			gm.initPos [i] = Make ("Start" + n, null, true, start).transform;
			gm.missionBriefingsCam [i] = Make<Camera> ("BriefingCam" + n, null, false).gameObject;
			gm.missionBriefingsUI [i] = Label ("BriefingUI" + n, null, false, "Mission " + n + ": clear the area").gameObject;

			GameObject map = gm.levelEnvironment [i] = Make ("Map" + n, null, false, start);
			Box (Make ("Ground", map, true, start + new Vector3 (0, -0.5f, 0)), new Vector3 (100, 1, 100), Vector3.zero).tag = "Sand";
			Box (Make ("MetalWall", map, true, start + new Vector3 (12, 0, 0)), new Vector3 (1, 4, 4), new Vector3 (0, 2, 0)).tag = "Metal";
			Box (Make ("WoodCrate", map, true, start + new Vector3 (-12, 0, 0)), new Vector3 (1, 4, 4), new Vector3 (0, 2, 0)).tag = "Wood";
			Box (Make ("HealthPickup", map, true, start + new Vector3 (3, 0, 0)), Vector3.one, new Vector3 (0, 0.5f, 0), true).AddComponent<HealthTriggerBehaviour> ();
			Box (Make ("SecureZone", map, true, start + new Vector3 (-6, 0, -6)), new Vector3 (4, 3, 4), new Vector3 (0, 1.5f, 0), true).AddComponent<SecrecyBehaviour> ();
			Box (Make ("SecureZoneAlways", map, true, start + new Vector3 (6, 0, -6)), new Vector3 (4, 3, 4), new Vector3 (0, 1.5f, 0), true).AddComponent<SecrecyBehaviour> ().sec_Type = 1;
			GunshipBehaviour gunship = Make<GunshipBehaviour> ("Gunship", map);
			gunship.transform.position = start + new Vector3 (0, 0, -15);
			Playing (gunship.gameObject, gm.helicopterSound).enabled = false;
			gunship.back_Motor = Make ("BackMotor", gunship.gameObject, true, start + new Vector3 (0, 1, -20)).transform;
			gunship.top_Motor = Make ("TopMotor", gunship.gameObject, true, start + new Vector3 (0, 3, -15)).transform;

			// The first enemy stands straight ahead of the start, the second behind it.
			GameObject members = gm.levelMembers [i] = Make ("Members" + n, null, false, start);
			Enemy (members, start + new Vector3 (0, 0, 15));
			Enemy (members, start + new Vector3 (0, 0, 25));
			if (i == 2) {
				GameObject vehicle = Box (Make ("MilitaryVehicle", members, true, start + new Vector3 (3, 0, 16)), new Vector3 (3, 2, 5), new Vector3 (0, 1, 0));
				vehicle.tag = "Metal";
				vehicle.AddComponent<MilitaryVehicleBehaviour> ().explosion = Make ("Explosion", vehicle, false, vehicle.transform.position).transform;
			}
		}
	}

	static void Enemy (GameObject group, Vector3 position)
	{
		GameObject enemy = Box (Make ("Enemy", group, true, position), new Vector3 (1, 3, 1), new Vector3 (0, 1.5f, 0));
		enemy.tag = "AIPlayer";
		enemy.AddComponent<AIPlayerBehaviour> ();
	}
}
