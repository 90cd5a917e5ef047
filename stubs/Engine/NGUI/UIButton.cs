// Stand-in for NGUI's controls: the button, toggle, input field and progress bar, which answer UICamera's press and click messages.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button whose onClick list is running.
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";
	string _normalSprite = "";
	bool _isEnabled = true;

	// The sprite that shows the button's state.
	UISprite Target { get { return GetComponent<UISprite>(); } }

	public string normalSprite
	{
		get { return _normalSprite; }
		set
		{
			_normalSprite = value;
			if (isEnabled) Show(value);
		}
	}

	// A disabled button ignores taps; its collider is switched with it so taps at a point miss it.
	public bool isEnabled
	{
		get { return enabled && _isEnabled; }
		set
		{
			if (!value) KeepNormalSprite();
			_isEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			Show(value ? _normalSprite : disabledSprite);
		}
	}

	void Show(string sprite)
	{
		UISprite target = Target;
		if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}

	// Before another state shows, the sprite that shows now counts as the normal one, unless the
	// code named one.
	void KeepNormalSprite()
	{
		UISprite target = Target;
		if (_normalSprite == "" && target != null) _normalSprite = target.spriteName;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		if (isPressed) KeepNormalSprite();
		Show(isPressed ? pressedSprite : _normalSprite);
	}

	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIToggle : MonoBehaviour
{
	// The toggles that are enabled now.
	public static List<UIToggle> list = new List<UIToggle>();

	// The toggle whose onChange list is running.
	public static UIToggle current;

	// Toggles of the same group above zero act as radio buttons: one of them is on.
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool _value;

	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			// The others of the group go off (and tell so) before this one is on, as in NGUI.
			if (value && group != 0)
				foreach (UIToggle other in list.ToArray())
					if (other != this && other.group == group) other.value = false;
			_value = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	public bool isChecked { get { return value; } }

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle toggle in list)
			if (toggle.group == group && toggle.value) return toggle;
		return null;
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void OnClick()
	{
		if (!enabled) return;
		// A tap turns a grouped toggle on, and flips one that has no group.
		if (group == 0) value = !value;
		else value = true;
	}
}

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public bool isSelected;
	public string value = "";

	public string text { get { return value; } set { this.value = value; } }

	// Sends the text as the return key does: the field loses focus and onSubmit runs.
	public void Submit()
	{
		isSelected = false;
		EventDelegate.Execute(onSubmit);
	}

	void OnClick() { isSelected = true; }
}

public class UIProgressBar : MonoBehaviour
{
	float _value = 1f;

	public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }
