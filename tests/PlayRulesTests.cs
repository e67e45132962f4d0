/*
 * Checks the rules of play inside a round. It covers the opening spawn order, each power-up's
 * effect, and how the active hat sets lives, invincibility and meat values. It also covers extra
 * lives, the hook's hold limit, meals and the end of the round. Spawned loads a food prefab into
 * the gameplay food container, and Eat hands it straight to GameplayController.ProcessFood without
 * the drag to the mouth that Round.Feed performs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayRulesTests
{
	static GameObject Spawned(string path)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(path));
		// The clone is renamed to the last path segment, e.g. Foods/Meats/steak becomes steak,
		// since Eat passes that name to ProcessFood.
		go.name = path.Substring(path.LastIndexOf('/') + 1);
		go.transform.parent = GameObject.Find("Gameplay/Food").transform;
		return go;
	}

	static void Eat(string path, string tag)
	{
		GameObject food = Spawned(path);
		Round.Controller.ProcessFood(food, food.name, tag);
	}

	[Fact]
	public void TheRoundOpensWithThreeOfOneMeatAndACarrot()
	{
		Host host = Round.Start();
		List<string> spawned = new List<string>();
		List<GameObject> flying = new List<GameObject>();
		// Each frame, foods absent the frame before are appended in spawn order until four are
		// seen.
		while (spawned.Count < 4)
		{
			host.Wait(Engine.FrameTime);
			spawned.AddRange(Host.Foods().Except(flying).Select(f => f.name));
			flying = Host.Foods();
		}
		Assert.Equal(spawned[0], spawned[1]);
		Assert.Equal(spawned[0], spawned[2]);
		Assert.Contains(spawned[0], new[] { "bacon", "gayBacon", "steak" });
		Assert.Equal("carrot", spawned[3]);
	}

	[Fact]
	public void PowerUpsShieldSlowDoubleTheComboAndThrowTwelveMeats()
	{
		Host host = Round.Start();
		GameplayController game = Round.Controller;
		// jackDaniel shields against the next veggie, so lives stay 3; after 5.1 seconds a carrot
		// costs a life again.
		Eat("Foods/Powerups/jackDaniel", "Powerup");
		Eat("Foods/Veggies/carrot", "Veggie");
		Assert.Equal(3, game.Lives);
		host.Wait(5.1f);
		Eat("Foods/Veggies/carrot", "Veggie");
		Assert.Equal(2, game.Lives);

		Eat("Foods/Powerups/fiveLoko", "Powerup");
		// fiveLoko halves timeScale for about ten seconds.
		Assert.Equal(0.5f, Time.timeScale);
		host.Wait(10.2f);
		Assert.Equal(1f, Time.timeScale);

		Eat("Foods/Meats/steak", "Meat");
		Eat("Foods/Powerups/ganache", "Powerup");
		// ganache after a steak raises the combo count to 2, so the steak pays 80 calories times 2
		// squared.
		Assert.Equal("2", Play.Text("ComboAnchor/ComboCount"));
		int calories = int.Parse(Play.Text("calories_amount"));
		host.Wait(2.1f);
		Assert.Equal(calories + 80 * 4, int.Parse(Play.Text("calories_amount")));

		GameObject sauce = Spawned("Foods/Powerups/chocolateSauce");
		List<GameObject> before = Host.Foods();
		// chocolateSauce throws twelve new foods, all the same meat.
		game.ProcessFood(sauce, sauce.name, "Powerup");
		List<GameObject> thrown = Host.Foods().Except(before).ToList();
		Assert.Equal(12, thrown.Count);
		Assert.Single(thrown.Select(f => f.name).Distinct());
		Assert.All(thrown, f => Assert.Equal("Meat", f.tag));
	}

	[Theory]
	[InlineData(Swag.none, 3, 50, 5, 80, 8)]
	[InlineData(Swag.mtl, 3, 75, 8, 40, 4)]
	[InlineData(Swag.JD, 1, 100, 10, 160, 16)]
	[InlineData(Swag.deadlyKombat, 3, 100, 10, 160, 16)]
	[InlineData(Swag.gentleman, 2, 50, 5, 80, 8)]
	public void HatsSetTheLivesAndTheValueOfEachMeat(Swag hat, int lives, int baconCalories, int baconFat, int steakCalories, int steakFat)
	{
		Host host = Round.Start(("activeSwag", (int)hat), (hat + "-unlocked", 1));
		Assert.Equal(lives, Round.Controller.Lives);
		// invincibleLength is 10 with the gentleman hat and 5 otherwise.
		Assert.Equal(hat == Swag.gentleman ? 10 : 5, Round.Controller.invincibleLength);
		Eat("Foods/Meats/bacon", "Meat");
		Eat("Foods/Meats/steak", "Meat");
		Eat("Foods/Meats/steak", "Meat");
		// The bacon is paid alone, then the two steaks form a combo of 2 paid as 2 × 2 = 4 steaks;
		// with no hat that is 50 + 80 × 4 = 370 calories.
		host.Wait(2.1f);
		Assert.Equal(baconCalories + steakCalories * 4, int.Parse(Play.Text("calories_amount")));
		Assert.Equal(baconFat + steakFat * 4, int.Parse(Play.Text("gOfFat_amount")));
	}

	[Fact]
	public void AnExtraLifeAddsToTheLivesAndDeadlyKombatAimsVeggiesAtTheCharacter()
	{
		Round.Start(("extraLife1-unlocked", 1));
		// An owned extraLife1 adds a fourth life, shown as an unchecked Health4 box.
		Assert.Equal(4, Round.Controller.Lives);
		Assert.False(Play.Find<UICheckbox>("HealthAnchor/Health4").isChecked);

		Host host = Round.Start(("activeSwag", (int)Swag.deadlyKombat));
		GameObject carrot = Round.WaitFor(host, "Veggie");
		Vector3 toCharacter = GameObject.Find("Gameplay/Character").transform.position - carrot.transform.position;
		// The x offset and x velocity having the same sign means the carrot moves towards the
		// character.
		Assert.True(toCharacter.x * carrot.rigidbody.velocity.x > 0, "the veggie flies towards the character");
	}

	[Fact]
	public void GanacheHoldsUpToFiveFoodsOnTheHook()
	{
		Host host = Round.Start(("activeSwag", (int)Swag.ganache));
		// After chocolateSauce throws its meats, the held press is moved over each food in turn.
		// The hook ends up holding five, and release frees them all.
		Eat("Foods/Powerups/chocolateSauce", "Powerup");
		host.Run("press 480 320");
		foreach (GameObject food in Host.Foods())
		{
			host.Run("move " + Round.ScreenPoint(food));
			host.Wait(Engine.FrameTime);
		}
		Rigidbody hook = GameObject.Find("Gameplay/hook").rigidbody;
		Assert.Equal(5, Host.Foods().Count(f => f.GetComponent<HingeJoint>() != null && f.GetComponent<HingeJoint>().connectedBody == hook));
		host.Run("release");
		host.Wait(0.1f);
		Assert.DoesNotContain(Host.Foods(), f => f.GetComponent<HingeJoint>() != null);
	}

	[Fact]
	public void AMealPaysItsValuesTimesTheTapsAndPlayGoesOn()
	{
		Host host = Round.Start();
		// Round.Feed waits up to 40 seconds for a Meal, which is turbacon here.
		Assert.Equal("turbacon", Round.Feed(host, "Meal", 40f));
		Assert.Equal(GameplayState.mealtime, Round.Controller.GameState);
		int calories = int.Parse(Play.Text("calories_amount")), fat = int.Parse(Play.Text("gOfFat_amount"));
		// Seven taps at 0.05-second steps give 2100 calories and 140 g of fat, that is 300 and 20
		// per hit.
		for (int tap = 0; tap < 7; tap++)
		{
			host.Run("press 480 320");
			host.Wait(0.05f);
			host.Run("release");
			host.Wait(0.05f);
		}
		Assert.Equal("7 hits", Play.Text("UI/Mealtime/Hits"));
		Assert.Equal("2100", Play.Text("UI/Mealtime/CaloriesAmount"));
		Assert.Equal("140", Play.Text("UI/Mealtime/FatAmount"));
		// When the meal ends, its totals are added to the score and the turbacon is gone.
		host.Wait(8f);
		Assert.Equal(GameplayState.playing, Round.Controller.GameState);
		Assert.Equal(calories + 2100, int.Parse(Play.Text("calories_amount")));
		Assert.Equal(fat + 140, int.Parse(Play.Text("gOfFat_amount")));
		Assert.Null(GameObject.Find("Gameplay/Food/turbacon"));
	}

	[Fact]
	public void TheLastLifeLostEndsTheRoundWithTheEndScreen()
	{
		Host host = Round.Start(("activeSwag", (int)Swag.JD));
		Assert.Equal(1, Round.Controller.Lives);
		Eat("Foods/Meats/bacon", "Meat");
		host.Wait(2.1f);
		Assert.Equal("carrot", Round.Feed(host, "Veggie"));
		Assert.Equal(0, Round.Controller.Lives);
		Assert.Equal(GameplayState.endscreen, Round.Controller.GameState);
		host.Wait(1.5f);
		Assert.Equal("0", Play.Text("PointSectionScoreLabel"));
		host.Wait(4f);
		// The JD hat makes a bacon worth 100 calories and 10 g of fat, so the score is 100 + 10 ×
		// 10 = 200; the label reads 0 until the roll-up reaches it.
		Assert.Equal((50 * 2 + 5 * 2 * 10).ToString(), Play.Text("PointSectionScoreLabel"));
	}
}
