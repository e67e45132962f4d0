/*
 * Runs the Android in-app purchase screen for buying money. BecameVisible starts billing setup,
 * and BillingSupported either hooks the purchase handlers or backs out. PurchaseButton starts a
 * purchase whose result reaches the success, failure or cancel handler. Each of these handlers
 * clears purchaseInProgress and reports through the popup.
 */
using UnityEngine;

public class NeedMoneyMenu : MonoBehaviour {
	
	public GameObject MoneyWindow;
	private bool purchaseInProgress;
	
	private int windowOffset;
	
	public string origin;

	void Start()
	{

	}
	
	void Awake()
	{
		MoneyWindow = GameObject.Find("NMWindow").gameObject;
		windowOffset = GameReferences.MenuCamera.GetComponent<Menus>().windowOffset;
	}
	
	public void BecameVisible()
	{
		EtceteraAndroid.showProgressDialog("Please wait", "Loading the store");
		// Removing the handler before adding it keeps one subscription however often the menu
		// opens.
		IABAndroidManager.billingSupportedEvent -= BillingSupported;
		IABAndroidManager.billingSupportedEvent += BillingSupported;
		IABAndroid.init( "YOUR_BASE64_ENCODED_PUBLIC_KEY" );
	}
	
	//popup
	public void ShowPopup(string title, string message)
	{
		transform.FindChild("NMWindowAnchor/Popup/Background").collider.enabled = true;
		transform.FindChild("NMWindowAnchor/Popup/PopupTitle").GetComponent<UILabel>().text = title;
		transform.FindChild("NMWindowAnchor/Popup/DescriptionLabel").GetComponent<UILabel>().text = message;
		// The popup is shown by moving it to local y 35 and hidden by moving it to y 1000; its
		// background collider is on only while it is shown.
		transform.FindChild("NMWindowAnchor/Popup").transform.localPosition = new Vector3(-2.8f,35,-900);
	}
	
	public void HidePopup(GameObject go)
	{
		transform.FindChild("NMWindowAnchor/Popup/Background").collider.enabled = false;
		transform.FindChild("NMWindowAnchor/Popup").transform.localPosition = new Vector3(-2.8f,1000,-900);
	}
	
	public void BillingSupported( bool supported )
	{
		EtceteraAndroid.hideProgressDialog();
		
		if( supported )
		{
			IABAndroidManager.purchaseCancelledEvent -= PurchaseCancelled;
			IABAndroidManager.purchaseFailedEvent -= PurchaseFailed;
			IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccessful;
			IABAndroidManager.purchaseCancelledEvent += PurchaseCancelled;
			IABAndroidManager.purchaseFailedEvent += PurchaseFailed;
			IABAndroidManager.purchaseSucceededEvent += PurchaseSuccessful;
		}
		else
		{
			EtceteraAndroid.showAlert("Oops!", "Your device does not support In-App billing, sorry!", "OK");
			
			// Without billing, BackButton returns to the menu need-money was opened from.
			GameReferences.MenuCamera.GetComponent<Menus>().BackButton(null);
		}
	}
	
	public void PurchaseButton(GameObject btn)
	{
		// A second tap while a purchase is pending only shows a popup.
		if (purchaseInProgress)
		{
			ShowPopup("Hold on a sec!", "We are processing your request, please wait!");
			return;
		}
		
		purchaseInProgress = true;
		
		// The product id is the name of the button's parent object.
		string sku = btn.transform.parent.name;
		
		IABAndroid.purchaseProduct( sku );
	}
	
	public void PurchaseSuccessful( string code )
	{
		purchaseInProgress = false;
		
		// Each known product code adds its fixed amount; for example, moneymoney adds 75000. An
		// unknown code adds nothing and shows no popup.
		switch (code) {
			case "money":
				ShowPopup("Like a boss!", "You are now " + 15000 + "$ richer, go spend all this dough!");
				Camera.mainCamera.GetComponent<GameManager>().Money += 15000;
				break;
			case "moneymoney":
				ShowPopup("Like a boss!", "You are now " + 75000 + "$ richer, go spend all this dough!");
				Camera.mainCamera.GetComponent<GameManager>().Money += 75000;
				break;
			case "moneymoneymoney":
				ShowPopup("Like a boss!", "You are now " + 1500000 + "$ richer, go spend all this dough!");
				Camera.mainCamera.GetComponent<GameManager>().Money += 1500000;
				break;
		}
	}
	
	void PurchaseFailed( string error )
	{
		purchaseInProgress = false;
		ShowPopup("Uh oh", "An error occured. Please try again. You were not charged for this transaction.");
	}
	
	void PurchaseCancelled( string error )
	{
		purchaseInProgress = false;
		ShowPopup("Wussy!", "You bailed out? How are we supposed to buy that bacon?");
	}
	
}
