/*
 * Draws one segment of a road path out of two NGUI sprites: a dot sprite that marks the segment,
 * and a line sprite that fills in as progress moves along it. The category setter picks the
 * sprites and the fill direction. GetPosition maps a progress value from 0 to 1 to a point on the
 * segment. GetNextPosition and GetNextCategory tell the owning HorizontalRoadController where and
 * how to attach the next segment. Init and GetData turn a RoadData into a segment and back again.
 * While the left mouse button is held on a segment, the key handlers pass keyboard edits to the
 * controller, using this segment's index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalRoad : MonoBehaviour
{
	/// <summary>
	/// Owning controller, set by Init. It stays null until then, so every key forwarder checks it
	/// before calling.
	/// </summary>
	private HorizontalRoadController _control;
	private int _index;
	[SerializeField]
	private UISprite _dot;
	[SerializeField]
	private UISprite _line;
	/// <summary>
	/// True for NONE segments, which show progress through the line's alpha. False for the other
	/// categories, which show progress through the line's fill amount.
	/// </summary>
	private bool _isAlphaAnim;
	[SerializeField]
	private RoadCategory _category;
	private string _prefix = string.Empty;
	/// <summary>
	/// Used in GetPosition to get the arc radius (atlas sprite width minus 30), and in
	/// GetNextPosition as a 60-unit shift for turning categories.
	/// </summary>
	private float width = 60;
	/// <summary>
	/// Subtracted from the half size of the sprite in GetNextPosition, so the exit point sits one
	/// unit inside this segment.
	/// </summary>
	private int offset = 1;
	public int index
	{
		get { return _index; }
		set { _index = value; }
	}
	public string prefix
	{
		get { return _prefix; }
		set { _prefix = value; }
	}
	public Vector4 dimensions
	{
		get { return _dot.drawingDimensions; }
	}
	public RoadCategory category
	{
		get { return _category; }
		// _category is assigned before anything else because AttuneToWindow reads it through the
		// getter. _prefix must already be set, since every sprite name is built from it.
		set
		{
			_category = value;
			if (_category == RoadCategory.NONE)
			{
				_isAlphaAnim = true;
				
				_dot.spriteName = _prefix + "_dot";
				_dot.MakePixelPerfect();
				_line.spriteName = _prefix + "_line";
				_line.MakePixelPerfect();
				_line.fillDirection = UISprite.FillDirection.Horizontal;
				_line.invert = false;
			}
			else
			{
				_isAlphaAnim = false;

				// GetSuffix maps each mirrored pair of categories to one sprite name, for example
				// EIWO to WIEO. The invert flags in the switch below then make the line fill in
				// the opposite direction.
				string suffix = GetSuffix(_category);

				_dot.spriteName = _prefix + "_dot_" + suffix;
				_dot.MakePixelPerfect();
				_line.spriteName = _prefix + "_line_" + suffix;
				_line.MakePixelPerfect();
				// Runs after the sprite names are set, so GetAtlasSprite reads the sprite of the
				// new category.
				AttuneToWindow();
				switch (_category)
				{
					case RoadCategory.EAST_OUT:
						_line.fillDirection = UISprite.FillDirection.Horizontal;
						_line.invert = false;
						break;
					case RoadCategory.WEST_IN:
						_line.fillDirection = UISprite.FillDirection.Horizontal;
						_line.invert = false;
						break;
					case RoadCategory.WIEO:
						_line.fillDirection = UISprite.FillDirection.Horizontal;
						_line.invert = false;
						break;
					case RoadCategory.EIWO:
						_line.fillDirection = UISprite.FillDirection.Horizontal;
						_line.invert = true;
						break;
					case RoadCategory.SINO:
						_line.fillDirection = UISprite.FillDirection.Vertical;
						_line.invert = false;
						break;
					case RoadCategory.NISO:
						_line.fillDirection = UISprite.FillDirection.Vertical;
						_line.invert = true;
						break;
					case RoadCategory.EINO:
						_line.fillDirection = UISprite.FillDirection.Radial90RT;
						_line.invert = true;
						break;
					case RoadCategory.NIEO:
						_line.fillDirection = UISprite.FillDirection.Radial90RT;
						_line.invert = false;
						break;
					case RoadCategory.SIEO:
						_line.fillDirection = UISprite.FillDirection.Radial90RB;
						_line.invert = false;
						break;
					case RoadCategory.EISO:
						_line.fillDirection = UISprite.FillDirection.Radial90RB;
						_line.invert = true;
						break;
					case RoadCategory.NIWO:
						_line.fillDirection = UISprite.FillDirection.Radial90LT;
						_line.invert = false;
						break;
					case RoadCategory.WINO:
						_line.fillDirection = UISprite.FillDirection.Radial90LT;
						_line.invert = true;
						break;
					case RoadCategory.SIWO:
						_line.fillDirection = UISprite.FillDirection.Radial90;
						_line.invert = false;
						break;
					case RoadCategory.WISO:
						_line.fillDirection = UISprite.FillDirection.Radial90;
						_line.invert = true;
						break;
				}
			}
		}
	}

	public Vector3 GetGlobalLocation()
	{
		return transform.position;
	}
	public Vector3 GetLocalLocation()
	{
		return transform.localPosition;
	}
	/// <summary>
	/// Only EAST_OUT and WEST_IN segments stretch their dot. It uses this segment's local x and an
	/// x bound of 307, and it must run again whenever localPosition changes, as UpdateMove does.
	/// All other categories put the dot back at the segment origin.
	/// </summary>
	public void AttuneToWindow()
	{
		if (category == RoadCategory.EAST_OUT)
		{
			UISpriteData sprite = _dot.GetAtlasSprite();
			// Example: local x 100 and atlas width 60 give startX 130 and endX 437. offsetX is
			// then 130 - 218 - 100 = -188, and the dot's width becomes 437.
			int startX = (int)transform.localPosition.x + sprite.width/2;
			int endX = startX + 307;
			int offsetX = (startX - endX/2) - (int)transform.localPosition.x;
			_dot.transform.localPosition = new Vector3(offsetX, _dot.transform.localPosition.y, _dot.transform.localPosition.z);
			_dot.width = endX;
		}
		else if (category == RoadCategory.WEST_IN)
		{
			UISpriteData sprite = _dot.GetAtlasSprite();
			// Example: local x 100 and atlas width 60 give startX 70 and width 237. offsetX is
			// then 70 + 118 - 100 = 88.
			int startX = (int)transform.localPosition.x - sprite.width / 2;
			int width = 307 - startX;
			int offsetX = startX + width/2 - (int)transform.localPosition.x;
			_dot.transform.localPosition = new Vector3(offsetX, _dot.transform.localPosition.y, _dot.transform.localPosition.z);
			_dot.width = width;
		}
		else
		{
			_dot.transform.localPosition = Vector3.zero;
		}
	}
	/// <summary>
	/// Keeps only the bits of the current category that fall under the DIRECTION mask, and maps an
	/// outgoing direction to its opposite incoming value. It returns NONE if the current category
	/// has no outgoing direction. Otherwise it combines that incoming value with the requested
	/// direction.
	/// </summary>
	public RoadCategory GetNextCategory(RoadCategory direction)
	{
		RoadCategory tempCategory = RoadCategory.NONE;
		RoadCategory current = category & RoadCategory.DIRECTION;
		switch (current)
		{
			case RoadCategory.EAST_OUT:
				tempCategory = RoadCategory.WEST_IN;
				break;
			case RoadCategory.WEST_OUT:
				tempCategory = RoadCategory.EAST_IN;
				break;
			case RoadCategory.SOUTH_OUT:
				tempCategory = RoadCategory.NORTH_IN;
				break;
			case RoadCategory.NORTH_OUT:
				tempCategory = RoadCategory.SOUTH_IN;
				break;
		}
		if (tempCategory == RoadCategory.NONE)
			return RoadCategory.NONE;

		// Rejects the step when the upper four bits of the incoming value equal the lower four
		// bits of the requested direction.
		if ((((int)tempCategory & 0xF0) >> 4) == ((int)direction & 0x0F))
			return RoadCategory.NONE;
		RoadCategory next = tempCategory | direction;
		return next;
	}
	/// <summary>
	/// Returns the enum name, with mirrored categories renamed to their shared sprite name.
	/// EAST_OUT becomes START and WEST_IN becomes END. For a value that has no enum name,
	/// Enum.GetName returns null and no branch matches, so the result is null.
	/// </summary>
	private string GetSuffix(RoadCategory c)
	{
		string category = Enum.GetName(typeof(RoadCategory), c);
		if (category == "EAST_OUT")
		{
			category = "START";
		}
		else if (category == "WEST_IN")
		{
			category = "END";
		}
		else if (category == "EIWO")
		{
			category = "WIEO";
		}
		else if (category == "NISO")
		{
			category = "SINO";
		}
		else if (category == "NIEO")
		{
			category = "EINO";
		}
		else if (category == "EISO")
		{
			category = "SIEO";
		}
		else if (category == "WINO")
		{
			category = "NIWO";
		}
		else if (category == "WISO")
		{
			category = "SIWO";
		}
		return category;
	}
	/// <summary>
	/// val runs from 0 to 1 along this segment. The result is in the parent's local space and uses
	/// the atlas sprite's size, not the dot width that AttuneToWindow set. NONE and any other
	/// category with no case return localPosition unchanged.
	/// </summary>
	public Vector3 GetPosition(float val)
	{
		UISpriteData sprite = _dot.GetAtlasSprite();
		
		Vector3 pos = transform.localPosition;
		float pi = Mathf.PI / 2.0f;
		// width is 60, so the radius is the atlas width minus 30. For example, 120 gives 90.
		int radius = sprite.width - (int)width / 2;
		switch (_category)
		{
			case RoadCategory.WEST_IN:
			case RoadCategory.WIEO:
			case RoadCategory.EAST_OUT:
				// Example with width 120: val 0 gives x - 60, val 0.5 gives x, and val 1 gives x +
				// 60.
				pos.x = pos.x - sprite.width / 2 + sprite.width * val; ;
				break;
			case RoadCategory.EIWO:
				pos.x = pos.x - sprite.width / 2 + sprite.width * (1.0f - val);
				break;
			case RoadCategory.SINO:
				pos.y = pos.y - sprite.height / 2 + sprite.height * val;
				break;
			case RoadCategory.NISO:
				pos.y = pos.y - sprite.height / 2 + sprite.height * (1.0f - val);
				break;
			// Each arc is a quarter circle around one corner of the sprite, and `pi` holds half of
			// pi. SIWO example, with a 120 by 120 sprite and radius 90: val 0 gives (x + 30, y -
			// 60), and val 1 gives (x - 60, y + 30).
			case RoadCategory.SIWO:
				{
					pos.x -= (sprite.width / 2) - radius * Mathf.Cos(val * pi);
					pos.y -= (sprite.height / 2) - radius * Mathf.Sin(val * pi);
				}
				break;

			// The mirrored category follows the same arc, with 1 - val running it backwards.
			case RoadCategory.WISO:
				{
					pos.x -= (sprite.width / 2) - radius * Mathf.Cos((1.0f - val) * pi);
					pos.y -= (sprite.height / 2) - radius * Mathf.Sin((1.0f - val) * pi);
				}
				break;

			case RoadCategory.SIEO:
				{
					pos.x += (sprite.width / 2) - radius * Mathf.Cos(val * pi);
					pos.y -= (sprite.height / 2) - radius * Mathf.Sin(val * pi);
				}
				break;
			case RoadCategory.EISO:
				{
					pos.x += (sprite.width / 2) - radius * Mathf.Cos((1.0f - val) * pi);
					pos.y -= (sprite.height / 2) - radius * Mathf.Sin((1.0f - val) * pi);
				}
				break;
			case RoadCategory.NIEO:
				{
					pos.x += (sprite.width / 2) - radius * Mathf.Cos(val * pi);
					pos.y += (sprite.height / 2) - radius * Mathf.Sin(val * pi);
				}
				break;
			case RoadCategory.EINO:
				{
					pos.x += (sprite.width / 2) - radius * Mathf.Cos((1.0f - val) * pi);
					pos.y += (sprite.height / 2) - radius * Mathf.Sin((1.0f - val) * pi);
				}
				break;
			case RoadCategory.NIWO:
				{
					pos.x -= (sprite.width / 2) - radius * Mathf.Cos(val * pi);
					pos.y += (sprite.height / 2) - radius * Mathf.Sin(val * pi);
				}
				break;
			case RoadCategory.WINO:
				{
					pos.x -= (sprite.width / 2) - radius * Mathf.Cos((1.0f - val) * pi);
					pos.y += (sprite.height / 2) - radius * Mathf.Sin((1.0f - val) * pi);
				}
				break;

		}
		return pos;
	}
	/// <summary>
	/// Finds the local center of the next segment. The first switch moves from this segment's
	/// center to its exit point, using this sprite's half size. The second switch moves from there
	/// by the next sprite's half size. The next sprite is looked up in the atlas by the same prefix
	/// and suffix rule as the category setter.
	/// </summary>
	public Vector3 GetNextPosition(RoadCategory next)
	{
		string nextCategory = _prefix + "_dot_" + GetSuffix(next);
		UISpriteData sprite = _dot.GetAtlasSprite();
		UISpriteData nextSprite = _dot.atlas.GetSprite(nextCategory);
		Vector3 pos = transform.localPosition;
		switch (category)
		{
			case RoadCategory.WIEO:
			// Example: an EAST_OUT sprite of 120 by 60 at (0, 0) gives the exit (59, 30). A
			// WEST_IN next sprite of 80 by 40 then moves it to (99, 10).
			case RoadCategory.EAST_OUT:
				pos.x += sprite.width / 2 - offset;
				pos.y += sprite.height / 2;
				break;
			case RoadCategory.EIWO:
				pos.x -= sprite.width / 2 - offset;
				pos.y += sprite.height / 2;
				break;
			case RoadCategory.SINO:
				pos.x -= sprite.width / 2;
				pos.y += sprite.height / 2 - offset;
				break;
			case RoadCategory.NISO:
				pos.x -= sprite.width / 2;
				pos.y -= sprite.height / 2 - offset;
				break;

			case RoadCategory.NIEO:
				pos.x += sprite.width / 2 - offset;
				pos.y -= sprite.height / 2 - width;
				break;
			case RoadCategory.EINO:
				pos.x -= sprite.width / 2;
				pos.y += sprite.height / 2 - offset;
				break;
			case RoadCategory.EISO:
				pos.x -= sprite.width / 2;
				pos.y -= sprite.height / 2 - offset;
				break;

			case RoadCategory.SIEO:
				pos.x += sprite.width / 2 - offset;
				pos.y += sprite.height / 2;
				break;
			case RoadCategory.WINO:
				pos.x += sprite.width / 2 - width;
				pos.y += sprite.height / 2 - offset;
				break;
			case RoadCategory.NIWO:
				pos.x -= sprite.width / 2 - offset;
				pos.y -= sprite.height / 2 - width;
				break;
			case RoadCategory.WISO:
				pos.x += sprite.width / 2 - width;
				pos.y -= sprite.height / 2 - offset;
				break;
			case RoadCategory.SIWO:
				pos.x -= sprite.width / 2 - offset;
				pos.y += sprite.height / 2;
				break;
		}
		switch (next)
		{
			case RoadCategory.WEST_IN:
			case RoadCategory.WIEO:
				pos.x += nextSprite.width / 2;
				pos.y -= nextSprite.height / 2;
				break;
			case RoadCategory.EIWO:
				pos.x -= nextSprite.width / 2;
				pos.y -= nextSprite.height / 2;
				break;
			case RoadCategory.SINO:
				pos.x += nextSprite.width / 2;
				pos.y += nextSprite.height / 2;
				break;
			case RoadCategory.NISO:
				pos.x += nextSprite.width / 2;
				pos.y -= nextSprite.height / 2;
				break;

			case RoadCategory.NIEO:
				pos.x += nextSprite.width / 2;
				pos.y -= nextSprite.height / 2;
				break;
			case RoadCategory.EINO:
				pos.x -= nextSprite.width / 2;
				pos.y += nextSprite.height / 2 - width;
				break;

			case RoadCategory.EISO:
				pos.x -= nextSprite.width / 2;
				pos.y -= nextSprite.height / 2;
				break;
			case RoadCategory.SIEO:
				pos.x += nextSprite.width / 2;
				pos.y += nextSprite.height / 2;
				break;
			case RoadCategory.WINO:
				pos.x += nextSprite.width / 2;
				pos.y += nextSprite.height / 2 - width;
				break;

			case RoadCategory.NIWO:
				pos.x -= nextSprite.width / 2 - width;
				pos.y -= nextSprite.height / 2;
				break;
			case RoadCategory.WISO:
				pos.x += nextSprite.width / 2;
				pos.y -= nextSprite.height / 2;
				break;
			case RoadCategory.SIWO:
				pos.x -= nextSprite.width / 2 - width; ;
				pos.y += nextSprite.height / 2;
				break;
		}
		return pos;
	}
	/// <summary>
	/// At 0 or below only the dot shows. From 1 up the line shows, and the dot stays only for
	/// EAST_OUT and WEST_IN. Between the two, both show.
	/// </summary>
	public float value
	{
		get { return _line.fillAmount; }
		set
		{
			if (value <= 0.0f)
			{
				_line.gameObject.SetActive(false);
				_dot.gameObject.SetActive(true);
			}
			else if (value >= 1.0f)
			{
				_line.gameObject.SetActive(true);
				if (category == RoadCategory.EAST_OUT || category == RoadCategory.WEST_IN)
				{
					_dot.gameObject.SetActive(true);
				} else {
					_dot.gameObject.SetActive(false);
				}
			}
			else
			{
				_line.gameObject.SetActive(true);
				_dot.gameObject.SetActive(true);
			}
			// The raw value is stored without clamping. It goes to the alpha for NONE segments and
			// to the fill amount for all others.
			if (!_isAlphaAnim)
			{
				_line.fillAmount = value;
			}
			else
			{
				_line.alpha = value;
			}
		}
	}
	public void OnDestroy()
	{
		_dot = null;
		_line = null;
	}
	/// <summary>
	/// The parent is set before localPosition, so the stored position is read relative to the
	/// controller. _prefix is set before category, because the category setter builds the sprite
	/// names from it. Only NONE segments keep the stored angle.
	/// </summary>
	public void Init(int index, RoadData data, HorizontalRoadController control)
	{
		_index = index;
		_control = control;
		transform.parent = control.transform;
		transform.localScale = Vector3.one;

		transform.localPosition = data.pos;
		_prefix = data.prefix;
		category = (RoadCategory)data.category;
		if (category == RoadCategory.NONE)
		{			
			transform.localEulerAngles = data.angle;
		}
		else
		{
			transform.localEulerAngles = Vector3.zero;
		}
		// Lets both widgets update after the reparenting above.
		_dot.ParentHasChanged();
		_line.ParentHasChanged();
		// When the stage tool is present, the segment gets an up-to-date widget collider so it can
		// take clicks. Its drag-scroll is turned off.
		if (NewStageLevelTool.instance != null)
		{
			BoxCollider col = GetComponent<BoxCollider>();
			if (col == null)
			{
				NGUITools.AddWidgetCollider(gameObject);
			}
			else
			{
				NGUITools.UpdateWidgetCollider(gameObject);
			}
			UIDragScrollView sv = GetComponent<UIDragScrollView>();
			if (sv != null)
			{
				sv.enabled = false;
			}
		}
	}
	/// <summary>
	/// Mirrors Init: it saves the prefix, the category, the local position and the angle, so Init
	/// can rebuild the segment.
	/// </summary>
	public RoadData GetData()
	{
		RoadData data = new RoadData();
		data.prefix = _prefix;
		data.category = (int)category;
		data.pos = transform.localPosition;
		data.angle = transform.localEulerAngles;
		return data;
	}
	/// <summary>
	/// Acts only when the stage tool exists. The right mouse button starts dragging the whole
	/// controller, and the left button starts polling the keyboard while it is held.
	/// </summary>
	public void OnButtonPressed()
	{
        Logger.Log("OnButtonPressed");
		if (NewStageLevelTool.instance != null)
		{
			if (Input.GetMouseButtonDown(1) && _control != null)
			{
				_control.OnMouseMove();
			}
			else if (Input.GetMouseButtonDown(0))
			{
				StartCoroutine(_onButtonPressed());
			}
		}
	}
	/// <summary>
	/// The key forwarders pass this segment's index to the controller, and do nothing before Init
	/// has set a controller.
	/// </summary>
	public void OnButtonUpArrow()
	{
		if (_control != null)
		{
			_control.OnButtonUpArrow(_index);
		}
	}
	public void OnButtonDownArrow()
	{
		if (_control != null)
		{
			_control.OnButtonDownArrow(_index);
		}
	}
	public void OnButtonLeftArrow()
	{
		if (_control != null)
		{
			_control.OnButtonLeftArrow(_index);
		}
	}
	public void OnButtonRightArrow()
	{
		if (_control != null)
		{
			_control.OnButtonRightArrow(_index);
		}
	}
	public void OnButtonW()
	{
        Logger.Log("OnButtonW");
		if (_control != null)
		{
			_control.OnButtonW(_index);
		}
	}
	public void OnButtonS()
	{
        Logger.Log("OnButtonS");
		if (_control != null)
		{
			_control.OnButtonS(_index);
		}
	}
	public void OnButtonA()
	{
        Logger.Log("OnButtonA");
		if (_control != null)
		{
			_control.OnButtonA(_index);
		}
	}
	public void OnButtonD()
	{
        Logger.Log("OnButtonD");
		if (_control != null)
		{
			_control.OnButtonD(_index);
		}
	}
	public void OnButtonC()
	{
		if (_control != null)
		{
			_control.OnButtonC(_index);
		}
	}
	public void OnButtonComma()
	{
		if (_control != null)
		{
			_control.OnButtonComma(_index);
		}
	}
	public void OnButtonPerid()
	{
		if (_control != null)
		{
			_control.OnButtonPerid(_index);
		}
	}
	public void OnButtonBackSpace()
	{
		if (_control != null)
		{
			_control.OnButtonBackSpace(_index);
		}
	}
	public void OnButtonDelete()
	{
		if (_control != null)
		{
			_control.OnButtonDelete(_index);
		}
	}
	/// <summary>
	/// Handles at most one key per frame, in the order listed. The stage is saved once, after the
	/// button is released or Delete is pressed.
	/// </summary>
	private IEnumerator _onButtonPressed()
	{
		while (Input.GetMouseButton(0))
		{
			// Yields first, so keys are first checked on the frame after the press.
			yield return null;
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				OnButtonUpArrow();
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				OnButtonDownArrow();
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				OnButtonRightArrow();
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				OnButtonLeftArrow();
			}
			else if (Input.GetKeyDown(KeyCode.W))
			{
				OnButtonW();
			}
			else if (Input.GetKeyDown(KeyCode.S))
			{
				OnButtonS();
			}
			else if (Input.GetKeyDown(KeyCode.A))
			{
				OnButtonA();
			}
			else if (Input.GetKeyDown(KeyCode.D))
			{
				OnButtonD();
			}
			else if (Input.GetKeyDown(KeyCode.C))
			{
				OnButtonC();
			}
			else if (Input.GetKeyDown(KeyCode.Comma))
			{
				OnButtonComma();
			}
			else if (Input.GetKeyDown(KeyCode.Period))
			{
				OnButtonPerid();
			}
			else if (Input.GetKeyDown(KeyCode.Backspace))
			{
				OnButtonBackSpace();
			}
			else if (Input.GetKeyDown(KeyCode.Delete))
			{
				Logger.Log("GetKeyDown(KeyCode.Delete)");
				OnButtonDelete();
				// Stops polling because the controller removes this segment and every later one.
				break;
			}
		}
		if (HorizontalStageController.instance != null)
		{
			HorizontalStageController.instance.SaveStage();
		}
	}
	public void Update()
	{

	}
}
