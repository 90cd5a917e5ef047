/*
 * Drives three groups of animations (Animation, UISpriteAnimation, PackedSprite) from float keys
 * that can be set or animated. Each frame Update truncates each key to int and passes it to the
 * matching property only when it changed. A key of k from 1 to N activates and restarts element
 * k-1 of its group. A key of 0 restores every element to the active state recorded in Awake and
 * leaves it stopped. OnEnable reapplies that recorded state through Init.
 */
using UnityEngine;

public class LPAnimation : MonoBehaviour {

	[SerializeField]
	private Animation[] _anims = null;
	/// <summary>
	/// Filled in Awake with each animation's activeSelf at load, index for index with _anims; stays
	/// null when _anims is empty.
	/// </summary>
	private bool[] _isAnimShown = null;
	[SerializeField]
	private UISpriteAnimation[] _spriteAnims = null;
	private bool[] _isSpriteAnimShown = null;
	[SerializeField]
	private PackedSprite[] _packedAnims = null;
	private bool[] _isPackedAnimShown = null;
	
	/// <summary>
	/// Truncated to int in Update, so 1.9 selects key 1.
	/// </summary>
	public float animKey;
	/// <summary>
	/// Starts at -1 so the first Update with animKey 0 still differs and runs the restore branch.
	/// </summary>
	private int _curAnimKey = -1;
	public int curAnimKey {
		get {
			return _curAnimKey;
		}
		set {
			if (_curAnimKey != value) {
				// With no animations the key stays -1, so Update calls this setter every frame and
				// it returns here each time.
				if (_anims.Length == 0) {
					_curAnimKey = -1;
					return;
				}
				// Upper bound is Length because key k selects element k-1; with 3 animations, 7
				// clamps to 3 and plays _anims[2], and a negative key clamps to 0.
				int clampedAnimKey = Mathf.Clamp (value, 0, _anims.Length);
				// Keeps an out-of-range key from replaying the current clip, e.g. keys 3 then 7
				// both clamp to 3.
				if (clampedAnimKey == _curAnimKey) {
					return;
				}
				_curAnimKey = clampedAnimKey;
				int curAnimKeyIndex = _curAnimKey - 1;
				if (curAnimKeyIndex >= 0) {
					Animation currentAnim = _anims [curAnimKeyIndex];
					if(!currentAnim.gameObject.activeSelf){
						currentAnim.gameObject.SetActive(true);
					}
					if (currentAnim != null) {
						// Stopping first makes a clip that is already running start over.
						currentAnim.Stop ();
						currentAnim.Play ();
					}
				} else {
					// Key 0 gives index -1 and lands here, the same restore that Init runs for
					// this group.
					if (_isAnimShown.Length > 0) {
						for (int i = 0; i < _isAnimShown.Length; i++) {
							if (_anims.Length > i) {
								_anims [i].gameObject.SetActive (_isAnimShown [i]);
								if (_isAnimShown [i]) {
									_anims [i].Play ();
									_anims [i].Stop ();
								}
							}
						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Same key scheme for UISpriteAnimation; selecting one stops it and calls Reset.
	/// </summary>
	public float spriteAnimKey;
	private int _curSpriteAnimKey = -1;
	public int curSpriteAnimKey {
		get {
			return _curSpriteAnimKey;
		}
		set {
			if (_curSpriteAnimKey != value) {
				if (_spriteAnims.Length == 0) {
					_curSpriteAnimKey = -1;
					return;
				}
				int clampedSpriteAnimKey = Mathf.Clamp (value, 0, _spriteAnims.Length);
				if (clampedSpriteAnimKey == _curSpriteAnimKey) {
					return;
				}
				_curSpriteAnimKey = clampedSpriteAnimKey;
				int curSpriteAnimKeyIndex = _curSpriteAnimKey - 1;
				if (curSpriteAnimKeyIndex >= 0) {
					UISpriteAnimation anim = _spriteAnims [curSpriteAnimKeyIndex];
					if(!anim.gameObject.activeSelf){
						anim.gameObject.SetActive(true);
					}
					if (anim != null) {
						anim.StopAnimation();
						anim.Reset ();
					}
				} else {
					if (_isSpriteAnimShown.Length > 0) {
						for (int i = 0; i < _isSpriteAnimShown.Length; i++) {
							if (_spriteAnims.Length > i) {
								_spriteAnims [i].gameObject.SetActive (_isSpriteAnimShown [i]);
								if (_isSpriteAnimShown [i]) {
									_spriteAnims[i].Reset();
									_spriteAnims[i].StopAnimation();
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same key scheme for PackedSprite; selecting one plays its animation 0.
	/// </summary>
	public float packedAnimKey;
	private int _curPackedAnimKey = -1;
	public int curPackedAnimKey{
		get{
			return _curPackedAnimKey;
		}
		set {
			if(_curPackedAnimKey != value){
				if(_packedAnims.Length == 0){
					_curPackedAnimKey = -1;
					return;
				}
				int clampedPackedAnimKey = Mathf.Clamp(value,0,_packedAnims.Length);
				if(clampedPackedAnimKey == _curPackedAnimKey){
					return;
				}
				_curPackedAnimKey = clampedPackedAnimKey;
				int curPackedAnimKeyIndex = _curPackedAnimKey - 1;
				if(curPackedAnimKeyIndex >= 0){
					PackedSprite anim = _packedAnims [curPackedAnimKeyIndex];
					if(!anim.gameObject.activeSelf){
						anim.gameObject.SetActive(true);
					}
					if(anim != null){
						anim.PlayAnim (0);
					}
				}else{
					if(_isPackedAnimShown.Length > 0){
						for(int i = 0; i < _isPackedAnimShown.Length;i ++){
							if(_packedAnims.Length > i){
								_packedAnims[i].gameObject.SetActive(_isPackedAnimShown[i]);
								if(_isPackedAnimShown[i]){
									_packedAnims[i].StopAnim();
									_packedAnims[i].SetFrame(0,0);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Records the initial active state of every element before any key is applied; the flag array
	/// of an empty group stays null.
	/// </summary>
	public void Awake(){
		int i = 0;
		if(_anims.Length > 0){
			_isAnimShown = new bool[_anims.Length];
			for (i = 0; i < _anims.Length; i++) {
				_isAnimShown[i] = _anims[i].gameObject.activeSelf;
			}
		}
		if(_spriteAnims.Length > 0){
			_isSpriteAnimShown = new bool[_spriteAnims.Length];
			for (i = 0; i < _spriteAnims.Length; i++) {
				_isSpriteAnimShown[i] = _spriteAnims[i].gameObject.activeSelf;
			}
		}
		if(_packedAnims.Length > 0){
			_isPackedAnimShown = new bool[_packedAnims.Length];
			for (i = 0; i < _packedAnims.Length; i++) {
				_isPackedAnimShown[i] = _packedAnims[i].gameObject.activeSelf;
			}
		}
	}

	/// <summary>
	/// Turns the component off, and with it Update, when all three arrays are null or empty.
	/// </summary>
	void Start(){
		if (_anims == null || _anims.Length == 0) {
			if (_spriteAnims == null || _spriteAnims.Length == 0) {
				if (_packedAnims == null || _packedAnims.Length == 0) {
					this.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Re-applies the states recorded in Awake; the null checks cover groups whose flag arrays were
	/// never created.
	/// </summary>
	public void Init(){
		int i = 0;
		if (_isAnimShown != null && _isAnimShown.Length > 0) {
			for (i = 0; i < _isAnimShown.Length; i++) {
				if (_anims.Length > i) {
					_anims[i].gameObject.SetActive(_isAnimShown[i]);
					if(_isAnimShown[i]){
						_anims[i].Play();
						_anims[i].Stop();
					}
				}
			}
		}
		if (_isSpriteAnimShown != null && _isSpriteAnimShown.Length > 0) {
			for (i = 0; i < _isSpriteAnimShown.Length; i++) {
				if (_spriteAnims.Length > i) {
					_spriteAnims[i].gameObject.SetActive(_isSpriteAnimShown[i]);
					if(_isSpriteAnimShown[i]){
						_spriteAnims[i].Reset();
						_spriteAnims[i].StopAnimation();
					}
				}
			}
		}
		if(_isPackedAnimShown != null && _isPackedAnimShown.Length > 0){
			for(i = 0; i < _isPackedAnimShown.Length;i ++){
				if(_packedAnims.Length > i){
					_packedAnims[i].gameObject.SetActive(_isPackedAnimShown[i]);
					if(_isPackedAnimShown[i]){
						_packedAnims[i].StopAnim();
						_packedAnims[i].SetFrame(0,0);
					}
				}
			}
		}
	}

	/// <summary>
	/// The _cur keys are not reset here, so after re-enabling, an unchanged key value does not
	/// replay its animation.
	/// </summary>
	void OnEnable(){
		Init ();
	}

	/// <summary>
	/// Each setter runs only when the truncated key differs from the stored one.
	/// </summary>
	void Update () {
		int currentKey = (int) animKey;
		if (currentKey != curAnimKey)
		{
			curAnimKey = currentKey;
		}
		currentKey = (int)spriteAnimKey;
		if (currentKey != curSpriteAnimKey) {
			curSpriteAnimKey = currentKey;
		}
		currentKey = (int)packedAnimKey;
		if(currentKey != curPackedAnimKey){
			curPackedAnimKey = currentKey;
		}
	}
}
