/*
 * Provides an in-game editor for skill definitions and for which skills each minimon carries,
 * built on NGUI-style panels, inputs and labels. Load copies every skill from LPGameData into
 * _lstGameSkill and then builds _dicMinimonSkill, which maps each minimon id to a comma-separated
 * skill id string. Selecting a list row copies that skill into the working object _skill, and the
 * type, parameter and input handlers change only that copy, redrawing the edit rows through
 * UpdateSkill. Set copies the working object back into the list entry recorded in _prevSkillID.
 * Save writes the list and the minimon map to a JSON text file and a CSV file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using MiniJSON;

public class SkillInfoTool : MonoBehaviour
{
    public UIDraggablePanel2 _dragPanelForSkill;
    public UIDraggablePanel2 _dragPanelForParameter;


    /// <summary>
    /// Skill rows shown in the skill drag panel; most operations re-sort it by skillId with
    /// CompareFunc, and lookups scan it linearly and take the first match.
    /// </summary>
    public List<GameSkillInfo> _lstGameSkill = new List<GameSkillInfo>();
    /// <summary>
    /// Minimon id to skill ids joined by commas; when two ids are present, the first is treated as
    /// the bonus (score, type 1) skill and the second as the first skill, as AttachSkill and
    /// OnSubmitMinimonId read it.
    /// </summary>
    public Dictionary<int, string> _dicMinimonSkill = new Dictionary<int, string>();
	/// <summary>
	/// Raw localization keys for the parameter picker; they are localized only when each picker
	/// item is filled in ShowTextBox.
	/// </summary>
	private List<string> _lstText = new List<string>();
	/// <summary>
	/// Working copy of the skill being edited; it reaches the list only through OnSetButtonClicked.
	/// </summary>
	public LPGameData.SkillInfo _skill = new LPGameData.SkillInfo();

    public GameObject _goType;
    public GameObject _goProduct;
    public GameObject _goEquipment;
    public GameObject _goDestruction;
    public GameObject _goBlock;
    public GameObject _goFixture;
    public GameObject _goNeeds;
    public GameObject _goValue;
    public GameObject _goTime;
    public GameObject _goTextBox;
    public GameObject _goSelectSkill;
    public GameObject _goSetSkill;

    public GameObject _goLoad;
    public GameObject _goSave;
    public GameObject _goSet;

    public UILabel _labelBonusSkill;
    public UILabel _labelFirstSkill;
    public UILabel _labelSkillID;
    public UILabel _labelType;
    public UILabel _labelProduct;
    public UILabel _labelEquipment;
    public UILabel _labelDestruction;
    public UILabel _labelBlock;
    public UILabel _labelFixture;

    public UIInput _inputMinimonId;
    public UIInput _inputNeeds;
    public UIInput _inputValue;
    public UIInput _inputTime;

    /// <summary>
    /// Skill id of the list entry opened by SelectSkill, used by OnSetButtonClicked to find where
    /// the edited copy goes back.
    /// </summary>
    public long _prevSkillID = 0;

    /// <summary>
    /// Minimon currently shown; AttachSkill writes to this key and OnSubmitMinimonId sets it.
    /// </summary>
    public int _minimonId = 0;
    /// <summary>
    /// Which skill field the picker edits: 1 type, 2 product, 3 equipment, 4 destruction, 5 block,
    /// 6 fixture; it is set by the matching button handler before the picker opens.
    /// </summary>
    int _curButton = 0;

	#region UNITY_CALLBACKS
	
    static public SkillInfoTool instance {get; private set;}
    /// <summary>
    /// The tool starts hidden; Start runs only when another screen first activates this object.
    /// </summary>
    void Awake(){
        instance = this;
    	this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Sets the initial view, with the selection list and Load and Save shown and the editor and
    /// Set hidden, and routes each input's submit to its handler.
    /// </summary>
    void Start()
    {
        _goTextBox.SetActive(false);
        _goSelectSkill.SetActive(true);
        _goSetSkill.SetActive(false);

        _goLoad.SetActive(true);
        _goSave.SetActive(true);
        _goSet.SetActive(false);

        EventDelegate.Set(_inputMinimonId.onSubmit, OnSubmitMinimonId);
        EventDelegate.Set(_inputNeeds.onSubmit, OnSubmitNeeds);
        EventDelegate.Set(_inputValue.onSubmit, OnSubmitValue);
        EventDelegate.Set(_inputTime.onSubmit, OnSubmitTime);
    }
	
	/// <summary>
	/// Empties the collections and drops every scene reference so nothing is reached through this
	/// component after it is destroyed.
	/// </summary>
	void OnDestroy()
    {
        if(_lstGameSkill != null)
        {
            _lstGameSkill.Clear();
            _lstGameSkill = null;
        }

        if(_dicMinimonSkill != null)
        {
            _dicMinimonSkill.Clear();
            _dicMinimonSkill = null;
        }

        if(_lstText != null)
        {
            _lstText.Clear();
            _lstText = null;
        }

        if(_dragPanelForSkill != null)
        {
            _dragPanelForSkill.RemoveAll();
            _dragPanelForSkill = null;
        }

        if(_dragPanelForParameter != null)
        {
            _dragPanelForParameter.RemoveAll();
            _dragPanelForParameter = null;
        }

        _goType = null;
        _goProduct = null;
        _goEquipment = null;
        _goDestruction = null;
        _goBlock = null;
        _goFixture = null;
        _goNeeds = null;
        _goValue = null;
        _goTime = null;
        _goTextBox = null;
        _goSelectSkill = null;
        _goSetSkill = null;

        _labelBonusSkill = null;
        _labelFirstSkill = null;
        _labelSkillID = null;
        _labelType = null;
        _labelProduct = null;
        _labelEquipment = null;
        _labelDestruction = null;
        _labelBlock = null;
        _labelFixture = null;

        _inputMinimonId = null;
        _inputNeeds = null;
        _inputValue = null;
        _inputTime = null;

        _skill = null;
    }   
    #endregion
	
    /// <summary>
    /// Hides every optional edit row; _goType is left alone, so the type row always stays visible
    /// and acts as the anchor ArrageButton positions from.
    /// </summary>
    public void InitButtons()
    {
        _goProduct.SetActive(false);
        _goEquipment.SetActive(false);
        _goDestruction.SetActive(false);
        _goBlock.SetActive(false);
        _goFixture.SetActive(false);
        _goNeeds.SetActive(false);
        _goValue.SetActive(false);
        _goTime.SetActive(false);
    }

    /// <summary>
    /// Redraws the editor from _skill, so it must run after any change to the working copy.
    /// </summary>
    public void UpdateSkill()
    {
        InitButtons();

        _labelSkillID.text = _skill.id.ToString();
        _labelType.text = _skill.description;

        // Each id is shown by looking up its localization key in the matching LPGameData table; an
        // id not in the table, such as 0 for an unset field, gives an empty label.
        if(LPGameData.instance._dicSkillProduct.ContainsKey(_skill.pid))
            _labelProduct.text = Localization.Get(LPGameData.instance._dicSkillProduct[_skill.pid]);
        else
            _labelProduct.text = string.Empty;

        if(LPGameData.instance._dicSkillEquipment.ContainsKey(_skill.eid))
            _labelEquipment.text = Localization.Get(LPGameData.instance._dicSkillEquipment[_skill.eid]);
        else
            _labelEquipment.text = string.Empty;

        if(LPGameData.instance._dicSkillDestruction.ContainsKey(_skill.oid))
            _labelDestruction.text = Localization.Get(LPGameData.instance._dicSkillDestruction[_skill.oid]);
        else
            _labelDestruction.text = string.Empty;
        
        if(LPGameData.instance._dicSkillBlock.ContainsKey(_skill.geid))
            _labelBlock.text = Localization.Get(LPGameData.instance._dicSkillBlock[_skill.geid]);
        else
            _labelBlock.text = string.Empty;
        
        if(LPGameData.instance._dicSkillFixture.ContainsKey(_skill.goid))
            _labelFixture.text = Localization.Get(LPGameData.instance._dicSkillFixture[_skill.goid]);
        else
            _labelFixture.text = string.Empty;

        _inputNeeds.value = _skill.gcnt.ToString();
        _inputValue.value = _skill.cnt.ToString();

        // Time is stored multiplied by 60 and shown divided back: 90 shows "1.5". With the "###.#"
        // format a zero time shows an empty string.
        _inputTime.value = ((float)_skill.time/60.0f).ToString("###.#");

        // Shows only the rows that skill type uses, on top of the all-hidden state left by
        // InitButtons; types 24, 0 and any value above 28 show no optional rows.
        switch(_skill.type)
        {
        case 1:
            _goValue.SetActive(true);
            break;
        case 2:
            _goProduct.SetActive(true);
            _goValue.SetActive(true);
            _goTime.SetActive(true);
            break;
        case 3:
            _goEquipment.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 4:
            _goDestruction.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 5:
            _goDestruction.SetActive(true);
            _goFixture.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 6:
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 7:
            _goBlock.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 8:
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 9:
            _goBlock.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 10:
            _goBlock.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 11:
            _goEquipment.SetActive(true);
            _goBlock.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 12:
            _goDestruction.SetActive(true);
            _goBlock.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 13:
            _goEquipment.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 14:
            _goDestruction.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 15:
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 16:
            _goEquipment.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 17:
            _goEquipment.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 18:
            _goDestruction.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 19:
            _goValue.SetActive(true);
            break;
        case 20:
            _goEquipment.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 21:
            _goNeeds.SetActive(true);
            break;
        case 22:
            _goBlock.SetActive(true);
            _goNeeds.SetActive(true);
            break;
        case 23:
            _goNeeds.SetActive(true);
            break;
        case 24:
            break;
        case 25:
            _goFixture.SetActive(true);
            _goNeeds.SetActive(true);
            _goEquipment.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 26:
            _goNeeds.SetActive(true);
            _goEquipment.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 27:
            _goDestruction.SetActive(true);
            _goFixture.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        case 28:
            _goEquipment.SetActive(true);
            _goFixture.SetActive(true);
            _goNeeds.SetActive(true);
            _goValue.SetActive(true);
            break;
        }

        // Positions depend on which rows were just enabled, so this must follow the switch.
        ArrageButton();
    }

    /// <summary>
    /// Stacks the visible rows below the type row, 110 units apart. Product, block, fixture,
    /// equipment and destruction come first at the type row's x. For type 5, fixture goes 110 below
    /// and destruction 220 below. activeInHierarchy is checked, so a row hidden through an inactive
    /// parent takes no slot.
    /// </summary>
    public void ArrageButton()
    {
        Vector3 pos = _goType.transform.localPosition;

        if(_goProduct.activeInHierarchy)
        {
            pos.y -= 110;
            _goProduct.transform.localPosition = pos;
        }

        if(_goBlock.activeInHierarchy)
        {
            pos.y -= 110;
            _goBlock.transform.localPosition = pos;
        }

        if(_goFixture.activeInHierarchy)
        {
            pos.y -= 110;
            _goFixture.transform.localPosition = pos;
        }

        if(_goEquipment.activeInHierarchy)
        {
            pos.y -= 110;
            _goEquipment.transform.localPosition = pos;
        }

        if(_goDestruction.activeInHierarchy)
        {
            pos.y -= 110;
            _goDestruction.transform.localPosition = pos;
        }
   
        // From here the remaining rows sit at x = -149 and keep stepping down from the last y, so
        // needs in the type 5 case lands 330 below the type row.
        pos.x = -149;

        if(_goNeeds.activeInHierarchy)
        {
            pos.y -= 110;
            _goNeeds.transform.localPosition = pos;
        }
      
        if(_goValue.activeInHierarchy)
        {
            pos.y -= 110;
            _goValue.transform.localPosition = pos;
        }

        if(_goTime.activeInHierarchy)
        {
            pos.y -= 110;
            _goTime.transform.localPosition = pos;
        }
    }
   
  	/// <summary>
  	/// Only tells the panel the new row count; callers change _lstGameSkill first.
  	/// </summary>
  	public void UpdateSkillDragPanel(int count)
    {
        _dragPanelForSkill.UpdateItem(count);
    }
    
    /// <summary>
    /// Orders by skillId ascending; a null on either side compares as equal so sorting does not
    /// fail on null entries.
    /// </summary>
    int CompareFunc(GameSkillInfo a, GameSkillInfo b)
    {
        if (a == b)
            return 0;
        if (a == null)
            return 0;
        if (b == null)
            return 0;
        if (a.skillId < b.skillId)
            return -1;
        if (a.skillId > b.skillId)
            return 1;
        return 0;
    }


    /// <summary>
    /// Sorts, resets the panel's position and clipping to the top, and rebuilds its items; the
    /// callback fills each reused list item from the row at its index and ignores indexes outside
    /// the list.
    /// </summary>
    public void InitSkillList()
    {
        Logger.Log("InitMapList()");

        _lstGameSkill.Sort(CompareFunc);

        _dragPanelForSkill.RemoveAll();
        _dragPanelForSkill.transform.localPosition = new Vector3(0, -37, 0);
        _dragPanelForSkill.panel.clipOffset = Vector2.zero;

        _dragPanelForSkill.Init(_lstGameSkill.Count,(LPUIListItem item, int index) =>
        {
            if(index >= 0 && index < _lstGameSkill.Count)
            {
                GameSkillListItem listItem = (GameSkillListItem)item;
                listItem.index = index;
                listItem.skillId = _lstGameSkill[index].skillId;
                listItem.desc = _lstGameSkill[index].GetSkill().gachaDescription;
            }
        }, null);
    }

    /// <summary>
    /// Order matters: UpdateMinimon keeps only skill ids that isVaildSkill finds in the freshly
    /// rebuilt _lstGameSkill.
    /// </summary>
    public void OnLoadButtonClicked()
    {
        UpdateSkillList();
        UpdateMinimon();
    }

    /// <summary>
    /// Writes the JSON file and then the CSV file from the same in-memory data; a failure in either
    /// is only logged.
    /// </summary>
    public void OnSaveButtonClicked()
    {
        WriteSkillData();
        WriteSkillDataCSV();
    }

    /// <summary>
    /// Returns to the selection view first, so the view switches back even when nothing is copied.
    /// </summary>
    public void OnSetButtonClicked()
    {
        _goSetSkill.SetActive(false);
        _goSelectSkill.SetActive(true);

        _goLoad.SetActive(true);
        _goSave.SetActive(true);
        _goSet.SetActive(false);

        if(_skill == null)
        {
            Logger.Log("No one has been changed");
            return;
        }

        // The entry is found by the id it had when opened, and then takes the edited skill's id,
        // so the entry and the working copy agree afterwards.
        GameSkillInfo info = GetSkillBySkillId(_prevSkillID);
    
        if(info != null)
        {
            LPGameData.SkillInfo skill = info.GetSkill();
            
            if(skill != null)
            {
                skill.Copy(_skill);
                skill.UpdateSkill();
                info.skillId = skill.id;
            }
        }


        // The copied skill may have a new id, so the list is re-sorted before the panel is
        // refreshed.
        _lstGameSkill.Sort(CompareFunc);
        UpdateSkillDragPanel(_lstGameSkill.Count);
    }

    /// <summary>
    /// Hands control to the map tool: it is shown, text data is reloaded, its minimon is
    /// resubmitted, and this tool is hidden.
    /// </summary>
    public void OnGameButtonClicked()
    {
        MapInfoTool.instance.gameObject.SetActive(true);
        LPGameData.instance.InitTextData();
        MapInfoTool.instance.OnSubmitMinimon();
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Produces JSON of the form {"skill": {id: saved skill}, "minimon": {id: {"M_Skills": ids}}};
    /// a serialization or write error is logged and the file may be left unwritten.
    /// </summary>
    public void WriteSkillData()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic[("skill")] = GetSkillData();
        dic[("minimon")] = GetMinimonData();

        try
        {
            string str = MiniJSON.Json.Serialize(dic);
            File.WriteAllText("./textdata_skill.txt", str);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex.Message);
        }
    }

    /// <summary>
    /// Writes two tables to one CSV file: 13 columns per skill, followed by a "Minimon Id,Skills"
    /// section. Returns false only when the file write throws.
    /// </summary>
    bool WriteSkillDataCSV() 
    {
        List<string> lstCSV = new List<string>();
        string path = "textdata.csv";
        lstCSV.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}"
                 , "Id"
                 , "Type"
                 , "TIme"
                 , "Not Used"
                 , "Product"
                 , "Equipment"
                 , "Destruct"
                 , "Goal Block"
                 , "Goal Fixture"
                 , "Goal Count"
                 , "Count"
                 , "Local Key"
                 , "Description"));

        foreach(GameSkillInfo skill in _lstGameSkill)
        {
            LPGameData.SkillInfo info = skill.GetSkill();
            
            string str = info.description;
            Logger.Log("description : " + str);
            // CRLF is folded to LF first so a Windows line break becomes one space rather than
            // two.
            str = str.Replace("\r\n", "\n").Replace("\n", " ");
            Logger.Log("description : " + str);

            // The fourth column is always written as 0, and the localization key is derived from
            // the id, for example "lb_skill_text_30002".
            lstCSV.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}"
                                     , info.id.ToString()
                                     , info.type.ToString()
                                     , info.time.ToString()
                                     , 0
                                     , info.pid.ToString()
                                     , info.eid.ToString()
                                     , info.oid.ToString()
                                     , info.geid.ToString()
                                     , info.goid.ToString()
                                     , info.gcnt.ToString()
                                     , info.cnt.ToString()
                                     , "lb_skill_text_" + info.id.ToString()
                                     , str));

        }

        // The minimon section covers every id from 1 up to the largest id in the game data, with
        // gaps filled: ids {1, 3} give rows for 1, 2 and 3, where row 2 ends with an empty skills
        // column.
        int count = 0;
        
        foreach(int id in LPGameData.instance._dicMinimonInfo.Keys)
            count = Mathf.Max(count, id);

        lstCSV.Add(string.Format("{0},{1}"
                                 , "Minimon Id"
                                 , "Skills"));

        for(int i = 1; i <= count; i++)
        {
            if(_dicMinimonSkill.ContainsKey(i))
            {
                lstCSV.Add(string.Format("{0},{1}"
                                         , i.ToString()
                                         , _dicMinimonSkill[i]));
            }
            else
            {
                lstCSV.Add(string.Format("{0},"
                                         , i.ToString()));
            }
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for(int i = 0; i < lstCSV.Count; i++)
        {
            sb.AppendLine(lstCSV[i]);
        }

        Logger.Log(sb);
        
        try
        {
            // Encoding.UTF8 here writes a byte-order mark at the start of the file.
            File.WriteAllText(path, sb.ToString(), System.Text.Encoding.UTF8);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the first entry with that id, or null for an empty list or no match.
    /// </summary>
    public GameSkillInfo GetSkillBySkillId(long id)
    {
        if(_lstGameSkill == null || _lstGameSkill.Count == 0)
            return null;

        foreach(GameSkillInfo skill in _lstGameSkill)
        {
            if(skill.skillId == id)
                return skill;
        }

        return null;
    }

    /// <summary>
    /// Lets each row release its skill before the list itself is emptied.
    /// </summary>
    void RemoveSkillList()
    {
        foreach(GameSkillInfo skill in _lstGameSkill)
        {
            skill.RemoveSkill();
        }
        
        _lstGameSkill.Clear();
    }
        
    /// <summary>
    /// The new blank entry goes to the front and is not sorted, so it shows at the top until the
    /// next sort.
    /// </summary>
    void AddSkill()
    {
        GameSkillInfo info = new GameSkillInfo();
        _lstGameSkill.Insert(0, info);

        UpdateSkillDragPanel(_lstGameSkill.Count);
    }

    /// <summary>
    /// Ignores an index past the end of the list, then switches to the editor and loads a copy of
    /// the chosen skill into _skill.
    /// </summary>
    public void SelectSkill(int index)
    {
        if(_lstGameSkill.Count == 0)
            return;

        if(_lstGameSkill.Count <= index)
            return;

        _goSetSkill.SetActive(true);
        _goSelectSkill.SetActive(false);

        _goLoad.SetActive(false);
        _goSave.SetActive(false);
        _goSet.SetActive(true);


        GameSkillInfo skill = _lstGameSkill[index];

        _prevSkillID = skill.skillId;

        // Copying rather than keeping a reference means edits only reach the list when Set is
        // pressed.
        _skill.Copy(skill.GetSkill());
        _skill.UpdateSkill();

        UpdateSkill();
    }  

    /// <summary>
    /// Removal happens only on Yes, using the index captured at the time of the request. Minimon
    /// entries that name the skill are not touched.
    /// </summary>
    public void RemoveSkill(int index)
    {
        LPCommonDialog.ShowYesNo(string.Format("Are you really want to\nremove this skill? : {0}", _lstGameSkill[index].skillId.ToString()), () =>
        {
            _lstGameSkill.RemoveAt(index);
            UpdateSkillDragPanel(_lstGameSkill.Count);

        }, null, "msg_btn_yes", "msg_btn_no");
    }

    /// <summary>
    /// Attaches the skill at index to the current minimon, keeping a score skill in the first slot
    /// and any other skill in the second. It only acts when the minimon already has an entry and
    /// the skill's type is in _dicSkillType.
    /// </summary>
    public void AttachSkill(int index)
    { 
        GameSkillInfo skill = _lstGameSkill[index];

        if(skill != null)
        {
            if(skill.skillId <= 0)
            {
                LPCommonDialog.ShowOkay("Please choose a valid skill", null, null, false);
                return;  
            }
           
            LPGameData.SkillInfo info = skill.GetSkill();

            if(info != null && isAttachable(info.id))
            {
                if(_dicMinimonSkill.ContainsKey(_minimonId))
                {
                    string str = _dicMinimonSkill[_minimonId];

                    // A score skill replaces slot one: "10001,20003" with 10002 becomes
                    // "10002,20003". A lone non-score id is pushed to slot two: "20003" becomes
                    // "10002,20003". A lone score id is replaced outright.
                    if(isScoreSkill(info.id))
                    {
                        if(str.Contains(","))
                        {
                            int id = str.IndexOf(",");

                            str = str.Substring(id + 1, str.Length - id - 1);
                            _dicMinimonSkill[_minimonId] = string.Format("{0},{1}", info.id.ToString(), str);
                        }
                        else if(!string.IsNullOrEmpty(str))
                        {
                            long skillId = Convert.ToInt64(str);

                            if(isScoreSkill(skillId))
                                _dicMinimonSkill[_minimonId] = info.id.ToString();
                            else
                                _dicMinimonSkill[_minimonId] = string.Format("{0},{1}", info.id.ToString(), str);
                        }
                        else
                        {
                            _dicMinimonSkill[_minimonId] = info.id.ToString();
                        }
                    }
                    else
                    {
                        // A non-score skill replaces slot two: "10001,20003" with 30001 becomes
                        // "10001,30001". A lone score id gains it as slot two, and a lone
                        // non-score id is replaced.
                        if(str.Contains(","))
                        {
                            int id = str.IndexOf(",");
                            str = str.Substring(0, id);
                            _dicMinimonSkill[_minimonId] = string.Format("{0},{1}", str, info.id.ToString());
                        }
                        else if(!string.IsNullOrEmpty(str))
                        {
                            long skillId = Convert.ToInt64(str);

                            if(isScoreSkill(skillId))
                                _dicMinimonSkill[_minimonId] = string.Format("{0},{1}", str, info.id.ToString());
                            else
                                _dicMinimonSkill[_minimonId] = info.id.ToString();
                        }
                        else
                        {
                            _dicMinimonSkill[_minimonId] = info.id.ToString();
                        }
                    }
                }
            }

            // Runs even when nothing was attached, redrawing the labels from the input field's
            // current text.
            OnSubmitMinimonId();
        }
    }

    /// <summary>
    /// Gives the skill at index a fresh id in its type's range. After confirmation it renames the
    /// id inside every minimon entry, then re-sorts and refreshes.
    /// </summary>
    public void UpdateSkillID(int index)
    {
        GameSkillInfo info = _lstGameSkill[index];
        
        if(info != null)
        {
            LPGameData.SkillInfo skill = info.GetSkill();

            if(skill.type == 0)
            {
                LPCommonDialog.ShowOkay("Please select skill type!!!", null, null, false);
                return;  
            }
  
            // The new id is chosen before the dialog, so it can be taken by another change made
            // while the dialog is open.
            int skillId = GetNewSkillID(skill.type);
            
            LPCommonDialog.ShowYesNo(string.Format("Are you really want to\nchange skill ID\nfrom {0} to {1}.", 
                                                info.skillId, skillId), () =>
            {
                long oldId = info.skillId;
                skill.id = skillId;
                info.skillId = skillId;

                // Keys are copied to a list because the dictionary is written during the loop. Ids
                // are matched as whole comma-separated tokens, so 30001 does not match inside
                // 130001.
                foreach(int key in new List<int>(_dicMinimonSkill.Keys))
                {
                    string[] ids = _dicMinimonSkill[key].Split(',');
                    for(int i = 0; i < ids.Length; i++)
                    {
                        if(ids[i] == oldId.ToString())
                            ids[i] = skillId.ToString();
                    }
                    _dicMinimonSkill[key] = string.Join(",", ids);
                }

                _lstGameSkill.Sort(CompareFunc);
                UpdateSkillDragPanel(_lstGameSkill.Count);
            }, null, "msg_btn_yes", "msg_btn_no");
        }
    }

    /// <summary>
    /// Finds the lowest unused id in the type's block of 10000. For type 3, with 30000 and 30001
    /// taken, it returns 30002. The type is clamped to 1..9999 so the largest id is 99999999.
    /// Returns -1 when every id in the block is used.
    /// </summary>
    public int GetNewSkillID(int type)
    {
        type = Mathf.Clamp(type, 1, 9999);
        
        int j = 0;
        int id = type * 10000;
        
        for(; j <= 9999; j++)
        {
            bool isLive = true;
            int newId = id + j;
            
            foreach(GameSkillInfo info in _lstGameSkill)
            {
                if(newId == info.skillId)
                {
                    isLive = false;
                    break;
                }
            }
                
            if(isLive)
                return newId;
        }	
        
        return -1;
    }

    /// <summary>
    /// Opens the picker and lists _lstText from the top, localizing each key as its item is filled.
    /// </summary>
    public void ShowTextBox()
    {
        _goTextBox.SetActive(true);

        _dragPanelForParameter.RemoveAll();
        _dragPanelForParameter.transform.localPosition = new Vector3(0, 0, 0);
        _dragPanelForParameter.panel.clipOffset = Vector2.zero;
        
        _dragPanelForParameter.Init(_lstText.Count,(LPUIListItem item, int index) =>
        {
            if(index >= 0 && index < _lstText.Count)
            {
                SkillParameterItem skillItem = (SkillParameterItem)item;
                skillItem.SetItem(index, Localization.Get(_lstText[index]));
            }
        }, null);
    }

    /// <summary>
    /// Picker indexes are zero-based while the stored ids start at 1: choosing the third product
    /// (param 2) sets pid to 3. An unknown _curButton changes nothing but still redraws.
    /// </summary>
    public void SelectParameter(int param)
    {
        Logger.Log("SelectParameter : " + param);
        Logger.Log("_curButton : " + _curButton);
        
        switch(_curButton)
        {
        case 1:
            _skill.type = param + 1;
            break;
        case 2:
            _skill.pid = param + 1;
            break;
        case 3:
            _skill.eid = param + 1;
            break;
        case 4:
            _skill.oid = param + 1;
            break;
        case 5:
            _skill.geid = param + 1;
            break;
        case 6:
            _skill.goid = param + 1;   
            break;
        }

        _skill.UpdateSkill();
        UpdateSkill();
    }


    /// <summary>
    /// Each picker button records which field to edit and loads that field's option list before
    /// opening the picker.
    /// </summary>
    public void OnTypeButtonClicked()
    {
        _curButton = 1;
        _lstText.Clear();
        _lstText.AddRange(LPGameData.instance.lstSkillType);
        ShowTextBox();
    }

    public void OnProductButtonClicked()
    {
        _curButton = 2;
        _lstText.Clear();
        _lstText.AddRange(LPGameData.instance.lstSkillProduct);
        ShowTextBox();
    }

    public void OnEquipButtonClicked()
    {
        _curButton = 3;
        _lstText.Clear();
        _lstText.AddRange(LPGameData.instance.lstSkillEquipment);
        ShowTextBox();
    }

    public void OnDestructButtonClicked()
    {
        _curButton = 4;
        _lstText.Clear();
        _lstText.AddRange(LPGameData.instance.lstSkillDestruction);
        ShowTextBox();
    }

    public void OnBlockButtonClicked()
    {
        _curButton = 5;
        _lstText.Clear();
        _lstText.AddRange(LPGameData.instance.lstSkillBlock);
        ShowTextBox();
    }

    public void OnFixtureButtonClicked()
    {
        _curButton = 6;
        _lstText.Clear();
        _lstText.AddRange(LPGameData.instance.lstSkillFixture);
        ShowTextBox();
    }

    public void OnCloseButtonClicked()
    {
        _goTextBox.SetActive(false);
    }  

    /// <summary>
    /// A non-empty value is parsed with Convert.ToInt32, so it must be plain integer text; an empty
    /// value just restores the current count.
    /// </summary>
    public void OnSubmitNeeds()
    {
        string needs = _inputNeeds.value;
        
        if(needs != string.Empty)
        {
            int count = Convert.ToInt32(needs);
            _skill.gcnt = count;
        }
        else
        {
            _inputNeeds.value = _skill.gcnt.ToString();
        }
        
        _skill.UpdateSkill();
        UpdateSkill();
    }

    /// <summary>
    /// Same rule as needs: integer text sets cnt, and empty text restores the shown value.
    /// </summary>
    public void OnSubmitValue()
    {
        string val = _inputValue.value;
        
        if(val != string.Empty)
        {
            int count = Convert.ToInt32(val);
            _skill.cnt = count;
        }
        else
        {
            _inputValue.value = _skill.cnt.ToString();
        }
        
        _skill.UpdateSkill();
        UpdateSkill();
    }

    /// <summary>
    /// The entry is a whole number scaled by 60 into storage, so "2" stores 120. An empty entry
    /// restores the raw stored value, which is not divided by 60.
    /// </summary>
    public void OnSubmitTime()
    {
        string times = _inputTime.value;
        
        if(times != string.Empty)
        {
            int count = Convert.ToInt32(times);
            _skill.time = count * 60;
        }
        else
        {
            _inputTime.value = _skill.time.ToString();
        }
        
        _skill.UpdateSkill();
        UpdateSkill();
    }  

    /// <summary>
    /// Shows the bonus and first skill descriptions of the minimon typed in, leaving "..." in both
    /// labels when it has no skills. An empty input changes neither _minimonId nor the labels
    /// beyond resetting them.
    /// </summary>
    public void OnSubmitMinimonId()
    {
        _labelBonusSkill.text = "...";
        _labelFirstSkill.text = "...";

        string id = _inputMinimonId.value;

        if(id != string.Empty)
        {
            _minimonId = Convert.ToInt32(id);

            Logger.Log("_minimonId : " + _minimonId);

            // An id missing from the map falls back to minimon 3; the input is rewritten with the
            // id actually shown.
            if(!_dicMinimonSkill.ContainsKey(_minimonId))
                _minimonId = 3;
       
            if(_dicMinimonSkill.ContainsKey(_minimonId))
            {
                string skills = _dicMinimonSkill[_minimonId];

                Logger.Log("skills : " + skills);

                if(!(string.IsNullOrEmpty(skills)))
                {  
                    string[] sl = skills.Split(',');

                    // With two or more ids only the first two are read, as bonus and first; a
                    // single id goes to whichever label matches its type.
                    if(sl.Length >= 2)
                    {
                        long bonusSkill = Convert.ToInt64(sl[0]);
                        long firstSkill = Convert.ToInt64(sl[1]);
                        
                        _labelBonusSkill.text = GetSkillDesc(bonusSkill);
                        _labelFirstSkill.text = GetSkillDesc(firstSkill);
                    }
                    else if(sl.Length == 1)
                    {
                        long skillId = Convert.ToInt64(sl[0]);
                        
                        if(isScoreSkill(skillId))
                            _labelBonusSkill.text = GetSkillDesc(skillId);
                        else
                            _labelFirstSkill.text = GetSkillDesc(skillId);
                    }

                    _inputMinimonId.value = _minimonId.ToString();
                }
            }
        }
    }

    /// <summary>
    /// True only when a list entry with this id has a non-null skill.
    /// </summary>
    public bool isVaildSkill(long skillId)
    {
        if(_lstGameSkill.Count == 0)
            return false;

        foreach(GameSkillInfo gameSkill in _lstGameSkill)
        {
            if(skillId == gameSkill.skillId)
            {
                LPGameData.SkillInfo skill = gameSkill.GetSkill();
                return skill != null ? true : false;
            }
        }
        
        return false;
    }

    /// <summary>
    /// True when the skill's type is a key of LPGameData._dicSkillType; false for an empty list, an
    /// unknown id or a null skill.
    /// </summary>
    public bool isAttachable(long skillId)
    {
        if(_lstGameSkill.Count == 0)
            return false;

        foreach(GameSkillInfo gameSkill in _lstGameSkill)
        {
            if(skillId == gameSkill.skillId)
            {
                LPGameData.SkillInfo skillInfo = gameSkill.GetSkill();
                return skillInfo != null ? LPGameData.instance._dicSkillType.ContainsKey(skillInfo.type) : false;
            }
        }

        return false;
    }

    /// <summary>
    /// A score skill is one of type 1; it is the kind AttachSkill and OnSubmitMinimonId put in the
    /// bonus slot.
    /// </summary>
    public bool isScoreSkill(long skillId)
    {
        if(_lstGameSkill.Count == 0)
            return false;
        
        foreach(GameSkillInfo gameSkill in _lstGameSkill)
        {
            if(skillId == gameSkill.skillId)
            {
                LPGameData.SkillInfo skillInfo = gameSkill.GetSkill();
                return skillInfo != null ? skillInfo.type == 1 : false;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Returns the description of the first entry with this id, or an empty string when none
    /// matches.
    /// </summary>
    public string GetSkillDesc(long skillId)
    {
        if(_lstGameSkill.Count == 0)
            return string.Empty;
        
        foreach(GameSkillInfo gameSkill in _lstGameSkill)
        {
            if(skillId == gameSkill.skillId)
                return gameSkill.GetSkill().description;
        }
        
        return string.Empty;
    }

    /// <summary>
    /// Replaces the whole list with new wrappers around LPGameData's skills, then sorts and
    /// rebuilds the panel; unsaved edits in the list are lost.
    /// </summary>
    public void UpdateSkillList()
    {
        Logger.Log("UpdateSkillList");

        RemoveSkillList();
        Dictionary<long, LPGameData.SkillInfo> dicSkill = LPGameData.instance.dicSkillInfo;
        
        foreach(long key in dicSkill.Keys)
        {
            Logger.Log("key  : " + key);
            
            GameSkillInfo skillInfo = new GameSkillInfo(dicSkill[key]);
            _lstGameSkill.Add(skillInfo);
        }

        InitSkillList();
    }

    /// <summary>
    /// Rebuilds each minimon's id string from its skills in their stored order, dropping ids that
    /// are not in the loaded list: skills 10001, 99999 and 20003 with 99999 not loaded give
    /// "10001,20003". A minimon with no matching skill keeps an empty string.
    /// </summary>
    public void UpdateMinimon()
    {   
        _dicMinimonSkill.Clear();

        foreach(int id in LPGameData.instance._dicMinimonInfo.Keys)
        {
            LPGameData.MinimonInfo info = LPGameData.instance._dicMinimonInfo[id];
          
            _dicMinimonSkill[info.id] = string.Empty;

            foreach(LPGameData.SkillInfo skill in info.skills)
            {
                if(isVaildSkill(skill.id))
                {
                    if(string.IsNullOrEmpty(_dicMinimonSkill[info.id]))
                        _dicMinimonSkill[info.id] = skill.id.ToString();
                    else
                        _dicMinimonSkill[info.id] += string.Format(",{0}", skill.id.ToString());
                }
            }    
        }
    }

    /// <summary>
    /// Keys the saved form of each skill by its id, skipping ids of zero or less and null skills;
    /// with duplicate ids the later list entry wins.
    /// </summary>
    public Dictionary<string, object> GetSkillData()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        foreach(GameSkillInfo skill in _lstGameSkill)
        {
            if(skill.skillId > 0)
            {
                LPGameData.SkillInfo info = skill.GetSkill();
                string key = skill.skillId.ToString();
                
                if(info != null)
                {
                    dic[key] = info.Save();
                }
            }
        }
        
        return dic;
    }

    /// <summary>
    /// Wraps each minimon's id string as {"M_Skills": ids} under its id, including empty strings.
    /// </summary>
    public Dictionary<string, object> GetMinimonData()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        foreach(int id in _dicMinimonSkill.Keys)
        {
            Logger.Log(id + " = " + _dicMinimonSkill[id]);
            Dictionary<string, object> _dic = new Dictionary<string, object>();
            _dic[("M_Skills")] = _dicMinimonSkill[id];
            dic[id.ToString()] = _dic;
        }

        return dic;
    }
}
