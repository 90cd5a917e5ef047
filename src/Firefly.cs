/*
 * Shows a firefly whose glow level from 0 to 2 selects sprite frame 0 or 1 and turns the light
 * object on only at full glow. Damage swaps the sprite for a damaged object and stops wing
 * flapping. StirWings starts a loop that briefly flaps the wings every 6 seconds.
 */
using UnityEngine;
using System.Collections;

public class Firefly : MonoBehaviour {
	private const int MaxLighten = 2;

	[SerializeField]
	private GameObject _goLight;
	[SerializeField]
	private PackedSprite _sprite;
	[SerializeField]
	private GameObject _damaged;

	private int _lighten = 0;
	private bool _isDamaged = false;
	private int _curFrame = -1;
	public int curFrame {
		get {
			return _curFrame;
		}
		set {
			if (_curFrame == value) return; _curFrame = value;

			_sprite.SetFrame (_curFrame);
		}
	}

	//발광하기
	public int lighten
	{
		get
		{
			return _lighten;
		}
		
		set
		{
			_lighten = value;
			
			// Out-of-range values are clamped, so 5 becomes 2 and turns the light on.
			_lighten = Mathf.Clamp(_lighten, 0, MaxLighten);
			
			// 발광
			if (_lighten > 0) {
				curFrame = 1;
			} else {
				curFrame = 0;
			}
			
			// 섬광
			if (_lighten == MaxLighten) {
				_goLight.SetActive(true);
			} else {
				_goLight.SetActive(false);
			}
		}
	}
	
	public bool isFullLighten {
		get {
			return _lighten == MaxLighten;
		}
	}
	
	public bool isDamaged {
		get {
			return _isDamaged;
		}
		set {
			_isDamaged = value;
			
			StopCoroutine("_stirWings");
			
			_sprite.gameObject.SetActive(!_isDamaged);
			_damaged.SetActive(_isDamaged);
		}
	}

	//////////////////////////////////////////////

	public void OnDestroy() {
		_goLight = null;
		_sprite = null;
		_damaged = null;
	}

	public void StirWings() {
		StopCoroutine("_stirWings");
		StartCoroutine(_stirWings());
	}
	
	IEnumerator _stirWings() {
		//날개 파닥 파닥
		yield return new WaitForSeconds(6f);
		
		// Shows the second variant of the current frame for 0.1 seconds, then restarts the
		// coroutine by name for the next flap.
		_sprite.SetFrame(_curFrame, 1);
		yield return new WaitForSeconds(0.1f);
		
		_sprite.SetFrame(_curFrame, 0);
		
		StartCoroutine("_stirWings");
	}
}
