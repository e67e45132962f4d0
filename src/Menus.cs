/*
 * Drives the front-end menus and the hand-off into gameplay. Menu prefabs are loaded from
 * Resources and placed at fixed world spots: main (-5000, 0), upgrades (-5000, 5000), shop (5000,
 * 5000), challenges (-10000, 5000) and need-money (5000, 15000). Switching menus teleports
 * GameReferences.MenuCamera next to the target and tweens it the last 5000 units with iTween.
 * showingMenu records the current menu and tells BackButton where to go.
 */
using UnityEngine;
using System.Collections;

public class Menus : MonoBehaviour {
	
	/// <summary>
	/// BackButton and NeedMoneyButton read this to choose the way back or the purchase source, so
	/// each transition must keep it in step.
	/// </summary>
	public ShownMenu showingMenu;

	/// <summary>
	/// Parent of the spawned front-end menus; DestroyMenus(all) clears its children.
	/// </summary>
	[HideInInspector]
	public GameObject MenusObject;
	
	/// <summary>
	/// Each menu field also guards spawning: SpawnMenu instantiates only while the field compares
	/// equal to null, which in Unity also holds after the object is destroyed.
	/// </summary>
	[HideInInspector]
	public GameObject MainMenu;
	
	[HideInInspector]
	public GameObject UpgradesMenu;
	
	[HideInInspector]
	public GameObject ShopMenu;
	
	[HideInInspector]
	public GameObject Gameplay;
	
	[HideInInspector]
	public GameObject PauseMenu;
	
	[HideInInspector]
	public GameObject GPUI;
	
	[HideInInspector]
	public GameObject EndScreen;
	
	[HideInInspector]
	public GameObject ChallengesMenu;
	
	[HideInInspector]
	public GameObject NeedMoneyMenu;

	[HideInInspector]
	public GameObject MoneyTab;

	[HideInInspector]
	public GameObject MoneyTabAnchor;

	/// <summary>
	/// Slid in and out by ShowHideButton; this class indexes entries 0 to 3, so the array needs at
	/// least four.
	/// </summary>
	public GameObject[] Buttons;

	[HideInInspector]
	public GameObject PermStuff;
	
	[HideInInspector]
	public int windowOffset;

	//tips for game start
	public string[] gameTips;
	
	/// <summary>
	/// Both roots are found by name in Awake, so they exist when Start calls GameStart and spawns
	/// menus under MenusObject.
	/// </summary>
	void Awake() {
		PermStuff = GameObject.Find("PermanentStuff").gameObject;
		MenusObject = GameObject.Find("MenusObject").gameObject;
	}
	
	//called when you hit start game on Main Menu
	public void PreStartGame()
	{
		AudioController.StopMusic();
		AudioController.Play("gamestart");
		StartCoroutine("StartGame");
	}
	
	//main function for starting the game
	private IEnumerator StartGame()
	{

		//hide logo and menu screen
		MainMenu.transform.FindChild("MainLogo").gameObject.SetActiveRecursively(false);
		MainMenu.transform.FindChild("MainMenuAnchor").gameObject.SetActiveRecursively(false);
		
		//enable cameras so you can see stuff again
		GameObject.Find("Main Camera").GetComponent<Camera>().enabled = true;
		GameObject.Find("Mask Camera").GetComponent<Camera>().enabled = true;
		
		//reveal start game text and set it
		MainMenu.transform.FindChild("StartGame/Game").GetComponent<UILabel>().enabled = true;
		MainMenu.transform.FindChild("StartGame/Game").GetComponent<UILabel>().text = "Game #" + (Camera.mainCamera.GetComponent<GameManager>().totalGames + 1).ToString();
		MainMenu.transform.FindChild("StartGame/Tip").GetComponent<UILabel>().enabled = true;
		// The first four games (totalGames 0 to 3) show gameTips[0]; later games draw from index 1
		// to the last, because integer Random.Range excludes its upper bound. With totalGames 4
		// the label reads Game #5 and gets a random tip.
		if (Camera.mainCamera.GetComponent<GameManager>().totalGames > 3)
			MainMenu.transform.FindChild("StartGame/Tip").GetComponent<UILabel>().text = "(" + gameTips[Random.Range(1, gameTips.Length)] + ")";
		else
			MainMenu.transform.FindChild("StartGame/Tip").GetComponent<UILabel>().text = "(" + gameTips[0] + ")";
		
		//brief wait
		yield return new WaitForSeconds(1);
		
		//spawn gameplay and menus
		Gameplay = (GameObject)Instantiate(Resources.Load("Gameplay/Gameplay"));
		// Gameplay must exist before the pause and end-screen menus, which parent to it;
		// DestroyMenus(all) also removes MainMenu with the start text.
		DestroyMenus(MenuReference.all);
		SpawnMenu(MenuReference.pause);
		SpawnMenu(MenuReference.ui);
		SpawnMenu(MenuReference.endGame);
		// Looked up only after SpawnMenu(ui) has created the object named UI.
		Gameplay.GetComponent<GameplayController>().GameplayUI = GameObject.Find("UI Camera/UI").GetComponent<GameplayUI>();
		Gameplay.transform.parent = Camera.mainCamera.transform;
		Gameplay.transform.localPosition = Vector3.zero;
		Gameplay.name = "Gameplay";
		
	}
	
	public void DestroyMenus(MenuReference menu)
	{
		// Only main and all are handled; other values do nothing.
		switch (menu) {
		case MenuReference.main:
			DestroyObject(MainMenu);
			break;
			
		case MenuReference.all:
			// Destroys every child of MenusObject, MainMenu included, so a later SpawnMenu
			// recreates any of them.
			for (int i = MenusObject.transform.childCount - 1; i >= 0; i--)
				Destroy(MenusObject.transform.GetChild(i).gameObject);
			break;
		}
	}

	public void ShowHideButton(GameObject button, bool tf)
	{
		// Shown at local y 65 and parked at y -200, over half a second each way.
		if (tf) iTween.MoveTo(button, iTween.Hash("y",65, "time",0.5f, "isLocal",true));
		else iTween.MoveTo(button, iTween.Hash("y",-200, "time",0.5f, "isLocal",true));
	}

	public void ShowMoneyTab(bool tf)
	{
		// The money tab uses the same slide but rests at local y 11.
		if (tf) iTween.MoveTo(MoneyTab, iTween.Hash("y",11, "time",0.5f, "isLocal",true));
		else iTween.MoveTo(MoneyTab, iTween.Hash("y",-200, "time",0.5f, "isLocal",true));
	}

	public void BackButton(GameObject button)
	{
		// An iTween component on the menu camera means a transition is running, so the press is
		// ignored; the other button handlers share this guard.
		if (GameReferences.MenuCamera.GetComponent<iTween>() != null) return;

		AudioController.Play("menu_buttonback");

		switch (showingMenu) {
			
		case ShownMenu.mainMenu:
			break;
		case ShownMenu.upgradesMenu:
			// HideMainMenu(false) moves the camera to (-5000, 0), the main-menu spot, and
			// ShowMenu(main) resets showingMenu; the upgrades buttons and money tab slide away.
			HideMainMenu(false);
			ShowMenu(MenuReference.main);
			ShowHideButton(Buttons[0],false);
			ShowHideButton(Buttons[2],false);
			ShowMoneyTab(false);
			break;
		case ShownMenu.shopMenu:
			// From (0, 5000) the camera tweens x to -5000, landing on upgrades at (-5000, 5000);
			// the shop list is cleared and the panel reset.
			showingMenu = ShownMenu.upgradesMenu;
			UpgradesMenu.GetComponent<UpgradesMenu>().PlaceNotifications();
			GameReferences.MenuCamera.transform.position = new Vector3(0,5000,-1000);
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("x",-5000,"time",.3f));
			ShopMenu.GetComponent<ShopMenu>().ClearList();
			GameObject.Find("DraggablePanel").GetComponent<UIDraggablePanel>().ResetPosition();
			break;
		case ShownMenu.needMoneyMenuS:
			// From (10000, 5000) the camera tweens x to 5000, back onto the shop, and Buttons[2]
			// returns after ShowMenu(needmoney) hid it.
			showingMenu = ShownMenu.shopMenu;
			GameReferences.MenuCamera.transform.position = new Vector3(10000,5000,-1000);
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("x",5000,"time",.3f));
			ShowHideButton(Buttons[2],true);
			break;
		case ShownMenu.needMoneyMenuU:
			showingMenu = ShownMenu.upgradesMenu;
			GameReferences.MenuCamera.transform.position = new Vector3(0,5000,-1000);
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("x",-5000,"time",.3f));
			ShowHideButton(Buttons[2],true);
			break;
		case ShownMenu.challengesMenu:
			showingMenu = ShownMenu.mainMenu;
			HideMainMenu(false);
			ShowMenu(MenuReference.main);
			ShowHideButton(Buttons[0],false);
			ShowHideButton(Buttons[1],false);
			ShowHideButton(Buttons[3],false);
			break;
		}
	}

	void AchievementsButton()
	{
		if (GameReferences.MenuCamera.GetComponent<iTween>() != null) return;
		FlurryBinding.logEvent("btn-challenges-achievements", false);
		GameCenterBinding.showAchievements();
	}

	void LeaderboardsButton()
	{
		if (GameReferences.MenuCamera.GetComponent<iTween>() != null) return;
		FlurryBinding.logEvent("btn-leaderboards-achievements", false);
		GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, "trainedeaters");
	}

	public void NeedMoneyButton(GameObject button)
	{
		if (GameReferences.MenuCamera.GetComponent<iTween>() != null) return;
		AudioController.Play("menu_button");
		// The first branch sets needMoneyMenuU, so the second test cannot then match; from any
		// other menu the state stays unchanged.
		if (showingMenu == ShownMenu.upgradesMenu)
		{
			showingMenu = ShownMenu.needMoneyMenuU;
			FlurryBinding.logEvent("btn-upgrades-needmoney", false);
		}
		if (showingMenu == ShownMenu.shopMenu)
		{
			showingMenu = ShownMenu.needMoneyMenuS;
			FlurryBinding.logEvent("btn-shop-needmoney", false);
		}
		// Spawning must come first because ShowMenu(needmoney) reads the component off this
		// instance.
		SpawnMenu(MenuReference.needmoney);
		ShowMenu(MenuReference.needmoney);
	}

	void HideMainMenu(bool tf)
	{
		// hides main menu right away, or places it back
		if (tf == true) MainMenu.GetComponent<MainMenu>().HideMenu();
		else
		{
			GameReferences.MenuCamera.transform.position = new Vector3(-5000,0,-1000);
			MainMenu.GetComponent<MainMenu>().PlaceMenu();
		}
	}
	
	public void ShowMenu(MenuReference menu)
	{
		switch (menu) {
			
		case MenuReference.main:
			showingMenu = ShownMenu.mainMenu;
			MainMenu.GetComponent<MainMenu>().PlaceNotifications();
			// Snaps MainMenu's x to the camera's before the one-second tween to y 0.
			MainMenu.transform.position = new Vector3(GameReferences.MenuCamera.transform.position.x,MainMenu.transform.localPosition.y,MainMenu.transform.position.z);
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("y",0,"time",1));
			break;
			
		case MenuReference.upgrades:
			// From (-5000, 0) the camera rises to y 5000, the upgrades spot.
			HideMainMenu(true);
			GameReferences.MenuCamera.transform.position = new Vector3(-5000,0,-1000);
			showingMenu = ShownMenu.upgradesMenu;
			UpgradesMenu.GetComponent<UpgradesMenu>().PlaceNotifications();
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("y",5000, "time",.3f));
			ShowHideButton(Buttons[0],true);
			ShowHideButton(Buttons[2],true);
			ShowMoneyTab(true);
			break;
			
		case MenuReference.shop:
			showingMenu = ShownMenu.shopMenu;
			// The shop is reached sideways: from (0, 5000) the tween to x 5000 lands on (5000,
			// 5000).
			GameReferences.MenuCamera.transform.position = new Vector3(0,5000,-1000);
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("x",5000,"time",.3f));
			break;
		case MenuReference.challenges:
			HideMainMenu(true);
			GameReferences.MenuCamera.transform.position = new Vector3(-10000,0,-1000);
			showingMenu = ShownMenu.challengesMenu;
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("y",5000, "time",.3f));
			ShowHideButton(Buttons[0],true);
			break;
		case MenuReference.needmoney:
			// showingMenu is left to the caller, as NeedMoneyButton sets it first.
			NeedMoneyMenu.GetComponent<NeedMoneyMenu>().BecameVisible();
			GameReferences.MenuCamera.transform.position = new Vector3(0,15000,-1000);
			iTween.MoveTo(GameReferences.MenuCamera, iTween.Hash("x",5000,"time",.3f));
			ShowHideButton(Buttons[2],false);
			break;

		}
	}
	
	/// <summary>
	/// Front-end menus go under MenusObject at their world spots; pause and end screen go under
	/// Gameplay, which must already be set, and the gameplay UI goes under the menu camera.
	/// </summary>
	public void SpawnMenu(MenuReference menu)
	{
		switch (menu) {
		case MenuReference.main:
			if (MainMenu == null)
			{
				MainMenu = (GameObject)Instantiate(Resources.Load("Menus/MainMenu"), new Vector3(-5000,0,500), Quaternion.identity);
				MainMenu.name = "MainMenu";
				MainMenu.transform.parent = MenusObject.transform;
			}
			break;
			
		case MenuReference.upgrades:
			if (UpgradesMenu == null)
			{
				UpgradesMenu = (GameObject)Instantiate(Resources.Load("Menus/UpgradesMenu"), new Vector3(-5000,5000,500), Quaternion.identity);
				UpgradesMenu.name = "UpgradesMenu";
				UpgradesMenu.transform.parent = MenusObject.transform;
			}
			break;
			
		case MenuReference.shop:
			if (ShopMenu == null)
			{
				ShopMenu = (GameObject)Instantiate(Resources.Load("Menus/ShopMenu"), new Vector3(5000,5000,500), Quaternion.identity);
				ShopMenu.name = "ShopMenu";
				ShopMenu.transform.parent = MenusObject.transform;
			}
			break;
		case MenuReference.pause:
			if (PauseMenu == null)
			{
				PauseMenu = (GameObject)Instantiate(Resources.Load("Gameplay/PauseMenu"));
				PauseMenu.name = "PauseMenu";
				PauseMenu.transform.parent = Gameplay.transform;
			}
			break;
		case MenuReference.ui:
			if (GPUI == null)
			{
				GPUI = (GameObject)Instantiate(Resources.Load("Gameplay/GameplayUI"));
				GPUI.name = "UI";
				GPUI.transform.parent = GameReferences.MenuCamera.transform;
			}
			break;
		case MenuReference.endGame:
			if (EndScreen == null)
			{
				EndScreen = (GameObject)Instantiate(Resources.Load("Gameplay/EndScreen"));
				EndScreen.name = "EndScreen";
				EndScreen.transform.parent = Gameplay.transform;
			}
			break;
		case MenuReference.challenges:
			if (ChallengesMenu == null)
			{
				ChallengesMenu = (GameObject)Instantiate(Resources.Load("Menus/ChallengesMenu"), new Vector3(-10000,5000,500), Quaternion.identity);
				ChallengesMenu.name = "ChallengesMenu";
				ChallengesMenu.transform.parent = MenusObject.transform;
			}
			break;
		case MenuReference.needmoney:
			if (NeedMoneyMenu == null)
			{
				NeedMoneyMenu = (GameObject)Instantiate(Resources.Load("Menus/NMMenu"), new Vector3(5000,15000,500), Quaternion.identity);
				NeedMoneyMenu.name = "NMMenu";
				NeedMoneyMenu.transform.parent = MenusObject.transform;
			}
			break;
		}
	}
	
	//called in Start to spawn menus
	public void GameStart() {
		
		// The money tab anchor is created once; the display is refreshed only after MoneyTab is
		// found.
		SpawnMenu(MenuReference.main);
		if(MoneyTabAnchor == null) {
			MoneyTabAnchor = (GameObject)Instantiate(Resources.Load("Menus/MoneyTabAnchor"));
			MoneyTabAnchor.transform.parent = GameReferences.MenuCamera.transform;
			MoneyTabAnchor.name = "MoneyTabAnchor";
			MoneyTab = MoneyTabAnchor.transform.FindChild("MoneyTab").gameObject;
			Camera.mainCamera.GetComponent<GameManager>().UpdateMoneyDisplay();
		}
	}
	
	void Start () {
		GameStart();
	}
	
	void Update () {

	}
}
