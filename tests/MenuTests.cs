/*
 * Drives the menu scenes by loading a scene index, invoking named handlers on the MainMenu and
 * LevelSelect objects, pressing Escape or advancing simulated seconds. It then checks the loaded
 * level index, which panels are shown, the listener volume, captured output and the static
 * MainGameInfo fields. Timed transitions are run just under and just over their delay, so a scene
 * change that comes early or late fails.
 */
using GlobalInfo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SplashOpensTheMainMenu ()
	{
		Game.Load (0);
		// Loading scene 0 is expected to move on to scene 1 without any click.
		Assert.Equal (1, Engine.loadedLevel);
	}

	[Fact]
	public void SoundButtonMutesAndUnmutes ()
	{
		Game.Load (1);
		Game.Click ("MainMenu", "OnSoundButtonPressed");
		// The first press sets volume 0 and the off sprite, and the second press restores both.
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal ("sound_off", Game.Get<Image> ("SoundButton").sprite.name);
		Game.Click ("MainMenu", "OnSoundButtonPressed");
		Assert.Equal (1, AudioListener.volume);
		Assert.Equal ("sound_on", Game.Get<Image> ("SoundButton").sprite.name);
	}

	[Fact]
	public void MuteLastsIntoTheNextMenu ()
	{
		Game.Load (1);
		Game.Click ("MainMenu", "OnSoundButtonPressed");
		// Reloading scene 1 and running a frame lets the new menu start up, and mute must survive
		// that instead of returning to full volume.
		Engine.LoadLevel (1);
		Engine.Frame ();
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal ("sound_off", Game.Get<Image> ("SoundButton").sprite.name);
	}

	[Fact]
	public void PlayRunsTheStoryThenLevelSelectAfter45Seconds ()
	{
		Game.Load (1);
		Game.Click ("MainMenu", "OnPlayButtonPressed");
		Assert.True (Game.Shown ("OpeningStory"));
		Assert.False (Game.Shown ("MainCanvas"));
		// 44.9 seconds is just under the 45 second delay, so scene 1 is still loaded, and the
		// extra 0.2 seconds crosses it.
		Game.Run (44.9f);
		Assert.Equal (1, Engine.loadedLevel);
		Game.Run (0.2f);
		Assert.Equal (2, Engine.loadedLevel);
	}

	[Fact]
	public void SkipOpensLevelSelectAtOnce ()
	{
		Game.Load (1);
		Game.Click ("MainMenu", "OnPlayButtonPressed");
		Game.Click ("MainMenu", "OnSkip");
		Assert.Equal (2, Engine.loadedLevel);
	}

	[Fact]
	public void MoreRateAndPrivacyOpenTheirAddresses ()
	{
		Game.Load (1);
		string output = Game.Output (() => {
			Game.Click ("MainMenu", "OnMoreButtonPressed");
			Game.Click ("MainMenu", "OnRateButtonPressed");
			Game.Click ("MainMenu", "PrivacyBtn");
		});
		// Each handler is expected to write an "open" line with its address to the captured
		// output.
		Assert.Contains ("open https://play.google.com/store/apps/developer?id=Example+Studio", output);
		Assert.Contains ("open https://play.google.com/store/apps/details?id=com.examplestudio.sniper.game", output);
		Assert.Contains ("open https://privacy.example/privacy-policy.php", output);
	}

	[Fact]
	public void MenuAsksForTheBannerAndBothAds ()
	{
		string output = Game.Output (() => Game.Load (1));
		Assert.Contains ("ad: banner shown", output);
		Assert.Contains ("ad: audio ad asked for", output);
		Assert.Contains ("ad: display ad asked for", output);
	}

	[Fact]
	public void EscapeAndExitShowTheExitPanelAndNoGoesBack ()
	{
		Game.Load (1);
		Game.Escape ();
		Assert.True (Game.Shown ("ExitPanel"));
		Assert.False (Game.Shown ("MenuPanel"));
		Game.Escape ();
		Assert.False (Game.Shown ("ExitPanel"));
		Assert.True (Game.Shown ("MenuPanel"));
		Game.Click ("MainMenu", "OnExitButtonPressed");
		Game.Click ("MainMenu", "OnNoExitButtonPressed");
		Assert.True (Game.Shown ("MenuPanel"));
		// The exit button leaves the menu in its exit state, so the next Escape goes back.
		Game.Click ("MainMenu", "OnExitButtonPressed");
		Game.Escape ();
		Assert.True (Game.Shown ("MenuPanel"));
	}

	[Fact]
	public void YesQuits ()
	{
		Game.Load (1);
		Game.Click ("MainMenu", "OnExitButtonPressed");
		Game.Click ("MainMenu", "OnYesExitButtonPressed");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void LevelSelectLocksEveryMissionAboveTheSavedOne ()
	{
		// The second argument is the saved mission. With 3 saved, missions 1 to 4 stay open and
		// locks 5 to 10 are shown, so a mission is locked when its number exceeds saved plus one.
		Game.Load (2, 3);
		for (int i = 1; i <= 10; i++)
			Assert.Equal (i > 4, Game.Shown ("Lock" + i));
	}

	[Fact]
	public void LockedMissionDoesNothingAndAnOpenOneLoads ()
	{
		Game.Load (2, 1);
		Game.Click ("LevelSelect", "OnMission_3");
		// A frame is run so that any deferred load from the locked click would show up.
		Engine.Frame ();
		Assert.Equal (2, Engine.loadedLevel);
		Game.Click ("LevelSelect", "OnMission_2");
		Assert.Equal (3, Engine.loadedLevel);
		// Mission 2 is stored as 1, so currentMission counts from zero.
		Assert.Equal (1, MainGameInfo.currentMission);
	}

	[Fact]
	public void MissionOneIsAlwaysOpen ()
	{
		Game.Load (2);
		Game.Click ("LevelSelect", "OnMission_1");
		Assert.Equal (3, Engine.loadedLevel);
	}

	[Fact]
	public void BackAndEscapeReturnToTheMenuAfterHalfASecond ()
	{
		Game.Load (2);
		Game.Escape ();
		// 0.4 and then 0.2 seconds bracket the half-second delay before scene 1 loads.
		Game.Run (0.4f);
		Assert.Equal (2, Engine.loadedLevel);
		Game.Run (0.2f);
		Assert.Equal (1, Engine.loadedLevel);
		Game.Load (2);
		Game.Click ("LevelSelect", "OnReturnToMain");
		Game.Run (0.5f);
		Assert.Equal (1, Engine.loadedLevel);
	}

	[Fact]
	public void LoadingResetsTheStateAndOpensSceneFourOrFiveForMissionEight ()
	{
		// Mission eight is index 7. The loading scene is expected to pick scene 5 for it and scene
		// 4 for index 6, and to reset health, failure, area and weapon whatever they held.
		MainGameInfo.currentMission = 7;
		MainGameInfo.health = 3;
		MainGameInfo.levelFail = true;
		MainGameInfo.inSecArea = true;
		MainGameInfo.currentWeaponType = WeaponType.Ak47;
		Game.Load (3);
		Assert.Equal (5, Engine.loadedLevel);
		Assert.Equal (100, MainGameInfo.health);
		Assert.False (MainGameInfo.levelFail);
		Assert.False (MainGameInfo.inSecArea);
		Assert.Equal (WeaponType.M4, MainGameInfo.currentWeaponType);
		MainGameInfo.currentMission = 6;
		Game.Load (3);
		Assert.Equal (4, Engine.loadedLevel);
	}
}
