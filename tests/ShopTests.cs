/*
 * Walks the upgrades shop. It buys foods, hats, lives and backgrounds with saved money and shows
 * the not-enough-money popup and its route to the coin screen and back. It also covers hat and
 * background selection, the holyBacon lock and the price thresholds behind each category's badge.
 * OpenShop seeds money and owned items, then opens the upgrades menu and one category.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static Host OpenShop(int money, string category, params string[] owned)
	{
		Host host = Play.Start(("Money", money));
		// Items are marked owned before the first wait, so they are in place when the game starts
		// up.
		foreach (string item in owned) PlayerPrefs.SetInt(item + "-unlocked", 1);
		host.Wait(0.1f);
		host.Run("tap MainMenuUpgradeButton");
		host.Wait(0.5f);
		host.Run("tap " + category);
		host.Wait(0.5f);
		return host;
	}

	static bool Badge(string category)
	{
		return Play.Find<UISprite>("NavigateButtons/Upgrade" + category + "/Notification").enabled;
	}

	[Fact]
	public void FoodsAreBoughtWithMoneyAndTooLittleMoneyLeadsToTheCoinScreen()
	{
		Host host = Play.Start(("Money", 600));
		host.Wait(0.1f);
		host.Run("tap MainMenuUpgradeButton");
		host.Wait(0.5f);
		Assert.Equal(ShownMenu.upgradesMenu, Play.Menus.showingMenu);
		// 600 affords food, swag and FS items, which start at 100, 250 and 400, but nothing in
		// crew, which is unaffordable even at 100000.
		Assert.True(Badge("Swag") && Badge("Food") && Badge("FS"));
		Assert.False(Badge("Crew"));

		host.Run("tap FoodButton");
		host.Wait(0.5f);
		Assert.Equal("FOOD", Play.Text("UpgradeTitleBarLabel"));
		string pizza = Play.BuyButton("pizza");
		host.Run("tap " + pizza);
		// pizza costs 100; a second tap on it charges nothing.
		Assert.Equal(500, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("pizza-unlocked"));
		Assert.Equal("9", Play.Text(Play.RowPart("pizza", "foodFatValue")));
		Assert.Equal("100", Play.Text(Play.RowPart("pizza", "foodCaloriesValue")));
		host.Run("tap " + pizza);
		Assert.Equal(500, PlayerPrefs.GetInt("Money"));

		host.Run("tap " + Play.BuyButton("poutine"));
		// poutine costs more than the 500 left, so a popup offers a second button leading to the
		// coin screen.
		Assert.Equal("Not enough money!", Play.Text("ShopWindowAnchor/Popup/PopupTitle"));
		Assert.True(Play.Find<UILabel>("Popup/Button2Label").enabled);
		Assert.Equal(500, PlayerPrefs.GetInt("Money"));
		Assert.Equal(0, PlayerPrefs.GetInt("poutine-unlocked"));

		host.Run("tap Button2Background");
		host.Wait(0.5f);
		Assert.Equal(ShownMenu.needMoneyMenuS, Play.Menus.showingMenu);
		// BackButton steps back from the coin screen to the shop, then to upgrades, then to the
		// main menu.
		foreach (ShownMenu back in new[] { ShownMenu.shopMenu, ShownMenu.upgradesMenu, ShownMenu.mainMenu })
		{
			host.Run("tap BackButton");
			host.Wait(1.1f);
			Assert.Equal(back, Play.Menus.showingMenu);
		}
	}

	[Fact]
	public void ABoughtHatIsEquippedAndAnotherOwnedHatCanBeEquipped()
	{
		Host host = OpenShop(1000, "SwagButton");
		host.Run("tap " + Play.BuyButton("mtl"));
		// mtl costs 250 and is equipped on purchase; its button then reads SELECT.
		Assert.Equal(750, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("mtl-unlocked"));
		Assert.Equal((int)Swag.mtl, PlayerPrefs.GetInt("activeSwag"));
		Assert.True(Play.Find<UILabel>(Play.RowPart("mtl", "PurchasedLabel")).enabled);
		Assert.False(Play.Find<UILabel>(Play.RowPart("none", "PurchasedLabel")).enabled);
		Assert.Equal("SELECT", Play.Text(Play.RowPart("mtl", "ButtonLabel")));

		host.Run("tap " + Play.BuyButton("none"));
		Assert.Equal((int)Swag.none, PlayerPrefs.GetInt("activeSwag"));
		Assert.True(Play.Find<UILabel>(Play.RowPart("none", "PurchasedLabel")).enabled);
		// Tapping the already equipped none hat prints no equip event.
		Assert.DoesNotContain("btn-swag-equip", Play.Printed(() => host.Run("tap " + Play.BuyButton("none"))));

		host.Run("tap " + Play.BuyButton("gentleman"));
		host.Run("tap " + Play.BuyButton("JD"));
		// gentleman costs 600, leaving 150, too little for JD, so JD stays locked and gentleman
		// stays equipped.
		Assert.Equal(150, PlayerPrefs.GetInt("Money"));
		Assert.Equal((int)Swag.gentleman, PlayerPrefs.GetInt("activeSwag"));
		Assert.Equal(0, PlayerPrefs.GetInt("JD-unlocked"));
		Assert.Equal("Not enough money!", Play.Text("ShopWindowAnchor/Popup/PopupTitle"));
	}

	[Fact]
	public void LivesAndBackgroundsAreBoughtAndABackgroundIsSelected()
	{
		Host host = OpenShop(1000, "FSButton");
		Assert.Equal("F--K SALAD", Play.Text("UpgradeTitleBarLabel"));
		host.Run("tap " + Play.BuyButton("extraLife1"));
		// extraLife1 costs 500 and liveshow 400. Buying a background selects it, and selecting the
		// owned kitchen moves the purchased mark to it.
		Assert.Equal(500, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, Play.Manager.shopItemDB.ExtraLives());
		Assert.True(Play.Find<UISprite>(Play.RowPart("extraLife1", "Purchased")).enabled);

		host.Run("tap " + Play.BuyButton("liveshow"));
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.Equal((int)Backgrounds.liveshow, PlayerPrefs.GetInt("background"));
		host.Run("tap " + Play.BuyButton("kitchen"));
		Assert.Equal((int)Backgrounds.kitchen, PlayerPrefs.GetInt("background"));
		Assert.True(Play.Find<UILabel>(Play.RowPart("kitchen", "PurchasedLabel")).enabled);
		Assert.False(Play.Find<UILabel>(Play.RowPart("liveshow", "PurchasedLabel")).enabled);
		host.Run("tap " + Play.BuyButton("extraLife1"));
		// A second tap on an owned life charges nothing.
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void HolyBaconStaysDimmedUntilEveryOtherFoodIsOwned()
	{
		// Every food but holyBacon and poutine is marked owned, so buying poutine for 900 unlocks
		// holyBacon, which then costs 1500.
		string[] owned = System.Enum.GetNames(typeof(Foods)).Where(f => f != "holyBacon" && f != "poutine").ToArray();
		Host host = OpenShop(5000, "FoodButton", owned);
		string holy = Play.BuyButton("holyBacon");
		Assert.True(Play.Find<UILabel>(Play.RowPart("holyBacon", "DimmedText")).enabled);
		host.Run("tap " + holy);
		Assert.Equal(0, PlayerPrefs.GetInt("holyBacon-unlocked"));
		host.Run("tap " + Play.BuyButton("poutine"));
		Assert.False(Play.Find<UILabel>(Play.RowPart("holyBacon", "DimmedText")).enabled);
		host.Run("tap " + holy);
		Assert.Equal(1, PlayerPrefs.GetInt("holyBacon-unlocked"));
		Assert.Equal(5000 - 900 - 1500, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void LockedFoodsComeCheapestFirstAndEachCategoryCountsAtItsPrice()
	{
		Play.Start().Wait(0.1f);
		GameManager manager = Play.Manager;
		// GetLocked is ordered by unlock price; a fresh start leaves 11 locked foods.
		int[] prices = manager.foodDB.GetLocked().Select(f => f.priceToUnlock).ToArray();
		Assert.Equal(prices.OrderBy(p => p), prices);
		Assert.DoesNotContain(manager.foodDB.GetLocked(), f => f.unlocked);
		Assert.Equal(11, prices.Length);

		Assert.False(manager.foodDB.Buyable(99));
		Assert.True(manager.foodDB.Buyable(100));
		// Each threshold is a category's cheapest locked price: food 100, swag 250, fs 400.
		// Unlocking liveshow raises fs to 500.
		Assert.False(manager.shopItemDB.BuyableIn(ShopClass.swag, 249));
		Assert.True(manager.shopItemDB.BuyableIn(ShopClass.swag, 250));
		Assert.False(manager.shopItemDB.BuyableIn(ShopClass.fs, 399));
		Assert.True(manager.shopItemDB.BuyableIn(ShopClass.fs, 400));
		Assert.False(manager.shopItemDB.BuyableIn(ShopClass.crew, 100000));
		manager.shopItemDB.UnlockItem("liveshow");
		Assert.False(manager.shopItemDB.BuyableIn(ShopClass.fs, 499));
		Assert.True(manager.shopItemDB.BuyableIn(ShopClass.fs, 500));
	}
}
