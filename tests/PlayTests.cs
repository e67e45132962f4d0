/*
 * Starts rounds from the main menu. It checks the start screen's game number and tip and the
 * objects the round spawns. It also checks the core rule: repeated meats build a combo paid as its
 * count squared, while a veggie costs a life and sets avoidAll briefly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void TapToBeginShowsTheGameNumberAndATipThenSpawnsTheGameplay()
	{
		Host host = Play.Start(("totalGames", 2));
		host.Wait(0.1f);
		host.Run("tap MainLogo");
		// totalGames 2 means this is game 3, and starting it stores 3.
		Assert.Equal("Game #3", Play.Text("StartGame/Game"));
		Assert.Equal("(Drag the meat to the mouth)", Play.Text("StartGame/Tip"));
		host.Wait(1.1f);
		Assert.Null(GameObject.Find("MenusObject/MainMenu"));
		foreach (string part in new[] { "Main Camera/Gameplay", "Gameplay/PauseMenu", "UI Camera/UI", "Gameplay/EndScreen", "Background Camera/Background" })
			Assert.NotNull(GameObject.Find(part));
		Assert.Equal(GameplayState.playing, Round.Controller.GameState);
		Assert.Equal(3, PlayerPrefs.GetInt("totalGames"));
	}

	[Fact]
	public void ThreeMeatsMakeAComboPaidAsTheCountSquaredAndAVeggieCostsALife()
	{
		Host host = Round.Start();
		// Each meat is held on the hook until the next one flies in, or until the combo would time out.
		GameObject held = Round.WaitFor(host, "Meat");
		string meat = held.name;
		FoodItem item = Play.Manager.foodDB.GetFood(meat);
		for (int eaten = 1; eaten <= 3; eaten++)
		{
			Round.Grab(host, held);
			// The first wait allows 20 seconds; later ones allow 1.6 seconds.
			GameObject next = eaten < 3 ? Round.WaitFor(host, "Meat", eaten == 1 ? 20f : 1.6f) : null;
			Round.Deliver(host);
			Assert.Equal(item.displayName, Play.Text("ComboAnchor/MealName"));
			// On the last pass next is null and held is left as is; earlier, a missed meat means
			// waiting again.
			held = next ?? (eaten < 3 ? Round.WaitFor(host, "Meat") : held);
			Assert.Equal(meat, held.name);
		}
		Assert.Equal("3", Play.Text("ComboAnchor/ComboCount"));
		// A combo of 3 shows 3 × calories but pays 3 squared = 9 × calories after 2.1 seconds;
		// e.g. 80 calories shows 240 and pays 720.
		Assert.Equal((item.calories * 3) + " calories", Play.Text("ComboAnchor/calories"));
		Assert.Equal("0", Play.Text("calories_amount"));
		host.Wait(2.1f);
		Assert.Equal((item.calories * 9).ToString(), Play.Text("calories_amount"));
		Assert.Equal((item.fat * 9).ToString(), Play.Text("gOfFat_amount"));

		Assert.Equal("carrot", Round.Feed(host, "Veggie"));
		Assert.Equal(2, Round.Controller.Lives);
		Assert.True(Play.Find<UICheckbox>("HealthAnchor/Health3").isChecked);
		Assert.False(Play.Find<UICheckbox>("HealthAnchor/Health2").isChecked);
		Assert.Equal(CharacterAnimation.sick, Play.Find<Character>("Gameplay/Character").AnimState);
		// After the veggie, avoidAll is set and clears within two seconds.
		Assert.True(Round.Controller.avoidAll);
		host.Wait(2f);
		Assert.False(Round.Controller.avoidAll);
	}
}
