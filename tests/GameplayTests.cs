/*
 * Checks player controls and mission flow: weapons, aim, movement, reloads, grenades, melee,
 * pause, failure and saved progress. Each test starts a mission through Game.Mission, drives input
 * or GameManager messages, and advances simulated time only through Engine.Frame or Game.Run. It
 * asserts on the static MainGameInfo fields, on UI widgets found by name, and on the main camera's
 * AudioSource, whose lastOneShot names the latest sound effect.
 */
using GlobalInfo;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// This is looked up again on each use, so it follows the camera of the scene most recently
	/// loaded.
	/// </summary>
	static AudioSource MainAudio => Game.Get<AudioSource> ("Main Camera");

	[Fact]
	public void MissionStartsWithItsLoadoutAndBriefingThenShowsItsNumber ()
	{
		// Passing false leaves the briefing up, so the game stays paused with no player until
		// about 10 s have passed.
		Game.Mission (3, false);
		Assert.True (Game.Shown ("BriefingUI3"));
		Assert.False (Game.Shown ("Player"));
		Assert.True (Game.Shown ("Map3"));
		Assert.True (MainGameInfo.pauseFlag);
		Game.Run (10.1f);
		Assert.False (Game.Shown ("BriefingUI3"));
		Assert.True (Game.Shown ("Player"));
		Assert.True (Game.Shown ("GrenadeButton"));
		Assert.Equal (new Vector3 (400, 0, 0).ToString (), Game.Find ("Player").transform.position.ToString ());
		Assert.Equal ("Mission 3", Game.Get<UILabel> ("MissionNumber").text);
		// Mission 3 starts with 3 of 3 grenades, while mission 2 starts with 2 of 3.
		Assert.Equal ("3/3", Game.Get<UILabel> ("GrenadeAmmo").text);
		Assert.False (MainGameInfo.pauseFlag);
	}

	[Fact]
	public void TapSkipsTheBriefing ()
	{
		Game.Mission (1);
		Assert.False (MainGameInfo.pauseFlag);
		Assert.True (Game.Shown ("Player"));
		Assert.Equal ("Mission 1", Game.Get<UILabel> ("MissionNumber").text);
	}

	[Fact]
	public void AmmoLabelsShowTheMagazineExceptInMissionOne ()
	{
		Game.Mission (1);
		// Mission 1 shows only the count, while mission 2 shows count/capacity: 30/30 for the M4
		// and 35/35 once switched.
		Assert.Equal ("30", Game.Get<UILabel> ("BulletAmmo").text);
		Assert.Equal ("2", Game.Get<UILabel> ("GrenadeAmmo").text);
		Game.Mission (2);
		Assert.Equal ("30/30", Game.Get<UILabel> ("BulletAmmo").text);
		Assert.Equal ("2/3", Game.Get<UILabel> ("GrenadeAmmo").text);
		Game.Click ("GameManager", "OnSwitchWeapon");
		Assert.Equal ("35/35", Game.Get<UILabel> ("BulletAmmo").text);
	}

	[Fact]
	public void MissionSevenHasThePistolWithOneRoundAndNoAutoReload ()
	{
		Game.Mission (7);
		Assert.True (Game.Shown ("PistolIcon"));
		Assert.False (Game.Shown ("M16Icon"));
		// The pistol has one round, so 0.7 s of fire leaves 0. Unlike the empty M4 in the reload
		// test, no reload starts.
		Game.Fire (0.7f);
		Assert.Equal (0, MainGameInfo.currentBulletCount);
		Assert.False (MainGameInfo.reloading);
	}

	[Fact]
	public void MovingWalksTheCharacterWithTheRunningSound ()
	{
		Game.Mission (1);
		// One second forward moves about 3 units, so z is checked within 2.9 to 3.1.
		TouchController.SetAxis ("Vertical", 1);
		Game.Run (1);
		Assert.InRange (Game.Find ("Player").transform.position.z, 2.9f, 3.1f);
		Assert.True (MainAudio.isPlaying);
		Assert.Equal ("running", MainAudio.clip.name);
		TouchController.SetAxis ("Vertical", 0);
		Engine.Frame ();
		Assert.False (MainAudio.isPlaying);
	}

	[Fact]
	public void AimShowsTheCrosshairRedOnlyOverAnEnemy ()
	{
		Game.Mission (1);
		Game.Click ("GameManager", "OnAimPressed");
		// At the start the aim is on the enemy, so the crosshair is red (r 0.8, g 0.1). Turning
		// half a second away raises g to 1.
		Assert.Equal (0.8f, Game.Get<UISprite> ("Crosshair").color.r);
		Assert.Equal (0.1f, Game.Get<UISprite> ("Crosshair").color.g);
		Game.Hold ("Mouse X", 1, 0.5f);
		Assert.Equal (1, Game.Get<UISprite> ("Crosshair").color.g);
		Game.Click ("GameManager", "OnAimPressed");
		Assert.False (Game.Shown ("Crosshair"));
	}

	[Fact]
	public void AimPitchIsPositiveLookingUpAndNegativeLookingDown ()
	{
		Game.Mission (1);
		// The ranges fit roughly 80 degrees per second: 0.3 s up gives about 25, then 0.6 s down
		// gives about 25 - 50 = -25.
		Game.Hold ("Mouse Y", 1, 0.3f);
		Assert.InRange (MainGameInfo.m4_vertAngle, 20, 30);
		Game.Hold ("Mouse Y", -1, 0.6f);
		Assert.InRange (MainGameInfo.m4_vertAngle, -30, -20);
	}

	[Fact]
	public void FiringCountsRoundsPlaysTheShotAndDamagesTheEnemyHit ()
	{
		Game.Mission (1);
		AIPlayerBehaviour enemy = Game.Get<AIPlayerBehaviour> ("Enemy");
		// A 0.35 s hold fires exactly one round: 30 to 29, and the enemy drops to 7.
		Game.Fire (0.35f);
		Assert.Equal (29, MainGameInfo.currentBulletCount);
		Assert.Equal ("m16 shot", MainAudio.lastOneShot.name);
		Assert.Equal (7, enemy.health);
		Assert.True (MainGameInfo.fireLaunchedFlag);
	}

	[Fact]
	public void ImpactEffectsFollowTheSurfaceHit ()
	{
		Game.Mission (1);
		// One second right aims at metal. Two seconds left, one second past the start, aims at
		// wood.
		Game.Hold ("Mouse X", 1, 1);
		Game.Fire (0.35f);
		Assert.True (Game.Shown ("MetalImpact(Clone)"));
		Game.Hold ("Mouse X", -1, 2);
		Game.Fire (0.35f);
		Assert.True (Game.Shown ("WoodImpact(Clone)"));
		Assert.False (Game.Shown ("ConcreteImpact(Clone)"));
	}

	[Fact]
	public void EmptyMagazineReloadsItselfAndFiringWaitsForTheReload ()
	{
		Game.Mission (2);
		// The last round hits, the next empty tick starts the reload, and the count is back to 30
		// at once while reloading stays true.
		MainGameInfo.currentBulletCount = 1;
		Game.Fire (0.7f);
		// The last round hits the enemy; the empty tick after it does not.
		Assert.Equal (7, Game.Get<AIPlayerBehaviour> ("Enemy").health);
		Assert.Equal (30, MainGameInfo.currentBulletCount);
		Assert.True (MainGameInfo.reloading);
		Assert.Equal ("reloading", MainAudio.lastOneShot.name);
		// Firing during the reload uses no rounds. After 1 s the reload has finished and firing
		// counts again.
		Game.Fire (0.7f);
		Assert.Equal (30, MainGameInfo.currentBulletCount);
		Game.Run (1);
		Assert.False (MainGameInfo.reloading);
		Game.Fire (0.35f);
		Assert.Equal (29, MainGameInfo.currentBulletCount);
	}

	[Fact]
	public void ReloadIsRefusedWhenFullWhileFiringAndWhileReloading ()
	{
		Game.Mission (2);
		// A full magazine is not reloaded, and neither is one with the fire button held (29 stays
		// 29). Once released, 29 goes to 30.
		Game.Click ("GameManager", "OnReloadButtonPressed");
		Assert.False (MainGameInfo.reloading);
		TouchController.PressButton ("FireButton");
		Game.Run (0.35f);
		Game.Click ("GameManager", "OnReloadButtonPressed");
		Assert.Equal (29, MainGameInfo.currentBulletCount);
		TouchController.ReleaseButton ("FireButton");
		Engine.Frame ();
		Game.Click ("GameManager", "OnReloadButtonPressed");
		Assert.Equal (30, MainGameInfo.currentBulletCount);
		Assert.True (MainGameInfo.reloading);
		MainGameInfo.currentBulletCount = 5;
		// A second reload during a reload is ignored, so 5 stays 5.
		Game.Click ("GameManager", "OnReloadButtonPressed");
		Assert.Equal (5, MainGameInfo.currentBulletCount);
	}

	[Fact]
	public void AkReloadsToThirtyFive ()
	{
		Game.Mission (2);
		Game.Click ("GameManager", "OnSwitchWeapon");
		MainGameInfo.currentBulletCount = 3;
		Game.Click ("GameManager", "OnReloadButtonPressed");
		Assert.Equal (35, MainGameInfo.currentBulletCount);
	}

	[Fact]
	public void SwitchWeaponSwapsTheModelsAndWaitsForTheSwap ()
	{
		Game.Mission (2);
		Game.Click ("GameManager", "OnSwitchWeapon");
		Assert.Equal (WeaponType.Ak47, MainGameInfo.currentWeaponType);
		Assert.Equal (35, MainGameInfo.currentBulletCount);
		// A switch during the 0.5 s swap is ignored. After it, the models have changed and
		// switching back restores the M4's 30 rounds.
		Game.Click ("GameManager", "OnSwitchWeapon");
		Assert.Equal (WeaponType.Ak47, MainGameInfo.currentWeaponType);
		Game.Run (0.5f);
		Assert.True (Game.Shown ("AK47"));
		Assert.False (Game.Shown ("M4"));
		Game.Click ("GameManager", "OnSwitchWeapon");
		Assert.Equal (WeaponType.M4, MainGameInfo.currentWeaponType);
		Assert.Equal (30, MainGameInfo.currentBulletCount);
		Game.Run (0.5f);
		Assert.True (Game.Shown ("M4"));
	}

	[Fact]
	public void SittingDropsAimAndRefusesFiringAndGrenadesUntilStanding ()
	{
		Game.Mission (2);
		// Sitting clears aim. While seated, neither fire nor grenade uses ammo; after standing, a
		// 0.35 s burst uses one round.
		Game.Click ("GameManager", "OnAimPressed");
		Game.Click ("GameManager", "OnSitPressed");
		Assert.True (MainGameInfo.sitFlag);
		Assert.False (MainGameInfo.aimFlag);
		Game.Fire (0.7f);
		Game.Click ("GameManager", "OnGrenadeThrow");
		Assert.Equal (30, MainGameInfo.currentBulletCount);
		Assert.Equal (2, MainGameInfo.currentGrenadeCount);
		Game.Click ("GameManager", "OnSitPressed");
		Assert.False (MainGameInfo.sitFlag);
		Game.Fire (0.35f);
		Assert.Equal (29, MainGameInfo.currentBulletCount);
	}

	[Fact]
	public void MeleeKillsTheEnemyWithinReachOnly ()
	{
		Game.Mission (2);
		// At the spawn the enemy is out of reach and both Members2 children remain. After 3.5 s
		// forward, about 10 units, melee kills one.
		Game.Click ("GameManager", "OnMeleeAttacking");
		Engine.Frame ();
		Assert.Equal (2, Game.Find ("Members2").transform.childCount);
		Game.Hold ("Vertical", 1, 3.5f);
		Game.Click ("GameManager", "OnMeleeAttacking");
		Engine.Frame ();
		Assert.Equal (1, Game.Find ("Members2").transform.childCount);
		Assert.Equal ("melee", MainAudio.lastOneShot.name);
	}

	[Fact]
	public void GrenadeIsThrownUntilNoneAreLeft ()
	{
		Game.Mission (3);
		Game.Click ("GameManager", "OnGrenadeThrow");
		Assert.Equal (2, MainGameInfo.currentGrenadeCount);
		Assert.Equal ("grenade throw", Game.Get<AudioSource> ("Main Camera").lastOneShot.name);
		Game.Run (0.5f);
		Assert.True (Game.Shown ("Grenade(Clone)"));
		Game.Run (2);
		// With the count forced to 0 a throw spawns nothing, and the count does not go below 0.
		MainGameInfo.currentGrenadeCount = 0;
		Game.Click ("GameManager", "OnGrenadeThrow");
		Game.Run (0.6f);
		Assert.False (Game.Shown ("Grenade(Clone)"));
		Assert.Equal (0, MainGameInfo.currentGrenadeCount);
	}

	[Fact]
	public void PauseAndResumeByButtonAndByEscape ()
	{
		Game.Mission (1);
		Game.Click ("GameManager", "OnPauseButtonClicked");
		Assert.True (MainGameInfo.pauseFlag);
		Assert.True (Game.Shown ("PausePanel"));
		Assert.False (Game.Shown ("MainUI"));
		// gameTime does not move during a second of pause. Resume and the second Escape each need
		// 0.5 s before pauseFlag clears.
		float time = MainGameInfo.gameTime;
		Game.Run (1);
		Assert.Equal (time, MainGameInfo.gameTime);
		Game.Click ("GameManager", "OnResumeButtonClicked");
		Game.Run (0.5f);
		Assert.False (MainGameInfo.pauseFlag);
		Assert.False (Game.Shown ("PausePanel"));
		Game.Escape ();
		Assert.True (MainGameInfo.pauseFlag);
		Game.Escape ();
		Game.Run (0.5f);
		Assert.False (MainGameInfo.pauseFlag);
		Assert.True (Game.Shown ("MainUI"));
	}

	[Fact]
	public void MainMenuSavesProgressAndReplayRestartsAFailedMission ()
	{
		Game.Mission (2);
		Game.Click ("GameManager", "OnMainMenuButtonPressed");
		Game.Run (1);
		Assert.Equal (1, Engine.loadedLevel);
		// Leaving through the main menu raises MaxLevels from the 9 that Game.Mission set to 10.
		Assert.Equal (10, PlayerPrefs.GetInt ("MaxLevels"));
		Game.Mission (2);
		// With 1 s left the mission fails by time, and replay reloads scene 4 at index 1, mission
		// 2 again.
		MainGameInfo.gameTime = 1;
		Game.Run (1.1f);
		Game.Click ("GameManager", "OnReplayButtonPressed");
		Game.Run (1.1f);
		Assert.Equal (4, Engine.loadedLevel);
		Assert.Equal (1, MainGameInfo.currentMission);
	}

	[Fact]
	public void TimeUpFailsAtOneSecondLeft ()
	{
		Game.Mission (1);
		// 2.5 - 1.1 = 1.4 is still above one second, so the mission has not failed. After 1 s
		// more, 0.4 is left and it has.
		MainGameInfo.gameTime = 2.5f;
		Game.Run (1.1f);
		Assert.False (MainGameInfo.levelFail);
		Game.Run (1);
		Assert.True (MainGameInfo.levelFail);
		Assert.True (MainGameInfo.pauseFlag);
		Assert.True (Game.Shown ("FailNoTime"));
		Assert.Equal ("level failure", MainAudio.lastOneShot.name);
		Game.Run (3);
		Assert.True (Game.Shown ("FailPanel"));
	}

	[Fact]
	public void StealthFallsOutsideAndRisesInsideASecureAreaOnceThePlayerHasFired ()
	{
		Game.Mission (1);
		Game.Run (1);
		// The bar stays full until the player fires. Two seconds after firing it is about 0.97, a
		// fall of about 0.015 per second.
		Assert.Equal (1, Game.Get<UISlider> ("SecrecySlider").value);
		Game.Fire (0.02f);
		Game.Run (2);
		Assert.InRange (Game.Get<UISlider> ("SecrecySlider").value, 0.968f, 0.972f);
		MainGameInfo.inSecArea = true;
		// Inside a secure area, 0.2 s raises it by about 0.02, to about 0.99.
		Game.Run (0.2f);
		Assert.InRange (Game.Get<UISlider> ("SecrecySlider").value, 0.988f, 0.992f);
	}

	[Fact]
	public void EmptyStealthBarFailsTheMissionOnce ()
	{
		Game.Mission (1);
		Game.Fire (0.02f);
		// A near-empty bar fails the mission within 4 s. The captured output must hold exactly one
		// ad line, so the failure is handled once, not on every frame.
		Game.Get<UISlider> ("SecrecySlider").value = 0.001f;
		string output = Game.Output (() => Game.Run (4));
		Assert.True (MainGameInfo.levelFail);
		Assert.True (Game.Shown ("FailNoHealth"));
		Assert.True (Game.Shown ("FailPanel"));
		Assert.Single (System.Text.RegularExpressions.Regex.Matches (output, "ad: shown for place 3"));
	}
}
