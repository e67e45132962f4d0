/*
 * Holds the food and shop catalogs as ScriptableObject lists and answers queries over them. Item
 * data comes from the assets, but each item's unlocked flag is read from and written to
 * PlayerPrefs. Unlock state therefore persists across sessions and is shared by any entries with
 * the same key. The query methods filter these lists by unlock state, type, price or name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class FoodItem
{
	public Foods foodName;
	public string displayName;
    public FoodType type;
	public string storeDescription;
	public int calories;
	public int fat;
	public int priceToUnlock;
	
	/// <summary>
	/// Stored in PlayerPrefs as 0 or 1 under the enum name plus "-unlocked"; a missing key reads as
	/// 0, so every food starts locked.
	/// </summary>
	public bool unlocked
	{
		get {
			return Convert.ToBoolean(PlayerPrefs.GetInt(foodName+"-unlocked", 0));
		}
		set {
			PlayerPrefs.SetInt(foodName+"-unlocked", Convert.ToInt32(value));
		}
	}
}

public class FoodDB : ScriptableObject {
	public List<FoodItem> Foods;
	
	public FoodItem GetFood(string fName) {
		foreach(FoodItem _food in Foods) {
			// Enum.Parse throws ArgumentException when fName is not a Foods member, so an unknown
			// name fails rather than returning null; null comes back only for a valid name that is
			// absent from the list.
			if(_food.foodName == (Foods)Enum.Parse( typeof(Foods), fName ))
				return _food;
		}
		
		return null;
	}
	
	public FoodItem[] GetUnlocked() {
		List<FoodItem> items = new List<FoodItem>();
		
		foreach(FoodItem _food in Foods) {
			if(_food.unlocked)
				items.Add(_food);
		}
		
		return items.ToArray();
	}
	
	public void SetFoodUnlocked(string fName) {
		// Unlike GetFood, this keeps looping, so every entry with a matching name is unlocked.
		foreach(FoodItem _food in Foods) {
			if(_food.foodName == (Foods)Enum.Parse( typeof(Foods), fName ))
				_food.unlocked = true;
		}
	}
	
	public FoodItem[] GetUnlocked(FoodType _type) {
		List<FoodItem> items = new List<FoodItem>();
		
		foreach(FoodItem _food in Foods) {
			if(_food.unlocked && _food.type == _type)
				items.Add(_food);
		}
		
		return items.ToArray();
	}
	
	public List<FoodItem> GetLocked() {
		List<FoodItem> items = new List<FoodItem>();
		
		foreach(FoodItem _food in Foods) {
			if(!_food.unlocked)
				items.Add(_food);
		}
		
		// Cheapest first; List.Sort is unstable, so items with equal prices may come back in any
		// order.
		items.Sort(delegate(FoodItem x, FoodItem y) {
				return x.priceToUnlock.CompareTo(y.priceToUnlock);
			});
		
		return items;
	}
	
	public void LockAll() {
		foreach(FoodItem _food in Foods)
			_food.unlocked = false;
	}
	
	/// <summary>
	/// Returns true as soon as one locked food costs no more than playerMoney; for example, with
	/// 100 money, a locked item priced 100 counts.
	/// </summary>
	public bool Buyable(int playerMoney) {
		foreach(FoodItem _food in Foods)
			if(!_food.unlocked && _food.priceToUnlock <= playerMoney)
				return true;
	
		return false;
	}
}

[Serializable]
public class ShopItem
{
	public string itemName;
	public string displayName;
    public ItemType type;
    public ItemOwner owner;
	public string storeDescription;
	public int priceToUnlock;
	
	/// <summary>
	/// Keyed by itemName, so two items sharing a name share one unlock flag.
	/// </summary>
	public bool unlocked
	{
		get {
			return Convert.ToBoolean(PlayerPrefs.GetInt(itemName+"-unlocked", 0));
		}
		set {
			PlayerPrefs.SetInt(itemName+"-unlocked", Convert.ToInt32(value));
		}
	}
}

public class ShopItemDB : ScriptableObject
{
	public List<ShopItem> ShopItems;
	
	public List<ShopItem> GetByType(ItemType _type) {
		List<ShopItem> items = new List<ShopItem>();
		
		foreach(ShopItem currentItem in ShopItems) {
			if(currentItem.type == _type)
				items.Add(currentItem);
		}
		
		return items;
	}
	
	public ShopItem GetItem(string iName) {
		foreach(ShopItem currentItem in ShopItems) {
			// Plain == string comparison, so matching is exact and case-sensitive.
			if(currentItem.itemName == iName)
				return currentItem;
		}
		
		return null;
	}
	
	public int ExtraLives() {
		int itemCount = 0;
		
		foreach(ShopItem currentItem in ShopItems) {
			// Each unlocked item of type live adds one extra life.
			if(currentItem.type == ItemType.live && currentItem.unlocked == true)
				itemCount++;
		}
		
		return itemCount;
	}
	
	public void UnlockItem(string iName) {
		foreach(ShopItem _item in ShopItems) {
			if(iName == _item.itemName)
				_item.unlocked = true;
		}
	}
	
	public void LockAll() {
		foreach(ShopItem _item in ShopItems) {
			_item.unlocked = false;
		}
	}
	
	/// <summary>
	/// fs covers backgrounds and lives, swag covers hats; any other menu value returns false.
	/// </summary>
	public bool BuyableIn(ShopClass menu, int money) {
		switch(menu) {
		case ShopClass.fs:
			foreach(ShopItem _item in ShopItems) {
				if(_item.type == ItemType.background || _item.type == ItemType.live)
					if(_item.priceToUnlock <= money && !_item.unlocked)
						return true;
			}
			break;
			
		case ShopClass.swag:
			foreach(ShopItem _item in ShopItems) {
				if(_item.type == ItemType.hat)
					if(_item.priceToUnlock <= money && !_item.unlocked)
						return true;
			}
			break;
		}
		
		return false;
	}
}
