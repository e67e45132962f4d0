// Plays a round as a player does: starts it from the main menu and carries foods to the mouth.
using System.Linq;
using UnityEngine;

static class Round
{
	public const string Mouth = "480 100";

	public static Host Start(params (string key, int value)[] prefs)
	{
		Host host = Play.Start(prefs);
		host.Wait(0.1f);
		host.Run("tap MainLogo");
		host.Wait(1.2f);
		return host;
	}

	public static GameplayController Controller { get { return Play.Find<GameplayController>("Main Camera/Gameplay"); } }

	public static string ScreenPoint(GameObject go)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
	}

	/// <summary>Waits for a food with that tag high enough on screen, other than the one held.</summary>
	public static GameObject WaitFor(Host host, string tag, float patience = 20f)
	{
		HingeJoint hook = GameObject.Find("Gameplay/hook").GetComponent<HingeJoint>();
		for (int frame = 0; frame < patience / Engine.FrameTime; frame++)
		{
			GameObject food = Host.Foods().FirstOrDefault(f => f.tag == tag && f.collider.enabled
				&& (hook.connectedBody == null || hook.connectedBody.gameObject != f)
				&& Camera.main.WorldToScreenPoint(f.transform.position).y > 200);
			if (food != null) return food;
			host.Wait(Engine.FrameTime);
		}
		return null;
	}

	/// <summary>Presses on the food and holds it up at the top of the screen.</summary>
	public static void Grab(Host host, GameObject food)
	{
		host.Run("press " + ScreenPoint(food));
		host.Wait(0.05f);
		host.Run("move 480 560");
		host.Wait(0.05f);
	}

	/// <summary>Brings what the hook holds to the mouth and lets go.</summary>
	public static void Deliver(Host host)
	{
		host.Run("move " + Mouth);
		host.Wait(0.2f);
		host.Run("release");
		host.Wait(0.05f);
	}

	public static string Feed(Host host, string tag, float patience = 20f)
	{
		GameObject food = WaitFor(host, tag, patience);
		Grab(host, food);
		Deliver(host);
		return food.name;
	}
}
