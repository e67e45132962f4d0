// Stand-in for the engine's runtime services (Time, Input, Screen, Application, PlayerPrefs,
// Debug, Camera, WWW, WaitForSeconds, attributes). Plain: the host sets input, and PlayerPrefs
// keep their values in memory and in a plain file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float frame)
		{
			frameCount++;
			realtimeSinceStartup += frame;
			time += frame * timeScale;
		}
		internal static void Reset() { time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	/// <summary>The finger on the screen, set by the host.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool multiTouchEnabled = true;
		static bool held;
		static int pressFrame = -1;

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		// True in the first frame of a press.
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && pressFrame == Time.frameCount; }

		public static void SetButton(bool down)
		{
			if (down && !held) pressFrame = Time.frameCount + 1;
			held = down;
		}
		internal static void Reset() { held = false; pressFrame = -1; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>This machine has no internet; the host may set another value.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[Log] " + message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static string path = "playerprefs.txt";

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		// One line a key: key, tab, i or s, tab, value.
		public static void Save()
		{
			File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
		}
		public static void Load()
		{
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3) values[parts[0]] = parts[1] == "i" ? (object)int.Parse(parts[2]) : parts[2];
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 320;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Orthographic: the screen's height spans twice the size.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Does not reach the network here: it is done at once, with its error set.</summary>
	public class WWW
	{
		public readonly bool isDone = true;
		public readonly string error;
		public Texture2D texture { get { return null; } }
		public WWW(string url)
		{
			error = "no network on this machine: " + url;
			Console.WriteLine("[WWW] " + error);
		}
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
}
