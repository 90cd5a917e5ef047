/*
 * Drives a bonus-level button on the lobby map: a road sprite, a set of dots, and a set of line
 * sprites that replace the dots once the route is open. Flip and direction choose where the dots
 * and lines sit and which sprite names they take. Every change made through the editor buttons (A,
 * C, D and the arrows) reruns UpdatePosition and UpdateRoadSprite. SetEnable decides which of the
 * base sprite, grade medal and open light are visible, and may start coroutines that wait for
 * NewLobbyControl.isAllReady before animating. Init loads its state from BonusData, and GetData
 * writes that state back.
 */
using UnityEngine;
using System.Collections;

public class HorizontalBonus : HorizontalButton
{
	public enum RoadDirection
	{
		None = 0,
		Right = 1,
		Left = 2,
	}

	[SerializeField]
	private UISprite _road;

	[SerializeField]
	private UISprite[] _dot;

	[SerializeField]
	private UISprite[] _line;

	[SerializeField]
	private UISprite _lightOpen;

	[SerializeField]
	private UISprite _lightMedal;

	[SerializeField]
	private GameObject _dotAnchor;

	[SerializeField]
	private GameObject _lineAnchor;

	[SerializeField]
	private GameObject _anchor;

	private bool _isLineShown = false;
	private int _index;
	private UISprite.Flip _flip;

	[SerializeField]
	private RoadDirection _direction = RoadDirection.None;

	[SerializeField]
	public UISprite _grade;

	private int _medal;

	/// <summary>
	/// The dot anchor and the line anchor are kept mutually exclusive, and the base texture is
	/// refreshed to match the new state.
	/// </summary>
	public bool isLineShown {
		get { return _isLineShown; }
		set {
			_isLineShown = value;
			_dotAnchor.SetActive(!_isLineShown);
			_lineAnchor.SetActive(_isLineShown);
			UpdateSpriteTexture();
		}
	}

	public int index {
		get { return _index; }
		set { _index = value; }
	}

	/// <summary>
	/// Only the road sprite is flipped here. Dots and lines follow the new flip only after
	/// UpdatePosition and UpdateRoadSprite run.
	/// </summary>
	public UISprite.Flip flip {
		get { return _flip; }
		set {
			_flip = value;
			_road.flip = _flip;
		}
	}

	/// <summary>
	/// The anchor and each dot get the opposite angle, so they stay upright while _rotate turns.
	/// For example, setting 90 on z gives the anchor -90. Lines are not counter-rotated.
	/// </summary>
	public override Vector3 rotate {
		get { return _rotate.localEulerAngles; }
		set {
			_rotate.localEulerAngles = value;
			_anchor.transform.localEulerAngles = -value;
			foreach (UISprite dot in _dot) {
				dot.transform.localEulerAngles = -value;
			}
		}
	}

	public RoadDirection direction {
		get { return _direction; }
		set { _direction = value; }
	}

	/// <summary>
	/// Layer order from bottom to top: road at value, then dots and lines at +1, the button sprite
	/// at +2, the open light at +3, the grade at +4 and the medal light at +5. The getter returns
	/// the road's depth, which is the base value.
	/// </summary>
	public override int depth {
		get { return _road.depth; }
		set {
			foreach (UISprite dot in _dot) {
				dot.depth = value + 1;
			}
			foreach (UISprite line in _line) {
				line.depth = value + 1;
			}
			_road.depth = value;
			sprite.depth = value + 2;
			_lightOpen.depth = value + 3;
			_grade.depth = value + 4;
			_lightMedal.depth = value + 5;
		}
	}

	/// <summary>
	/// Returning early on the same name avoids rerunning MakePixelPerfect.
	/// </summary>
	public string grade {
		get { return _grade.spriteName; }
		set {
			if (_grade.spriteName == value) {
				return;
			}

			_grade.spriteName = value;
			_grade.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Values 1 to 3 map to medal sprites in reverse numbering. Any other value is stored but
	/// leaves the current grade sprite unchanged. SetEnable treats any value above zero as having a
	/// medal.
	/// </summary>
	public int medal {
		get { return _medal; }
		set {
			_medal = value;
			switch (_medal) {
			case 1:	grade = "map_num_bg_medal3"; break;
			case 2:	grade = "map_num_bg_medal2"; break;
			case 3:	grade = "map_num_bg_medal1"; break;
			default: break;
			}
		}
	}

	/// <summary>
	/// Each flip case mirrors the Nothing layout: Horizontally negates x, Vertically negates y, and
	/// Both negates both. _line[3] is moved only for Left or Right; with None it stays where it
	/// was, and UpdateRoadSprite hides it. Both arrays need at least four entries.
	/// </summary>
	public void UpdatePosition()
	{
		switch (flip) {
		case UISprite.Flip.Nothing:
			_road.transform.localPosition = new Vector3(-50f, 50f, 0f);
			_dot[0].transform.localPosition = new Vector3(10f, -23f);
			_dot[1].transform.localPosition = new Vector3(-14f, -14f);
			_dot[2].transform.localPosition = new Vector3(-22f, 10f);
			_dot[3].transform.localPosition = new Vector3(-38f, 30f);

			_line[0].transform.localPosition = new Vector3(25f, -25f);
			_line[1].transform.localPosition = new Vector3(-16f, -12f);
			_line[2].transform.localPosition = new Vector3(-29f, 28f);
			switch (_direction) {
			case RoadDirection.Left: _line[3].transform.localPosition = new Vector3(-68f, 29f); break;
			case RoadDirection.Right: _line[3].transform.localPosition = new Vector3(-68f, 41f); break;
			default: break;
			}
			break;

		case UISprite.Flip.Horizontally:
			_road.transform.localPosition = new Vector3(50f, 50f, 0f);
			_dot[0].transform.localPosition = new Vector3(-10f, -23f);
			_dot[1].transform.localPosition = new Vector3(14f, -14f);
			_dot[2].transform.localPosition = new Vector3(22f, 10f);
			_dot[3].transform.localPosition = new Vector3(38f, 30f);

			_line[0].transform.localPosition = new Vector3(-25f, -25f);
			_line[1].transform.localPosition = new Vector3(16f, -12f);
			_line[2].transform.localPosition = new Vector3(29f, 28f);

			switch (_direction) {
			case RoadDirection.Left: _line[3].transform.localPosition = new Vector3(68f, 29f); break;
			case RoadDirection.Right: _line[3].transform.localPosition = new Vector3(68f, 41f); break;
			default: break;
			}
			break;

		case UISprite.Flip.Vertically:
			_road.transform.localPosition = new Vector3(-50f, -50f, 0f);
			_dot[0].transform.localPosition = new Vector3(10f, 23f);
			_dot[1].transform.localPosition = new Vector3(-14f, 14f);
			_dot[2].transform.localPosition = new Vector3(-22f, -10f);
			_dot[3].transform.localPosition = new Vector3(-38f, -30f);

			_line[0].transform.localPosition = new Vector3(25f, 25f);
			_line[1].transform.localPosition = new Vector3(-16f, 12f);
			_line[2].transform.localPosition = new Vector3(-29f, -28f);

			switch (_direction) {
			case RoadDirection.Left: _line[3].transform.localPosition = new Vector3(-68f, -29f); break;
			case RoadDirection.Right: _line[3].transform.localPosition = new Vector3(-68f, -41f); break;
			default: break;
			}
			break;

		case UISprite.Flip.Both:
			_road.transform.localPosition = new Vector3(50f, -50f, 0f);
			_dot[0].transform.localPosition = new Vector3(-10f, 23f);
			_dot[1].transform.localPosition = new Vector3(14f, 14f);
			_dot[2].transform.localPosition = new Vector3(22f, -10f);
			_dot[3].transform.localPosition = new Vector3(38f, -30f);

			_line[0].transform.localPosition = new Vector3(-25f, 25f);
			_line[1].transform.localPosition = new Vector3(16f, 12f);
			_line[2].transform.localPosition = new Vector3(29f, -28f);

			switch (_direction) {
			case RoadDirection.Left: _line[3].transform.localPosition = new Vector3(68f, -29f); break;
			case RoadDirection.Right: _line[3].transform.localPosition = new Vector3(68f, -41f); break;
			default: break;
			}
			break;

		default:break;
		}
	}

	/// <summary>
	/// The base name comes from the button sprite name. A name ending in "_abc" is cut at its first
	/// underscore, so "forest_abc" gives "forest". The flip picks the suffix for each line, and
	/// _line[3] is shown only when direction is not None.
	/// </summary>
	public void UpdateRoadSprite()
	{
		string roadName = string.Empty;
		if (spriteName.EndsWith("_abc")) {
			roadName = spriteName.Substring(0, spriteName.IndexOf("_"));
		} else {
			roadName = spriteName;
		}

		switch (_flip) {
		case UISprite.Flip.Nothing:
			_line[0].spriteName = roadName + "_SIWO";
			_line[1].spriteName = roadName + "_EINO";
			_line[2].spriteName = roadName + "_SIWO";
			switch (_direction) {
			case RoadDirection.None:
				_line[3].gameObject.SetActive(false);
				break;
			case RoadDirection.Left:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_SIEO";
				break;
			case RoadDirection.Right:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_EINO";
				break;
			default:break;
			}
			break;

		case UISprite.Flip.Vertically:
			_line[0].spriteName = roadName + "_NIWO";
			_line[1].spriteName = roadName + "_SIEO";
			_line[2].spriteName = roadName + "_NIWO";
			switch (_direction) {
			case RoadDirection.None:
				_line[3].gameObject.SetActive(false);
				break;
			case RoadDirection.Left:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_EINO";
				break;
			case RoadDirection.Right:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_SIEO";
				break;
			default:break;
			}
			break;

		case UISprite.Flip.Horizontally:
			_line[0].spriteName = roadName + "_SIEO";
			_line[1].spriteName = roadName + "_NIWO";
			_line[2].spriteName = roadName + "_SIEO";
			switch (_direction) {
			case RoadDirection.None:
				_line[3].gameObject.SetActive(false);
				break;
			case RoadDirection.Left:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_SIWO";
				break;
			case RoadDirection.Right:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_NIWO";
				break;
			default:break;
			}
			break;

		case UISprite.Flip.Both:
			_line[0].spriteName = roadName + "_EINO";
			_line[1].spriteName = roadName + "_SIWO";
			_line[2].spriteName = roadName + "_EINO";
			switch (_direction) {
			case RoadDirection.None:
				_line[3].gameObject.SetActive(false);
				break;
			case RoadDirection.Left:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_NIWO";
				break;
			case RoadDirection.Right:
				_line[3].gameObject.SetActive(true);
				_line[3].spriteName = roadName + "_SIWO";
				break;
			default:break;
			}
			break;

		default:break;
		}

		// In the "_abc" variant the dot letters cycle a, b, c, so four dots get a, b, c, a.
		// Resetting alpha to 1 undoes any fade left by ConnectLine.
		if (spriteName.EndsWith("_abc")) {
			int dotIndex = 0;
			foreach (UISprite dot in _dot) {
				dot.spriteName = roadName + "_dot_" + (char)('a' + dotIndex);
				dot.alpha = 1f;
				dot.MakePixelPerfect();
				if (dotIndex < 2) {
					dotIndex++;
				} else {
					dotIndex = 0;
				}
			}
		} else {
			foreach (UISprite dot in _dot) {
				dot.spriteName = roadName + "_dot";
				dot.alpha = 1f;
				dot.MakePixelPerfect();
			}
		}
	}

	public override void UpdateSpriteTexture()
	{
		if (isLineShown) {
			SetSpriteTexture("bonus_button_open");
		} else {
			SetSpriteTexture("bonus_button");
		}
	}

	/// <summary>
	/// Enabling means the line is shown. With no medal, the base sprite and the open light appear.
	/// With a medal, the grade shows as it is, unless this level was the one just played and the
	/// player has returned to the lobby. In that case, a completed run that beat prevGrade keeps
	/// the base sprite and plays the grade effect; otherwise the grade shows and the light sweep
	/// plays. Disabled buttons show only the base sprite.
	/// </summary>
	public override void SetEnable(bool enable)
	{
		isLineShown = enable;
		if (isLineShown) {
			if (medal > 0) {
				if (NewStageLevelTool.instance == null) {
					LPCommon.PlayInfo info = LPCommon.instance.playInfo[GameMode.Bonus];
					if (info != null && info.selectLevel == index && LPCommon.instance.hasCameBackLobby) {
						if (info.isCompleteLevel && info.prevGrade < medal) {
							sprite.gameObject.SetActive(true);
							_grade.gameObject.SetActive(false);
							_lightMedal.gameObject.SetActive(false);
							ShowGradeEffect();
						} else {
							sprite.gameObject.SetActive(false);
							_grade.gameObject.SetActive(true);
							ShowLightEffect();
						}
					} else {
						sprite.gameObject.SetActive(false);
						_grade.gameObject.SetActive(true);
						_lightMedal.gameObject.SetActive(false);
					}
				} else {
					sprite.gameObject.SetActive(false);
					_grade.gameObject.SetActive(true);
					_lightMedal.gameObject.SetActive(false);
				}
				_lightOpen.gameObject.SetActive(false);
			} else {
				sprite.gameObject.SetActive(true);
				_grade.gameObject.SetActive(false);
				_lightMedal.gameObject.SetActive(false);
				_lightOpen.gameObject.SetActive(true);
			}
		} else {
			sprite.gameObject.SetActive(true);
			_grade.gameObject.SetActive(false);
			_lightMedal.gameObject.SetActive(false);
			_lightOpen.gameObject.SetActive(false);
		}
	}

	public void ShowGradeEffect()
	{
		StartCoroutine("_showGradeEffect");
	}

	private IEnumerator _showGradeEffect()
	{
		// Polls once per frame until the lobby is ready, then waits two more seconds.
		if (!NewLobbyControl.instance.isAllReady) {
			while (!NewLobbyControl.instance.isAllReady) {
				yield return null;
			}
		}

		yield return new WaitForSeconds(2.0f);

		// The grade appears and its "medal" clip starts. The base sprite stays for 0.3 s longer
		// and is hidden only after the open effect begins.
		_grade.gameObject.SetActive(true);
		Animation ani = _grade.GetComponent<Animation>();
		if (ani) {
			ani.Play("medal");
		}
		yield return new WaitForSeconds(0.3f);
		ShowOpenEffect();
		sprite.gameObject.SetActive(false);
	}

	public void ShowLightEffect()
	{
		StartCoroutine("_showLightEffect");
	}

	private IEnumerator _showLightEffect()
	{
		if (!NewLobbyControl.instance.isAllReady) {
			while(!NewLobbyControl.instance.isAllReady) {
				yield return null;
			}
		}

		yield return new WaitForSeconds(2.0f);

		_lightMedal.gameObject.SetActive(true);
		Animation ani = _lightMedal.GetComponent<Animation>();
		if (ani != null) {
			ani.Play("medal_light");
			// Hides the light after the clip's full length. Without an Animation component, it is
			// hidden immediately.
			yield return new WaitForSeconds(ani["medal_light"].length);
		}

		_lightMedal.gameObject.SetActive(false);
	}

	/// <summary>
	/// _isLineShown is set only after the fade finishes, and directly rather than through the
	/// setter, so the anchors stay as the coroutine left them. Then next runs.
	/// </summary>
	public void ConnectLine(float time, System.Action next)
	{
		StartCoroutine(_connectLine(time, ()=>{
			_isLineShown = true;
			if (next != null) {
				next();
			}
		}));
	}

	private IEnumerator _connectLine(float time, System.Action next)
	{
		// Both anchors are switched on so the dots and lines can crossfade, and the open texture
		// replaces whatever UpdateSpriteTexture chose from the old state.
		UpdateSpriteTexture();
		SetSpriteTexture("bonus_button_open");
		_dotAnchor.SetActive(true);
		_lineAnchor.SetActive(true);

		float alpha = 0f;

		// Steps are 0.2 s apart. For example, time=1 gives unit 5 and delta 0.2, so five steps.
		// Any time of 0.2 or less gives unit 0.2 and delta 5, so the loop runs once.
		float unit = time > 0.2f ? time / 0.2f : 0.2f;
		float delta = 1f / unit;
		
		while (alpha < 1f) {
			alpha += delta;
			for (int i=0; i<_line.Length; i++) {
				_line[i].alpha = alpha;
			}

			for (int i=0; i<_dot.Length; i++) {
				_dot[i].alpha = 1f - alpha;
			}

			yield return new WaitForSeconds(0.2f);
		}

		// After the fade the dots are removed and the open light marks the finished route.
		_dotAnchor.SetActive(false);
		_lightOpen.gameObject.SetActive(true);

		if (next != null) {
			next();
		}
	}

	/// <summary>
	/// Besides the base reset, this restores full scale and road opacity.
	/// </summary>
	public override void InitButtonAnim()
	{
		base.InitButtonAnim();
		transform.localScale = Vector3.one;
		_road.alpha = 1f;
	}

	/// <summary>
	/// Runs the base cleanup first, then drops this class's serialized references.
	/// </summary>
	private void OnDestroy()
	{
		base.OnDestroy();
		_lightOpen = null;
		_lightMedal = null;
		_grade = null;
		_road = null;
		_line = null;
		_dot = null;
		_dotAnchor = null;
		_lineAnchor = null;
		_anchor = null;
	}

	/// <summary>
	/// The level number from the data becomes index. The layout is recomputed only when data is
	/// present, but scale is reset either way.
	/// </summary>
	override public void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
	{
		base.Init(data, anchor, control);
		if (data != null) {
			BonusData add = (BonusData)data;
			index = add.level;
			flip = add.flip;
			medal = add.medal;
			direction = add.direction;

			UpdatePosition();
			UpdateRoadSprite();
		}
		gameObject.transform.localScale = Vector3.one;
	}

	override public LobbyData MakeNewData()
	{
		return new BonusData();
	}

	/// <summary>
	/// The level is derived from the stage, so stage index 0 saves 10001. Medal is not written
	/// here.
	/// </summary>
	override public LobbyData GetData()
	{
		BonusData data = (BonusData)base.GetData();
		data.level = 10001 + _stage.Index;
		data.flip = flip;
		data.direction = direction;

		return data;
	}

	/// <summary>
	/// Input is blocked before the coroutine starts, so repeated clicks are ignored. This class
	/// does not clear the flag.
	/// </summary>
	public void OnButtonClickedBonus()
	{
		Logger.Log("OnButtonClickedBonus");
		if (NewStageLevelTool.instance == null && !NewLobbyControl.instance.blockInput) {
			NewLobbyControl.instance.blockInput = true;
			StartCoroutine(OnPlayBonus());
		}
	} 

	private IEnumerator OnPlayBonus()
	{
		Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);

		// Plays the default clip and waits the length of "button_press" before making the request.
		Animation ani = _anchor.GetComponent<Animation>();
		if (ani) {
			ani.Play();
			yield return new WaitForSeconds(ani["button_press"].length);
		}

		if (_stage != null) {
			// An open route requests the main bonus level, otherwise the reward level. The current
			// medal is saved as prevGrade, which SetEnable compares against when the player comes
			// back.
			if (isLineShown) {
				_stage.RequestPlayBonusLevelMain(index);
			} else {
				_stage.RequestPlayBonusLevelReward(index);
			}

			LPCommon.instance.playInfo[GameMode.Bonus].prevGrade = medal;
		}
	}

	/// <summary>
	/// Cycles Nothing, Horizontally, Vertically, Both, then back to Nothing.
	/// </summary>
	public override void OnButtonC()
	{
		switch (flip) {
		case UISprite.Flip.Nothing:		flip = UISprite.Flip.Horizontally;			break;
		case UISprite.Flip.Horizontally:flip = UISprite.Flip.Vertically;			break;
		case UISprite.Flip.Vertically:	flip = UISprite.Flip.Both;					break;
		case UISprite.Flip.Both:		flip = UISprite.Flip.Nothing;				break;
		default:break;
		}

		UpdatePosition();
		UpdateRoadSprite();
		Logger.Log("sprite.flip = " + sprite.flip);
	}

	/// <summary>
	/// Cycles None, Left, Right. OnButtonA steps through the same cycle in reverse.
	/// </summary>
	public override void OnButtonD()
	{
		switch (direction) {
		case RoadDirection.None:		direction = RoadDirection.Left;		break;
		case RoadDirection.Left:		direction = RoadDirection.Right;	break;
		case RoadDirection.Right:		direction = RoadDirection.None;		break;
		default:break;
		}

		UpdatePosition();
		UpdateRoadSprite();
	}

	public override void OnButtonA()
	{
		switch (direction) {
		case RoadDirection.None:		direction = RoadDirection.Right;	break;
		case RoadDirection.Left:		direction = RoadDirection.None;		break;
		case RoadDirection.Right:		direction = RoadDirection.Left;		break;
		default:break;
		}

		UpdatePosition();
		UpdateRoadSprite();
	}

	/// <summary>
	/// Adds 90 degrees and wraps at 360, so 270 becomes 0. OnButtonRightArrow subtracts and wraps
	/// the other way, so 0 becomes 270.
	/// </summary>
	public override void OnButtonLeftArrow()
	{
		float eulerAngleZ = rotate.z;
		eulerAngleZ += 90f;

		if (eulerAngleZ >= 360f) {
			eulerAngleZ -= 360f;
		}

		rotate = new Vector3(0f, 0f, eulerAngleZ);
		UpdatePosition();
		UpdateRoadSprite();
	}

	public override void OnButtonRightArrow()
	{
		float eulerAngleZ = rotate.z;
		eulerAngleZ -= 90f;

		if (eulerAngleZ < 0f) {
			eulerAngleZ += 360f;
		}

		rotate = new Vector3(0f, 0f, eulerAngleZ);
		UpdatePosition();
		UpdateRoadSprite();
	}

	public override void Update()
	{
	}

	public override void ShowOpenEffect()
	{
		StartCoroutine("_showOpenEffect");
	}

	/// <summary>
	/// Waits one frame, plays the medal sound, then takes pooled object 10 from the flyweights. The
	/// object is placed at this button's origin with unit scale, its sprite animation is restarted,
	/// and the coroutine waits until it stops before returning the object to the pool.
	/// </summary>
	private IEnumerator _showOpenEffect()
	{
		yield return null;
		Speaker.instance.Play(SoundTags.IG_FX_MEDAL);

		if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights) {
			GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(10);
			if (go != null) {
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				UISprite sp = go.GetComponent<UISprite>();
				sp.ParentHasChanged();

				UISpriteAnimation sa = go.GetComponent<UISpriteAnimation>();
				sa.Reset();
				while (sa.isPlaying) {
					yield return null;
				}

				sa.StopAnimation();
			} else {
				Logger.Log("HorizontalMedalEffect is null !!!!!!!!!!!!!!!!!!!!");
			}

			if (NewLobbyControl.instance.flyweights) {
				NewLobbyControl.instance.flyweights.Release(go);
			}
		}
	}
}
