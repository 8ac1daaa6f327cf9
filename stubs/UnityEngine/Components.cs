// Stand-in for the Unity engine's built-in components and assets: Renderer, Material, Texture,
// Texture2D, Camera, AudioSource, AudioClip, Animation, AnimationState, AnimationClip,
// ParticleSystem, BoxCollider. Nothing is drawn or heard; their state is kept for the game to
// read back, and animations play for their length.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>A blank image of the given size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Reads the size from a PNG file's header; false when the data is not a PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	/// <summary>Text of a file shipped with the game.</summary>
	public class TextAsset : Object
	{
		public string text = string.Empty;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] sharedMaterials { get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; } }
		/// <summary>Nothing is drawn here; an enabled renderer of an active object counts as seen.</summary>
		public bool isVisible { get { return enabled && gameObject.active; } }
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor;
		public float orthographicSize = 1;
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
		/// <summary>A plain projection: world x and y, in screen pixels from the centre.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(Screen.width / 2f + p.x, Screen.height / 2f + p.y, p.z); }
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public AudioClip clip;
		public void Play() { }
		public void Stop() { }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public AnimationClip() { }
		public AnimationClip(string name) { this.name = name; }
	}

	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public float speed = 1f;
		public WrapMode wrapMode;
	}

	/// <summary>Plays a clip for its length (forever when it loops); queued clips follow.</summary>
	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		string _playing;
		float _endTime;
		readonly Queue<string> _queue = new Queue<string>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (_states.TryGetValue(name, out s)) return s;
				AnimationClip clip = clips.Find(c => c.name == name);
				if (clip == null) return null;
				return _states[name] = new AnimationState { name = name, length = clip.length };
			}
		}

		public string playing
		{
			get
			{
				while (_playing != null && Time.time >= _endTime && _queue.Count > 0) Start(_queue.Dequeue(), _endTime);
				return _playing;
			}
		}

		void Start(string name, float at)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return; }
			_playing = name;
			_endTime = s.wrapMode == WrapMode.Loop ? float.MaxValue : at + s.length / Mathf.Max(s.speed, 0.01f);
		}

		public bool Play(string name) { _queue.Clear(); Start(name, Time.time); return this[name] != null; }
		public void CrossFade(string name) { Play(name); }
		public void PlayQueued(string name)
		{
			if (_playing == null || Time.time >= _endTime && _queue.Count == 0) Start(name, Time.time);
			else _queue.Enqueue(name);
		}
		public void Stop() { _playing = null; _queue.Clear(); }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
	}
}
