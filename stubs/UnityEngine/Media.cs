// Stand-in for the engine's animation, rendering and particle components. Clips, textures and
// materials are art: blank placeholders. A clip plays for one second of scaled time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationPlayMode { Stop, Queue, Mix }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public AnimationClip clip = new AnimationClip();
		public int layer;
		public float speed = 1f;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		float playingUntil = -1;

		public AnimationState this[string clipName]
		{
			get
			{
				if (!states.TryGetValue(clipName, out AnimationState s)) states[clipName] = s = new AnimationState();
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }

		public bool isPlaying { get { return Time.time < playingUntil; } }
		public bool Play() { return Play(""); }
		public bool Play(string clipName) { return Play(clipName, AnimationPlayMode.Stop); }
		public bool Play(string clipName, AnimationPlayMode mode)
		{
			AnimationState state = this[clipName];
			// Every clip here plays for one second of game time, queued ones after the current
			// play ends; Unity plays a clip for its own length.
			playingUntil = (mode == AnimationPlayMode.Queue && isPlaying ? playingUntil : Time.time) + 1f;
			return true;
		}
		public void Rewind() { }
	}

	public class Texture2D : Object { }

	public class Material : Object
	{
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material instance;
		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
	}

	public class ParticleSystem : Component
	{
		public bool loop;
		public Color startColor;
		public void Play() { }
		public void Stop() { }
	}

	public class ScriptableObject : Object { }
}
