/*
 * Editor panel for horizontal stages, with one shared instance. Its input fields mirror the fields
 * of HorizontalStageController's selected stage and write back to it when submitted. Its buttons
 * add, delete, move, load and save stages through the controller. Other buttons open an image box
 * that lists the textures of one content category as Ingredient items, and clicking an item adds
 * content to the stage. UpdateStageLevelToolInfo copies the stage data back into the fields, both
 * after the panel's own actions and whenever the controller raises its update action.
 */
using UnityEngine;
using System;

/// <summary>
/// New stage and level tool.
/// </summary>
public class NewStageLevelTool : MonoBehaviour {
	#region variables
	public HorizontalStageController	_stageController = null;
	public GameObject					_imageBox = null;
	/// <summary>
	/// Flipped only by OnButtonClickedShowRoad.
	/// </summary>
	public bool							isRoadSown = false;
	
	#region UI Components
	/// <summary>
	/// The _stage cnt.
	/// </summary>
	[SerializeField]private UILabel	_stageCnt = null;
	
	/// <summary>
	/// The _level cnt.
	/// </summary>
	[SerializeField]private UILabel	_levelCnt = null;
	
	/// <summary>
	/// The _history.
	/// </summary>
	[SerializeField]private UILabel _history = null;
	
	/// <summary>
	/// stage chapter
	/// </summary>
	public UIInput			_chapter = null;
	
	/// <summary>
	/// stage title
	/// </summary>
	public UIInput			_title = null;
	
	/// <summary>
	/// stage title color (red, green, blue)
	/// </summary>
	public UIInput			_titleR = null;
	public UIInput			_titleG = null;
	public UIInput			_titleB = null;
	
	/// <summary>
	/// stage title shadow color (red, green, blue)
	/// </summary>
	public UIInput			_titleSR = null;
	public UIInput			_titleSG = null;
	public UIInput			_titleSB = null;
	
	/// <summary>
	/// start level
	/// </summary>
	public UIInput			_start = null;

	/// <summary>
	/// end level
	/// </summary>
	public UIInput			_end = null;

	/// <summary>
	/// goto level
	/// </summary>
	public UIInput			_goto = null;
	
	/// <summary>
	/// balloon key
	/// </summary>
	public UIInput			_key = null;
	
	/// <summary>
	/// texture.
	/// </summary>
	[SerializeField]private Texture2D[] _textureLevelList = null;
	[SerializeField]private Texture2D[] _textureDecoList = null;
	[SerializeField]private Texture2D[] _textureBGList = null;
	[SerializeField]private Texture2D[] _textureRoadList = null;
	[SerializeField]private Texture2D[] _textureIntroList = null;
	[SerializeField]private Texture2D[] _textureAniList = null;
	[SerializeField]private Texture2D[] _textureSpriteList = null;
	[SerializeField]private Texture2D[] _textureBalloonList = null;
	[SerializeField]private Texture2D[] _textureGateList = null;
	[SerializeField]private Texture2D[] _textureBonusList = null;
	
	/// <summary>
	/// The _level image.
	/// </summary>
	[SerializeField]private UIDraggablePanel2	_panelImageBox = null;
	#endregion
	
	private static NewStageLevelTool _instance = null;
	/// <summary>
	/// Starts true but is set to false in Start, so the panel opens in the intro view.
	/// </summary>
	private bool _isLevelView = true;
	#endregion
	
	#region properties
	/// <summary>
	/// Set in Awake, so other components can use it from their own Start or later.
	/// </summary>
	public static NewStageLevelTool instance { get { return _instance; } private set { _instance = value; } }
	public int stageCnt { get { return Convert.ToInt32(_stageCnt.text); } set { _stageCnt.text = "Total Chapter : " + value; } }
	public int levelCnt { set { _levelCnt.text = "Total Level : " + value; } }
	public string history { set { _history.text = "History : " + value; } }
	
	public Color32 titleColor {
		// Each channel is clamped to 0..255, so "300" becomes 255 and "-5" becomes 0. Alpha is
		// always opaque. Convert.ToInt32 throws on text that is not a number.
		get { return new Color32((byte)Mathf.Clamp(Convert.ToInt32(_titleR.text), 0, 255), (byte)Mathf.Clamp(Convert.ToInt32(_titleG.text), 0, 255), (byte)Mathf.Clamp(Convert.ToInt32(_titleB.text), 0, 255), 255); }
		set { _titleR.value = value.r.ToString(); _titleG.value = value.g.ToString(); _titleB.value = value.b.ToString(); }
	}
	
	public Color32 titleShadow {
		get { return new Color32((byte)Mathf.Clamp(Convert.ToInt32(_titleSR.text), 0, 255), (byte)Mathf.Clamp(Convert.ToInt32(_titleSG.text), 0, 255), (byte)Mathf.Clamp(Convert.ToInt32(_titleSB.text), 0, 255), 255); }
		set { _titleSR.value = value.r.ToString(); _titleSG.value = value.g.ToString(); _titleSB.value = value.b.ToString(); }
	}
	
	/// <summary>
	/// Parsed with Convert.ToInt32, so an empty field gives 0 and text that is not a number throws.
	/// </summary>
	public int start { get { return Convert.ToInt32(_start.value); } set { _start.value = value.ToString(); } }
	public int end { get { return Convert.ToInt32(_end.value); } set { _end.value = value.ToString(); } }
	/// <summary>
	/// Setting this also switches the controller's view, so assigning it, even to the same value,
	/// redraws the view.
	/// </summary>
	public bool isLevelView { get { return _isLevelView; } set { _isLevelView = value; _stageController.SelectView(_isLevelView); } }
	#endregion
	
	#region implements
	private void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Connects each input's submit event to its handler. The R, G and B fields share one handler
	/// because the whole colour is read back at once. The controller's stage list is built before
	/// the view is chosen, and setting isLevelView to false both selects the intro view and calls
	/// SelectView.
	/// </summary>
	private void Start() {
		EventDelegate.Set(_chapter.onSubmit, OnSubmitChapter);
		EventDelegate.Set(_title.onSubmit, OnSubmitTitle);
		EventDelegate.Set(_titleR.onSubmit, OnSubmitTitleColor);
		EventDelegate.Set(_titleG.onSubmit, OnSubmitTitleColor);
		EventDelegate.Set(_titleB.onSubmit, OnSubmitTitleColor);
		EventDelegate.Set(_titleSR.onSubmit, OnSubmitTitleShadow);
		EventDelegate.Set(_titleSG.onSubmit, OnSubmitTitleShadow);
		EventDelegate.Set(_titleSB.onSubmit, OnSubmitTitleShadow);
		EventDelegate.Set(_start.onSubmit, OnSubmitStartLevel);
		EventDelegate.Set(_end.onSubmit, OnSubmitEndLevel);
		EventDelegate.Set(_goto.onSubmit, OnSubmitGoto);
		// From here on, any controller update refreshes these fields.
		_stageController._updateAction += UpdateStageLevelToolInfo;
		_stageController.InitStageList();
		isLevelView = false;
	}

	/// <summary>
	/// Resets the panel's position and clip offset so the list shows from its start, then fills it
	/// with one Ingredient per texture of the chosen category. Each item records the category,
	/// which later drives Ingredient.OnButtonClickedCreate.
	/// </summary>
	private void InitImageBox(IngredientState type) {
		// Only the level texture list is checked here; the other lists are used without a null
		// check.
		if(_textureLevelList == null) return;
		_panelImageBox.transform.localPosition = Vector3.zero;
		_panelImageBox.panel.clipOffset = Vector2.zero;
		switch(type) {
			case IngredientState.BG:
			{
				// The index check keeps the callback inside the array when the panel asks for an
				// item outside it.
				_panelImageBox.Init(_textureBGList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureBGList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureBGList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Level:
			{
				_panelImageBox.Init(_textureLevelList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureLevelList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureLevelList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Gate:
			{
				_panelImageBox.Init(_textureGateList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureGateList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureGateList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Bonus:
			{
				_panelImageBox.Init(_textureBonusList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureBonusList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureBonusList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Deco:
			{
				_panelImageBox.Init(_textureDecoList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureDecoList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureDecoList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Road:
			{
				_panelImageBox.Init(_textureRoadList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureRoadList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureRoadList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Ani:
			{
				_panelImageBox.Init(_textureAniList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureAniList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureAniList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Sprite:
			{
				_panelImageBox.Init(_textureSpriteList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureSpriteList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureSpriteList[index];
						i._state = type;
					}
				});
				break;
			}
			case IngredientState.Balloon:
			{
				_panelImageBox.Init(_textureBalloonList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureBalloonList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureBalloonList[index];
						i._state = type;
					}
				});
				break;
			}
			
			case IngredientState.Intro:
			{
				_panelImageBox.Init(_textureIntroList.Length, delegate(LPUIListItem item, int index) {
					if(index >= 0 && index < _textureIntroList.Length) {
						Ingredient i = item as Ingredient;
						i._texture.mainTexture = _textureIntroList[index];
						i._state = type;
					}
				});
				break;
			}
		}
	}
	
	/// <summary>
	/// Linear search by texture name that returns the first match, or null if none match.
	/// </summary>
	public Texture2D GetIntroTexture(string spriteName) {
		foreach(Texture2D texture in _textureIntroList) {
			if(texture.name == spriteName) {
				return texture;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Called from Start through the controller's update action, from Ingredient, and after load or
	/// save. With no selected stage the fields are emptied and both colours set to black.
	/// </summary>
	public void UpdateStageLevelToolInfo() {
		stageCnt = _stageController.GetStageCount();
		levelCnt = _stageController.GetLevelCount();
		HorizontalStageData data = _stageController.GetCurrentStageData();
		if(data != null) {
			_chapter.value = data.chapter;
			_title.value = data.title;
			_start.value = data.startLevel.ToString();
			_end.value = data.endLevel.ToString();
			titleColor = data.titleColor;
			titleShadow = data.titleShadow;
		}
		else {
			_chapter.value = _title.value = _start.value = _end.value = string.Empty;
			titleColor = titleShadow = Color.black;
		}
	}
	
	#region button clicked event
	public void OnButtonClickedAddStage() {
		// The first stage is added directly. Later stages are inserted before the controller's
		// coming-soon stage, so that stage stays last.
		if(_stageController.GetCount() == 0) {
			_stageController.AddStage();
		}
		else {
			_stageController.InsertStageBeforeComingSoon();
		}
		_stageController.UpdateStageIndex();
	}
	
	public void OnButtonClickedDeleteStage() {
		int currentIndex = _stageController.GetCurrentIndex();
		
		// An index of -1 means no stage is selected, so nothing is removed or reindexed.
		if(currentIndex == -1) return;
		
		_stageController.RemoveStage(currentIndex);
		_stageController.UpdateStageIndex();
	}
	
	public void OnButtonClickedMoveLeft() {
		int currentIndex = _stageController.GetCurrentIndex();
		
		if(currentIndex == -1) return;
		
		// Moving is followed by reindexing, as adding and deleting are, so stage indices follow
		// list order.
		_stageController.MoveStageLeft(currentIndex);
		_stageController.UpdateStageIndex();
	}
	
	public void OnButtonClickedMoveRight() {
		int currentIndex = _stageController.GetCurrentIndex();
		
		if(currentIndex == -1) return;
		
		_stageController.MoveStageRight(currentIndex);
		_stageController.UpdateStageIndex();
	}
	
	public void OnSubmitChapter() {
		HorizontalStageData data = _stageController.GetCurrentStageData();
		if(data != null) {
			data.chapter = _chapter.value;
			_stageController.UpdateStage();
		}
		
		// Deselects the input after submitting, even when no stage is selected.
		_chapter.isSelected = false;
	}
	
	public void OnSubmitTitle() {
		HorizontalStageData data = _stageController.GetCurrentStageData();
		if(data != null) {
			data.title = _title.value;
			_stageController.UpdateStage();
		}
		
		_title.isSelected = false;
	}
	
	public void OnSubmitTitleColor() {
		HorizontalStageData data = _stageController.GetCurrentStageData();
		if(data != null) {
			data.titleColor = titleColor;
			_stageController.UpdateStage();
		}
		
		_titleR.isSelected = false;
		_titleG.isSelected = false;
		_titleB.isSelected = false;
		
	}
	
	public void OnSubmitTitleShadow() {
		HorizontalStageData data = _stageController.GetCurrentStageData();
		if(data != null) {
			data.titleShadow = titleShadow;
			_stageController.UpdateStage();
		}
		
		_titleSR.isSelected = false;
		_titleSG.isSelected = false;
		_titleSB.isSelected = false;
		
	}
		
	public void OnSubmitStartLevel() {
		Logger.Log("OnSubmitStartLevel()");
		HorizontalStageData data = _stageController.GetCurrentStageData();
		if(data != null) {
			// Only the range changes; the level list is rebuilt only when a Level ingredient is
			// clicked again. The stage is also repositioned after the redraw.
			data.startLevel = start;
			Logger.Log("startLevel = " + data.startLevel);
			_stageController.UpdateStage();				
			_stageController.UpdateStagePosition();
		}
		
		_start.isSelected = false;
	}
	
	public void OnSubmitEndLevel() {
		Logger.Log("OnSubmitEndLevel()");
		HorizontalStageData data = _stageController.GetCurrentStageData();
		if(data != null) {
			data.endLevel = end;
			Logger.Log("endLevel = " + data.endLevel);
			_stageController.UpdateStage();			
			_stageController.UpdateStagePosition();
		}
		
		_end.isSelected = false;
	}
	
	public void OnSubmitGoto() {
		Logger.Log("OnSubmitGoto()");
		// The input is one-based, so entering 1 moves to position 0. An empty or non-numeric entry
		// makes Convert.ToInt32 return 0 or throw.
		_stageController.GoToPosition(Convert.ToInt32(_goto.value) - 1, 10.0f);
	}

	public void OnButtonClickedLoad() {
		// Reloading or saving can change the selected stage and the counts, so the fields are
		// refreshed afterwards.
		_stageController.Read();
		UpdateStageLevelToolInfo();
	}
	
	public void OnButtonClickedSave() {
		_stageController.Write();
		UpdateStageLevelToolInfo();
	}

	public void OnButtonClickedSwap() {
		// Goes through the property, so the controller switches view as well.
		isLevelView = !isLevelView;
	}
	
	public void OnButtonClickedShowRoad() {
		isRoadSown = !isRoadSown;
	}
	
	public void OnButtonClickedClose() {
		_imageBox.SetActive(false);
		// Hides the box and then clears its items, so the next category starts from an empty list.
		_panelImageBox.RemoveAll();
	} 
	
	public void OnButtonClickedBG() {
		// The box is activated before it is filled, so the panel populates while it is active.
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.BG);
	}
	
	public void OnButtonClickedBonus() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Bonus);
	}

	public void OnButtonClickedDeco() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Deco);
	}

	public void OnButtonClickedGate() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Gate);
	}

	public void OnButtonClickedLevel() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Level);
	}

	public void OnButtonClickedRoad() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Road);
	}

	public void OnButtonClickedSprite() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Sprite);
	}

	public void OnButtonClickedAni() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Ani);
	}
	
	public void OnButtonClickedBalloon() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Balloon);
	}
	
	public void OnButtonClickedIntro() {
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Intro);
	}
	
	public void OnButtonClockedAdjustRoad() {
		_stageController.AdjustRoadOffset();
	}
	#endregion
	#endregion
}
