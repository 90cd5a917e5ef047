// The player's commands: show, tap, touch, drag, type, key, wait, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Player
{
	readonly TextWriter _out;

	public Player(TextWriter output) { _out = output; }

	// Carries out one line; false on quit.
	public bool Do(string line)
	{
		// Words are split on runs of spaces and read by position, so each command needs all its
		// arguments present; a blank line gives no words and is ignored.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "show":
				Show();
				break;
			case "tap":
				// With a third word, "tap path method" calls the script method directly; otherwise
				// the object at the path goes to UICamera.Tap, whose bool picks the reply.
				if (words.Length > 2) TapMethod(words[1], words[2]);
				else _out.WriteLine(UICamera.Tap(Find(words[1])) ? "tapped " + words[1] : "cannot tap " + words[1]);
				break;
			case "touch":
				Touch(Number(words[1]), Number(words[2]));
				break;
			case "drag":
				Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
				break;
			case "type":
				// The text is everything after the first occurrence of the path word in the
				// untrimmed line, so its inner spaces survive the split, e.g. "type A/B hello
				// world" types "hello  world".
				Type(words[1], line.Substring(line.IndexOf(words[1], StringComparison.Ordinal) + words[1].Length).Trim());
				break;
			case "key":
				// The key name is matched case-insensitively, so "escape" gives KeyCode.Escape;
				// one frame then runs so scripts polling Input see the press.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Runtime.Frame();
				break;
			case "wait":
				// Drag advances by 1/60 per step through the same call, so "wait 0.5" runs the
				// same amount as thirty drag steps.
				Runtime.Run(Number(words[1]));
				break;
			case "quit":
				return false;
			default:
				_out.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same on every machine locale; a comma decimal fails
	/// to parse.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// An object by its path of names from a root. Among children of one name, "Name#2" is the
	// third (as `show` writes it); a plain name is the first.
	public static GameObject Find(string path)
	{
		// Leading and trailing slashes are dropped, so "/Root/Child/" and "Root/Child" are the
		// same path. The search starts among Runtime.Roots, and each part narrows to the children
		// of the previous match; the first part that matches nothing gives null.
		string[] parts = path.Trim('/').Split('/');
		List<Transform> level = new List<Transform>();
		foreach (GameObject root in Runtime.Roots) level.Add(root.transform);
		Transform found = null;
		foreach (string part in parts)
		{
			found = Pick(level, part);
			if (found == null) return null;
			level = new List<Transform>();
			foreach (Transform child in found) level.Add(child);
		}
		return found.gameObject;
	}

	static Transform Pick(List<Transform> siblings, string part)
	{
		// LastIndexOf, so only the final '#' splits off the index: "Item#2" is name "Item", index
		// 2.
		int hash = part.LastIndexOf('#');
		string name = hash < 0 ? part : part.Substring(0, hash);
		int index = hash < 0 ? 0 : int.Parse(part.Substring(hash + 1));
		foreach (Transform t in siblings)
			if (t.name == name && index-- == 0) return t;
		return null;
	}

	/// <summary>
	/// Inverse of Find: builds the path root-down by recursion, suffixing a name with its position
	/// among same-named siblings and leaving it off for the first, so Find(PathOf(t)) gives back t
	/// while the hierarchy is unchanged.
	/// </summary>
	public static string PathOf(Transform t)
	{
		List<Transform> siblings = new List<Transform>();
		// A root has no parent, so its siblings are Runtime.Roots, the same list Find starts from.
		if (t.parent == null) siblings.AddRange(Runtime.Roots.Select(r => r.transform));
		else foreach (Transform s in t.parent) siblings.Add(s);
		int index = siblings.Where(s => s.name == t.name).ToList().IndexOf(t);
		string name = index > 0 ? t.name + "#" + index : t.name;
		return t.parent == null ? name : PathOf(t.parent) + "/" + name;
	}

	// Runs what a button wired by the editor to the method of the object's script would run.
	void TapMethod(string path, string method)
	{
		GameObject go = Find(path);
		MonoBehaviour target = null;
		// Only an object active in the hierarchy qualifies; its first MonoBehaviour that declares
		// or inherits an instance method of that name, public or not, becomes the target.
		if (go != null && go.activeInHierarchy)
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) { target = mb; break; }
		if (target == null || !UICameraOn())
		{
			_out.WriteLine("cannot tap " + path + " " + method);
			return;
		}
		// Set around the call so a handler reading UIButton.current sees this object's button, or
		// null when it has none; it is cleared afterwards.
		UIButton.current = go.GetComponent<UIButton>();
		new EventDelegate(target, method).Execute();
		UIButton.current = null;
		_out.WriteLine("tapped " + path + " " + method);
	}

	static bool UICameraOn()
	{
		// A tap is refused unless some UICamera under any root is enabled.
		foreach (GameObject root in Runtime.Roots)
			foreach (UICamera c in root.GetComponentsInChildren<UICamera>())
				if (c.enabled) return true;
		return false;
	}

	void Touch(float x, float y)
	{
		Input.MovePointer(x, y);
		Input.SetButton(0, true);
		// TapAt resolves what is under the point while the button is down, before any frame runs.
		// One frame with the button held and one after release then give polling scripts a full
		// press and release.
		GameObject tapped = UICamera.TapAt(new Vector2(x, y));
		Runtime.Frame();
		Input.SetButton(0, false);
		Runtime.Frame();
		_out.WriteLine("touched " + x + " " + y + (tapped != null ? " (" + PathOf(tapped.transform) + ")" : ""));
	}

	void Drag(float x1, float y1, float x2, float y2)
	{
		Input.MovePointer(x1, y1);
		Input.SetButton(0, true);
		Runtime.Frame();
		// Ten equal steps that end exactly on the end point at i = 10; e.g. from 0,0 to 100,0 the
		// pointer moves 10 per step, with a 1/60 run after each.
		for (int i = 1; i <= 10; i++)
		{
			Input.MovePointer(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
			Runtime.Run(1f / 60f);
		}
		Input.SetButton(0, false);
		Runtime.Frame();
		_out.WriteLine("dragged " + x1 + " " + y1 + " to " + x2 + " " + y2);
	}

	void Type(string path, string text)
	{
		GameObject go = Find(path);
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		// A field without an input of its own takes the typing through the on-screen keyboard the game opened.
		if (input == null && go != null && TouchScreenKeyboard.Type(text))
		{
			_out.WriteLine("typed " + path);
			return;
		}
		if (input == null)
		{
			_out.WriteLine("cannot type into " + path);
			return;
		}
		// The value is set before Submit so the submit handlers read the new text.
		input.value = text;
		input.Submit();
		_out.WriteLine("typed " + path);
	}

	// Each active object that shows something: its path, text or sprite, and screen position.
	public void Show()
	{
		foreach (string line in Screen()) _out.WriteLine(line);
	}

	public static List<string> Screen()
	{
		List<string> lines = new List<string>();
		// Roots are walked depth-first in hierarchy order, so a parent's line comes before its
		// children's, in the order Find counts siblings.
		foreach (GameObject root in Runtime.Roots) Collect(root, lines);
		return lines;
	}

	static void Collect(GameObject go, List<string> lines)
	{
		// The walk stops at an inactive object, so its whole subtree is left out, just as
		// activeInHierarchy would.
		if (!go.activeSelf) return;
		string shown = Shown(go);
		if (shown != null)
		{
			Camera cam = Camera.main;
			// Without a main camera the world position is printed instead of screen coordinates;
			// either is cut to ints, e.g. 12.7 gives 12.
			Vector3 at = cam == null ? go.transform.position : cam.WorldToScreenPoint(go.transform.position);
			lines.Add(PathOf(go.transform) + " " + shown + " @" + (int)at.x + "," + (int)at.y);
		}
		foreach (Transform child in go.transform) Collect(child.gameObject, lines);
	}

	/// <summary>
	/// The first match in this order wins, so an object with both a label and a sprite shows as its
	/// label. The brackets mark the kind: quotes for text, [] for sprite names, {} for an
	/// animation, &lt;&gt; for a texture, and (button) for a button showing nothing else. Null
	/// leaves the object out of the listing, though its children are still walked.
	/// </summary>
	static string Shown(GameObject go)
	{
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled) return "\"" + label.text + "\"";
		UISysFontLabel sysFontLabel = go.GetComponent<UISysFontLabel>();
		if (sysFontLabel != null && sysFontLabel.enabled) return "\"" + sysFontLabel.text + "\"";
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled) return "[" + sprite.spriteName + "]";
		SpriteText text = go.GetComponent<SpriteText>();
		if (text != null) return "\"" + text.Text + "\"";
		PackedSprite packed = go.GetComponent<PackedSprite>();
		// A PackedSprite counts only while enabled, not hidden and playing an animation; the
		// animation's name is what is shown.
		if (packed != null && packed.enabled && !packed.IsHidden() && packed.GetCurAnim() != null) return "{" + packed.GetCurAnim().name + "}";
		UITexture texture = go.GetComponent<UITexture>();
		if (texture != null && texture.enabled) return "<" + Name(texture.mainTexture) + ">";
		if (go.GetComponent<UIButton>() != null) return "(button)";
		return null;
	}

	// A texture by its name; one made at run time (a downloaded picture) has none and shows its size.
	static string Name(Texture texture)
	{
		if (texture == null) return "";
		// E.g. an unnamed 256 by 128 texture shows as <256x128>; no texture at all shows as <>.
		return texture.name.Length > 0 ? texture.name : texture.width + "x" + texture.height;
	}
}
