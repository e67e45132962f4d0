// The engine's part of running the game: builds the main scene's root objects as the scene holds
// them, wakes them, runs the frames and turns the player's commands into touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
	readonly TextWriter output;

	/// <summary>
	/// Reset clears whatever an earlier Host left in the shared engine state, BuildScene holds
	/// every Awake until all roots below exist and then wakes the active ones, and the one Frame
	/// runs Start and a first Update on those behaviours.
	/// </summary>
	public Host(TextWriter output)
	{
		this.output = output;
		Engine.Reset();
		Engine.BuildScene(BuildScene);
		Engine.Frame();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>
	/// The button sits 200 units below the UI camera, gets a collider so Tap accepts it, and on a
	/// click sends its own name, with itself as argument, to every script on the UI camera, such as
	/// Menus.
	/// </summary>
	static GameObject Button(GameObject menuCamera, string handler)
	{
		GameObject button = Child(menuCamera, handler);
		button.transform.localPosition = new Vector3(0, -200, 0);
		button.AddComponent<Collider>();
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = menuCamera;
		message.functionName = handler;
		return button;
	}

	static void BuildScene()
	{
		new GameObject("AudioController").AddComponent<AudioController>();

		GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
		main.transform.position = new Vector3(0, 0, -1000);
		main.AddComponent<Camera>();
		GameManager manager = main.AddComponent<GameManager>();
		manager.foodDB = (FoodDB)Resources.Load("FoodDB");
		manager.shopItemDB = (ShopItemDB)Resources.Load("ShopItemDB");

		GameObject ui = new GameObject("UI Camera");
		ui.transform.position = new Vector3(-5000, 0, -1000);
		ui.AddComponent<Camera>();
		Menus menus = ui.AddComponent<Menus>();
		menus.gameTips = new[] {
			"Drag the meat to the mouth",
			"Veggies make you sick and cost a life",
			"Eat the same meat in a row for a combo",
			"Tap as fast as you can at meal time",
		};
		menus.Buttons = new[] { Button(ui, "BackButton"), Button(ui, "AchievementsButton"), Button(ui, "NeedMoneyButton"), Button(ui, "LeaderboardsButton") };

		GameObject background = new GameObject("Background Camera");
		background.transform.position = new Vector3(0, 0, -2000);
		background.AddComponent<Camera>();
		Child(background, "Vignette").AddComponent<UITexture>().enabled = false;
		GameObject warp = Child(background, "WarpSpeed");
		warp.AddComponent<ParticleSystem>();
		warp.AddComponent<Animation>();

		GameObject mask = new GameObject("Mask Camera");
		mask.AddComponent<Camera>().enabled = false;
		Child(mask, "Mask").AddComponent<Renderer>().enabled = false;

		new GameObject("PermanentStuff");
		new GameObject("MenusObject");
	}

	public void Wait(float seconds)
	{
		// The frame count is rounded: with FrameTime at 1/40, "wait 0.5" runs 20 frames and "wait
		// 0.01" rounds 0.4 down to none, so time passes only in whole frames.
		for (int i = 0; i < Mathf.RoundToInt(seconds / Engine.FrameTime); i++) Engine.Frame();
	}

	/// <summary>Presses, releases and clicks the active object of that name (or path), where its
	/// collider takes touches.</summary>
	public void Tap(string name)
	{
		// Find returns only active objects, so a hidden button prints the same message as one with
		// no collider or a disabled one, instead of being touched.
		GameObject target = GameObject.Find(name);
		if (target == null || target.collider == null || !target.collider.enabled) { output.WriteLine("nothing to tap at " + name); return; }
		// The three messages reach every script on the object, so a UIButtonMessage fires exactly
		// once whichever of OnPress, OnRelease or OnClick its trigger is set to.
		target.SendMessage("OnPress", true);
		target.SendMessage("OnPress", false);
		target.SendMessage("OnClick");
	}

	/// <summary>What the screen shows: labels, foods in play, the money and the menu.</summary>
	public string Show()
	{
		StringBuilder s = new StringBuilder();
		Menus menus = GameObject.Find("UI Camera").GetComponent<Menus>();
		s.AppendLine("money: " + PlayerPrefs.GetInt("Money") + ", menu: " + menus.showingMenu);
		// Labels come in the order their objects were created, and only when the object is active,
		// the label enabled and its text not empty.
		foreach (GameObject go in Engine.SceneObjects.Where(o => o.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.text != "") s.AppendLine(Engine.PathOf(go) + ": " + label.text);
		}
		// This matches an active Gameplay whose parent is named Main Camera; while none exists the
		// game line is left out.
		GameObject gameplay = GameObject.Find("Main Camera/Gameplay");
		if (gameplay != null) s.AppendLine("game: " + gameplay.GetComponent<GameplayController>().GameState);
		foreach (GameObject item in Foods())
		{
			// Positions are screen coordinates of the camera tagged MainCamera, rounded to whole
			// numbers in the invariant culture, so the printed x and y can be given back to press
			// and move.
			Vector3 p = Camera.main.WorldToScreenPoint(item.transform.position);
			s.AppendLine(string.Format(CultureInfo.InvariantCulture, "food {0} ({1}) at {2:0} {3:0}", item.name, item.tag, p.x, p.y));
		}
		return s.ToString();
	}

	/// <summary>The foods in play: the active objects under the gameplay's Food.</summary>
	public static List<GameObject> Foods()
	{
		// Only active direct children of Food count, so foods the pool has sent back inactive drop
		// out of the list; no Food gives an empty list.
		GameObject food = GameObject.Find("Gameplay/Food");
		if (food == null) return new List<GameObject>();
		return Enumerable.Range(0, food.transform.childCount).Select(i => food.transform.GetChild(i).gameObject).Where(f => f.activeInHierarchy).ToList();
	}

	/// <summary>
	/// Parsing ignores the machine's culture, so "0.5" always means a half; bad text throws, and
	/// Program prints the exception and reads on.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false when it is quit.</summary>
	public bool Run(string line)
	{
		// Splitting into at most two parts keeps a name with spaces, such as "UI
		// Camera/BackButton", whole for tap; a missing argument throws and Program reports it, and
		// an empty line gives the command "" and does nothing.
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string[] numbers = words.Length > 1 ? words[1].Split(' ') : new string[0];
		switch (words[0])
		{
			case "tap": Tap(words[1]); break;
			case "press":
				// The pointer moves before the button goes down, so the press lands at the given
				// point.
				Input.mousePosition = new Vector3(Number(numbers[0]), Number(numbers[1]), 0);
				Input.SetButton(true);
				break;
			case "move": Input.mousePosition = new Vector3(Number(numbers[0]), Number(numbers[1]), 0); break;
			case "release": Input.SetButton(false); break;
			case "wait": Wait(Number(words[1])); break;
			case "show": output.Write(Show()); break;
			case "background": Engine.ApplicationPause(true); break;
			case "foreground": Engine.ApplicationPause(false); break;
			case "quit": return false;
			case "": break;
			default: output.WriteLine("commands: tap NAME, press X Y, move X Y, release, wait SECONDS, show, background, foreground, quit"); break;
		}
		return true;
	}
}
