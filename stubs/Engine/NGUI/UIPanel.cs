// Stand-in for NGUI's panels and layouts: the clipping panel, scroll views that move their content, SpringPanel and UIGrid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public float alpha = 1f;
	// The visible area (centre x, y and size z, w) in the panel's space; a size of zero shows everything.
	public Vector4 baseClipRegion;
	// How far the visible area has moved from baseClipRegion.
	public Vector2 clipOffset;

	public float width { get { return baseClipRegion.z; } }

	public float height { get { return baseClipRegion.w; } }

	public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }

	internal bool clips { get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; } }

	// Whether a world point lies in the visible area.
	internal bool IsVisible(Vector3 world)
	{
		if (!clips) return true;
		Vector3 p = transform.InverseTransformPoint(world);
		return Math.Abs(p.x - baseClipRegion.x - clipOffset.x) <= baseClipRegion.z * 0.5f
			&& Math.Abs(p.y - baseClipRegion.y - clipOffset.y) <= baseClipRegion.w * 0.5f;
	}

	// Moves the content by delta on screen while the visible area stays where it is.
	internal void MoveContent(Vector3 delta)
	{
		transform.localPosition = transform.localPosition + delta;
		clipOffset = clipOffset - (Vector2)delta;
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Vertical;
	public OnDragNotification onDragFinished;
	public Vector3 currentMomentum;
	UIPanel _panel;

	public UIPanel panel
	{
		get
		{
			if (_panel == null) _panel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>();
			return _panel;
		}
	}

	// Scrolls the content to its start: its left or top edge at the visible area's.
	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	// Scrolls to a fraction of the content along the view's movement: 0 shows the left or top
	// end, 1 the right or bottom end.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		Bounds content;
		if (!p.clips || !ContentBounds(out content)) return;
		Vector2 view = new Vector2(p.baseClipRegion.x + p.clipOffset.x, p.baseClipRegion.y + p.clipOffset.y);
		Vector2 half = p.GetViewSize() * 0.5f;
		Vector3 delta = Vector3.zero;
		if (movement == Movement.Horizontal)
		{
			float left = Mathf.Lerp(content.min.x, Mathf.Max(content.max.x - half.x * 2f, content.min.x), x);
			delta.x = (view.x - half.x) - left;
		}
		else
		{
			float top = Mathf.Lerp(content.max.y, Mathf.Min(content.min.y + half.y * 2f, content.max.y), y);
			delta.y = (view.y + half.y) - top;
		}
		p.MoveContent(delta);
	}

	// The area that the widgets under the view cover, in the view's space.
	bool ContentBounds(out Bounds bounds)
	{
		bounds = new Bounds();
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Vector4 d = w.drawingDimensions;
			foreach (Vector3 corner in new[] { new Vector3(d.x, d.y), new Vector3(d.z, d.w) })
			{
				Vector3 local = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) bounds = new Bounds(local, Vector3.zero);
				else bounds.Encapsulate(local);
				any = true;
			}
		}
		return any;
	}

	// A drag begins (its push starts from nothing) or lets go (onDragFinished hears of it).
	public void Press(bool pressed)
	{
		if (!enabled) return;
		if (pressed) currentMomentum = Vector3.zero;
		else if (onDragFinished != null) onDragFinished();
	}

	// Moves the content with the drag along the view's movement; the push adds up in the momentum.
	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		Vector3 move = movement == Movement.Horizontal ? new Vector3(delta.x, 0f, 0f) : new Vector3(0f, delta.y, 0f);
		DisableSpring();
		panel.MoveContent(move);
		currentMomentum = currentMomentum + move;
	}

	public void DisableSpring()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
	}
}

// Passes the drags on its object to its scroll view, by default the one it lies in.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView View { get { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); return scrollView; } }

	void OnPress(bool pressed) { if (enabled && View != null) View.Press(pressed); }

	void OnDrag(Vector2 delta) { if (enabled && View != null) View.Drag(delta); }
}

public class UICenterOnChild : MonoBehaviour { }

// Moves a panel's object toward a target position over frames, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.onFinished = onFinished;
		spring.enabled = true;
		return spring;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived) after = target;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.MoveContent(after - before);
		else transform.localPosition = after;
		if (!arrived) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}

// Places its children in name order, a cell apart, maxPerLine to a line (0: one line).
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		int i = 0;
		foreach (Transform child in children.OrderBy(c => c.name, StringComparer.Ordinal))
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int cell = maxPerLine > 0 ? i % maxPerLine : i;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cell * cellWidth, -line * cellHeight, z)
				: new Vector3(line * cellWidth, -cell * cellHeight, z);
			i++;
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = Screen.height;
}
