// Stand-ins for the engine's assets and for what only animates, sounds or draws: plain holders
// that keep what was asked of them (a clip played, its length) so code that waits on them goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		public TextAsset() : this("", new byte[0]) { }

		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			_bytes = bytes;
		}

		public byte[] bytes { get { return _bytes; } }

		public string text
		{
			get
			{
				int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
			}
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public enum TextureFormat { ARGB32, RGB24, RGB565 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// Keeps its size and the image bytes it was given.
	public class Texture2D : Texture
	{
		byte[] _png;

		public Texture2D() : this(2, 2, TextureFormat.ARGB32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the size from a PNG header; anything else is not an image.
		public bool LoadImage(byte[] data)
		{
			// Unity's LoadImage also decodes JPG data, but here only data whose bytes 1 to 3 are
			// P, N and G is taken, so JPG bytes give false and leave the size unchanged.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			_png = data;
			return true;
		}

		/// <summary>
		/// Copies no pixels here, unlike Unity, which reads them from the active render target into
		/// this texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		/// <summary>
		/// Gives back the bytes last passed to LoadImage, or a blank, fully transparent image of
		/// the current size; Unity instead encodes the texture's current pixels, so what ReadPixels
		/// or Apply did never shows up here.
		/// </summary>
		public byte[] EncodeToPNG() { return _png ?? Png.Blank(width, height); }
	}

	// A blank image of a given size in the PNG format.
	static class Png
	{
		public static byte[] Blank(int width, int height)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = 0; y < height; y++)
			{
				raw.WriteByte(0);
				raw.Write(new byte[width * 4], 0, width * 4);
			}
			MemoryStream z = new MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true))
				raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader that bears the asked name, even when no shader has that name,
		/// unlike Unity, which gives null then.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Matrix4x4> _matrices = new Dictionary<string, Matrix4x4>();

		public Material() { }

		public Material(Shader shader)
		{
			name = shader == null ? "" : shader.name;
			this.shader = shader;
		}

		public Shader shader { get; set; }

		public Texture mainTexture { get; set; }

		public int renderQueue { get; set; }

		public void SetMatrix(string propertyName, Matrix4x4 matrix) { _matrices[propertyName] = matrix; }
	}

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}

	public static class GUI
	{
		// Nothing is drawn, so no button is ever pressed.
		public static bool Button(Rect position, string text) { return false; }
	}

	public class Renderer : Component
	{
		Material _material = new Material();

		public bool enabled { get; set; } = true;

		/// <summary>
		/// material and sharedMaterial are one object here; in Unity, reading material makes and
		/// keeps a copy for this renderer, so changes to it leave the shared material alone.
		/// </summary>
		public Material material { get { return _material; } set { _material = value; } }

		public Material sharedMaterial { get { return _material; } set { _material = value; } }

		public Material[] materials { get { return new[] { _material }; } set { if (value.Length > 0) _material = value[0]; } }
	}

	public class MeshRenderer : Renderer { }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length = DefaultLength;

		// How long a clip that nobody timed takes.
		public static float DefaultLength = float.Parse(StandIns.Settings.Get("CLIP_LENGTH", "0.5"), System.Globalization.CultureInfo.InvariantCulture);
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public WrapMode wrapMode;
		public float time;

		public float length { get { return clip.length; } }
	}

	// Keeps its clips by name; a clip plays for its length in real time.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		AnimationState _playing;
		float _playStart;
		AnimationClip _clip;

		// An animation that nobody gave a clip plays a blank one of the untimed length.
		public AnimationClip clip
		{
			get { return _clip ?? (_clip = new AnimationClip { name = "default" }); }
			set { _clip = value; }
		}

		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			foreach (AnimationState s in _states)
				if (s.name == name) return s;
			// For a name with no clip, Unity's indexer gives null and Play gives false; here any
			// new name makes and keeps a state with a fresh clip of the untimed length, so Play
			// always gives true.
			AnimationClip stateClip = _clip != null && _clip.name == name ? _clip : new AnimationClip { name = name };
			AnimationState state = new AnimationState { name = name, clip = stateClip };
			_states.Add(state);
			return state;
		}

		public AnimationClip GetClip(string name) { return State(name).clip; }

		public bool Play() { return Play(clip.name); }

		public bool Play(string animation)
		{
			_playing = State(animation);
			_playStart = Time.time;
			return true;
		}

		public void Stop() { _playing = null; }

		public void Stop(string name) { if (_playing != null && _playing.name == name) _playing = null; }

		public bool isPlaying
		{
			get
			{
				if (_playing == null) return false;
				if (_playing.wrapMode == WrapMode.Loop || (_playing.wrapMode == WrapMode.Default && wrapMode == WrapMode.Loop)) return true;
				return Time.time - _playStart < _playing.length / Math.Max(Math.Abs(_playing.speed), 0.001f);
			}
		}

		public bool IsPlaying(string name) { return isPlaying && _playing.name == name; }

		public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		public string playing;

		public void Play(string stateName) { playing = stateName; }

		public void StopPlayback() { playing = null; }
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = AnimationClip.DefaultLength;
	}

	// Plays nothing aloud; it keeps which clip plays and whether it is muted.
	public class AudioSource : Behaviour
	{
		float _playStart;
		bool _playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; }

		// Each clip started, in order, for whoever checks what was heard.
		public readonly List<string> played = new List<string>();

		public bool isPlaying { get { return _playing && clip != null && (loop || Time.time - _playStart < clip.length); } }

		public void Play()
		{
			_playing = true;
			_playStart = Time.time;
			if (clip != null) played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) played.Add(oneShot.name); }

		public void Stop() { _playing = false; }

		public void Pause() { _playing = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }

		public void ClearParticles() { }
	}
}
