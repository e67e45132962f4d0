/*
 * Checks launch. A fresh start grants the starter foods, background and hat and shows the saved
 * money on the main menu. Saved prefs survive a write to disk, a wipe and a reload into a new
 * host.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchUnlocksTheStarterItemsAndShowsTheMainMenuWithTheSavedMoney()
	{
		Host host = Play.Start(("Money", 321));
		host.Wait(0.2f);
		foreach (string food in new[] { "bacon", "gayBacon", "steak", "turbacon" })
			Assert.Equal(1, PlayerPrefs.GetInt(food + "-unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("kitchen-unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("none-unlocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("pizza-unlocked"));
		Assert.NotNull(GameObject.Find("MenusObject/MainMenu/MainLogo"));
		Assert.Equal("321", Play.Text("UI Camera/MoneyTabAnchor/MoneyTab/TotalMoneyLabel"));
		Assert.Contains("TotalMoneyLabel: 321", host.Show());
	}

	[Fact]
	public void SavedValuesAreThereAtTheNextLaunch()
	{
		Play.Start(("Money", 40), ("music", 0));
		// The prefs file is pointed at a temporary file, so the save leaves the usual one alone;
		// the path is restored at the end.
		string path = PlayerPrefs.path;
		PlayerPrefs.path = Path.GetTempFileName();
		PlayerPrefs.Save();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Load();
		new Host(TextWriter.Null).Wait(0.1f);
		Assert.Equal("40", Play.Text("TotalMoneyLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("bacon-unlocked"));
		// music saved as 0 comes back as a muted music category with a checked box, while sounds
		// stays at full volume.
		Assert.Equal(0f, AudioController.Instance.categoryVolumes["music"]);
		Assert.Equal(1f, AudioController.Instance.categoryVolumes["sounds"]);
		Assert.True(Play.Find<UICheckbox>("MusicCheckbox").isChecked);
		File.Delete(PlayerPrefs.path);
		PlayerPrefs.path = path;
	}
}
