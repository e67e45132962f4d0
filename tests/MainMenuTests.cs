/*
 * Exercises the main menu. It covers the sliding side menu and its arrows, and the music and sound
 * buttons, which save a 0 or 1 pref and set category volumes. It also covers the merch link, the
 * affordability badge and the TV, which cycles frames on a LAN and opens a channel.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void SideMenuSlidesAndTheAudioTogglesAreSavedAndApplied()
	{
		Host host = Play.Start();
		host.Wait(0.1f);
		host.Run("tap MainMenuShowHideButton");
		host.Wait(1f);
		// After one tap the slide sits at x -161 with the arrows turned; a second tap returns it
		// to 161.
		Assert.Equal(-161f, GameObject.Find("MainMenuSlide").transform.localPosition.x, 1);
		Assert.Equal(-180f, GameObject.Find("Arrow1").transform.rotation.eulerAngles.z, 1);
		Assert.Equal(180f, GameObject.Find("Arrow2").transform.rotation.eulerAngles.z, 1);
		host.Run("tap MainMenuShowHideButton");
		host.Wait(1f);
		Assert.Equal(161f, GameObject.Find("MainMenuSlide").transform.localPosition.x, 1);

		host.Run("tap MainMenuMusicButton");
		// A checked box means muted. The sound button mutes the sounds, combos and powerups
		// categories together.
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.True(Play.Find<UICheckbox>("MusicCheckbox").isChecked);
		Assert.Equal(0f, AudioController.Instance.categoryVolumes["music"]);
		host.Run("tap MainMenuSoundButton");
		Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
		Assert.True(Play.Find<UICheckbox>("SoundCheckbox").isChecked);
		foreach (string category in new[] { "sounds", "combos", "powerups" })
			Assert.Equal(0f, AudioController.Instance.categoryVolumes[category]);
		host.Run("tap MainMenuMusicButton");
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.False(Play.Find<UICheckbox>("MusicCheckbox").isChecked);
		Assert.Equal(1f, AudioController.Instance.categoryVolumes["music"]);

		string printed = Play.Printed(() => host.Run("tap MainMenuMerchButton"));
		Assert.Contains("[OpenURL] http://shop.snackstore.example", printed);
		Assert.Contains("btn-merch", printed);
	}

	[Theory]
	[InlineData(99, false)]
	[InlineData(100, true)]
	public void TheBadgeShowsExactlyWhenTheCheapestItemIsAffordable(int money, bool shown)
	{
		Play.Start(("Money", money)).Wait(0.1f);
		Assert.Equal(shown, Play.Find<UISprite>("MainMenuSlide/Notification").enabled);
	}

	[Fact]
	public void TheTvCyclesItsSixFramesOnALanAndOpensTheChannel()
	{
		Play.Start();
		// Play.Start sets reachability to NotReachable, so it is changed afterwards and a new host
		// is made. Without a LAN the TV does not cycle, as the next test checks.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host host = new Host(System.IO.TextWriter.Null);
		Material screen = GameObject.Find("TV").renderer.material;
		host.Wait(0.1f);
		// Two rows of three frames, x in steps of 0.293 and y -0.449 for the second row; each
		// lasts two seconds, and the seventh entry wraps back to the first frame.
		float[] x = { 0, 0.293f, 0.586f, 0, 0.293f, 0.586f, 0 };
		float[] y = { 0, 0, 0, -0.449f, -0.449f, -0.449f, 0 };
		for (int frame = 0; frame < 7; frame++)
		{
			host.Wait(2f);
			Assert.Equal(x[frame], screen.mainTextureOffset.x, 3);
			Assert.Equal(y[frame], screen.mainTextureOffset.y, 3);
		}
		Assert.Null(screen.mainTexture);
		string printed = Play.Printed(() => host.Run("tap TV"));
		Assert.Contains("[OpenURL] http://video.foodshow.example/channel", printed);
		Assert.Contains("mainMenu-JalnenorTV", printed);
	}

	[Fact]
	public void WithoutALanTheTvStaysOnItsFirstFrame()
	{
		Host host = Play.Start();
		// The offset is moved off its start so that any frame change would show; with no LAN it
		// stays at 0.5.
		GameObject.Find("TV").renderer.material.mainTextureOffset = new Vector2(0.5f, 0.5f);
		host.Wait(4.5f);
		Assert.Equal(0.5f, GameObject.Find("TV").renderer.material.mainTextureOffset.x);
	}
}
