/*
 * Static holder for objects and values shared across scripts, such as the menu camera that other
 * components fetch Menus from.
 */
using UnityEngine;

public static class GameReferences
{
	// Objects
	public static GameObject MenuCamera;
	public static GameObject BackgroundCamera;
	
	// Classes
	public static AudioController audioController;
	
	public static bool inAppLoaded = false;
	public static float slowDeltaTime = 0.01f; // 10ms of lag
	public static float standardDeltaTime
	{
		get { return 0.025555555f; }
	}
}
