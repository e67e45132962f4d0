/*
 * Handles the upgrades screen's category buttons: each one opens or closes the shop through Menus,
 * and PlaceNotifications flags the categories GameManager reports as buyable.
 */
using UnityEngine;

public class UpgradesMenu : MonoBehaviour 
{
	public GameObject UpgradeWindow;
	public GameObject MoneyTab;
	
	private int windowOffset;
	private bool NeedMoneyMove;
	private bool MainMenuMove = true;
	
	/// <summary>
	/// Reads the window, the money tab and windowOffset through the Menus component on
	/// GameReferences.MenuCamera, so that component must exist when this wakes.
	/// </summary>
	private void Awake(){
		UpgradeWindow = this.transform.FindChild("UpgradesWindowAnchor/UpgradeWindow").gameObject;
		MoneyTab = GameReferences.MenuCamera.GetComponent<Menus>().MoneyTab;
		Camera.mainCamera.GetComponent<GameManager>().UpdateMoneyDisplay();

		windowOffset = GameReferences.MenuCamera.GetComponent<Menus>().windowOffset;
	}
	
	/// <summary>
	/// Clicks are ignored while any iTween component is on the menu camera.
	/// </summary>
	private void ShopCategory(GameObject button){
		if(GameReferences.MenuCamera.GetComponent<iTween>() != null){
			return;
		}
		
		// if just entering shop
		if(button.GetComponent<UIButtonMessage>().trigger == UIButtonMessage.Trigger.OnPress){
			// The button's trigger holds its state. OnPress spawns the shop, selects the category
			// by the button's name, which must match a case in ShopMenu.SetActiveClass, and
			// switches the button to OnRelease for the leaving branch.
			button.GetComponent<UISlicedSprite>().enabled = true;
			GameReferences.MenuCamera.GetComponent<Menus>().SpawnMenu(MenuReference.shop);
			GameReferences.MenuCamera.GetComponent<Menus>().ShopMenu.GetComponent<ShopMenu>().SetActiveClass(button.name);
			button.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnRelease;
		}else{
			// leaving shop
			button.GetComponent<UISlicedSprite>().enabled = false;
			button.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
			
			AudioController.Play("menu_button");
			
			GameReferences.MenuCamera.GetComponent<Menus>().ShowMenu(MenuReference.shop);
		}
	}
	
	/// <summary>
	/// Shows each category's notification sprite only when GameManager.BuyableIn reports that
	/// category as buyable, crew included.
	/// </summary>
	public void PlaceNotifications(){
		this.transform.FindChild("UpgradesWindowAnchor/UpgradeWindow/NavigateButtons/UpgradeSwag/Notification").GetComponent<UISprite>().enabled = Camera.mainCamera.GetComponent<GameManager>().BuyableIn(ShopClass.swag) ? true : false;
		this.transform.FindChild("UpgradesWindowAnchor/UpgradeWindow/NavigateButtons/UpgradeCrew/Notification").GetComponent<UISprite>().enabled = Camera.mainCamera.GetComponent<GameManager>().BuyableIn(ShopClass.crew) ? true : false;
		this.transform.FindChild("UpgradesWindowAnchor/UpgradeWindow/NavigateButtons/UpgradeFood/Notification").GetComponent<UISprite>().enabled = Camera.mainCamera.GetComponent<GameManager>().BuyableIn(ShopClass.food) ? true : false;
		this.transform.FindChild("UpgradesWindowAnchor/UpgradeWindow/NavigateButtons/UpgradeFS/Notification").GetComponent<UISprite>().enabled = Camera.mainCamera.GetComponent<GameManager>().BuyableIn(ShopClass.fs) ? true : false;
	}
}
