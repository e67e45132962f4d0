/*
 * Runs the end-of-round screen. EndGame saves earnings, picks a random "next time we eat" line,
 * records finished challenges and starts iTween value rolls for score, fat, calories and money;
 * ShowMenu then slides the panels in and starts AnimationSequence. That coroutine ticks off
 * completed challenges, adds their rewards to moneySumTotal and shows a shop notification when
 * something is affordable. The roll callbacks write into labels found in Start, so Start must run
 * before EndGame. Buttons route through ButtonPressed and ButtonReleased, and the restart path
 * resets the tweens, the check animations and the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndScreen : MonoBehaviour
{
	// References
	GameObject EndMainButton, EndRestartButton, GP, GameUI, MoneyTab, skipButtonCollider, challengeCollider;
	public GameObject EndWindow;
	/// <summary>
	/// Copied from Menus in Start and subtracted from the y targets of the slide-in moves.
	/// </summary>
	int windowOffset;
	
	// Vars
	public string[] nextTimeWeEat;
	int nextTimeIndex;
	[HideInInspector]
	public bool[] challengesDone;
	[HideInInspector]
	public int[] challengesReward;
	int finalScore;
	/// <summary>
	/// Running money shown on the end screen: set by the money roll, then raised by each challenge
	/// reward in AnimationSequence.
	/// </summary>
	[HideInInspector]
	public int moneySumTotal;
	
	// Labels
	UILabel nextTime, scoreTotal, fatTotal, caloriesTotal, moneyTotal;
	
	void Start() {
		// Grab references
		EndMainButton = GameObject.Find("EndMainButton").gameObject;
		EndRestartButton = GameObject.Find("EndRestartButton").gameObject;
		EndWindow = GameObject.Find("EndWindow").gameObject;
		GP = GameReferences.MenuCamera.GetComponent<Menus>().Gameplay;
		GameUI = GameObject.Find("UI Camera/UI").gameObject;
		MoneyTab = GameReferences.MenuCamera.GetComponent<Menus>().MoneyTab;
		skipButtonCollider = GameObject.Find("EndWindow/Background").gameObject;
		
		windowOffset = GameReferences.MenuCamera.GetComponent<Menus>().windowOffset;
		
		// Init labels
		nextTime = transform.FindChild("EndWindowAnchor/EndWindow/EndYellowHeader_Parent/EndYellowHeaderText").GetComponent<UILabel>();
		scoreTotal = transform.FindChild("EndWindowAnchor/EndWindow/EndPointSection/PointSectionScoreLabel").GetComponent<UILabel>();
		fatTotal = transform.FindChild("EndWindowAnchor/EndWindow/EndPointSection/PointSectionFatScore").GetComponent<UILabel>();
		caloriesTotal = transform.FindChild("EndWindowAnchor/EndWindow/EndPointSection/PointSectionCaloriesScore").GetComponent<UILabel>();
		moneyTotal = transform.FindChild("EndWindowAnchor/EndWindow/EndStatsSection/EndMoneyLabel").GetComponent<UILabel>();
		
		// Hide tweet button if not ios 5
		if(!TwitterBinding.isTweetSheetSupported()) {
			transform.FindChild("EndWindowAnchor/EndWindow/EndPointSection/PointSectionTShareButton").gameObject.SetActiveRecursively(false);
			transform.FindChild("EndWindowAnchor/EndWindow/TweetNextTime").gameObject.SetActiveRecursively(false);
		}
		
		transform.FindChild("EndWindowAnchor/EndWindow/EndStatsSection/WorldWideRank").GetComponent<UILabel>().text = string.Empty;
		
		// disable buttons that would do nothing
		transform.FindChild("EndWindowAnchor/EndWindow/EndPointSection/PointSectionFBShareButton").gameObject.SetActiveRecursively(false);
		transform.FindChild("EndWindowAnchor/EndWindow/EndPointSection/PointSectionTShareButton").gameObject.SetActiveRecursively(false);
		transform.FindChild("EndWindowAnchor/EndWindow/TweetNextTime").gameObject.SetActiveRecursively(false);
		
		// show Coming Soon
		transform.FindChild("EndWindowAnchor/EndWindow/EndStatsSection/ComingSoon").GetComponent<UISprite>().enabled = true;
		
		// send event to subscribed listeners
		Camera.mainCamera.GetComponent<GameManager>().UpdateMoneyDisplay();
	}
	
	/// <summary>
	/// Shows the rank of the first score in the list, so the list must hold at least one entry.
	/// </summary>
	public void ScoreReceived(List<GameCenterScore> score) {
		transform.FindChild("EndWindowAnchor/EndWindow/EndStatsSection/WorldWideRank").GetComponent<UILabel>().text = score[0].rank.ToString();
	}
	
	public void ScoreFailed(string msg) {
		transform.FindChild("EndWindowAnchor/EndWindow/EndStatsSection/WorldWideRank").GetComponent<UILabel>().text = "?";
	}
	
	/// <summary>
	/// challenges must have at least three entries, since only indices 0 to 2 are read. The stored
	/// balance grows by _moneyTotal, while the money label animates _pointsMoney.
	/// </summary>
	public void EndGame(int _pointsMoney, int _scoreTotal, int _fatTotal, int _caloriesTotal, int _moneyTotal, ChallengeMonitor[] challenges) {
		finalScore = _scoreTotal;
		
		// Save money to PlayerPrefs
		PlayerPrefs.SetInt("Money", Camera.mainCamera.GetComponent<GameManager>().Money + _moneyTotal);
		
		// convert fat score to 10s, and also convert it to money
		int fatScore10 = Mathf.RoundToInt(_fatTotal) * 10;
		// Worked example: a fat total of 40 gives fatScore10 = 400 and fatMoney = round(400 ×
		// 0.005) = 2.
		int fatMoney = Mathf.RoundToInt(Mathf.RoundToInt(fatScore10) * 0.005f);
		
		GameUI.GetComponent<GameplayUI>().ShowUI(false);
		
		// Bring in life pictures
		for(int i=1; i<=3; i++) {
			GameObject lifeIcon = GameObject.Find("HealthAnchor/Health"+i.ToString());
			// Sampling the clip at time 0 puts each of the three life icons in the first pose of
			// its intro animation.
			lifeIcon.SampleAnimation(lifeIcon.animation["life_intro"].clip, 0.0f);
		}
		
		// set music
		AudioController.StopMusic();
		AudioController.PlayMusic("endscreen", 1.0f);
		
		GameUI.GetComponent<GameplayUI>().HidePauseButton(false);
		
		// pick random "next time we eat..."
		nextTimeIndex = Random.Range(0, nextTimeWeEat.Length);
		
		// set label with foodname
		nextTime.text = nextTimeWeEat[nextTimeIndex].ToString().ToUpper();
		
		// create new array to check which challenges are done
		challengesDone = new bool[3];
		
		// create new array to save challenge rewards
		challengesReward = new int[3];
		
		// for each of the three challenges
		for(int i=0; i<3; i++) {
			// check if they are done
			if(challenges[i].done) {
				// convert to bool
				challengesDone[i] = true;
				
				// save reward
				challengesReward[i] = challenges[i].reward;
				
				// remove from player prefs
				PlayerPrefs.SetInt("challenge-"+challenges[i].slot.ToString()+"name", -1);
			}
		}
		
		// show labels rolling up
		scoreTotal.text = "0";
		// Score rolls in two steps, each lasting 0.5 s: 0 to fatScore10 starting 2 s in, then
		// fatScore10 to _scoreTotal starting 3 s in. Only the first step triggers rollComplete.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", fatScore10, "time", 0.5f, "onupdate", "ScoreTotalRoll", "onupdatetarget", gameObject, "delay", 2.0f, "onComplete", "rollComplete", "onCompleteTarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", fatScore10, "to", _scoreTotal, "time", 0.5f, "onupdate", "ScoreTotalRoll", "onupdatetarget", gameObject, "delay", 3.0f));
		
		fatTotal.text = "0";
		// Fat rolls from 0 to its rounded total alongside the first score step, and also calls
		// rollComplete when it finishes.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", Mathf.RoundToInt(_fatTotal), "time", 0.5f, "onupdate", "FatTotalRoll", "onupdatetarget", gameObject, "delay", 2.0f, "onComplete", "rollComplete", "onCompleteTarget", gameObject));
		
		caloriesTotal.text = "0";
		// Calories finish last, about 3.5 s in, and CaloriesComplete plays the score pop with
		// particles.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", _caloriesTotal, "time", 0.5f, "onupdate", "CaloriesTotalRoll", "onupdatetarget", gameObject, "delay", 3.0, "onComplete", "CaloriesComplete", "onCompleteTarget", gameObject));
		
		moneyTotal.text = "0";
		// Money mirrors the score: 0 to fatMoney from 2 s, then fatMoney to _pointsMoney from 3 s,
		// with each step writing moneySumTotal through MoneyTotalRoll.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", fatMoney, "time", 0.5f, "onupdate", "MoneyTotalRoll", "onupdatetarget", gameObject, "delay", 2.0f));
		iTween.ValueTo(gameObject, iTween.Hash("from", fatMoney, "to", _pointsMoney, "time", 0.5f, "onupdate", "MoneyTotalRoll", "onupdatetarget", gameObject, "delay", 3.0f));
		
		// show menu
		ShowMenu(true);
	}
	
	void CaloriesComplete() {
		// A zero score skips the pop sound and particles.
		if (finalScore == 0 )
			return;
			
		AudioController.Stop("endscreen_scoreroll");
		AudioController.Play("endscreen_scorepop");
		transform.FindChild("EndWindowAnchor/EndWindow/ParticlesScore").GetComponent<ParticleSystem>().Play();
	}
	
	void rollComplete() {
		if (finalScore == 0 )
			return;
		
		AudioController.Stop("endscreen_scoreroll");
		AudioController.Play("endscreen_scorepop");
	}
	
	/// <summary>
	/// With a zero final score, the label stays at the "0" that EndGame set and no roll sound
	/// plays.
	/// </summary>
	void ScoreTotalRoll(int score) {
		if (finalScore == 0 )
			return;
		
		scoreTotal.text = score.ToString();
		
		if(AudioController.IsPlaying("endscreen_scoreroll") == false)
			AudioController.Play("endscreen_scoreroll");
	}
	
	void FatTotalRoll(int score) {
		// The fat and calorie labels update even for a zero score; only the sound is suppressed.
		fatTotal.text = score.ToString();
		
		if (finalScore == 0 )
			return;
		
		if(AudioController.IsPlaying("endscreen_scoreroll") == false)
			AudioController.Play("endscreen_scoreroll");
	}
	
	void CaloriesTotalRoll(int score) {
		caloriesTotal.text = score.ToString();
		
		if (finalScore == 0 )
			return;
		
		if(AudioController.IsPlaying("endscreen_scoreroll") == false)
			AudioController.Play("endscreen_scoreroll");
	}
	
	void MoneyTotalRoll(int money) {
		moneyTotal.text = money.ToString();
		// Overwrites moneySumTotal on every tween step, so the last value is _pointsMoney once the
		// second money roll ends.
		moneySumTotal = money;
	}
	
	// reset things when player chooses "restart"
	void ResetEndScreen() {
		// Removing the iTween components cancels pending value rolls, so they stop writing into
		// the labels after a restart.
		foreach(iTween _tween in gameObject.GetComponents<iTween>())
			Destroy(_tween);
		
		EndWindow.GetComponent<EndWindow>().ResetAlpha();
		// Sampling each check animation at time 0 returns the three challenge checks to their
		// first frame.
		EndWindow.SampleAnimation(EndWindow.animation["anim_endscreen_checkA"].clip, 0);
		EndWindow.SampleAnimation(EndWindow.animation["anim_endscreen_checkB"].clip, 0);
		EndWindow.SampleAnimation(EndWindow.animation["anim_endscreen_checkC"].clip, 0);
		
		moneyTotal.text = "0";
	}
	
	void ShowLeaderboards() {
	}
	
	/// <summary>
	/// Swaps the sprite, runs the action, then retargets the same UIButtonMessage so that releasing
	/// this press calls ButtonReleased.
	/// </summary>
	void ButtonPressed(GameObject pressed)
	{	
		// Change sprites
		ChangeButtonSprites(pressed);
		
		// Call button method
		ButtonAction(pressed);
		
		// Wait for button lift
		pressed.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnRelease;
		pressed.GetComponent<UIButtonMessage>().functionName = "ButtonReleased";
	}
	
	void ButtonReleased(GameObject released) {
		// change sprites
		ChangeButtonSprites(released);
		
		// wait for another button press
		released.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		released.GetComponent<UIButtonMessage>().functionName = "ButtonPressed";
	}
	
	void ChangeButtonSprites(GameObject button) {
		// A button without a UISlicedSprite still gets its action; only the highlight swap is
		// skipped.
		if(button.GetComponent<UISlicedSprite>() == null)
			return;
		
		// Any sprite name other than the two listed is left unchanged.
		switch(button.GetComponent<UISlicedSprite>().spriteName) {
			case "btn-main_misc":
				button.GetComponent<UISlicedSprite>().spriteName = "btn-main_misc_on";
				break;
				
			case "btn-main_misc_on":
				button.GetComponent<UISlicedSprite>().spriteName = "btn-main_misc";
				break;
		}
	}
	
	void ButtonAction(GameObject button) {
		// Matched on the GameObject name, so renaming a button sprite in the scene disconnects its
		// action.
		switch(button.name) {
			// Go to main menu
			case "EndMainButtonSprite":
				transform.FindChild("EndMainButtonAnchor/EndMainButton/Notification").GetComponent<UISprite>().enabled = false;
			
				FlurryBinding.logEvent("btn-endscreen-mainmenu");
			
				// Destroy game play references before going to menu
				DestroyObject(GP);
				DestroyObject(GameUI);
				GameReferences.MenuCamera.GetComponent<Menus>().GameStart();
				// Restores normal speed in case SkipEnding raised timeScale and AnimationSequence
				// has not yet set it back.
				Time.timeScale = 1.0f;
				
				// Hide menu
				HideMenu();
				break;
			
			// Restart game!
			case "EndRestartButtonSprite":
				FlurryBinding.logEvent("btn-endscreen-restart");
				HideMenu();
				GameUI.GetComponent<GameplayUI>().HidePauseButton(true);
				// Re-enables the skip area that AnimationSequence and SkipEnding disable.
				skipButtonCollider.collider.enabled = true;
				GP.GetComponent<GameplayController>().Restart();
				ResetEndScreen();
				// Stops a still-running sequence so it does not tick checks or change timeScale
				// during the new round.
				StopCoroutine("AnimationSequence");
				break;
		}
	}
	
	public void ShowMenu(bool tf) {
		// All slides use ignoretimescale, so they run at normal speed even while SkipEnding holds
		// timeScale at 99.
		iTween.MoveTo(EndWindow, iTween.Hash("y", -320-windowOffset, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(EndMainButton, iTween.Hash("x", 155, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(EndRestartButton, iTween.Hash("x", -155, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(MoneyTab, iTween.Hash("y", 0, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		
		// tf starts AnimationSequence; HideChallenges passes false to bring the panels back
		// without replaying it.
		if(tf)
			AnimationStart();
	}
	
	public void HideMenu() {
		// Moves each panel back to its off-screen position, mirroring ShowMenu.
		iTween.MoveTo(EndWindow, iTween.Hash("y", 400, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(EndMainButton, iTween.Hash("x", -200, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(EndRestartButton, iTween.Hash("x", 200, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(MoneyTab, iTween.Hash("y", -200, "islocal", true, "time", 0.6f, "ignoretimescale", true));
	}
	
	// Animation sequence
	void AnimationStart() {
		StartCoroutine("AnimationSequence");
	}
	
	/// <summary>
	/// The waits use scaled time, so SkipEnding's timeScale of 99 compresses the whole sequence;
	/// the final step sets timeScale back to 1.
	/// </summary>
	IEnumerator AnimationSequence() {
			yield return new WaitForSeconds(0.2f);
			EndWindow.animation.Play("anim_endyellowheader");
			
			// At about 4.2 s, the money rolls (ending near 3.5 s) are done, so moneySumTotal
			// already equals _pointsMoney before rewards are added. For example, rewards of 50 and
			// 100 on checks A and C raise it by 150.
			yield return new WaitForSeconds(4.0f);
			
			if(challengesDone[0]) {
				// Check A plays normally on layer 0; B and C use layers 1 and 2 with Mix, so they
				// blend in without stopping earlier checks.
				EndWindow.animation["anim_endscreen_checkA"].layer = 0;
				EndWindow.animation.Play("anim_endscreen_checkA");
				moneySumTotal += challengesReward[0];
				moneyTotal.text = moneySumTotal.ToString();
				AudioController.Play("endscreen_checkbox");
			}
			
			if(challengesDone[1]) {
				// The 0.7 s gap is taken only when that challenge is done, so skipped checks add
				// no delay.
				yield return new WaitForSeconds(0.7f);
				EndWindow.animation["anim_endscreen_checkB"].layer = 1;
				EndWindow.animation.Play("anim_endscreen_checkB", AnimationPlayMode.Mix);
				moneySumTotal += challengesReward[1];
				moneyTotal.text = moneySumTotal.ToString();
				AudioController.Play("endscreen_checkbox");
			}
			
			if(challengesDone[2]) {
				yield return new WaitForSeconds(0.7f);
				EndWindow.animation["anim_endscreen_checkC"].layer = 2;
				EndWindow.animation.Play("anim_endscreen_checkC", AnimationPlayMode.Mix);
				moneySumTotal += challengesReward[2];
				moneyTotal.text = moneySumTotal.ToString();
				AudioController.Play("endscreen_checkbox");
			}
			
			yield return new WaitForSeconds(0.5f);
			Camera.mainCamera.GetComponent<GameManager>().UpdateMoneyDisplay();
			
			// When GameManager reports something affordable, the main-menu button's notification
			// appears and pulses in a loop; pressing that button hides it again.
			if(Camera.mainCamera.GetComponent<GameManager>().Buyable()) {
				transform.FindChild("EndMainButtonAnchor/EndMainButton/Notification").GetComponent<UISprite>().enabled = true;
				iTween.PunchScale(transform.FindChild("EndMainButtonAnchor/EndMainButton/Notification").gameObject, iTween.Hash("y", 15f, "x", 15f, "delay", 1.0f, "loopType", iTween.LoopType.loop));
			
				AudioController.Play("endscreen_red_notif");
			}
			
			// The particles, cash sound and tab animation play only when some money was earned.
			if(moneySumTotal != 0) {
				transform.FindChild("EndWindowAnchor/EndWindow/ParticlesMoney").GetComponent<ParticleSystem>().Play();
				AudioController.Play("earn_cash");
				MoneyTab.animation.Play();
			}
			
			yield return new WaitForSeconds(1.0f);
			
			// Disables the skip area and restores normal speed whether or not the player skipped.
			skipButtonCollider.collider.enabled = false;
			Time.timeScale = 1.0f;
	}
	
	void SkipEnding() {
		FlurryBinding.logEvent("btn-endscreen-skipanimation");
		// Speeds scaled time by 99, so AnimationSequence's waits and the value rolls race to their
		// end; the sequence resets timeScale to 1 when it finishes.
		Time.timeScale = 99.0f;
		skipButtonCollider.collider.enabled = false;
	}
	
	void ShowChallenges(GameObject button) {
		// Kept so HideChallenges can re-enable this button after the panel has slid away.
		challengeCollider = button;
		button.collider.enabled = false;
		FlurryBinding.logEvent("btn-endscreen-challenges");
		
		HideMenu();
		// Reuses the gameplay pause window as the challenge list, relabelled and with its audio
		// controls hidden; HideChallenges restores both.
		GameUI.GetComponent<GameplayUI>().headerLabel.text = "CHALLENGES";
		GameUI.GetComponent<GameplayUI>().AudioSleeve.SetActiveRecursively(false);
		
		iTween.MoveTo(GameUI.GetComponent<GameplayUI>().PauseWindow, iTween.Hash("y", -320-windowOffset, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		GameUI.GetComponent<GameplayUI>().PauseWindow.collider.enabled = true;
	}
	
	IEnumerator HideChallenges() {
		GameUI.GetComponent<GameplayUI>().PauseWindow.collider.enabled = false;
		Debug.Log("Back to end screen");
		
		iTween.MoveTo(GameUI.GetComponent<GameplayUI>().PauseWindow, iTween.Hash("y", 300, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		
		// The panels come back 0.3 s in, and the challenge button is re-enabled 0.5 s after that,
		// about 0.8 s in total.
		yield return new WaitForSeconds(0.3f);
		
		GameUI.GetComponent<GameplayUI>().AudioSleeve.SetActiveRecursively(true);
		GameUI.GetComponent<GameplayUI>().headerLabel.text = "PAUSED";
		ShowMenu(false);
		
		yield return new WaitForSeconds(0.5f);
		
		challengeCollider.collider.enabled = true;
	}
	
	void HideChallengesNow() {
		Debug.Log("HideChallengesNOW");
		// Starts the same return as HideChallenges and also sends the pause window to y 300 minus
		// windowOffset.
		StartCoroutine("HideChallenges");
		GameUI.GetComponent<GameplayUI>().PauseWindow.collider.enabled = false;
		iTween.MoveTo(GameUI.GetComponent<GameplayUI>().PauseWindow, iTween.Hash("y", 300-windowOffset, "islocal", true, "time", 0.6f, "ignoretimescale", true));
	}
	
	/// <summary>
	/// Unsubscribes from the static GameCenterManager events so they stop calling this component
	/// once it is destroyed.
	/// </summary>
	void OnDestroy() {
		GameCenterManager.scoresForPlayerIdLoaded -= ScoreReceived;
		GameCenterManager.retrieveScoresForPlayerIdFailed -= ScoreFailed;
	}
	
	public void TweetScore() {
		// report the achievement first
		GameCenterBinding.reportAchievement("flippingbirds", 100);
		
		FlurryBinding.logEvent("endMenu-tweetscore");
		// The tweet text embeds finalScore from the last EndGame call.
		TwitterBinding.showTweetComposer("I've just scored "+finalScore+" points in #JALNENORGame, smart! http://link.foodshow.example/game", string.Empty);
	}
	
	public void FBScore() {
	}
	
	public void TweetNextTime() {
		// report the achievement first
		GameCenterBinding.reportAchievement("flippingbirds", 100);
		
		FlurryBinding.logEvent("endMenu-tweetNextTime");
		// Uses the line picked in EndGame, so the tweet matches the header shown.
		TwitterBinding.showTweetComposer("Next time we eat "+nextTimeWeEat[nextTimeIndex]+"! Download the #JALNENORGame from the AppStore http://link.foodshow.example/game", string.Empty);
	}
}
