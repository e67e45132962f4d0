// Stand-in for the audio toolkit (AudioController, AudioObject, SingletonMonoBehaviour,
// ObjectPoolController). Sound is a device: the controller only keeps which ids play, the music
// track and the category volumes. The pool keeps inactive copies of its prefabs for reuse.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;
	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = Engine.SceneObjects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
			return instance;
		}
	}
}

public class AudioObject
{
	public readonly string audioID;
	internal AudioObject(string id) { audioID = id; }
	public void Stop(float fadeOutLength) { AudioController.Instance.playing.Remove(this); }
}

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	public bool PlayWithZeroVolume;
	internal readonly List<AudioObject> playing = new List<AudioObject>();
	public readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	public string music;

	// The category each id was filed under in the controller's settings.
	static string CategoryOf(string id)
	{
		if (id.StartsWith("pwrup")) return "powerups";
		if (id.StartsWith("combo") || id.StartsWith("complete_")) return "combos";
		return "sounds";
	}

	public static AudioObject Play(string audioID)
	{
		AudioObject sound = new AudioObject(audioID);
		Instance.playing.Add(sound);
		return sound;
	}
	public static void Stop(string audioID) { Instance.playing.RemoveAll(s => s.audioID == audioID); }
	public static bool IsPlaying(string audioID) { return Instance.playing.Any(s => s.audioID == audioID); }
	public static AudioObject[] GetPlayingAudioObjectsInCategory(string category)
	{
		return Instance.playing.Where(s => CategoryOf(s.audioID) == category).ToArray();
	}

	public static void PlayMusic(string audioID) { Instance.music = audioID; }
	public static void PlayMusic(string audioID, float volume) { Instance.music = audioID; }
	public static void PlayMusicPlaylist() { Instance.music = "playlist"; }
	public static void StopMusic() { Instance.music = null; }

	public static void SetCategoryVolume(string name, float volume) { Instance.categoryVolumes[name] = volume; }
}

public static class ObjectPoolController
{
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	/// <summary>Makes an inactive pooled copy of the prefab.</summary>
	public static void Preload(GameObject prefab)
	{
		Destroy(Instantiate(prefab));
	}

	/// <summary>Reuses an inactive copy of the prefab, or makes one.</summary>
	public static GameObject Instantiate(GameObject prefab)
	{
		foreach (KeyValuePair<GameObject, GameObject> p in prefabOf.ToArray())
		{
			if (p.Key == null) { prefabOf.Remove(p.Key); continue; }
			if (p.Value == prefab && !p.Key.activeSelf)
			{
				p.Key.SetActiveRecursively(true);
				return p.Key;
			}
		}
		GameObject copy = (GameObject)Object.Instantiate(prefab);
		prefabOf[copy] = prefab;
		return copy;
	}

	/// <summary>A pooled object goes back inactive into the pool; any other is destroyed.</summary>
	public static void Destroy(GameObject obj)
	{
		if (prefabOf.ContainsKey(obj)) obj.SetActiveRecursively(false);
		else Object.Destroy(obj);
	}
}
