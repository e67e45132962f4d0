/*
 * Builds the upgrade shop's scrolling item list and handles purchases from it. SetActiveClass
 * picks a category, GenerateList instantiates one prefab row per database item, and each row's buy
 * button sends itself to PurchaseFood, PurchaseSwag or PurchaseFS. Rows are named
 * "index-itemName", and the handlers find the item again by splitting that name. Purchases check
 * GameManager.Money, deduct the price, unlock through the database and update the row in place, or
 * open the shared popup when funds are short. The equipped field marks the selected swag or
 * background row and is shared by both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMenu : MonoBehaviour 
{
	public GameObject shopWindow;
	private int windowOffset;
	private bool MoneyMenuMove;
	public GameObject itemList;
	public GameObject itemPrefab;
	/// <summary>
	/// Row that shows the selected badge in the swag or FS list, whichever was built or changed
	/// last. It is set while building and by the select branches of the purchase handlers.
	/// </summary>
	private GameObject equipped;
	/// <summary>
	/// Row of the holy bacon food, kept so PurchaseFood can remove its overlay later; only
	/// GenerateFoodList sets it.
	/// </summary>
	private GameObject holyBacon;
	private ShopItem[] items;
	
	private bool UpgradesMenuMove = true;
	
	public ShopClass activeClass;
	
	/// <summary>
	/// Overwrites any inspector values with scene objects found by name, so a ShopWindow and an
	/// ItemList object must exist when this wakes.
	/// </summary>
	private void Awake(){
		shopWindow = GameObject.Find("ShopWindow").gameObject;
		itemList = GameObject.Find("ItemList").gameObject;
	}

	void Start ()
	{
		windowOffset = GameReferences.MenuCamera.GetComponent<Menus>().windowOffset;
	}
	
	
	/// <summary>
	/// Maps the clicked category button's name to a list and a title. Names not listed match no
	/// case and change nothing. CrewButton only logs its event and neither builds a list nor
	/// retitles the window.
	/// </summary>
	public void SetActiveClass(string name){
		switch(name){
			case "SwagButton":
				FlurryBinding.logEvent("btn-upgrades-swag", false);
				GenerateList(ShopClass.swag);
				DecorateShopWindow("Swag");
				break;
			case "CrewButton":
				FlurryBinding.logEvent("btn-upgrades-crew", false);
				break;
			case "FoodButton":
				FlurryBinding.logEvent("btn-upgrades-food", false);
				GenerateList(ShopClass.food);
				DecorateShopWindow("Food");
				break;
			case "FSButton":
				FlurryBinding.logEvent("btn-upgrades-fucksalad", false);
				GenerateList(ShopClass.fs);
				DecorateShopWindow("F--K SALAD");
				break;
		}
	}
	
	/// <summary>
	/// Walks the children of itemList from last to first and destroys each one. The list builders
	/// only append rows, so a caller must clear before rebuilding. Destroy takes effect at the end
	/// of the frame, so the children are still counted until then.
	/// </summary>
	public void ClearList(){
		for(int i=itemList.transform.childCount-1; i>=0; i--){
			Destroy(itemList.transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Writes the category name in upper case into the title bar and refreshes the money display
	/// through GameManager.
	/// </summary>
	private void DecorateShopWindow(string title){
		shopWindow.transform.FindChild("UpgradeTitleBarLabel").GetComponent<UILabel>().text = title.ToUpper();
		Camera.mainCamera.GetComponent<GameManager>().UpdateMoneyDisplay();
	}
	
	/// <summary>
	/// With moreMoney true, the second button's label, sprite and collider are switched on and the
	/// two buttons are placed apart. Otherwise the second button is switched off and the first is
	/// moved to a single-button position. The Background collider enabled first is switched off
	/// again by HidePopup.
	/// </summary>
	public void ShowPopup(string title, string message, bool moreMoney){
		this.transform.FindChild("ShopWindowAnchor/Popup/Background").collider.enabled = true;
		this.transform.FindChild("ShopWindowAnchor/Popup/PopupTitle").GetComponent<UILabel>().text = title;
		this.transform.FindChild("ShopWindowAnchor/Popup/DescriptionLabel").GetComponent<UILabel>().text = message;
		if(moreMoney){
			this.transform.FindChild("ShopWindowAnchor/Popup/Button1Label").transform.localPosition = new Vector3(-174.2348f, -132.1135f, -22.2688f);
			this.transform.FindChild("ShopWindowAnchor/Popup/Button1Background").transform.localPosition = new Vector3(-175.3664f, -132f, 0);
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Label").GetComponent<UILabel>().enabled = true;
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Label").transform.localPosition = new Vector3(148.2447f, -127.3232f, -22.2688f);
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Background").GetComponent<UISlicedSprite>().enabled = true;
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Background").collider.enabled = true;
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Background").transform.localPosition = new Vector3(148.2447f, -132.1135f, 0);
		} else {
			this.transform.FindChild("ShopWindowAnchor/Popup/Button1Label").transform.localPosition = new Vector3(14.81158f, -127.3232f, -22.2688f);
			this.transform.FindChild("ShopWindowAnchor/Popup/Button1Background").transform.localPosition = new Vector3(10.85657f, -132f, 0);
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Label").GetComponent<UILabel>().enabled = false;
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Background").GetComponent<UISlicedSprite>().enabled = false;
			this.transform.FindChild("ShopWindowAnchor/Popup/Button2Background").collider.enabled = false;
		}
		// The popup is shown by moving it to this position, not by activating it; HidePopup moves
		// it back out.
		this.transform.FindChild("ShopWindowAnchor/Popup").transform.localPosition = new Vector3(0f, 35f, -900f);
	}
	
	/// <summary>
	/// Closes the popup by disabling its Background collider and moving it away from the position
	/// ShowPopup uses.
	/// </summary>
	public void HidePopup(GameObject go){
		this.transform.FindChild("ShopWindowAnchor/Popup/Background").collider.enabled = false;
		this.transform.FindChild("ShopWindowAnchor/Popup").transform.localPosition = new Vector3(0, 1000f, -800f);
	}
	
	/// <summary>
	/// Logs the event, closes the popup and passes the same GameObject on to Menus.NeedMoneyButton.
	/// </summary>
	public void PopupMoreMoney(GameObject go){
		FlurryBinding.logEvent("popup-shop-moremoney", false);
		HidePopup(go);
		GameReferences.MenuCamera.GetComponent<Menus>().NeedMoneyButton(go);
	}
	
	/// <summary>
	/// Resets the scroll of the draggable panel, adds the category's rows to itemList, and then has
	/// the UIGrid lay out the new children. The crew case adds no rows.
	/// </summary>
	private void GenerateList(ShopClass shopClass){
		GameObject.Find("DraggablePanel").GetComponent<UIDraggablePanel>().ResetPosition();
		switch(shopClass){
			case ShopClass.swag: GenerateSwagList(); break;
			case ShopClass.crew: break;
			case ShopClass.food: GenerateFoodList(); break;
			case ShopClass.fs: GenerateFSList(); break;
		}
		itemList.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Adds one row per food from the food database, sorted by ascending priceToUnlock so cheaper
	/// foods come first. For example, the third row for a food X is named "2-X", and PurchaseFood
	/// splits that name to find the food again.
	/// </summary>
	private void GenerateFoodList(){
		List<FoodItem> items = Camera.mainCamera.GetComponent<GameManager>().foodDB.Foods;
		items.Sort(delegate(FoodItem x, FoodItem y) { return x.priceToUnlock.CompareTo(y.priceToUnlock); });
		int iter = 0;
		foreach(var item in items){
			GameObject display = (GameObject)GameObject.Instantiate(itemPrefab);
			display.transform.FindChild("NameLabel").GetComponent<UILabel>().text = item.displayName;
			display.transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text = item.storeDescription;
			display.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = item.priceToUnlock.ToString();
			display.transform.parent = itemList.transform;
			display.name = iter + "-" + item.foodName;
			// Links the button to the item list's draggable panel, so a drag that starts on the
			// button still scrolls the list.
			display.transform.FindChild("ItemBuyButton").GetComponent<UIDragPanelContents>().draggablePanel = itemList.GetComponent<UIDraggablePanel>();
			// A click sends PurchaseFood to this object with the button as its argument, and the
			// handler reaches the row through the button's parent.
			display.transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().target = this.gameObject;
			display.transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().functionName = "PurchaseFood";
			
			// Unlocked foods show the purchased badge and their fat and calorie values in place of
			// the price, and their button's handler name is cleared.
			if(item.unlocked){
				display.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = true;
				display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = true;
				display.transform.FindChild("MoneySprite").GetComponent<UISprite>().enabled = false;
				display.transform.FindChild("PriceLabel").GetComponent<UILabel>().enabled = false;
				display.transform.FindChild("foodFat").GetComponent<UILabel>().enabled = true;
				display.transform.FindChild("foodFatValue").GetComponent<UILabel>().enabled = true;
				display.transform.FindChild("foodFatValue").GetComponent<UILabel>().text = item.fat.ToString();
				display.transform.FindChild("foodCalories").GetComponent<UILabel>().enabled = true;
				display.transform.FindChild("foodCaloriesValue").GetComponent<UILabel>().enabled = true;
				display.transform.FindChild("foodCaloriesValue").GetComponent<UILabel>().text = item.calories.ToString();
				display.transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().functionName = string.Empty;
			}
			// The holy bacon row is covered while the unlocked count is below Foods.Count - 1.
			// With 8 foods the test is unlocked < 7, so 6 unlocked foods keep the overlay and 7
			// leave it off.
			if(item.foodName == Foods.holyBacon){
				FoodItem[] unlocked = Camera.mainCamera.GetComponent<GameManager>().foodDB.GetUnlocked();
				holyBacon = display;
				Debug.Log("Unlocked: "+unlocked.Length + " | Number of foods " + (Camera.mainCamera.GetComponent<GameManager>().foodDB.Foods.Count - 1));
				if(unlocked.Length < Camera.mainCamera.GetComponent<GameManager>().foodDB.Foods.Count - 1){
					display.GetComponent<ShopListItem>().ShowOverlay();
				}
			}
			
			// The thumbnail material is loaded from Resources/Thumbnails using the food's name;
			// Resources.Load returns null when no such asset exists.
			display.transform.FindChild("Thumbnail").GetComponent<UITexture>().material = (Material)Resources.Load("Thumbnails/"+item.foodName);
			iter += 1;
		}
		
	}
	
	/// <summary>
	/// Lists only hat items, sorted by price, and sends clicks to PurchaseSwag. Unlocked hats hide
	/// their price and get a white SELECT label. The one whose Swag value matches the stored
	/// activeSwag is kept in equipped and badged EQUIPPED. PlayerPrefs.GetInt returns 0 for a
	/// missing key, so with nothing stored the Swag member whose value is 0 counts as equipped.
	/// </summary>
	private void GenerateSwagList(){
		List<ShopItem> items = Camera.mainCamera.GetComponent<GameManager>().shopItemDB.GetByType(ItemType.hat);
		
		items.Sort(delegate(ShopItem x, ShopItem y) { return x.priceToUnlock.CompareTo(y.priceToUnlock); });
		int iter = 0;
		foreach(var item in items){
			GameObject display = (GameObject)GameObject.Instantiate(itemPrefab);
			display.transform.FindChild("NameLabel").GetComponent<UILabel>().text = item.displayName;
			display.transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text = item.storeDescription;
			display.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = item.priceToUnlock.ToString();
			display.transform.FindChild("ItemBuyButton").GetComponent<UIDragPanelContents>().draggablePanel = itemList.GetComponent<UIDraggablePanel>();
			display.transform.parent = itemList.transform;
			// PurchaseSwag looks up only the part after the first dash. Item names must therefore
			// not contain '-': a name like "a-b" would be read back as "a".
			display.name = iter + "-" + item.itemName;
			display.transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().target = this.gameObject;
			display.transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().functionName = "PurchaseSwag";
			display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().text = "EQUIPPED";
			
			if(item.unlocked){
				display.transform.FindChild("MoneySprite").GetComponent<UISprite>().enabled = false;
				display.transform.FindChild("PriceLabel").GetComponent<UILabel>().enabled = false;
				// Enum.Parse throws if itemName is not a Swag member name, so every hat item needs
				// a matching member.
				if((int)System.Enum.Parse(typeof(Swag), item.itemName) == PlayerPrefs.GetInt("activeSwag")){
					equipped = display;
					display.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = true;
					display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = true;
				}else{
					display.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = false;
					display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = false;
				}
				display.transform.FindChild("ButtonLabel").GetComponent<UILabel>().text = "SELECT";
				display.transform.FindChild("ButtonLabel").GetComponent<UILabel>().color = Color.white;
			}
			
			display.transform.FindChild("Thumbnail").GetComponent<UITexture>().material = (Material)Resources.Load("Thumbnails/"+item.itemName);
			iter += 1;
		}
	}
	
	
	/// <summary>
	/// Merges live and background items into one list sorted by price and sends clicks to
	/// PurchaseFS. Backgrounds work like swag: the row matching the stored background preference
	/// shows SELECTED and is kept in equipped. An unlocked live item only shows the purchased
	/// badge, with no price and no SELECT label.
	/// </summary>
	private void GenerateFSList(){
		List<ShopItem> items = Camera.mainCamera.GetComponent<GameManager>().shopItemDB.GetByType(ItemType.live);
		items.AddRange(Camera.mainCamera.GetComponent<GameManager>().shopItemDB.GetByType(ItemType.background));
		
		items.Sort(delegate(ShopItem x, ShopItem y) { return x.priceToUnlock.CompareTo(y.priceToUnlock); });
		int iter = 0;
		foreach(var item in items){
			GameObject display = (GameObject)GameObject.Instantiate(itemPrefab);
			display.transform.FindChild("NameLabel").GetComponent<UILabel>().text = item.displayName;
			display.transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text = item.storeDescription;
			display.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = item.priceToUnlock.ToString();
			display.transform.FindChild("ItemBuyButton").GetComponent<UIDragPanelContents>().draggablePanel = itemList.GetComponent<UIDraggablePanel>();
			display.transform.parent = itemList.transform;
			display.name = iter + "-" + item.itemName;
			display.transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().target = this.gameObject;
			display.transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().functionName = "PurchaseFS";
			
			if(item.type == ItemType.background){
				display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().text = "SELECTED";
			}
			
			if(item.unlocked){
				display.transform.FindChild("MoneySprite").GetComponent<UISprite>().enabled = false;
				display.transform.FindChild("PriceLabel").GetComponent<UILabel>().enabled = false;
				if(item.type == ItemType.live){
					display.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = true;
					display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = true;
				}else if(item.type == ItemType.background){
					// The same rule as for swag applies here. The stored background value, 0 when
					// unset, is compared with the item's Backgrounds value, and Enum.Parse throws
					// on a name outside Backgrounds.
					if((int)System.Enum.Parse(typeof(Backgrounds), item.itemName) == PlayerPrefs.GetInt("background")){
						equipped = display;
						display.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = true;
						display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = true;
					}else{
						display.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = false;
						display.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = false;
					}
					display.transform.FindChild("ButtonLabel").GetComponent<UILabel>().text = "SELECT";
					display.transform.FindChild("ButtonLabel").GetComponent<UILabel>().color = Color.white;
				}
			}
			
			display.transform.FindChild("Thumbnail").GetComponent<UITexture>().material = (Material)Resources.Load("Thumbnails/"+item.itemName);
			iter += 1;
		}
	}
	
	/// <summary>
	/// Takes the price from the row's PriceLabel and the food from the row's name. A cost equal to
	/// Money is allowed; only a higher cost opens the popup with the extra money button. On success
	/// it deducts the price, unlocks the food, plays the ribbon animation and queues the calorie
	/// animation after it, fills in the nutrition labels and clears the button's handler name.
	/// </summary>
	public void PurchaseFood(GameObject obj){
		// int.Parse throws on text that is not a plain integer; this label holds
		// priceToUnlock.ToString(), written by GenerateFoodList.
		int cost = int.Parse(obj.transform.parent.FindChild("PriceLabel").GetComponent<UILabel>().text);
		FoodItem item = Camera.mainCamera.GetComponent<GameManager>().foodDB.GetFood(obj.transform.parent.name.Split('-')[1]);
		
		if(cost > Camera.mainCamera.GetComponent<GameManager>().Money){
			ShowPopup("Not enough money!", "You are poor! Play more games or buy coins from the shop to purchase!", true);
			FlurryBinding.logEvent("btn-food-toopoor-" + item.foodName, false);
			return;
		}
		Camera.mainCamera.GetComponent<GameManager>().Money -= cost;
		Camera.mainCamera.GetComponent<GameManager>().foodDB.SetFoodUnlocked(item.foodName.ToString());
		obj.transform.parent.animation.Play("ribbon_animation");
		obj.transform.parent.animation.Play("anim_calories", AnimationPlayMode.Queue);
		obj.transform.parent.FindChild("foodFatValue").GetComponent<UILabel>().text = item.fat.ToString();
		obj.transform.parent.FindChild("foodCaloriesValue").GetComponent<UILabel>().text = item.calories.ToString();
		obj.transform.parent.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().functionName = string.Empty;
		FlurryBinding.logEvent("btn-food-purchase-" + item.foodName, false);
		AudioController.Play("earn_cash");
		
		// Removes the holy bacon overlay once the unlocked count reaches Foods.Count - 1. This
		// requires holyBacon to have been set by an earlier GenerateFoodList.
		FoodItem[] unlocked = Camera.mainCamera.GetComponent<GameManager>().foodDB.GetUnlocked();
		if(unlocked.Length >= Camera.mainCamera.GetComponent<GameManager>().foodDB.Foods.Count - 1){
			holyBacon.GetComponent<ShopListItem>().HideOverlay();
		}
	}
	
	/// <summary>
	/// Handles both buying and equipping a hat. For a locked item it checks funds, deducts the
	/// price, unlocks the item, plays the ribbon animation on layer 2 and then calls itself. That
	/// second call looks the item up again and, once it is reported unlocked, takes the equip
	/// branch, so a purchase also equips. For an unlocked item, clicking the row that is already
	/// equipped does nothing. Otherwise the badge moves from the old row to this one and activeSwag
	/// is saved as the Swag value.
	/// </summary>
	public void PurchaseSwag(GameObject obj){
		ShopItem item = Camera.mainCamera.GetComponent<GameManager>().shopItemDB.GetItem(obj.transform.parent.name.Split('-')[1]);
		int cost = item.priceToUnlock;
		
		if(!item.unlocked){
			if(cost > Camera.mainCamera.GetComponent<GameManager>().Money){
				ShowPopup("Not enough money!", "You are poor! Play more games or buy coins from the shop to purchase!", true);
				FlurryBinding.logEvent("btn-swag-toopoor-"+item.itemName, false);
				return;
			}
			Camera.mainCamera.GetComponent<GameManager>().Money -= cost;
			Camera.mainCamera.GetComponent<GameManager>().shopItemDB.UnlockItem(item.itemName);
			
			// play purchase effect/animation
			obj.transform.parent.FindChild("Purchased").GetComponent<UISprite>().enabled = false;
			obj.transform.parent.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = false;
			// The badge hidden just above is switched back on for this row by the equip branch of
			// the recursive call below.
			obj.transform.parent.GetComponent<ShopListItem>().ShowSelect();
			obj.transform.parent.gameObject.animation["ribbon_animation"].layer = 2;
			obj.transform.parent.gameObject.animation.Play("ribbon_animation");
			
			FlurryBinding.logEvent("btn-swag-purchase-"+item.itemName, false);
			AudioController.Play("earn_cash");
			
			// This call relies on GetItem now returning an unlocked item, which sends it into the
			// equip branch.
			PurchaseSwag(obj);
		}else{
			if(equipped == obj.transform.parent.gameObject){
				return;
			}
			
			// equipped is null when no row matched the stored preference while the list was built.
			if(equipped != null){
				equipped.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = false;
				equipped.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = false;
			}
			equipped = obj.transform.parent.gameObject;
			// Mix mode starts the clip on layer 1 without stopping other clips playing on the row.
			equipped.animation["ribbon_animation-off"].layer = 1;
			equipped.animation.Play("ribbon_animation-off", AnimationPlayMode.Mix);
			equipped.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = true;
			equipped.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = true;
			
			FlurryBinding.logEvent("btn-swag-equip-"+item.itemName, false);
			PlayerPrefs.SetInt("activeSwag", (int)System.Enum.Parse(typeof(Swag), item.itemName));
		}
	}
	
	/// <summary>
	/// Follows the same buy-then-select flow as PurchaseSwag, split by item type. Buying a
	/// background shows its select button, plays the ribbon on layer 1 and calls itself to select
	/// it. Buying a live item only shows its purchased badge and ribbon. The purchase event is
	/// logged after that inner call, so for a background the select event is logged first. Clicking
	/// an unlocked live item does nothing, while an unlocked background is selected like a hat and
	/// saved under the background preference.
	/// </summary>
	public void PurchaseFS(GameObject obj){
		ShopItem item = Camera.mainCamera.GetComponent<GameManager>().shopItemDB.GetItem(obj.transform.parent.name.Split('-')[1]);
		int cost = item.priceToUnlock;
		
		if(!item.unlocked){
			if(cost > Camera.mainCamera.GetComponent<GameManager>().Money){
				ShowPopup("Not enough money!", "You are poor! Play more games or buy coins from the shop to purchase!", true);
				FlurryBinding.logEvent("btn-fs-toopoor-"+item.itemName, false);
				return;
			}
			Camera.mainCamera.GetComponent<GameManager>().Money -= cost;
			Camera.mainCamera.GetComponent<GameManager>().shopItemDB.UnlockItem(item.itemName);
			if(item.type == ItemType.background){
				obj.transform.parent.GetComponent<ShopListItem>().ShowSelect();
				obj.transform.parent.gameObject.animation["ribbon_animation"].layer = 1;
				obj.transform.parent.gameObject.animation.Play("ribbon_animation");
				
				PurchaseFS(obj);
			}else if(item.type == ItemType.live){
				obj.transform.parent.FindChild("Purchased").GetComponent<UISprite>().enabled = true;
				obj.transform.parent.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = true;
				obj.transform.parent.gameObject.animation.Play("ribbon_animation");
			}
			
			FlurryBinding.logEvent("btn-fs-purchase-"+item.itemName, false);
			AudioController.Play("earn_cash");
		}else{
			if(item.type == ItemType.background){
				if(equipped == obj.transform.parent.gameObject){
					return;
				}
				
				if(equipped != null){
					equipped.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = false;
					equipped.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = false;
				}
				equipped = obj.transform.parent.gameObject;
				equipped.transform.FindChild("Purchased").GetComponent<UISprite>().enabled = true;
				equipped.transform.FindChild("PurchasedLabel").GetComponent<UILabel>().enabled = true;
				
				obj.transform.parent.gameObject.animation["ribbon_animation-off"].layer = 2;
				obj.transform.parent.gameObject.animation.Play("ribbon_animation-off");
				
				FlurryBinding.logEvent("btn-fs-selectbg-"+item.itemName, false);
				PlayerPrefs.SetInt("background", (int)System.Enum.Parse(typeof(Backgrounds), item.itemName));
			}
		}
	}
}
