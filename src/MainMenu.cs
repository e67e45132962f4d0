/*
 * Runs the main menu: plays the logo animation and music, flickers the tap-to-begin label, slides
 * a side menu, and routes button names to upgrades, challenges, a shop page, audio toggles and
 * game start. Buttons use a press/release handler swap, and presses are ignored while the menu or
 * menu camera is tweening. A checked audio checkbox means muted, matching the music and sounds
 * values kept in PlayerPrefs.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Holds Arrow1 and Arrow2, found in Awake; their rotation shows the side menu's state.
	/// </summary>
	private UnityEngine.GameObject[] arrows = new GameObject[2];
	/// <summary>
	/// Whether the side menu is slid in; SideMenu and PlaceMenu choose positions from it.
	/// </summary>
	private bool sideIsShown;
	public GameObject logo;
	public GameObject menu;
	public GameObject anchor;
	public SoundManager soundManager;
	
	public UICheckbox musicCheckbox, soundCheckbox;
	
	/// <summary>
	/// Awake replaces the inspector logo and menu with objects found by name, and
	/// ManageAudioButtons runs here, so both checkbox fields must already be assigned in the
	/// inspector.
	/// </summary>
	void Awake()
	{
		logo = GameObject.Find("MainLogo").gameObject;
		menu = GameObject.Find("MainMenuSlide").gameObject;
		
		// i runs 1 to 2, mapping one-based object names to indexes 0 and 1.
		for(int i = 1; i<3; i++)
		{
			arrows[i-1] = GameObject.Find("Arrow" + i).gameObject;
		}
		
		//Set audio buttons properly
		ManageAudioButtons();
	}
	
	// Use this for initialization
	void Start ()
	{
		if(GameObject.Find("Background Camera/Background")!=null)
		{
			Destroy(GameObject.Find("Background Camera/Background"));
		}
		
		PlaceNotifications();
		// Starts after 2 seconds, then toggles the label once per second.
		InvokeRepeating("FlickerTap",2.0f,1.0f);
		logo.GetComponent<Animation>().Play();
		
		AudioController.PlayMusic("emt_menu");
	}
	void FlickerTap()
	{
		transform.FindChild("MainLogo/TapToBegin").GetComponent<UILabel>().enabled = ((transform.FindChild("MainLogo/TapToBegin").GetComponent<UILabel>().enabled)?false:true);
	}
	void StartGameButton(GameObject playButton)
	{
		// Ignored while the menu camera is tweening.
		if(GameReferences.MenuCamera.GetComponent<iTween>() != null) return;
		ButtonAction(playButton);
	}
	
	void ButtonPressed(GameObject pressed)
	{
		// Ignores presses while the side menu or menu camera is still moving.
		if(menu.GetComponent<iTween>() != null || GameReferences.MenuCamera.GetComponent<iTween>() != null) return;
		
		ChangeButtonSprites(pressed);
		ButtonAction(pressed);
		
		pressed.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnRelease;
		pressed.GetComponent<UIButtonMessage>().functionName = "ButtonReleased";
	}
	
	void ButtonReleased(GameObject released)
	{
		ChangeButtonSprites(released);
		
		released.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		released.GetComponent<UIButtonMessage>().functionName = "ButtonPressed";
	}
	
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
			case "btn-main_upgrades":
			{
				button.GetComponent<UISlicedSprite>().spriteName = "btn-main_upgrades_on";
				break;
			}
			case "btn-main_upgrades_on":
			{
				button.GetComponent<UISlicedSprite>().spriteName = "btn-main_upgrades";
				break;
			}
		}
	}
	
	void ButtonAction(GameObject button)
	{
		switch (button.name)
		{
			case "MainMenuShowHideButton":
			{
				SideMenu();
				AudioController.Play("menu_expand");
				break;
			}
			case "MainMenuUpgradeButton":
			{
				FlurryBinding.logEvent("btn-upgrade");
				GameReferences.MenuCamera.GetComponent<Menus>().SpawnMenu(MenuReference.upgrades);
				GameReferences.MenuCamera.GetComponent<Menus>().ShowMenu(MenuReference.upgrades);
				AudioController.Play("menu_button");
				break;
			}
			case "MainMenuChallengeButton":
			{
				FlurryBinding.logEvent("btn-challenge");
				GameReferences.MenuCamera.GetComponent<Menus>().ShowMenu(MenuReference.challenges);
				GameReferences.MenuCamera.GetComponent<Menus>().SpawnMenu(MenuReference.challenges);
				AudioController.Play("menu_button");
				break;
			}
			case "MainMenuMerchButton":
			{
				FlurryBinding.logEvent("btn-merch");
				Application.OpenURL("http://shop.snackstore.example");
				break;
			}
			case "MainMenuMusicButton":
			{
				ToggleMusic();
				break;
			}
			case "MainMenuSoundButton":
			{
				ToggleSound();
				break;
			}
			// Tapping the logo hides the menu and hands off to Menus.PreStartGame.
			case "MainLogo":
			{
				HideMenu();
				FlurryBinding.logEvent("btn-taptobegin");
				GameReferences.MenuCamera.GetComponent<Menus>().PreStartGame();
				break;
			}
		}
	}
	
	void ManageAudioButtons()
	{
		musicCheckbox.isChecked = ((PlayerPrefs.GetInt("music",1)==1)?false:true);
		soundCheckbox.isChecked = ((PlayerPrefs.GetInt("sounds",1)==1)?false:true);
	}
	/// <summary>
	/// Reads the state before the toggle: checked means music is off, so it is turned on and
	/// unchecked, and the reverse. The new value is stored for later sessions.
	/// </summary>
	void ToggleMusic()
	{
		if(musicCheckbox.isChecked)
		{
			//music is currently off, put it on?
			FlurryBinding.logEvent("btn-music-on");
			PlayerPrefs.SetInt("music",1);
			AudioController.SetCategoryVolume("music", 1.0f);
			musicCheckbox.isChecked = false;
		}
		else
		{
			//music is currently on, put it off?
			FlurryBinding.logEvent("btn-music-off");
			PlayerPrefs.SetInt("music",0);
			AudioController.SetCategoryVolume("music", 0.0f);
			musicCheckbox.isChecked = true;
		}
	}
	/// <summary>
	/// Works like ToggleMusic, but sound covers three audio categories.
	/// </summary>
	void ToggleSound()
	{
		if(soundCheckbox.isChecked)
		{
			//sound is currently off, put it on?
			FlurryBinding.logEvent("btn-sounds-on");
			PlayerPrefs.SetInt("sounds",1);
			AudioController.SetCategoryVolume("sounds", 1.0f);
			AudioController.SetCategoryVolume("combos", 1.0f);
			AudioController.SetCategoryVolume("powerups", 1.0f);
			soundCheckbox.isChecked = false;
		}
		else
		{
			//sound is currently on, put it off?
			FlurryBinding.logEvent("btn-sounds-off");
			PlayerPrefs.SetInt("sounds",0);
			AudioController.SetCategoryVolume("sounds", 0.0f);
			AudioController.SetCategoryVolume("combos", 0.0f);
			AudioController.SetCategoryVolume("powerups", 0.0f);
			soundCheckbox.isChecked = true;
		}
	}
	
	/// <summary>
	/// If shown, slides the menu to local x 161, the logo to -20 and the arrows to 0 degrees.
	/// Otherwise it moves the menu to -161, the logo to -200 and turns the arrows to -180 and 180.
	/// </summary>
	public void SideMenu()
	{
		//Move side menu off the visible screen
		if(sideIsShown == true)
		{
			iTween.MoveTo(menu, iTween.Hash("x", 161, "islocal", true, "time", 0.4f));
			iTween.MoveTo(logo, iTween.Hash("x", -20, "islocal", true, "time", 0.4f));
			iTween.RotateTo(arrows[0], iTween.Hash("z", 0.0f));
			iTween.RotateTo(arrows[1], iTween.Hash("z", 0.0f));
			sideIsShown = false;
		}
		//Move side menu onto the visible screen
		else
		{
			iTween.MoveTo(menu.gameObject, iTween.Hash("x", -161, "islocal", true, "time", 0.4f));
			iTween.MoveTo(logo, iTween.Hash("x", -200, "islocal", true, "time", 0.4f));
			iTween.RotateTo(arrows[0], iTween.Hash("z", -180.0f));
			iTween.RotateTo(arrows[1], iTween.Hash("z", 180.0f));
			sideIsShown = true;
		}
	}
	
	public void PlaceNotifications()
	{
		// The notification sprite is shown exactly when GameManager reports something buyable.
		if(Camera.mainCamera.GetComponent<GameManager>().Buyable())
		{
			transform.FindChild("MainMenuAnchor/MainMenuSlide/Notification").GetComponent<UISprite>().enabled = true;
		}
		else
		{
			transform.FindChild("MainMenuAnchor/MainMenuSlide/Notification").GetComponent<UISprite>().enabled = false;
		}
	}
	
	/// <summary>
	/// Re-places the menu for its current state with 0.5 second tweens, menu at x 162 or -162. The
	/// logo moves to y 80 in both cases, and to x -200 only when the menu is shown.
	/// </summary>
	public void PlaceMenu()
	{
		//If hidden, keep hidden
		if(sideIsShown == false)
		{
			iTween.MoveTo(menu, iTween.Hash("x", 162, "islocal", true, "time", 0.5f, "delay", 0f));
			iTween.MoveTo(logo, iTween.Hash("y", 80, "islocal", true, "time", 0.5f, "delay", 0f));
		}
		
		//If not hidden, keep not hidden
		if(sideIsShown == true)
		{
			iTween.MoveTo(menu.gameObject, iTween.Hash("x", -162, "islocal", true, "time", 0.5f, "delay", 0f));
			iTween.MoveTo(logo, iTween.Hash("x", -200, "y", 80, "islocal", true, "time", 0.5f, "delay", 0f));
		}
	}
	
	/// <summary>
	/// Slides the logo and menu far off screen in 0.3 seconds.
	/// </summary>
	public void HideMenu()
	{
		iTween.MoveTo(logo, iTween.Hash("x", -2000, "islocal", true, "time", 0.3f));
		iTween.MoveTo(menu, iTween.Hash("x", 800, "islocal", true, "time", 0.3f));
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
