/*
 * Drives the coin purchase screen reached from the upgrades menu. Opening it prints a store
 * loading dialog. Tapping purchases leaves the saved 20 unchanged and swaps the popup title to a
 * failure message after a short wait. The store's success event for a product then adds its coins,
 * retitles the popup and updates the money label.
 */
using UnityEngine;
using Xunit;

public class CoinTests
{
	[Fact]
	public void PurchasesAnswerUnpaidAndOnlyTheStoresSuccessPaysTheProduct()
	{
		Host host = Play.Start(("Money", 20));
		host.Wait(0.1f);
		host.Run("tap MainMenuUpgradeButton");
		host.Wait(0.5f);
		string printed = Play.Printed(() => { host.Run("tap NeedMoneyButton"); host.Wait(0.5f); });
		Assert.Contains("[Dialog] Please wait: Loading the store", printed);
		Assert.Equal(ShownMenu.needMoneyMenuU, Play.Menus.showingMenu);

		host.Run("tap money/PurchaseButton");
		host.Run("tap moneymoney/PurchaseButton");
		Assert.Equal("Hold on a sec!", Play.Text("NMWindowAnchor/Popup/PopupTitle"));
		host.Wait(0.1f);
		Assert.Equal("Uh oh", Play.Text("NMWindowAnchor/Popup/PopupTitle"));
		Assert.Equal(20, PlayerPrefs.GetInt("Money"));
		host.Run("tap NMWindowAnchor/Popup/Background");
		Assert.Equal(1000f, GameObject.Find("NMWindowAnchor/Popup").transform.localPosition.y);

		IABAndroidManager.purchaseSucceededEvent("moneymoney");
		// 20 saved plus the product's coins gives 75020, so that product pays 75000.
		Assert.Equal(75020, PlayerPrefs.GetInt("Money"));
		Assert.Equal("Like a boss!", Play.Text("NMWindowAnchor/Popup/PopupTitle"));
		Assert.Equal("75020", Play.Text("TotalMoneyLabel"));

		host.Run("tap BackButton");
		host.Wait(0.5f);
		Assert.Equal(ShownMenu.upgradesMenu, Play.Menus.showingMenu);
	}
}
