/*
 * Drives the in-game HUD: fat and calorie counters, the combo display, life icons, a center
 * banner, challenge pop-ups and the pause menu with its audio checkboxes. Awake and Start look up
 * scene objects by name, so those objects must exist when the component starts. Finished
 * challenges are queued by SetChallengeDone and shown one at a time: Update starts
 * DisplayChallenge only when nothing is animating, and each pop-up's tween callback chains to the
 * next until the queue is empty. Pause buttons swap between press and release handlers by
 * rewriting their UIButtonMessage, and resuming runs a real-time countdown before play continues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameplayUI : MonoBehaviour
{
	private GameObject GP;
	private GameObject WOButton, RestartButton, ResumeButton, EndScreen,ChallengePopUp, PauseButton;
	public GameObject PauseWindow;
	public GameObject AudioSleeve;
	private int windowOffset;
	private UICheckbox soundCheckbox,musicCheckbox;
	private UILabel gOfFatLabel, caloriesLabel;
	
	private GameObject ComboDisplay;
	private UILabel comboCalories, comboFat, comboMealName, comboCount;
	
	public UILabel headerLabel;
	
	/// <summary>
	/// True from the second combo step, which plays the entry animation, until EndCombo; EndCombo
	/// plays an exit animation only when it is set.
	/// </summary>
	private bool comboVisible;
	public float comboTimeout;
	
	[HideInInspector]
	public UILabel banner;
	
	/// <summary>
	/// Challenges finished but not yet shown; index 0 is the next pop-up.
	/// </summary>
	private List<challengeData> challengeQueue;
	/// <summary>
	/// Set while a pop-up is on screen so Update does not start another over it.
	/// </summary>
	private bool challengeAnimating;
	
	/// <summary>
	/// Read by AnimateLivesIntro after DisplayTotalLives stores it.
	/// </summary>
	private int totalLives;
	
	void Awake()
	{
		WOButton = GameObject.Find("PauseWOButton").gameObject;
		RestartButton = GameObject.Find("PauseRestartButton").gameObject;
		ResumeButton = GameObject.Find("PauseResumeButton").gameObject;
		PauseWindow = GameObject.Find("PauseWindow").gameObject;
		ChallengePopUp = GameObject.Find("ChallengesPopUp").gameObject;
		AudioSleeve = GameObject.Find("AudioSleeve").gameObject;
		
		headerLabel = GameObject.Find("PauseWindow/PauseHeaderText").GetComponent<UILabel>();
		
		windowOffset = GameReferences.MenuCamera.GetComponent<Menus>().windowOffset;
		
		gOfFatLabel = transform.FindChild("FatCounterAnchor/gOfFat_amount").GetComponent<UILabel>();
		caloriesLabel = transform.FindChild("FatCounterAnchor/calories_amount").GetComponent<UILabel>();
		
		ComboDisplay = transform.FindChild("ComboAnchor").gameObject;
		comboCalories = transform.FindChild("ComboAnchor/calories").GetComponent<UILabel>();
		comboFat = transform.FindChild("ComboAnchor/gOfFat").GetComponent<UILabel>();
		comboMealName = transform.FindChild("ComboAnchor/MealName").GetComponent<UILabel>();
		comboCount = transform.FindChild("ComboAnchor/ComboCount").GetComponent<UILabel>();
		
		banner = transform.FindChild("CenterBanner").GetComponent<UILabel>();
	}
	
	void Start ()
	{
		GP = GameReferences.MenuCamera.GetComponent<Menus>().Gameplay;
		EndScreen = GameObject.Find("EndScreen").gameObject;
		// The pause window's button message is sent to the end screen, not to this object.
		PauseWindow.GetComponent<UIButtonMessage>().target = EndScreen;
		RestartButton.transform.FindChild("PauseRestartButtonSprite").GetComponent<UIButtonMessage>().target = this.gameObject;
		ResumeButton.transform.FindChild("PauseResumeButtonSprite").GetComponent<UIButtonMessage>().target = this.gameObject;
		WOButton.transform.FindChild("PauseWOButtonSprite").GetComponent<UIButtonMessage>().target = this.gameObject;
		PauseButton = GameObject.Find("UI Camera/UI/PauseButtonAnchor/PauseButton").gameObject;
		
		soundCheckbox = GameObject.Find("SoundCheckbox").GetComponent<UICheckbox>();
		GameObject.Find("SoundCheckbox").GetComponent<UICheckbox>().eventReceiver = this.gameObject;
		
		musicCheckbox = GameObject.Find("MusicCheckbox").GetComponent<UICheckbox>();
		GameObject.Find("MusicCheckbox").GetComponent<UICheckbox>().eventReceiver = this.gameObject;
		
		// Created here, so SetChallengeDone must not be called before Start has run.
		challengeQueue = new List<challengeData>();
		
		// Runs after both checkbox fields are assigned above, since it writes to both.
		ManageAudioButtons();
	}
	
	void Update()
	{
		if(!challengeAnimating && challengeQueue.Count > 0)
		{
			DisplayChallenge();
		}
	}
	
	void ManageAudioButtons()
	{
		// A checked box means muted: a stored 1, which is also the default when unset, shows
		// unchecked, and any other value shows checked.
		musicCheckbox.isChecked = ((PlayerPrefs.GetInt("music",1)==1)?false:true);
		soundCheckbox.isChecked = ((PlayerPrefs.GetInt("sounds",1)==1)?false:true);
	}
	
	/// <summary>
	/// Receives the sound checkbox's new state. Sound effects span three audio categories, so all
	/// three are set together, and the choice is stored for ManageAudioButtons to read later.
	/// </summary>
	void SoundClick(bool tf)
	{
		if(tf) // checkbox is now checked = sound should be OFF
		{
			FlurryBinding.logEvent("btn-pause-sound-off");
			PlayerPrefs.SetInt("sounds",0);
			AudioController.SetCategoryVolume("sounds", 0.0f);
			AudioController.SetCategoryVolume("combos", 0.0f);
			AudioController.SetCategoryVolume("powerups", 0.0f);
		}
		else // checkbox is now unchecked = sound should be ON
		{
			FlurryBinding.logEvent("btn-pause-sound-on");
			PlayerPrefs.SetInt("sounds",1);
			AudioController.SetCategoryVolume("sounds", 1.0f);
			AudioController.SetCategoryVolume("combos", 1.0f);
			AudioController.SetCategoryVolume("powerups", 1.0f);
		}
	}
	
	/// <summary>
	/// Called by the music checkbox with its new state; logs the pause menu's music events.
	/// </summary>
	void MusicClick(bool tf)
	{
		if(tf) // checkbox is now checked = music should be OFF
		{
			FlurryBinding.logEvent("btn-pause-music-off");
			PlayerPrefs.SetInt("music",0);
			AudioController.SetCategoryVolume("music", 0.0f);
		}
		else // checkbox is now unchecked = music should be ON
		{
			FlurryBinding.logEvent("btn-pause-music-on");
			PlayerPrefs.SetInt("music",1);
			AudioController.SetCategoryVolume("music", 1.0f);
		}
	}
	
	/// <summary>
	/// Sets the health, fat counter and pause button anchors to depth offset 900 when tf is true
	/// and 9000 when false; the false case also clears the banner.
	/// </summary>
	public void ShowUI(bool tf)
	{
		if(tf)
		{
			GameObject.Find("HealthAnchor").GetComponent<UIAnchor>().depthOffset = 900;
			GameObject.Find("FatCounterAnchor").GetComponent<UIAnchor>().depthOffset = 900;
			GameObject.Find("PauseButtonAnchor").GetComponent<UIAnchor>().depthOffset = 900;
		}
		else
		{
			GameObject.Find("HealthAnchor").GetComponent<UIAnchor>().depthOffset = 9000;
			GameObject.Find("FatCounterAnchor").GetComponent<UIAnchor>().depthOffset = 9000;
			GameObject.Find("PauseButtonAnchor").GetComponent<UIAnchor>().depthOffset = 9000;
			banner.text = string.Empty;
		}
	}
	
	public void SetBanner(string txt)
	{
		banner.text = txt;
	}
	public void ClearBanner()
	{
		banner.text = string.Empty;
	}
	/// <summary>
	/// Toggles the banner's visibility every 0.3 seconds, starting after 0.3 seconds, until
	/// StopBannerFlicker cancels it.
	/// </summary>
	public void StartBannerFlicker()
	{
		InvokeRepeating("FlickerBanner", 0.3f, 0.3f);
	}
	public void StopBannerFlicker()
	{
		// Re-enables the label, because the flicker may have been cancelled while it was hidden.
		CancelInvoke("FlickerBanner");
		banner.enabled = true;
		banner.text = string.Empty;
	}
	void FlickerBanner()
	{
		banner.enabled = ((banner.enabled)?false:true);
	}
	
	/// <summary>
	/// Scene objects use zero-based suffixes (PauseChallenge0 to 2) while challenge slots are 1 to
	/// 3. Checkboxes are only ticked here, never cleared.
	/// </summary>
	public void AssignChallengeStatus()
	{
		for(int i=0;i<3;i++)
		{
			challengeData cd = Camera.mainCamera.GetComponent<GameManager>().GetChallenge(i+1);
			GameObject.Find("PauseChallenge"+i).GetComponent<UILabel>().text = cd.printableDescription;
			GameObject.Find("ChallengeCash"+i).GetComponent<UILabel>().text = cd.reward.ToString();
			if(cd.done == 1)
			{
				GameObject.Find("PauseCheckbox"+i).GetComponent<UICheckbox>().isChecked = true;
			}
		}
	}
	
	/// <summary>
	/// slot is one-based: slot 2 ticks PauseCheckbox1 at once, while the pop-up waits in the queue.
	/// </summary>
	public void SetChallengeDone(int slot)
	{
		challengeData cd = Camera.mainCamera.GetComponent<GameManager>().GetChallenge(slot);
		
		GameObject.Find("PauseCheckbox"+(slot-1)).GetComponent<UICheckbox>().isChecked = true;
		
		challengeQueue.Add(cd);
	}
	
	/// <summary>
	/// Shows the front queued challenge and plays its animation. After a 2 second delay it tweens
	/// the pop-up to local y -100 over 0.3 seconds, ignoring time scale so it runs while paused.
	/// Completion calls DisplayChallengeEnd. The queue must not be empty.
	/// </summary>
	public void DisplayChallenge()
	{
		challengeAnimating = true;
		
		challengeData cd = challengeQueue[0];
		
		ChallengePopUp.transform.FindChild("ChallengePopUpName").GetComponent<UILabel>().text = cd.printableDescription;
		ChallengePopUp.transform.FindChild("ChallengePopUpCash").GetComponent<UILabel>().text = cd.reward.ToString();
		
		ChallengePopUp.GetComponent<Animation>().Play("Challenge_Popup");
		iTween.MoveTo(ChallengePopUp, iTween.Hash("y", -100, "isLocal", true, "easeType", "easeInBack", "time", 0.3f, "delay", 2.0f, "ignoretimescale", true, "oncompletetarget", this.gameObject, "oncomplete", "DisplayChallengeEnd"));
		
		AudioController.Play("earn_cash");
		
		// remove the displayed challenge from the queue
		challengeQueue.RemoveAt(0);
	}
	/// <summary>
	/// Either chains the next queued pop-up or clears the flag so Update picks up later entries.
	/// </summary>
	public void DisplayChallengeEnd()
	{
		if(challengeQueue.Count>0)
		{
			DisplayChallenge();
		}
		else
		{
			challengeAnimating = false;
		}
	}
	
	/// <summary>
	/// Adds to the numbers currently shown by parsing the label text, so the labels must hold plain
	/// integers; for example, 12 shown plus fat 5 displays 17.
	/// </summary>
	public void AddToFatCounter(int fat,int calories)
	{
		gOfFatLabel.text = (int.Parse(gOfFatLabel.text) + fat).ToString();
		caloriesLabel.text = (int.Parse(caloriesLabel.text) + calories).ToString();
	}
	public void SetFatOnCounter(int fat)
	{
		gOfFatLabel.text = fat.ToString();
	}
	public void SetCaloriesOnCounter(int calories)
	{
		caloriesLabel.text = calories.ToString();
	}
	
	/// <summary>
	/// Resets the combo labels for a new meal; the count stays blank until the second step.
	/// </summary>
	public void NewCombo(string foodName)
	{
		comboMealName.text = foodName;
		comboFat.text = "0 g of fat";
		comboCalories.text = "0 calories";
		comboCount.text = string.Empty;
	}
	/// <summary>
	/// fat and calories are running totals that replace the label text. Counts below 1 are ignored,
	/// and a count of 1 shows no number.
	/// </summary>
	public void AddToCombo(int cCount,int fat,int calories)
	{
		if(cCount < 1)
		{
			return;
		}
		
		comboFat.text = Mathf.RoundToInt(fat) + " g of fat";
		comboCalories.text = calories + " calories";
		
		if(cCount==1)
		{
			comboCount.text = string.Empty;
		}
		else if(cCount==2)
		{
			// The second step is the first visible one, so it plays the entry animation and marks
			// the combo shown.
			ComboDisplay.animation.Play("gameplay_combo");
			comboVisible = true;
			comboCount.text = cCount.ToString();
		}
		else if(cCount > 1)
		{
			// From 5 to 9 each count has its own sound (count 7 plays combox7); 10 and above share
			// one sound.
			if(cCount>=5 && cCount<10)
			{
				AudioController.Play("combox"+cCount);
			}
			else if(cCount >= 10)
			{
				AudioController.Play("combox10andmore");
			}
			
			// Scale is reset before each punch so repeated punches start from the same size.
			comboCount.gameObject.transform.localScale = new Vector3(91.5f,91.5f,1.0f);
			iTween.PunchScale(comboCount.gameObject, iTween.Hash("x",62.0f,"y",62.0f));
			
			comboCount.text = cCount.ToString();
		}
	}
	/// <summary>
	/// A negative count plays the crumble animation and sound, and zero or more plays the normal
	/// exit, but only if the combo was shown. The labels are cleared either way.
	/// </summary>
	public void EndCombo(int cCount)
	{
		if(comboVisible)
		{
			comboVisible = false;
			if(cCount>-1)
			{
				ComboDisplay.animation.Play("gameplay_combo_out");
			}
			else
			{
				ComboDisplay.animation.Play("gameplay_combo_crumble");
				AudioController.Play("combo_crumble");
			}
		}
		
		
		comboMealName.text = string.Empty;
		comboFat.text = string.Empty;
		comboCalories.text = string.Empty;
		comboCount.text = string.Empty;
	}
	
	/// <summary>
	/// Stores the count for the coroutine, then lights icons Health1 to HealthN one by one, 0.2
	/// seconds apart.
	/// </summary>
	public void DisplayTotalLives(int _totalLives)
	{
		totalLives = _totalLives;
		StartCoroutine("AnimateLivesIntro");
	}
	
	
	IEnumerator AnimateLivesIntro()
	{
		for (int i = 1; i <= totalLives; i++)
		{
			if (i<=totalLives)
			{
				transform.FindChild("HealthAnchor/Health" + i +"/Background").GetComponent<UISlicedSprite>().enabled = true;
				transform.FindChild("HealthAnchor/Health" + i ).animation.Play("life_intro" );
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				transform.FindChild("HealthAnchor/Health" + i + "/Background").GetComponent<UISlicedSprite>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Icons up to lives stay unchecked. An icon beyond that is checked and animated only when it
	/// changes, so a life lost earlier does not animate again. With lives 2 of 3, Health3 is
	/// checked and animated once.
	/// </summary>
	public void DisplayLivesLeft(int lives, int totalLives)
	{
		for(int i = 1; i<= totalLives; i++)
			{
				if(i <= lives)
				{
					transform.FindChild("HealthAnchor/Health" + i).GetComponent<UICheckbox>().isChecked = false;
				}
				else
				{
					if(transform.FindChild("HealthAnchor/Health" + i).GetComponent<UICheckbox>().isChecked == false)
					{
						transform.FindChild("HealthAnchor/Health" + i).GetComponent<UICheckbox>().isChecked = true;
						transform.FindChild("HealthAnchor/Health" + i).animation.Play();
					}
				}
			}
	}

	public void UIPauseButtonAction()
	{
		// Only a playing game can pause, so repeated taps cannot pause twice.
		if(GP.GetComponent<GameplayController>().GameState != GameplayState.playing) return;
		
		GP.GetComponent<GameplayController>().GameState = GameplayState.paused;
		// Disabling this panel removes the HUD while the pause window slides in.
		gameObject.GetComponent<UIPanel>().enabled = false;
		ShowPauseMenu();
	}
	
	public void HidePauseButton(bool tf)
	{
		PauseButton.SetActiveRecursively(tf);
	}
	
	public void ShowPauseMenu()
	{
		// The window's target y includes the shared windowOffset. ignoretimescale keeps these
		// tweens moving when the game's time scale is paused.
		iTween.MoveTo(PauseWindow, iTween.Hash("y", -320 - windowOffset, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(WOButton, iTween.Hash("x", 155, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(ResumeButton, iTween.Hash("x", -155, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(RestartButton, iTween.Hash("y", 65, "islocal", true, "time", 0.6f, "ignoretimescale", true));
	}
	
	void HidePauseMenu()
	{
		iTween.MoveTo(PauseWindow, iTween.Hash("y", 300, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(WOButton, iTween.Hash("x", -200, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(ResumeButton, iTween.Hash("x", 200, "islocal", true, "time", 0.6f, "ignoretimescale", true));
		iTween.MoveTo(RestartButton, iTween.Hash("y", -200, "islocal", true, "time", 0.6f, "ignoretimescale", true));
	}
	
	/// <summary>
	/// Re-enables the HUD, slows time almost to a stop, and counts down on the banner for 2 real
	/// seconds before setting the state back to playing. The banner shows the rounded remaining
	/// seconds plus one: 2.0 left shows 3, 1.6 shows 3, 0.3 shows 1.
	/// </summary>
	IEnumerator UnPause()
	{
		gameObject.GetComponent<UIPanel>().enabled = true;
		
		Time.timeScale = 0.0000001f;
		
		// Real time is used because scaled time barely advances at this time scale.
		float pauseEndtime = Time.realtimeSinceStartup + 2.0f;
		
        while (Time.realtimeSinceStartup < pauseEndtime)
		{
			SetBanner(( Mathf.RoundToInt(pauseEndtime - Time.realtimeSinceStartup) + 1).ToString());
			yield return 0;
		}
		
		SetBanner(string.Empty);
		
		GP.GetComponent<GameplayController>().GameState = GameplayState.playing;
	}
	
	void ButtonPressed(GameObject pressed)
	{
		// Ignores presses while any of the three pause buttons is still tweening, so a button
		// cannot fire mid-slide.
		if(WOButton.GetComponent< iTween >() != null || ResumeButton.GetComponent< iTween >() != null || RestartButton.GetComponent< iTween >() != null)
		{
			return;
		}
		
		ChangeButtonSprites(pressed);
		ButtonAction(pressed);
		
		// Rewires this button so its release calls ButtonReleased, which restores the press
		// handler and sprite.
		pressed.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnRelease;
		pressed.GetComponent<UIButtonMessage>().functionName = "ButtonReleased";
	}
	
	void ButtonReleased(GameObject released)
	{
		ChangeButtonSprites(released);
		
		released.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		released.GetComponent<UIButtonMessage>().functionName = "ButtonPressed";
	}
	
	/// <summary>
	/// Toggles between the normal and _on sprite; any other sprite name is left unchanged.
	/// </summary>
	void ChangeButtonSprites(GameObject button)
	{
		if(button.GetComponent<UISlicedSprite>() == null) return;
		
		switch(button.GetComponent<UISlicedSprite>().spriteName)
		{
			case "btn-main_misc":
			{
				button.GetComponent<UISlicedSprite>().spriteName = "btn-main_misc_on";
				break;
			}
			case "btn-main_misc_on":
			{
				button.GetComponent<UISlicedSprite>().spriteName = "btn-main_misc";
				break;
			}
		}
	}
	
	void ButtonAction(GameObject button)
	{
		Debug.Log(button.name);
		
		switch (button.name)
		{
		case "PauseWOButtonSprite":
		{
			// Quit: stops every tween, destroys gameplay, this HUD and the end screen, returns
			// through Menus.GameStart, and restores normal time scale.
			FlurryBinding.logEvent("btn-pause-wussout");
			iTween.Stop();
			Destroy(GP);
			Destroy(gameObject);
			Destroy(EndScreen);
			GameReferences.MenuCamera.GetComponent<Menus>().GameStart();
			Time.timeScale = 1.0f;
			
			break;
		}
		case "PauseRestartButtonSprite":
		{
			// Restart re-enables the HUD panel itself, since UnPause is not run on this path.
			FlurryBinding.logEvent("btn-pause-restart");
			HidePauseMenu();
			gameObject.GetComponent<UIPanel>().enabled = true;
			GP.GetComponent<GameplayController>().Restart();
			break;
		}
		case "PauseResumeButtonSprite":
		{
			FlurryBinding.logEvent("btn-pause-resume");
			HidePauseMenu();
			StartCoroutine("UnPause");
			break;
		}
		}
	}
	
	/// <summary>
	/// Rewinds the Toasty sprite and double-combo animation so they can replay. The sprite slides
	/// to (110,100) in 0.5 seconds, and a second tween with a 1.5 second delay slides it to
	/// (-500,100). Both ignore time scale.
	/// </summary>
	public void PlayToasty()
	{
		Holoville.HOTween.HOTween.Rewind( transform.FindChild("Toasty/Sprite") );
		transform.FindChild("Toasty/doublecombo").animation.Rewind();
		Holoville.HOTween.HOTween.To( transform.FindChild("Toasty/Sprite"), 0.5f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", new Vector3(110f,100f,0f))
				.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
							.Ease(Holoville.HOTween.EaseType.Linear)
			);
		transform.FindChild("Toasty/doublecombo").animation.Play("anime_doublecombo");
		Holoville.HOTween.HOTween.To( transform.FindChild("Toasty/Sprite"), 0.5f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", new Vector3(-500f,100f,0f))
				.Delay(1.5f)
				.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
							.Ease(Holoville.HOTween.EaseType.Linear)
			);
	}
	
	IEnumerator Toasty()
	{
		yield return new WaitForSeconds(1.0f);
	}
}
