/*
 * Ends rounds with the JD hat, which gives a single life, by feeding a meat and then a veggie, and
 * checks the end screen. The screen pays money for the score and for met challenges, rolls up the
 * totals, can be rushed by a tap, restarts a round and opens a challenges window. Challenge and
 * With build the PlayerPrefs seeds that EndARound passes to Round.Start.
 */
using UnityEngine;
using Xunit;

public class EndScreenTests
{
	/// <summary>
	/// Builds the five prefs of one challenge slot under the key challenge-{slot}; e.g. slot 2
	/// gives challenge-2name as the challenge's enum value, challenge-2param as the goal, val as
	/// param, done as 0 and reward as the reward.
	/// </summary>
	public static (string, int)[] Challenge(int slot, Challenges challenge, int goal, int reward, int param = 0)
	{
		string key = "challenge-" + slot;
		return new[] { (key + "name", (int)challenge), (key + "param", goal), (key + "val", param), (key + "done", 0), (key + "reward", reward) };
	}

	/// <summary>
	/// Money is overwritten after the round starts, so the payout is measured from a known sum. The
	/// 2.1-second wait lets the meat's combo be scored before the veggie takes the last life.
	/// </summary>
	static Host EndARound(int money, params (string, int)[] prefs)
	{
		Host host = Round.Start(prefs);
		PlayerPrefs.SetInt("Money", money);
		Round.Feed(host, "Meat");
		host.Wait(2.1f);
		Round.Feed(host, "Veggie");
		// Holds because every caller sets the JD hat, so one veggie ends the round.
		Assert.Equal(GameplayState.endscreen, Round.Controller.GameState);
		host.Wait(1.1f);
		return host;
	}

	/// <summary>
	/// Flattens several pref arrays into one, in order, so a hat setting and several challenges
	/// form one params list.
	/// </summary>
	public static (string, int)[] With(params (string, int)[][] parts)
	{
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(parts, p => p));
	}

	[Fact]
	public void TheEndScreenRollsUpTheTotalsAndPaysTheScoreAndTheDoneChallenges()
	{
		(string, int)[] prefs = With(new[] { ("activeSwag", (int)Swag.JD) },
			Challenge(1, Challenges.lastXSeconds, 2, 25),
			Challenge(2, Challenges.totalScore, 100, 15),
			Challenge(3, Challenges.chainCombo, 50, 100));
		Host host = EndARound(90, prefs);
		// The score counts each gram of fat as ten calories, so 300 calories and 20 g of fat make
		// 500.
		int score = int.Parse(Play.Text("calories_amount")) + int.Parse(Play.Text("gOfFat_amount")) * 10;
		Assert.True(score > 100);
		// The payout is half a percent of the score, rounded, plus the rewards of challenges 1 and
		// 2; e.g. a score of 600 pays 3 + 25 + 15 = 43. The 50-chain combo of slot 3 is not met,
		// so its 100 is not paid.
		int paid = Mathf.RoundToInt(score * 0.005f) + 25 + 15;
		Assert.Equal(90 + paid, PlayerPrefs.GetInt("Money"));
		// Paid challenges have their name set to -1, while the unmet one keeps its type.
		Assert.Equal(-1, PlayerPrefs.GetInt("challenge-1name"));
		Assert.Equal(-1, PlayerPrefs.GetInt("challenge-2name"));
		Assert.Equal((int)Challenges.chainCombo, PlayerPrefs.GetInt("challenge-3name"));

		// Seven seconds lets the roll-up finish before the labels are read; after it, the
		// background stops taking taps.
		host.Wait(7f);
		Assert.Equal(score.ToString(), Play.Text("PointSectionScoreLabel"));
		Assert.Equal(Play.Text("calories_amount"), Play.Text("PointSectionCaloriesScore"));
		Assert.Equal(Play.Text("gOfFat_amount"), Play.Text("PointSectionFatScore"));
		Assert.Equal(paid.ToString(), Play.Text("EndStatsSection/EndMoneyLabel"));
		Assert.Equal((90 + paid).ToString(), Play.Text("TotalMoneyLabel"));
		Assert.True(Play.Find<UISprite>("EndMainButton/Notification").enabled);
		Assert.False(GameObject.Find("EndWindow/Background").collider.enabled);

		host.Run("tap EndMainButtonSprite");
		host.Wait(1.5f);
		Assert.Null(GameObject.Find("Main Camera/Gameplay"));
		Assert.NotNull(GameObject.Find("MenusObject/MainMenu/MainLogo"));
		Assert.Equal(ShownMenu.mainMenu, Play.Menus.showingMenu);
		// Going back to the main menu fills slot 1 with a new challenge that is not yet done.
		challengeData fresh = Play.Manager.GetChallenge(1);
		Assert.NotEqual(-1, PlayerPrefs.GetInt("challenge-1name"));
		Assert.NotEqual("", fresh.printableDescription);
		Assert.Equal(0, fresh.done);
	}

	[Fact]
	public void SkipRunsTheEndAtOnceAndRestartBeginsANewRound()
	{
		Host host = EndARound(0, ("activeSwag", (int)Swag.JD));
		host.Run("tap EndWindow/Background");
		// A tap on the background during the roll-up sets timeScale to 99. Half a second later the
		// roll-up is over, time is back at 1, and a second tap changes nothing.
		Assert.Equal(99f, Time.timeScale);
		host.Wait(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal((int.Parse(Play.Text("calories_amount")) + int.Parse(Play.Text("gOfFat_amount")) * 10).ToString(), Play.Text("PointSectionScoreLabel"));
		host.Run("tap EndWindow/Background");
		Assert.Equal(1f, Time.timeScale);

		host.Run("tap EndRestartButtonSprite");
		Assert.Equal(GameplayState.playing, Round.Controller.GameState);
		// Restart keeps the JD hat's single life and clears the score and payout labels.
		Assert.Equal(1, Round.Controller.Lives);
		Assert.Equal("0", Play.Text("calories_amount"));
		Assert.Equal("0", Play.Text("EndStatsSection/EndMoneyLabel"));
		Assert.True(GameObject.Find("EndWindow/Background").collider.enabled);
	}

	[Fact]
	public void TheChallengesButtonShowsThePauseWindowTitledChallengesAndATapGoesBack()
	{
		Host host = EndARound(0, ("activeSwag", (int)Swag.JD));
		host.Wait(7f);
		host.Run("tap EndChallengesButton");
		Assert.Equal("CHALLENGES", Play.Text("PauseWindow/PauseHeaderText"));
		Assert.Null(GameObject.Find("PauseWindow/AudioSleeve"));
		host.Wait(0.7f);
		// Shown, the window sits at y -320; once dismissed, it is the pause window again, titled
		// PAUSED with its audio controls, back at y 300.
		Assert.Equal(-320f, GameObject.Find("PauseWindow").transform.localPosition.y, 1);
		host.Run("tap EndChallengesButton");
		host.Run("tap PauseWindow");
		host.Wait(1f);
		Assert.Equal("PAUSED", Play.Text("PauseWindow/PauseHeaderText"));
		Assert.NotNull(GameObject.Find("PauseWindow/AudioSleeve"));
		Assert.True(GameObject.Find("EndChallengesButton").collider.enabled);
		Assert.Equal(300f, GameObject.Find("PauseWindow").transform.localPosition.y, 1);
	}
}
