using UnityEngine;
using Xunit;

public class ChallengesInPlayTests
{
	[Fact]
	public void ReachedGoalsTickTheirCheckboxShowTheirPopUpsInTurnAndAreSaved()
	{
		Host host = Round.Start(EndScreenTests.With(
			EndScreenTests.Challenge(1, Challenges.lastXSeconds, 2, 25),
			EndScreenTests.Challenge(2, Challenges.chainCombo, 50, 100),
			EndScreenTests.Challenge(3, Challenges.noVeggiesForXSeconds, 2, 40)));
		// The pop-up must show these texts although they are saved only after the round has
		// started.
		PlayerPrefs.SetString("challenge-1printable", "Survive for 2 seconds");
		PlayerPrefs.SetString("challenge-3printable", "Full health for 2 seconds");
		// 2.2 seconds passes both 2-second goals (slots 1 and 3). The chain of 50 in slot 2 is
		// never reached.
		host.Wait(2.2f);
		// Pause checkboxes count from 0, so slot 1 is PauseCheckbox0.
		Assert.True(Play.Find<UICheckbox>("PauseCheckbox0").isChecked);
		Assert.False(Play.Find<UICheckbox>("PauseCheckbox1").isChecked);
		Assert.True(Play.Find<UICheckbox>("PauseCheckbox2").isChecked);
		Assert.Equal(1, PlayerPrefs.GetInt("challenge-1done"));
		Assert.Equal(0, PlayerPrefs.GetInt("challenge-2done"));
		Assert.Equal(1, PlayerPrefs.GetInt("challenge-3done"));
		Assert.Equal("Survive for 2 seconds", Play.Text("ChallengesPopUp/ChallengePopUpName"));
		Assert.Equal("25", Play.Text("ChallengesPopUp/ChallengePopUpCash"));
		// Pop-ups come one at a time: slot 3's shows only after slot 1's, within a further 2.5
		// seconds.
		host.Wait(2.5f);
		Assert.Equal("Full health for 2 seconds", Play.Text("ChallengesPopUp/ChallengePopUpName"));
		Assert.Equal("40", Play.Text("ChallengesPopUp/ChallengePopUpCash"));
	}

	static ChallengeMonitor Watch(Challenges challenge, int goal, int param = 0)
	{
		// Every monitor here watches slot 1, so any one that is done ticks PauseCheckbox0.
		return new ChallengeMonitor(1, challenge, goal, param, 10, 0, Round.Controller);
	}

	static comboData Combo(int count, int calories, int fat)
	{
		return new comboData { comboCount = count, comboCalories = calories, comboFat = fat, comboFood = "bacon" };
	}

	[Fact]
	public void EachKindOfChallengeIsDoneAtItsGoalAndOnlyOnce()
	{
		Round.Start();
		Messenger.Cleanup();
		ChallengeMonitor chain = Watch(Challenges.chainCombo, 5), calories = Watch(Challenges.calCombo, 1000), fat = Watch(Challenges.fatCombo, 80);
		Messenger.Broadcast("comboDone", Combo(4, 999, 79));
		Assert.False(chain.done || calories.done || fat.done);
		Messenger.Broadcast("comboDone", Combo(5, 1000, 80));
		Assert.True(chain.done && calories.done && fat.done);

		ChallengeMonitor food = Watch(Challenges.eatXFood, 3, (int)Foods.steak), meals = Watch(Challenges.eatXMeals, 1, (int)Foods.turbacon);
		// Bacon is not the watched food. Two steaks stay short of the goal of 3 until the next
		// broadcast.
		Messenger.Broadcast("foodEaten", Foods.bacon, 3);
		Messenger.Broadcast("foodEaten", Foods.steak, 2);
		Assert.False(food.done || meals.done);
		Messenger.Broadcast("foodEaten", Foods.steak, 3);
		Messenger.Broadcast("foodEaten", Foods.turbacon, 1);
		Assert.True(food.done && meals.done);

		ChallengeMonitor last = Watch(Challenges.lastXSeconds, 30), noVeggies = Watch(Challenges.noVeggiesForXSeconds, 30), score = Watch(Challenges.totalScore, 5000);
		// lastXSeconds is done at 30 whatever the second argument is. noVeggiesForXSeconds is done
		// only once that argument is 0.
		Messenger.Broadcast("timeElapsed", 30, 1);
		Assert.True(last.done);
		Assert.False(noVeggies.done);
		Messenger.Broadcast("timeElapsed", 31, 0);
		Assert.True(noVeggies.done);
		Messenger.Broadcast("finalScore", 4999);
		Assert.False(score.done);
		Messenger.Broadcast("finalScore", 5000);
		Assert.True(score.done);

		// A done challenge reports nothing more: its slot's checkbox is not ticked again.
		Play.Find<UICheckbox>("PauseCheckbox0").isChecked = false;
		Messenger.Broadcast("comboDone", Combo(9, 9000, 900));
		Messenger.Broadcast("finalScore", 9000);
		Assert.False(Play.Find<UICheckbox>("PauseCheckbox0").isChecked);
	}
}
