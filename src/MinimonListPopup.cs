/*
 * Shows the owned minimons in a scrolling list, the equipped one in a detail area, and a second
 * view for evolution ingredients. SetInfo resets the drag panel, reads the saved sort mode and
 * calls UpdateMinimonList, which rebuilds _lstMinimon from LPGameData, equips the selected minimon
 * and sorts the list. The drag panel then fills each row by index from _lstMinimon, so that list
 * must be rebuilt before the panel is refreshed. _minimonID, set by EquipMinimon, is read by the
 * evolution and ingredient buttons. _currListUIType decides whether closing hides the popup or
 * only goes back to the list view.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using XDR;

public class MinimonListPopup : LPCommonPopup
{
    /// <summary>
    /// Which of the two object groups is shown; SetUIType switches between them and the close
    /// button reads the value.
    /// </summary>
    public enum ListUIType
    {
        MinimonList,
        IngredientList
    }

    [SerializeField] private UIDraggablePanel2 _dragPanel;
    [SerializeField] private UITexture _minimon;
    [SerializeField] private UILabel _labelBonus;
    [SerializeField] private UILabel _labelSkill;
    [SerializeField] private UILabel _labelSkillDesc;
    [SerializeField] private UILabel _labelName;
    [SerializeField] private UISprite _stars;
    [SerializeField] private Animation _animOpen;
    [SerializeField] private Transform[] _transMenus;
    [SerializeField] private UISprite _imageEvent;
    [SerializeField] private UITexture _textureBG;
    [SerializeField] private GameObject _goContest;
    [SerializeField] private GameObject[] _goSort;
    [SerializeField] private UISprite[] _imageSort;
    [SerializeField] private GameObject _goLastest;
    [SerializeField] private GameObject _goGrade;
    [SerializeField] private GameObject _goMax;
    [SerializeField] private GameObject _goEvolution;
    [SerializeField] private Animation _scaler;
    [SerializeField] private GameObject _equippedEmpty;
    [SerializeField] private GameObject _minimonEmpty;
    [SerializeField] private GameObject _goHasMinimonReward;
    [SerializeField] private GameObject _goCloseButton;
    [SerializeField] private EvolutionIngredientInventory _ingredientInventory;
    [SerializeField] 
    private List<GameObject> _minimonListObjects = new List<GameObject>();
    [SerializeField]
    private List<GameObject> _ingredientListObjects = new List<GameObject>();

	/// <summary>
	/// Current view, kept in step with the object groups only through SetUIType.
	/// </summary>
	private ListUIType _currListUIType;
    /// <summary>
    /// Owned minimons in display order; the drag panel callback reads rows from it by index.
    /// </summary>
    private List<LPGameData.MinimonInfo> _lstMinimon = new List<LPGameData.MinimonInfo> ();
    private Action<MinimonListPopup> _showAction;
    private bool _hasMinimonCollectionReward;
    private bool _isEvolutionEnable, _isGradeSorting;
    /// <summary>
    /// Id of the minimon shown in the detail area, or 0 when none is equipped; ids below 3 are
    /// treated as no minimon.
    /// </summary>
    private int _minimonID;

    public void SetShowAction(Action<MinimonListPopup> action)
    {
        _showAction = action;
    }

    /// <summary>
    /// Setting this also shows or hides the reward badge, so the flag and the badge stay in step.
    /// </summary>
    public bool hasMinimonCollectionReward 
    {
        get { return _hasMinimonCollectionReward; } 
        set 
        { 
            _hasMinimonCollectionReward = value;
            _goHasMinimonReward.SetActive(_hasMinimonCollectionReward);
        }
    }
    
    /// <summary>
    /// The scaler animation runs only while evolution is possible; when turned off, the scale goes
    /// back to one so the button does not stay at a mid-animation size.
    /// </summary>
    public bool isEvolutionEnable 
    {
        get { return _isEvolutionEnable; } 
        set 
        { 
            _isEvolutionEnable = value;
            _goEvolution.SetActive(_isEvolutionEnable);

            _scaler.enabled = _isEvolutionEnable;
            if (!_isEvolutionEnable)
			{
				_scaler.transform.localScale = Vector3.one;
			}
        }
    }

    /// <summary>
    /// True means grade order and false means set order; the setter swaps which label and marker is
    /// visible and swaps the colors of the two sort images.
    /// </summary>
    private bool isGradeSorting 
    {
        get { return _isGradeSorting; } 
        set 
        { 
            _isGradeSorting = value;
            if (_isGradeSorting)
            {
                _goLastest.SetActive(false);
                _goGrade.SetActive(true);
                _goSort[0].SetActive(true);
                _goSort[1].SetActive(false);
                _imageSort[0].color = new Color(0.23f, 0.02f, 0f);
                _imageSort[1].color = new Color(0.98f, 0.82f, 0.51f);
            }
            else
            {
                _goLastest.SetActive(true);
                _goGrade.SetActive(false);
                _goSort[0].SetActive(false);
                _goSort[1].SetActive(true);
                _imageSort[0].color = new Color(0.98f, 0.82f, 0.51f);
                _imageSort[1].color = new Color(0.23f, 0.02f, 0f);
            }
        }
    }
	
	public void Start()
    {
		// The background is loaded only when none is assigned, so a texture set in the scene is
		// kept.
		if (_textureBG.mainTexture == null)
		{
			_textureBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "New_Minimon_Bg_full") as Texture2D;
		}
        // Dragging the list closes the sort choice box if it is open.
        _dragPanel.onDragFinished = OnDragFinished;
	}

    public void OnDragFinished()
    {
        if(_goContest.activeInHierarchy)
            _goContest.SetActive(false);
    }
	
	public void OnDestroy()
	{
        // Panel items are removed before the references are cleared, because DestroyItem goes
        // through _dragPanel.
        DestroyItem();
        _lstMinimon = null;
		_dragPanel = null;
		_minimon = null;
		_labelBonus = null;
		_labelSkill = null;
        _labelSkillDesc = null;
		_labelName = null;
		_stars = null;
		_animOpen = null;
		_transMenus = null;
        _imageEvent = null;
        _textureBG.mainTexture = null;
        _textureBG = null;
        _goContest = null;
        _goSort = null;
        _imageSort = null;
        _goLastest = null;
        _goGrade = null;
        _goMax = null;
        _goEvolution = null;
        _scaler = null;
        _equippedEmpty = null;
        _minimonEmpty = null;
        _goHasMinimonReward = null;
        _goCloseButton = null;
        base.OnDestroy();
	}

	private void DestroyItem()
	{
		_dragPanel.RemoveAll ();
	}
	
	/// <summary>
	/// In ingredient view, the close button only returns to the minimon list and the popup stays
	/// open.
	/// </summary>
	public override void OnClosePopupButtonClicked()
	{
		if (_currListUIType == ListUIType.MinimonList)
		{
			base.OnClosePopupButtonClicked ();
			// Stopped by name, which works because ShowMenus starts it by the same string.
			StopCoroutine("_showmenu");
            // Control goes back to the collection popup if it is showing, otherwise stage contents
            // hidden by _showmenu are shown again.
            if (LobbyUIControl.instance._popupMgr.isCollectMinimonPopupShown)
            {
                LobbyUIControl.instance._popupMgr.collectMinimonPopup.ShowBloom();
            }
            else if (HorizontalStageController.instance)
            {
                HorizontalStageController.instance.ShowContents(true);
            }
		}
		else if (_currListUIType == ListUIType.IngredientList)
		{
			Speaker.instance.Play (SoundTags.LB_FX_COMMON_CLOSE);
			SetUIType(ListUIType.MinimonList);
		}
	}
	
	public void UpdateEvent()
	{
        Logger.Log("MinimonListPopup.UpdateEvent");

        LPGameData.MinimonSaleMaster master = LPGameData.instance._minimonSaleMaster;
		double curTime = LPCommon.instance.curTime;

        Logger.Log("master.isDouble = " + master.isDouble + ", master.isDiscounted = " + master.isDiscounted + ", master.isChanceup = " + master.isChanceup);
        
		// Any one of the three sale flags shows the same tag; the tag is hidden only when none of
		// them is set.
		if (master.isDouble)
        {
            _imageEvent.gameObject.SetActive(true);
            _imageEvent.spriteName = "event_tag";
        }
        else if (master.isDiscounted)
        {
            _imageEvent.gameObject.SetActive(true);
            _imageEvent.spriteName = "event_tag";
        }
        else if (master.isChanceup)
        {
            _imageEvent.gameObject.SetActive(true);
            _imageEvent.spriteName = "event_tag";
        }
        else
        {
            _imageEvent.gameObject.SetActive(false);
        }

        LPGameData.instance.UpdateMinimonSaleInfo();
	}

    public void SetInfo()
    {
        DestroyItem();
		UpdateEvent();

        // The list panel sits one depth above the popup's own panel so the rows draw over it; the
        // ingredient inventory gets the same depth.
        _dragPanel.panel.depth = _panel.depth + 1;
        _ingredientInventory.SetDragPanelDelth(_panel.depth + 1);

        // Clip height, position and clip offset are reset together so every opening starts
        // scrolled to the top.
        Vector4 clip = _dragPanel.panel.baseClipRegion;
        clip.w = 550;
        _dragPanel.panel.baseClipRegion = clip;
        _dragPanel.transform.localPosition = new Vector3(5, -277, 0);
        _dragPanel.panel.clipOffset = new Vector2(0, 12);

        // A stored 0, or no stored value, means grade order; 1 means set order, matching what the
        // sort buttons save.
        isGradeSorting = PlayerPrefs.GetInt("MinimonListSorting", 0) == 0 ? true : false;
		UpdateMinimonList ();

        // Notification flags are cleared on every opening so each row can notify again.
        foreach(LPGameData.MinimonInfo minimon in _lstMinimon)
        {
            minimon.bAlreadyNotified = false;
        }

        if (_lstMinimon.Count == 0) 
        {
            _minimonEmpty.SetActive(true);
        }

        _dragPanel.Init(_lstMinimon.Count,
            (item, index) => {
                // The index check keeps the panel from reading past the list if its item count and
                // _lstMinimon differ.
                if (index >= 0 && index < _lstMinimon.Count) {
                    MinimonListItem itemMinimon = (MinimonListItem) item;
                    itemMinimon.SetInfo(_lstMinimon[index], this);
                }
            },
            null);

        // Menus start hidden at zero scale and the close button is hidden until ShowMenus runs.
        HideMenus();
        _goCloseButton.SetActive(false);
        if (_showAction != null)
            _showAction(this);
    }

    /// <summary>
    /// Updates the panel to count rows; with exactly one row the scroll position is reset one frame
    /// later, after the panel has laid out the item.
    /// </summary>
    public void UpdateList(int count)
    {
        _dragPanel.UpdateItem(count);

        if (count == 1)
        {
            StartCoroutine(_delay(() =>
            {
                _dragPanel.transform.localPosition = new Vector3(5, -277, 0);
                _dragPanel.panel.clipOffset = new Vector2(0, 12);
            }));
        }
    }

    public void HideMenus()
    {
        _animOpen.Stop();
        StopCoroutine("_showmenu");
        // A zero scale hides each menu until the open animation scales them back up.
        foreach (Transform child in _transMenus)
        {
            child.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Restarting by name keeps two menu animations from running at once.
    /// </summary>
    public void ShowMenus()
    {
        _goCloseButton.SetActive(true);
        StopCoroutine("_showmenu");
		StartCoroutine("_showmenu");
    }

    /// <summary>
    /// Input is off for the 0.3 second wait plus the length of the minimon_show clip, then stage
    /// contents are hidden behind the popup and input comes back.
    /// </summary>
    public IEnumerator _showmenu()
    {
        LobbyUIControl.instance.SetEnableInput(false);
        yield return new WaitForSeconds(0.3f);
        Speaker.instance.Play(SoundTags.IG_FX_MINIMON_OPEN);
        _animOpen.Play();
        yield return new WaitForSeconds(_animOpen["minimon_show"].length);

        if (HorizontalStageController.instance)
        {
            HorizontalStageController.instance.ShowContents(false);
        }
        LobbyUIControl.instance.SetEnableInput(true);
    }

    /// <summary>
    /// Clears the list and the detail area and switches to the list view; called at the start of
    /// every rebuild.
    /// </summary>
    public void InitMinimonList()
    {
        _lstMinimon.Clear ();
        _minimon.mainTexture = null;
        _labelBonus.text = string.Empty;
        _labelSkillDesc.text = string.Empty;
        _labelName.text = string.Empty;
        _stars.gameObject.SetActive(false);
        _goMax.SetActive(false);
        _equippedEmpty.SetActive(false);
        _minimonEmpty.SetActive (false);

        SetUIType(ListUIType.MinimonList);
    }
	
	/// <summary>
	/// Objects found in both lists end up in the state set by the ingredient loop, since it runs
	/// second.
	/// </summary>
	public void SetUIType(ListUIType type)
	{
		foreach(var each in _minimonListObjects)
		{
			each.SetActive(type == ListUIType.MinimonList);
		}
		
		foreach(var each in _ingredientListObjects)
		{
			each.SetActive(type == ListUIType.IngredientList);
		}
		
		_currListUIType = type;
	}

    public void UpdateMinimonList()
    {
		// With no minimon data the method returns before InitMinimonList, so the current list and
		// detail area stay as they were.
		if (LPGameData.instance._dicMinimonInfo == null || LPGameData.instance._dicMinimonInfo.Count == 0) 
		{
			return;
		}

        LPGameData.instance.UpdateEvolutionEnable();

        InitMinimonList();

        int selIndex = -1;
        // Keys below 3 are skipped, and only owned minimons are listed. If several are flagged as
        // equipped, the last one in key order is chosen.
        foreach (int index in LPGameData.instance._dicMinimonInfo.Keys)
        {
            if (index < 3)
            {
                continue;
            }
            if (LPGameData.instance._dicMinimonInfo[index].bGet)
            {
                if (LPGameData.instance._dicMinimonInfo[index].bEquip)
                {
                    selIndex = index;
                }
                _lstMinimon.Add(LPGameData.instance._dicMinimonInfo[index]);
            }
        }

        // selIndex stays -1 when nothing owned is equipped.
        EquipMinimon(selIndex);

        // Sorting comes after EquipMinimon and before UpdateList so the panel rebuilds rows in the
        // new order.
        if (isGradeSorting)
            _lstMinimon.Sort(CompareFuncByGrade);
        else
            _lstMinimon.Sort(CompareFuncByLastest);

        UpdateList(_lstMinimon.Count);
    }

    public void SetAlreadyNotified(int index)
    {
        foreach (LPGameData.MinimonInfo minimon in _lstMinimon)
        {
            if (minimon.id == index)
            {
                minimon.bAlreadyNotified = true;
                break;
            }
        }
    }

    /// <summary>
    /// Supers sort after non-supers, then higher grade comes first, then higher id. Example: a
    /// grade 5 and b grade 3, both non-super, returns -1, so a comes first. Distinct items with the
    /// same super state and grade never return 0.
    /// </summary>
    public static int CompareFuncByGrade(LPGameData.MinimonInfo a, LPGameData.MinimonInfo b)
    {
        if (!ReferenceEquals(a, b) && a != null && b != null)
        {
            if (a.isSuper > 0 && b.isSuper == 0)
            {
                return 1;
            }
            else if (a.isSuper == 0 && b.isSuper > 0)
            {
                return -1;
            }

            if (a.grade < b.grade)
            {
                return 1;
            }
            else if (a.grade > b.grade)
            {
                return -1;
            }

            if (a.id > b.id)
                return -1;

            return 1;
        }

        return 0;
    }


    /// <summary>
    /// Supers sort last, then higher setId comes first, then higher grade; when neither grade check
    /// moves a, it returns 1. Example: setIds 4 and 7 put the setId 7 minimon first whatever their
    /// grades.
    /// </summary>
    public int CompareFuncByLastest(LPGameData.MinimonInfo a, LPGameData.MinimonInfo b)
    {
        if (!ReferenceEquals(a, b) && a != null && b != null)
        {
            if (a.isSuper > 0 && b.isSuper == 0)
            {
                return 1;
            }
            else if (a.isSuper == 0 && b.isSuper > 0)
            {
                return -1;
            }

            if (a.setId < b.setId)
            {
                return 1;
            }
            else if (a.setId > b.setId)
            {
                return -1;
            }
            
            if (a.grade > b.grade)
                return -1;
            
            return 1;
        }
        
        return 0;
    }

    /// <summary>
    /// Sends the production skill request for the given minimon; the result comes back through
    /// OnMinimonProductionSkillUse.
    /// </summary>
    public void OnMinimonProduct(int index)
    {
        REQ_V220_MinimonProductionSkillUse sendMsg = new REQ_V220_MinimonProductionSkillUse();
        sendMsg.minimonDescId = index;
        NetworkController.instance.HttpAsyncCall(sendMsg, false, false, false, false);
    }

    public void OnMinimonProductionSkillUse(RES_V220_MinimonProductionSkillUse msg)
    {
        // Rows are refreshed first, then the effect plays on the first row whose id matches the
        // response.
        _dragPanel.UpdateItem();
        foreach (LPUIListItem item in _dragPanel.mList)
        {
            MinimonListItem minimon = (MinimonListItem) item;
            if (minimon.id == msg.minimonDescId)
            {
                minimon.ShowProductEffect(msg.rewardAmount);
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds and sorts the list, then redraws the rows so they show the new order.
    /// </summary>
    public void UpdateCurMinimon()
    {
        UpdateMinimonList();
        _dragPanel.UpdateItem();
    }

    public void OnMinimonDetailPopup(int index)
    {
        Logger.Log ("OnMinimonDetailPopup : " + index);
        LobbyUIControl.instance._popupMgr.ShowMinimonMoreDetailPopup(index, null);
    }

    public void OnButtonTreasureBoxClicked()
    {
        Logger.Log("OnButtonTreasureBoxClicked");
        LobbyUIControl.instance._popupMgr.ShowTreasureBoxPopup(null);
    }

    public void OnButtonGachaClicked()
    {
        Logger.Log("OnButtonGachaClicked");
        LobbyUIControl.instance.RequestMinimonGatchaReady(null);
    }

    public void OnButtonEvolutionClicked()
    {
        Logger.Log("OnButtonEvolutionClicked");

        // The same cutoff of 3 as the list; after an empty equip _minimonID is 0, which gives the
        // not-a-minimon dialog.
        if (_minimonID >= 3)
        {
            LPGameData.MinimonInfo selffMinimonInfo = LPGameData.instance.GetMinimon(_minimonID);
            if (selffMinimonInfo != null)
            {
                // When the minimon cannot evolve, the reason shown is checked in order: max,
                // super, next grade capped, then a plain grade message.
                if (selffMinimonInfo.bCanEvolve)
                {
                    LobbyUIControl.instance._popupMgr.ShowEvolutionListPopup(_minimonID, null);
                }
                else
                {
                    LPGameData.MinimonInfo minimonInfo = LPGameData.instance.GetMinimon(_minimonID);
                    if (minimonInfo != null)
                    {
                        if (minimonInfo.bMax)
                        {
                            LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_maxequip"), null, null, false);
                        }
                        else if (minimonInfo.isSuper > 0)
                        {
                            LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_superbrown"), null, null, false);
                        }
                        else if (minimonInfo.isNextMax > 0)
                        {
                            LPCommonDialog.ShowOkay(System.String.Format(Localization.Get("lb_evolution_popup_maxthing"), selffMinimonInfo.grade.ToString()), null, null, false);
                        }
                        else
                        {
                            LPCommonDialog.ShowOkay(System.String.Format(Localization.Get("lb_evolution_popup_grade"), selffMinimonInfo.grade.ToString()), null, null, false);
                        }
                    }
                }
            }
        }
        else
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_notminimon"), null, null, false);
        }
    }

    public void OnButtonCollectionClicked()
    {
        Logger.Log("OnButtonCollectionClicked");

        // Input is turned off here, before the atlas info is requested.
        LobbyUIControl.instance.SetEnableInput(false);
        LPPopupController.instance.RequestMinimonAtlasInfo();
    }

	public void OnButtonIngredientClicked()
	{
		Logger.Log("OnButtonIngredientClicked");
		// The view switches before the required ingredients for the current _minimonID are set.
		SetUIType(ListUIType.IngredientList);
		
		if (_ingredientInventory != null)
		{
			_ingredientInventory.SetRequiredIngredients(_minimonID);
		}
	}
	
	public void OnButtonMinimonListClicked()
	{
		Logger.Log("OnButtonMinimonListClicked");
		SetUIType(ListUIType.MinimonList);
	}
	
	public void OnButtonIngredientHelpClicked()
	{
		Logger.Log("OnButtonIngredientHelpClicked");
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_ingredients", Localization.Get("lobby_help"));
	}

    public void OnButtonSortClicked()
    {
        Logger.Log("OnButtonSortClicked");
        _goContest.SetActive(true);
    }

    /// <summary>
    /// Set order is saved as 1; the list is re-sorted and the choice box closes.
    /// </summary>
    public void OnButtonLastestClicked()
    {
        Logger.Log("OnButtonLastestClicked");
        isGradeSorting = false;
        UpdateCurMinimon();
        _goContest.SetActive(false);
        PlayerPrefs.SetInt("MinimonListSorting", 1);
    }

    /// <summary>
    /// Grade order is saved as 0, the value SetInfo also uses when nothing is saved.
    /// </summary>
    public void OnButtonGradeClicked()
    {
        Logger.Log("OnButtonGradeClicked");
        isGradeSorting = true;
        UpdateCurMinimon();
        _goContest.SetActive(false);
        PlayerPrefs.SetInt("MinimonListSorting", 0);
    }

    public void OnButtonCancelSortingClicked()
    {
        Logger.Log("OnButtonCancelSortingClicked");
        _goContest.SetActive(false);
    }

    public void OnButtonPlaySound()
    {
        Logger.Log("OnButtonPlaySound");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    /// <summary>
    /// Fills the detail area for one minimon and records its id; an id not found in the dictionary
    /// clears the area, sets _minimonID to 0 and shows the empty marker.
    /// </summary>
    public void EquipMinimon(int index)
    {
        LPGameData.MinimonInfo minimon = null;
        if (LPGameData.instance._dicMinimonInfo.TryGetValue(index, out minimon))
        {
            _minimonID = index;
            LPGameData.instance.SetMinimonGrade(_minimonID, _stars, LPGameData.GradeSize.Large);
            _goMax.SetActive(minimon.bMax);
            _minimon.mainTexture = LPGameData.instance.GetMinimonTexture(minimon.prefabName + "_Big");
            _minimon.MakePixelPerfect();
            
            string bonusdesc = minimon.GetBonusDesc();
            // Bracketed hex codes are label color tags, coloring the caption and the value
            // differently.
            _labelBonus.text = System.String.Format("[250D01]{0} [693401]{1}", Localization.Get("lobby_minimon_score"), bonusdesc);
            _labelSkill.text = System.String.Format("[250D01]{0}", Localization.Get("lobby_minimon_skill"));
            bonusdesc = minimon.GetFirstSkillDesc(LPGameData.MinimonDescType.Normal);
            _labelSkillDesc.text = System.String.Format("[693401]{0}", bonusdesc);
            _labelName.text = Localization.Get(minimon.name);

            isEvolutionEnable = minimon.bCanEvolve;
            
            _equippedEmpty.SetActive(false);
            
            // Started by name; the layout waits a frame so the new label text has been measured.
            StartCoroutine("UpdateSkill");
        }
        else
        {
            _minimonID = 0;
            
            _minimon.mainTexture = null;
            _labelBonus.text = string.Empty;
            _labelSkill.text = string.Empty;
            _labelSkillDesc.text = string.Empty;
            _labelName.text = string.Empty;
            isEvolutionEnable = false;
            
            _equippedEmpty.SetActive(true);
        }
    }

    /// <summary>
    /// Places the skill caption and description as one centered pair with a 5 pixel gap. Example:
    /// widths 60 and 100 give a total of 165, the caption x (60-165)/2 = -52 after integer
    /// division, and the description x 82-100 = -18.
    /// </summary>
    IEnumerator UpdateSkill()
    {
        yield return null;

        _labelSkill.AssumeNaturalSize();
        _labelSkillDesc.AssumeNaturalSize();
        int totalwidth = _labelSkill.width + _labelSkillDesc.width + 5;
        // The caption is raised by half the height difference so it lines up with a taller
        // description.
        _labelSkill.transform.localPosition = new Vector2((_labelSkill.width-totalwidth)/2, ((_labelSkillDesc.height-_labelSkill.height)/2 - 30));
        _labelSkillDesc.transform.localPosition = new Vector2(totalwidth / 2 - _labelSkillDesc.width, -30);
    }

    /// <summary>
    /// Stage ingredient markers update now; tracing the levels waits a frame through _delay.
    /// </summary>
    public void OnSpecificIngredientContainsLevelIds(RES_SpecificIngredientContainsLevelIds msg)
    {
        if (HorizontalStageController.instance)
        {
            HorizontalStageController.instance.UpdateLevelIngredients(msg.ids);
        }
        StartCoroutine(_delay(() => { TraceLevels(msg.ids); }));
    }

    /// <summary>
    /// Runs next after one frame; a null action does nothing.
    /// </summary>
    IEnumerator _delay(System.Action next)
    {
        yield return null;

        if (next != null)
        {
            next();
        }
    }

    private void TraceLevels(List<uint> lstLevel)
    {
        Logger.Log("TraceLevels");

        // Keeps the highest listed level no higher than the last reached level plus one. Example:
        // last level 10 and ids 5, 11, 12 give 11. With no such level max stays 0.
        int max = 0;
        foreach (uint level in lstLevel)
        {
            Logger.Log("level = " + level);
            if (((long)level) <= (LPCommon.instance.lastLevel + 1))
            {
                max = Mathf.Max(max, (int)level);
            }
        }
        Logger.Log("max = " + max);

        if (HorizontalStageController.instance)
        {
            LobbyUIControl.instance.SetEnableInput(false);
            // The callback is passed to SetDelegate. It sets the top and bottom UI state, scrolls
            // the stage to level max, and turns input back on when the scroll finishes.
            SetDelegate(() => {
                LobbyUIControl.instance.uiState = UIState.TopNBottom;
                HorizontalStageController.instance.GoToPosition(HorizontalStageController.instance.GetStageIndex(max), 10f, () => {
                    LobbyUIControl.instance.SetEnableInput(true);
                });
            }, false);
            // The view goes back to the list first so the close call below takes the branch that
            // closes the popup instead of only leaving the ingredient view.
            SetUIType(ListUIType.MinimonList);
            OnClosePopupButtonClicked();
        }
    }
}
