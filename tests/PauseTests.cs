/*
 * Checks pausing inside a round. Pause stops time and lists the challenges, and resume runs a
 * 3-2-1 countdown while time is still stopped. It also covers restart and quit, pausing on going
 * to the background during a round but not on the menu, and the pause checkboxes for sound and
 * music.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
	[Fact]
	public void PauseStopsTimeAndResumeCountsDownInRealTime()
	{
		Host host = Round.Start();
		host.Wait(1f);
		host.Run("tap PauseButton");
		Assert.Equal(GameplayState.paused, Round.Controller.GameState);
		Assert.Equal(0f, Time.timeScale);
		// With timeScale at 0, Time.time does not advance across a host wait.
		float stood = Time.time;
		host.Wait(1f);
		Assert.Equal(stood, Time.time);
		Assert.Equal(-320f, GameObject.Find("PauseWindow").transform.localPosition.y, 1);
		// Challenge slot 1 appears as PauseChallenge0 and slot 3's reward as ChallengeCash2, so
		// labels count from 0 and slots from 1.
		Assert.Equal(PlayerPrefs.GetString("challenge-1printable"), Play.Text("PauseWindow/PauseChallenge0"));
		Assert.Equal(PlayerPrefs.GetInt("challenge-3reward").ToString(), Play.Text("PauseWindow/ChallengeCash2"));

		host.Run("tap PauseResumeButtonSprite");
		host.Wait(0.1f);
		// The countdown steps about 0.8 seconds apart while timeScale is 0. The state stays paused
		// through 1 and is playing 2.1 seconds after the tap.
		Assert.Equal("3", Play.Text("CenterBanner"));
		host.Wait(0.8f);
		Assert.Equal("2", Play.Text("CenterBanner"));
		host.Wait(0.8f);
		Assert.Equal("1", Play.Text("CenterBanner"));
		Assert.Equal(GameplayState.paused, Round.Controller.GameState);
		host.Wait(0.4f);
		Assert.Equal(GameplayState.playing, Round.Controller.GameState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("", Play.Text("CenterBanner"));
	}

	[Fact]
	public void RestartBeginsAFreshRoundAndQuittingGoesBackToTheMainMenu()
	{
		Host host = Round.Start();
		Round.Feed(host, "Meat");
		host.Wait(2.1f);
		// The veggie costs a life, so restart has to bring lives back to 3 and uncheck Health3.
		Assert.Equal("carrot", Round.Feed(host, "Veggie"));
		Assert.NotEqual("0", Play.Text("calories_amount"));
		host.Run("tap PauseButton");
		host.Wait(0.7f);
		host.Run("tap PauseRestartButtonSprite");
		Assert.Equal(GameplayState.playing, Round.Controller.GameState);
		Assert.Equal(3, Round.Controller.Lives);
		Assert.False(Play.Find<UICheckbox>("HealthAnchor/Health3").isChecked);
		Assert.Equal("0", Play.Text("calories_amount"));
		Assert.Equal("0", Play.Text("gOfFat_amount"));
		// totalGames counts each started round: 1 for the first and 2 after restart.
		Assert.Equal(2, PlayerPrefs.GetInt("totalGames"));

		host.Wait(1f);
		host.Run("tap PauseButton");
		host.Wait(0.7f);
		// Quitting removes the gameplay and UI objects, rebuilds the main menu with its money tab
		// and sets time back to 1.
		host.Run("tap PauseWOButtonSprite");
		host.Wait(0.5f);
		Assert.Null(GameObject.Find("Main Camera/Gameplay"));
		Assert.Null(GameObject.Find("UI Camera/UI"));
		Assert.NotNull(GameObject.Find("MenusObject/MainMenu/MainLogo"));
		Assert.NotNull(GameObject.Find("UI Camera/MoneyTabAnchor/MoneyTab"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GoingToTheBackgroundPausesARoundButNotTheMainMenu()
	{
		Host host = Play.Start();
		host.Wait(2f);
		// On the menu, a background and foreground pair leaves the shown scene unchanged and time
		// running.
		string menu = host.Show();
		host.Run("background");
		host.Run("foreground");
		Assert.Equal(menu, host.Show());
		Assert.Equal(1f, Time.timeScale);

		host = Round.Start();
		host.Wait(1f);
		host.Run("background");
		host.Run("foreground");
		// In a round, the same pair pauses play and opens the pause window; resume plus the
		// countdown returns to playing.
		Assert.Equal(GameplayState.paused, Round.Controller.GameState);
		Assert.Equal(0f, Time.timeScale);
		host.Wait(0.7f);
		Assert.Equal(-320f, GameObject.Find("PauseWindow").transform.localPosition.y, 1);
		host.Run("tap PauseResumeButtonSprite");
		host.Wait(2.2f);
		Assert.Equal(GameplayState.playing, Round.Controller.GameState);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ThePauseCheckboxesSwitchAndSaveSoundAndMusic()
	{
		Host host = Round.Start();
		host.Run("tap PauseButton");
		// Each checkbox tap prints an event named for the new state; a second tap on music turns
		// it back on.
		string printed = Play.Printed(() => host.Run("tap MusicCheckbox"));
		Assert.Contains("btn-pause-music-off", printed);
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal(0f, AudioController.Instance.categoryVolumes["music"]);
		Assert.Equal(1f, AudioController.Instance.categoryVolumes["sounds"]);
		host.Run("tap SoundCheckbox");
		Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
		// Muting sounds also mutes the combos category.
		Assert.Equal(0f, AudioController.Instance.categoryVolumes["combos"]);
		Assert.Contains("btn-pause-music-on", Play.Printed(() => host.Run("tap MusicCheckbox")));
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(1f, AudioController.Instance.categoryVolumes["music"]);
	}
}
