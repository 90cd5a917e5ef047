/*
 * Shows a captive sprite inside a cracking shell: category picks the sprite frame for both, and
 * durability from 0 to 3 picks the crack stage, with the shell hidden at zero. SetEgg writes the
 * fields directly and redraws once, without the setters' clamping.
 */
using UnityEngine;

public class Egg : MonoBehaviour {
	public enum EGG_CATEGORY
	 { NONE = -1, SALLY = 0, EDWARD = 1, LEONARD = 2, MAX = 3 } ;

	public const int MAX_EGG_DURABILITY = 3;

	[SerializeField]
	private PackedSprite _prisoner;
	[SerializeField]
	private PackedSprite _shell;
	[SerializeField]
	private int _durability = 0;

	//////////////////////////
	
	private int _curFrame = 0;
	private EGG_CATEGORY _category = EGG_CATEGORY.NONE;
	public EGG_CATEGORY category {
		get {
			return _category;
		}
		set {
			if (_category == value) {
				return;
			}
			
			_category = value;
			
			// Clamped after the equality check, so NONE (-1) is stored as 0 and drawn like SALLY.
			_category = (EGG_CATEGORY)Mathf.Clamp((int)_category, 0, (int)EGG_CATEGORY.MAX);
			UpdateFrame();
		}
	}

	public int durability {
		get {
			return _durability;
		}
		set {
			_durability = value;
			
			_durability = Mathf.Clamp(_durability, 0, MAX_EGG_DURABILITY);
			UpdateFrame();
		}
	}

	//////////////////////////
	
	public void Start () {
	}

	//////////////////////////

	void OnDestroy() {
		_prisoner = null;
		_shell = null;
	}

	public void SetEgg(EGG_CATEGORY eggCategory) {
		_category = eggCategory;
		_durability = MAX_EGG_DURABILITY;
		UpdateFrame();
	}
	
	private void UpdateFrame() {
		_curFrame = (int)_category;
		
		_prisoner.SetFrame(_curFrame);
		
		if (_durability > 0){
			if (!_shell.gameObject.activeSelf) _shell.gameObject.SetActive(true);
			
			// The crack variant is durability minus one: durability 3 uses variant 2 and
			// durability 1 uses variant 0.
			_shell.SetFrame(_curFrame, Mathf.Clamp(_durability, 1, MAX_EGG_DURABILITY) - 1);
		}else {
			if (_shell.gameObject.activeSelf) _shell.gameObject.SetActive(false);
		}
	}
	
	public void AnimBreak() {
		Animation anim = _prisoner.GetComponent<Animation>();
		if (anim != null) {
			anim.Play("Egg");
		}
	}
}
