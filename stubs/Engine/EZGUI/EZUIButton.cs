// Stand-in for EZGUI's button and progress bar (UIButton and UIProgressBar, named EZUIButton and EZUIProgressBar in this game).
using UnityEngine;

public class EZUIButton : AutoSpriteBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	// The script and method that a tap calls, as the editor stores them.
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	bool _controlIsEnabled = true;
	int _state;

	// A disabled button shows its disabled state and ignores taps.
	public bool controlIsEnabled
	{
		get { return _controlIsEnabled; }
		set
		{
			_controlIsEnabled = value;
			SetState(value ? (int)CONTROL_STATE.NORMAL : (int)CONTROL_STATE.DISABLED);
		}
	}

	public int state { get { return _state; } }

	protected virtual void Awake() { }

	public virtual void SetState(int index) { _state = index; }

	// A press shows the active state until the finger lifts; UICamera sends these messages.
	void OnPress(bool isPressed)
	{
		if (_controlIsEnabled) SetState(isPressed ? (int)CONTROL_STATE.ACTIVE : (int)CONTROL_STATE.NORMAL);
	}

	void OnClick()
	{
		if (_controlIsEnabled && scriptWithMethodToInvoke != null && methodToInvoke != "")
			Runtime.CallByName(scriptWithMethodToInvoke, methodToInvoke, null);
	}
}

public class EZUIProgressBar : MonoBehaviour
{
	float _value;

	public float Value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}
