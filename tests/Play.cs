// Starts the game as the start does, on a fresh scene with only the given PlayerPrefs.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static Host Start(params (string key, int value)[] prefs)
	{
		PlayerPrefs.DeleteAll();
		foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
		Random.seed = 7;
		Application.internetReachability = NetworkReachability.NotReachable;
		IABAndroidManager.billingSupportedEvent = null;
		IABAndroidManager.purchaseFailedEvent = null;
		IABAndroidManager.purchaseSucceededEvent = null;
		IABAndroidManager.purchaseCancelledEvent = null;
		return new Host(TextWriter.Null);
	}

	/// <summary>What the stand-ins print (links opened, services called) while the action runs.</summary>
	public static string Printed(System.Action action)
	{
		TextWriter console = System.Console.Out;
		StringWriter printed = new StringWriter();
		System.Console.SetOut(printed);
		try { action(); } finally { System.Console.SetOut(console); }
		return printed.ToString();
	}

	/// <summary>The path of a part of the shop's row for that item.</summary>
	public static string RowPart(string item, string part)
	{
		Transform list = GameObject.Find("ItemList").transform;
		for (int i = 0; i < list.childCount; i++)
			if (list.GetChild(i).name.EndsWith("-" + item)) return list.GetChild(i).name + "/" + part;
		return null;
	}

	public static string BuyButton(string item) { return RowPart(item, "ItemBuyButton"); }

	public static T Find<T>(string path) where T : class { return GameObject.Find(path).GetComponent<T>(); }
	public static string Text(string path) { return Find<UILabel>(path).text; }
	public static GameManager Manager { get { return Camera.main.GetComponent<GameManager>(); } }
	public static Menus Menus { get { return Find<Menus>("UI Camera"); } }
}
