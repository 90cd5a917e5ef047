// Stand-in for NGUI's UICamera: turns a tap on an object into OnPress(true), OnPress(false) and OnClick messages to it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The UI cameras that are on now; with none, no tap reaches the UI.
	static List<UICamera> Active()
	{
		List<UICamera> cameras = new List<UICamera>();
		foreach (GameObject root in Runtime.Roots)
			foreach (UICamera c in root.GetComponentsInChildren<UICamera>())
				if (c.enabled) cameras.Add(c);
		return cameras;
	}

	// ---- the host's side -------------------------------------------------------------------

	// Taps the object as a finger would; false when the object is not shown or input is off.
	public static bool Tap(GameObject go)
	{
		if (go == null || !go.activeInHierarchy || Active().Count == 0) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// Taps the topmost object whose collider lies under the screen point, through the UI camera
	// drawn last; gives back the tapped object, or null.
	public static GameObject TapAt(Vector2 screen)
	{
		GameObject hit = Hit(screen);
		if (hit != null) Tap(hit);
		return hit;
	}

	// The object a press went down on, the pointer at the last frame, and whether the press moved.
	static GameObject _pressed;
	static Vector3 _lastPointer;
	static bool _dragging;
	static float _lastFrame = -1f;

	// A press that moves drags the object it went down on, as NGUI tells it: OnPress(true) and
	// OnDrag with each move, then OnPress(false) when it lets go. A press that stays put is a tap,
	// which the host sends itself.
	void Update()
	{
		if (Time.time == _lastFrame) return;
		_lastFrame = Time.time;
		Vector3 pointer = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			_pressed = Hit(pointer);
			_lastPointer = pointer;
			_dragging = false;
		}
		else if (Input.GetMouseButton(0) && _pressed != null)
		{
			Vector2 delta = pointer - _lastPointer;
			if (delta == Vector2.zero) return;
			if (!_dragging) _pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			_dragging = true;
			_pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			_lastPointer = pointer;
		}
		else if (_pressed != null)
		{
			if (_dragging) _pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			_pressed = null;
		}
	}

	// The topmost object whose collider lies under the screen point, through the UI camera drawn
	// last, or null.
	static GameObject Hit(Vector2 screen)
	{
		List<UICamera> cameras = Active();
		cameras.Sort((a, b) => Depth(b).CompareTo(Depth(a)));
		foreach (UICamera ui in cameras)
		{
			Camera cam = ui.GetComponent<Camera>() ?? Camera.main;
			if (cam == null) continue;
			Vector3 world = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
			GameObject best = null;
			int bestDepth = int.MinValue;
			foreach (Collider c in Collider.At(world))
			{
				GameObject go = c.gameObject;
				if ((cam.cullingMask & (1 << go.layer)) == 0) continue;
				UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
				if (panel != null && !panel.IsVisible(world)) continue;
				UIWidget widget = go.GetComponent<UIWidget>() ?? go.GetComponentInChildren<UIWidget>();
				int depth = (panel == null ? 0 : panel.depth * 1000) + (widget == null ? 0 : widget.depth);
				if (depth > bestDepth)
				{
					best = go;
					bestDepth = depth;
				}
			}
			if (best != null) return best;
		}
		return null;
	}

	static float Depth(UICamera ui)
	{
		Camera cam = ui.GetComponent<Camera>();
		return cam == null ? 0f : cam.depth;
	}
}
