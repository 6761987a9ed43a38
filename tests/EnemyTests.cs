/*
 * Checks how enemies take damage, die, fire back and end a mission. Each test starts a mission
 * through Game.Mission, which clears saved progress, axes and score and loads the scene. It then
 * sends messages or holds input, advances simulated time with Engine.Frame or Game.Run, and
 * asserts on the static MainGameInfo fields and on which named objects still exist. Enemies are
 * counted as children of the MembersN objects, so each kill shows up as a drop in childCount.
 */
using GlobalInfo;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// This is re-evaluated on every access, so it reads whichever object named Enemy exists in the
	/// scene at that moment.
	/// </summary>
	static AIPlayerBehaviour FirstEnemy => Game.Get<AIPlayerBehaviour> ("Enemy");

	[Fact]
	public void BulletsTakeTheCurrentWeaponsDamage ()
	{
		// In mission 2 one hit from the starting weapon leaves the enemy at 7. The Ak47 hit takes
		// 2.5 more (7 to 4.5), so damage depends on currentWeaponType at the moment OnDamage
		// arrives.
		Game.Mission (2);
		AIPlayerBehaviour enemy = FirstEnemy;
		enemy.SendMessage ("OnDamage", Vector3.zero);
		Assert.Equal (7, enemy.health);
		MainGameInfo.currentWeaponType = WeaponType.Ak47;
		enemy.SendMessage ("OnDamage", Vector3.zero);
		Assert.Equal (4.5f, enemy.health);
		MainGameInfo.currentWeaponType = WeaponType.White_Eage;
		enemy.SendMessage ("OnDamage", Vector3.zero);
		// The third hit kills the enemy. Members2 starts with two children (see the melee test),
		// so one remains, and the count is taken a frame later.
		Engine.Frame ();
		Assert.Equal (1, Game.Find ("Members2").transform.childCount);
	}

	[Fact]
	public void BulletsKillBothEnemiesAndWinTheMission ()
	{
		Game.Mission (1);
		Game.Fire (3);
		Assert.Equal (0, Game.Find ("Members1").transform.childCount);
		// The win is checked 1.1 s after the last kill, not on that frame.
		Game.Run (1.1f);
		Assert.True (MainGameInfo.levelComplete);
		Assert.True (MainGameInfo.pauseFlag);
		Assert.Equal ("level success", Game.Get<AudioSource> ("Main Camera").lastOneShot.name);
		// Game.Load zeroed the score, so the score must equal exactly the remaining health times
		// the rounds left.
		float bonus = MainGameInfo.health * MainGameInfo.currentBulletCount;
		Assert.Equal (bonus, MainGameInfo.score);
		Assert.Equal (bonus.ToString (), Game.Get<GameManager> ("GameManager").scoreText.text);
		Game.Run (3);
		Assert.True (Game.Shown ("ClearPanel"));
		// After winning mission 1 this is already 1, and replays of missions 2, 4 and 10 give 1, 3
		// and 9. It therefore holds the zero-based index of the mission that scene 4 loads.
		Assert.Equal (1, MainGameInfo.currentMission);
		Game.Click ("GameManager", "OnNextLevelPressed");
		Game.Run (1.1f);
		Assert.Equal (4, Engine.loadedLevel);
		Assert.Equal (1, MainGameInfo.currentMission);
	}

	[Fact]
	public void CompletionTakesTwoChecksAndTheGunshipLeavesFiveSecondsLater ()
	{
		Game.Mission (1);
		Transform gunship = Game.Find ("Gunship").transform;
		FirstEnemy.SendMessage ("OnMeleeAttacked");
		// The frame lets the first enemy go, so the second FirstEnemy lookup finds the other one.
		// Stepping frame by frame then times everything from the frame on which levelComplete
		// turns true.
		Engine.Frame ();
		FirstEnemy.SendMessage ("OnMeleeAttacked");
		while (!MainGameInfo.levelComplete)
			Engine.Frame ();
		Assert.False (MainGameInfo.pauseFlag);
		Game.Run (1.02f);
		Assert.True (MainGameInfo.pauseFlag);
		Assert.True (Game.Shown ("BlackPanel"));
		// At 1.02 + 3.9 = 4.92 s the gunship is still grounded and silent. At 5.12 s it has
		// climbed and its sound is on.
		Game.Run (3.9f);
		Assert.Equal (0, gunship.position.y);
		Assert.False (gunship.GetComponent<AudioSource> ().enabled);
		Game.Run (0.2f);
		Assert.True (gunship.position.y > 0);
		Assert.True (gunship.GetComponent<AudioSource> ().enabled);
	}

	[Fact]
	public void ReplayAfterAWinReplaysTheSameMission ()
	{
		Game.Mission (4);
		Game.Fire (3);
		Game.Run (5);
		// After a win, replaying mission 4 gives index 3, the same mission rather than the next.
		Game.Click ("GameManager", "OnReplayButtonPressed");
		Game.Run (1.1f);
		Assert.Equal (3, MainGameInfo.currentMission);
	}

	[Fact]
	public void AfterMissionTenTheFinalSequenceComingSoonAndAReplayOfMissionTen ()
	{
		Game.Mission (10);
		Game.Fire (3);
		// Mission 10 has no next mission, so the final briefing shows instead of ClearPanel, and
		// ComingSoonPanel follows only after 10 s more.
		Game.Run (5);
		Assert.True (Game.Shown ("FinalMissionBriefing"));
		Assert.True (Game.Shown ("FinalActionCamera"));
		Assert.False (Game.Shown ("ComingSoonPanel"));
		Game.Run (10);
		Assert.True (Game.Shown ("ComingSoonPanel"));
		Assert.False (Game.Shown ("ClearPanel"));
		Game.Click ("GameManager", "OnComingSoonBriefFinished");
		Assert.False (Game.Shown ("ComingSoonSound"));
		Game.Click ("GameManager", "OnReplayButtonPressed");
		Game.Run (1.1f);
		Assert.Equal (4, Engine.loadedLevel);
		Assert.Equal (9, MainGameInfo.currentMission);
	}

	[Fact]
	public void AGrenadeKillsTheEnemyAndExplodesTheVehicleWithinItsReach ()
	{
		Game.Mission (3);
		Game.Click ("GameManager", "OnGrenadeThrow");
		Game.Run (2.4f);
		// At 2.4 s the grenade is still in flight and all three children remain. By 2.6 s it has
		// exploded.
		Assert.Equal (3, Game.Find ("Members3").transform.childCount);
		Game.Run (0.2f);
		Assert.False (Game.Shown ("Grenade(Clone)"));
		Assert.True (Game.Shown ("Explosion"));
		// The vehicle is unparented, not destroyed, and with the killed enemy this takes Members3
		// from 3 children to 1.
		Assert.Null (Game.Find ("MilitaryVehicle").transform.parent);
		// The second enemy, ten units further on, is out of reach.
		Assert.Equal (1, Game.Find ("Members3").transform.childCount);
	}

	[Fact]
	public void EnemiesFireBackOnlyAtAnExposedPlayerOnceThePlayerHasFired ()
	{
		Game.Mission (2);
		Game.Run (5);
		Assert.Equal (100, MainGameInfo.health);
		// Five idle seconds cost nothing. A 0.02 s burst is enough to draw fire, which lowers
		// health to 96 within 2 s.
		Game.Fire (0.02f);
		Game.Run (2);
		Assert.Equal (96, MainGameInfo.health);
		// Health stays at 96 in a secure area and again while paused. inSecArea is cleared before
		// pausing so that each case is tested on its own.
		MainGameInfo.inSecArea = true;
		Game.Run (4);
		Assert.Equal (96, MainGameInfo.health);
		MainGameInfo.inSecArea = false;
		Game.Click ("GameManager", "OnPauseButtonClicked");
		Game.Run (4);
		Assert.Equal (96, MainGameInfo.health);
	}

	[Fact]
	public void HitsShowTheirEffectsThenBloodUnderFiftyThenDeathFailsTheMission ()
	{
		Game.Mission (2);
		GameObject player = Game.Find ("Player");
		player.SendMessage ("OnDamage", 10f);
		Engine.Frame ();
		Assert.Equal (90, MainGameInfo.health);
		Assert.True (Game.Shown ("NoiseSplat"));
		// Any one of the three splats is accepted.
		Assert.True (Game.Shown ("BloodSplat1") || Game.Shown ("BloodSplat2") || Game.Shown ("BloodSplat3"));
		Assert.Equal ("bullet hit", Game.Get<AudioSource> ("Main Camera").lastOneShot.name);
		Game.Run (1.1f);
		Assert.False (Game.Shown ("NoiseSplat"));
		// 90 - 45 = 45, which is under 50 and shows MainBlood. Another 50 goes below zero and
		// plays the death sound.
		player.SendMessage ("OnDamage", 45f);
		Assert.True (Game.Shown ("MainBlood"));
		player.SendMessage ("OnDamage", 50f);
		Assert.Equal ("death", Game.Get<AudioSource> ("Main Camera").lastOneShot.name);
		Game.Run (1.1f);
		Assert.True (MainGameInfo.levelFail);
		Assert.False (Game.Shown ("Player"));
		Assert.True (Game.Shown ("FailNoHealth"));
		Game.Run (3);
		Assert.True (Game.Shown ("FailPanel"));
	}

	[Fact]
	public void HealthPickupAddsTenOnce ()
	{
		Game.Mission (1);
		// A second of walking right collects the pickup (100 + 10 = 110). Walking back over its
		// spot adds nothing.
		Game.Hold ("Horizontal", 1, 1);
		Assert.Equal (110, MainGameInfo.health);
		Assert.False (Game.Shown ("HealthPickup"));
		Game.Hold ("Horizontal", -1, 1);
		Game.Hold ("Horizontal", 1, 1);
		Assert.Equal (110, MainGameInfo.health);
	}

	[Fact]
	public void SecureZonesHideACrouchingPlayerOrAlwaysForTypeOne ()
	{
		Game.Mission (1);
		// Crouch-walking left reaches a zone that hides the player only while sitting, one frame
		// after OnSitPressed.
		TouchController.SetAxis ("Vertical", -1);
		Game.Hold ("Horizontal", -1, 2);
		TouchController.SetAxis ("Vertical", 0);
		Assert.False (MainGameInfo.inSecArea);
		Game.Click ("GameManager", "OnSitPressed");
		Engine.Frame ();
		Assert.True (MainGameInfo.inSecArea);
		Game.Click ("GameManager", "OnSitPressed");
		// Standing, 4 s to the right reaches a zone that hides the player anyway. A second forward
		// leaves it.
		Game.Hold ("Horizontal", 1, 4);
		Assert.True (MainGameInfo.inSecArea);
		Game.Hold ("Vertical", 1, 1);
		Assert.False (MainGameInfo.inSecArea);
	}
}
