using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengesTests
{
	[Fact]
	public void TheChallengesScreenShowsTheThreeSavedChallengesAndGoesBack()
	{
		Host host = Play.Start();
		host.Wait(0.1f);
		host.Run("tap MainMenuChallengeButton");
		host.Wait(0.5f);
		Assert.Equal(ShownMenu.challengesMenu, Play.Menus.showingMenu);
		string[] shown = new string[3];
		for (int slot = 1; slot <= 3; slot++)
		{
			// Slot windows count from 1, unlike the pause labels, which count from 0.
			shown[slot - 1] = Play.Text("ChallengesWindow/Challenge" + slot + "/Description");
			Assert.Equal(PlayerPrefs.GetString("challenge-" + slot + "printable"), shown[slot - 1]);
			Assert.Equal(PlayerPrefs.GetInt("challenge-" + slot + "reward").ToString(), Play.Text("ChallengesWindow/Challenge" + slot + "/Reward"));
		}
		// The three slots must hold three different descriptions.
		Assert.Equal(3, shown.Distinct().Count());
		Assert.Contains("[GameCenter] shows the achievements", Play.Printed(() => host.Run("tap AchievementsButton")));
		Assert.Contains("leaderboard trainedeaters", Play.Printed(() => host.Run("tap LeaderboardsButton")));
		host.Run("tap BackButton");
		host.Wait(1.2f);
		Assert.Equal(ShownMenu.mainMenu, Play.Menus.showingMenu);

		// A new start shows the same three, with a done one ticked.
		PlayerPrefs.SetInt("challenge-2done", 1);
		// A new Host over the same PlayerPrefs acts as a relaunch, so slot texts come back from
		// the saved keys.
		host = new Host(System.IO.TextWriter.Null);
		host.Run("tap MainMenuChallengeButton");
		host.Wait(0.5f);
		for (int slot = 1; slot <= 3; slot++)
			Assert.Equal(shown[slot - 1], Play.Text("ChallengesWindow/Challenge" + slot + "/Description"));
		Assert.True(Play.Find<UICheckbox>("Challenge2/Checkbox").isChecked);
		Assert.False(Play.Find<UICheckbox>("Challenge1/Checkbox").isChecked);
	}

	static int[] ChainGoals(GameManager manager)
	{
		// 300 draws for slot 1, keeping only the chain-combo goals.
		return Enumerable.Range(0, 300).Select(_ => manager.GenerateChallenge(1))
			.Where(c => c.challenge == Challenges.chainCombo).Select(c => c.goal).ToArray();
	}

	[Fact]
	public void GoalsFollowTheTierOfTheUnlockedFoodsAndRewardsRoundDownToFives()
	{
		Play.Start().Wait(0.1f);
		GameManager manager = Play.Manager;
		manager.RefreshTier();
		for (int i = 0; i < 300; i++)
		{
			challengeData c = manager.GenerateChallenge(1);
			Assert.True(c.reward >= 5 && c.reward % 5 == 0, c.printableDescription + " pays " + c.reward);
			// The reward is twice the goal, rounded down to a multiple of 5 by integer division: a
			// goal of 7 gives 14, which becomes 10.
			if (c.challenge == Challenges.chainCombo) Assert.Equal(c.goal * 2 / 5 * 5, c.reward);
			if (c.challenge == Challenges.totalScore) Assert.InRange(c.goal, 25000, 59999);
			if (c.challenge == Challenges.eatXFood)
				Assert.Contains((Foods)c.param, new[] { Foods.bacon, Foods.gayBacon, Foods.steak });
			if (c.challenge == Challenges.eatXMeals) Assert.Equal(Foods.turbacon, (Foods)c.param);
		}
		// Starter foods give chain goals of 5 to 7. With every food unlocked they rise to 10 to
		// 19.
		Assert.All(ChainGoals(manager), g => Assert.InRange(g, 5, 7));

		foreach (FoodItem food in manager.foodDB.Foods) food.unlocked = true;
		manager.RefreshTier();
		Assert.All(ChainGoals(manager), g => Assert.InRange(g, 10, 19));
	}

	[Fact]
	public void AnOpenChallengeKeepsItsTypeOutOfTheOtherSlotsButADoneOneDoesNot()
	{
		Play.Start().Wait(0.1f);
		GameManager manager = Play.Manager;
		Challenges[] all = (Challenges[])System.Enum.GetValues(typeof(Challenges));
		// Slots 1 and 2 hold the first two challenge types, still open.
		for (int slot = 1; slot <= 2; slot++) manager.SetChallenge(slot, all[slot - 1], 5, 0, "open", 0, 10);
		Challenges[] seen = Enumerable.Range(0, 200).Select(_ => manager.GenerateChallenge(3).challenge).Distinct().ToArray();
		Assert.DoesNotContain(all[0], seen);
		Assert.DoesNotContain(all[1], seen);
		// In 200 draws, every other type must still turn up for slot 3.
		Assert.Equal(all.Length - 2, seen.Length);

		// Once slot 1 is done, its type may be drawn again.
		manager.SetChallengeComplete(1);
		Assert.Contains(all[0], Enumerable.Range(0, 200).Select(_ => manager.GenerateChallenge(3).challenge));
	}

	[Fact]
	public void AnEmptySlotIsFilledAndSavedAtItsFirstRead()
	{
		Play.Start().Wait(0.1f);
		GameManager manager = Play.Manager;
		// -1 as the name marks an empty slot. The first read fills it and saves it, and later
		// reads return the same challenge.
		PlayerPrefs.SetInt("challenge-2name", -1);
		challengeData first = manager.GetChallenge(2);
		Assert.Equal((int)first.challenge, PlayerPrefs.GetInt("challenge-2name"));
		Assert.Equal(first.printableDescription, PlayerPrefs.GetString("challenge-2printable"));
		Assert.Equal(first.printableDescription, manager.GetChallenge(2).printableDescription);
		Assert.Equal(first.reward, manager.GetChallenge(2).reward);
	}
}
