// Stand-in for the engine's input, cameras and colliders: the host feeds the pointer and keys,
// a camera maps between screen and world, and colliders can be found under a world point.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Backspace, Delete, Comma, Period, A, C, D, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, Return, Escape }

	public static class Input
	{
		static Vector3 _mousePosition;
		static readonly bool[] _held = new bool[3], _down = new bool[3];
		static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; }

		public static Vector3 mousePosition { get { return _mousePosition; } }

		public static bool GetMouseButton(int button) { return _held[button]; }

		public static bool GetMouseButtonDown(int button) { return _down[button]; }

		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

		// ---- the host's side -------------------------------------------------------------------

		public static void MovePointer(float x, float y) { _mousePosition = new Vector3(x, y, 0); }

		public static void SetButton(int button, bool held)
		{
			if (held && !_held[button]) _down[button] = true;
			_held[button] = held;
		}

		public static void PressKey(KeyCode key) { _keysDown.Add(key); }

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) _down[i] = false;
			_keysDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			for (int i = 0; i < 3; i++) _held[i] = false;
			_mousePosition = Vector3.zero;
			TouchScreenKeyboard.Close();
		}
	}

	public enum CameraClearFlags { Skybox, Color, Depth, Nothing }

	// Maps as an orthographic camera does: the screen's height spans twice orthographicSize.
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 1f;
		public float aspect { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject root in Runtime.Roots)
					foreach (Camera c in root.GetComponentsInChildren<Camera>())
					{
						if (!c.enabled) continue;
						if (c.tag == "MainCamera") return c;
						if (first == null) first = c;
					}
				return first;
			}
		}

		public void Render() { }

		float UnitsPerPixel { get { return 2f * orthographicSize / (Screen.height * rect.height); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = UnitsPerPixel;
			Vector3 offset = new Vector3((p.x - Screen.width * (rect.x + rect.width * 0.5f)) * k, (p.y - Screen.height * (rect.y + rect.height * 0.5f)) * k, p.z);
			return transform.position + transform.rotation * offset;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = UnitsPerPixel;
			return new Vector3(local.x / k + Screen.width * (rect.x + rect.width * 0.5f), local.y / k + Screen.height * (rect.y + rect.height * 0.5f), local.z);
		}
	}

	public class Collider : Component
	{
		internal bool _enabled = true;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		internal virtual bool Contains(Vector3 world) { return false; }

		// The enabled colliders of active objects whose area holds the world point (x and y).
		internal static List<Collider> At(Vector3 world)
		{
			List<Collider> hits = new List<Collider>();
			foreach (GameObject root in Runtime.Roots)
				foreach (Collider c in root.GetComponentsInChildren<Collider>())
					if (c._enabled && c.Contains(world)) hits.Add(c);
			return hits;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Contains(Vector3 world)
		{
			Vector3 local = transform.InverseTransformPoint(world) - center;
			return System.Math.Abs(local.x) <= size.x * 0.5f && System.Math.Abs(local.y) <= size.y * 0.5f;
		}
	}

	// The on-screen keyboard: the one the game opened shows until the player types into it and is
	// done.
	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard _open;

		public static bool visible { get { return _open != null; } }

		public string text { get; set; }

		public static TouchScreenKeyboard Open(string text) { return _open = new TouchScreenKeyboard { text = text }; }

		// The player's typing, fed by the host: the text goes into the open keyboard, which closes.
		public static bool Type(string text)
		{
			if (_open == null) return false;
			_open.text = text;
			_open = null;
			return true;
		}

		internal static void Close() { _open = null; }
	}
}
