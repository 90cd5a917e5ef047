/*
 * Drives the popup shown before a level starts. It shows the level number or a mode title, the
 * clear condition and obstacle icons read from the level's stage and mission data, a friend or
 * treasure-island ranking strip, possible reward icons, and three toggles for pre-game items.
 * InitPopup is called first to set the mode and to hide and shrink parts of the popup. SetInfo
 * then fills the conditions, item buttons and inventory counts, and stores the level in curLevel,
 * which OnPlayButtonClicked and the public UpdateEvent read later. SelectItem records equipped
 * items in _equipItems, and they are sent with the level-start request. Inventory counts are
 * shared through LPGameData's _dicInventory, which SetInfo replaces and the other methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


public class LevelStartPopup : LPCommonPopup
{
	public UIScrollView _scroll; 
	public UILabel _level;
	/// <summary>
	/// Item icons, one per pre-game item slot: index 0 is the add-move item, 1 the rainbow item and
	/// 2 the mix-ball item, matching the mapping in SelectItem and SetInventory.
	/// </summary>
	public UISprite[] _items;
	/// <summary>
	/// Sale or event tags drawn over the item slots. UpdateEvent only changes entries 1 and 2, the
	/// rainbow and mix-ball slots, apart from hiding every tag during a tutorial.
	/// </summary>
	public UISprite[] _events;
	/// <summary>
	/// Icon slots for the obstacles found on the level's map. UpdateObstacles fills them from the
	/// left and centers the filled ones on a 45-unit pitch.
	/// </summary>
	public UISprite[] _obstacles;
	public UITexture[] _ingredients;
	public UISprite[] _stars;
	public UIButton[] _itemButton;
	public UIToggle[] _itemToggle;
	public UILabel[] _InventoryCnt;
	/// <summary>
	/// Up to four block icons for a block-clear mission. Each one carries a child label named
	/// "count" that shows the threshold.
	/// </summary>
	public UISprite[] _normalBlock;
	/// <summary>
	/// Icons for egg-clear missions. Index 0 is used for SALLY, 1 for EDWARD and 2 for LEONARD.
	/// </summary>
	public UISprite[] _friends;
	public Animation[] _selectItemAni;
	public Animation[] _selectItemLight;
	public GameObject _lineLogin;
	public GameObject _emptyRank;
	public GameObject _rankingListItem;
	public GameObject _goIngredients;
	public UIGrid _grid;
	public UISprite _levelTitle;
	public UISprite _eventTitle;
	public UISprite _treasureTitle;
	public GameObject _conditions;
	public GameObject _bonusDesciption;
	public GameObject _eventDesciption;
	public UILabel _goalScore;
	public UILabel _clearJelly;
	public UILabel _moveCake;
	public UILabel _clearBlock;
	public UILabel _clearHyper;
	public UILabel _clearEgg;
	public UILabel _clearThief;
	public UILabel _clearThiefEvent;
	public UILabel _clearBoss;
	public UILabel _clearChainman;
	public GameObject _hyper;
	public GameObject _hyperCombi;
	/// <summary>
	/// Elements that pop in when the popup opens. InitPopup shrinks them to scale 0.01, and ShowAni
	/// plays their animations one after another.
	/// </summary>
	public Animation[] _appearAni;
	public GameObject _numberTitle;
	public GameObject _bonusTitle;
	public GameObject _rankBottom;
	public GameObject _textBottom;
	public GameObject _eventBottom;

	private GameMode _mode;
	/// <summary>
	/// Setting the mode also switches the title and bottom widgets. Normal and Treasure show the
	/// number title and the ranking bottom. Bonus shows the bonus title and the text bottom. Event
	/// shows only the number title. Any other mode hides all five.
	/// </summary>
	public GameMode mode
	{
		get
		{
			return _mode;
		}
		set
		{
			_mode = value;
			
			switch(this.mode)
			{
			case GameMode.Normal:
				_numberTitle.SetActive (true);
				_bonusTitle.SetActive (false);
				_rankBottom.SetActive (true);
				_textBottom.SetActive (false);
				_eventBottom.SetActive (false);
				break;

			case GameMode.Bonus:
				_numberTitle.SetActive (false);
				_bonusTitle.SetActive (true);
				_rankBottom.SetActive (false);
				_textBottom.SetActive (true);
				_eventBottom.SetActive (false);
				break;

			case GameMode.Treasure:
				_numberTitle.SetActive (true);
				_bonusTitle.SetActive (false);
				_rankBottom.SetActive (true);
				_textBottom.SetActive (false);
				_eventBottom.SetActive (false);
				break;
				
			case GameMode.Event:
				_numberTitle.SetActive (true);
				_bonusTitle.SetActive (false);
				_rankBottom.SetActive (false);
				_textBottom.SetActive (false);
				_eventBottom.SetActive (false);
				break;
				
			default:
				_numberTitle.SetActive (false);
				_bonusTitle.SetActive (false);
				_rankBottom.SetActive (false);
				_textBottom.SetActive (false);
				_eventBottom.SetActive (false);
				break;
			}
		}
	}

	/// <summary>
	/// Item types the player has equipped, in the order they were selected. SelectItem never adds a
	/// type twice. The list is cleared whenever SetInfo is given a level other than curLevel.
	/// </summary>
	private List<ushort> _equipItems = new List<ushort>();

	/// <summary>
	/// Horizontal positions for rows of 1 to 4 icons, laid out as consecutive groups. A row of 1
	/// starts at index 0 (-13). A row of 2 starts at index 1 (-80, 40). A row of 3 starts at index
	/// 3 (-119, -13, 93). A row of 4 starts at index 6 (-146, -56, 34, 124). Egg, block and hyper
	/// missions pick the start index from their entry count and add the entry's position in the
	/// row.
	/// </summary>
	private float[] _clearBlockPos = {-13, -80, 40, -119, -13, 93, -146, -56, 34, 124};
	
	/// <summary>
	/// Level number last passed to SetInfo. SetInfo compares against it before overwriting, so the
	/// comparison always sees the previous level.
	/// </summary>
	private Lpp.SecInt curLevel;
	
	/// <summary>
	/// Set by SetClearLevelCondition when the level has no mission data. While it is set,
	/// OnPlayButtonClicked refuses to start the level.
	/// </summary>
	private bool isLoadingFailed = false;
	
	public override void Awake()
	{
		base.Awake();
		
		
		
		// Starting at 0 means the first SetInfo call for any level of 1 or more counts as a level
		// change, so the toggles and equipped items are reset.
		curLevel = new Lpp.SecInt(0);
	}

	public override void OnDestroy()
	{
		// References are released only after the base popup has run its own teardown.
		base.OnDestroy();
		
		_scroll = null;
		_level = null;
		_goalScore = null;
		_clearJelly = null;
		_moveCake = null;
		_clearBlock = null;
		_clearHyper = null;
		_clearEgg = null;
		_clearThief = null;
		_clearBoss = null;
		_clearChainman = null;
		_hyper = null;
		_hyperCombi = null;
		
		_lineLogin = null;
		_emptyRank = null;
		_rankingListItem = null;
		_grid = null;
		_levelTitle =  null;
		_eventTitle = null;
		_treasureTitle = null;
		_conditions = null;
		_bonusDesciption = null;
		_eventDesciption = null;
		_numberTitle = null;
		_bonusTitle = null;
		_rankBottom = null;
		_textBottom = null;
		_eventBottom = null;
		

		
		_obstacles = null;
		_ingredients = null;
		_stars = null;
		_goIngredients = null;

		for (int i = 0; i < _items.Length; ++i)
		{
			_items[i] = null;
		}
		for (int i = 0; i < _events.Length; ++i)
		{
			_events[i] = null;
		}
		for (int i = 0; i < _InventoryCnt.Length; ++i)
		{
			_InventoryCnt[i] = null;
		}

		for (int i = 0; i < _normalBlock.Length; ++i)
		{
			_normalBlock[i] = null;
		}

		for (int i = 0; i < _friends.Length; ++i)
		{
			_friends[i] = null;
		}

		for (int i = 0; i < _selectItemAni.Length; ++i)
		{
			_selectItemAni[i] = null;
		}

		for (int i = 0; i < _selectItemLight.Length; ++i)
		{
			_selectItemLight[i] = null;
		}
		
		for (int i = 0; i < _appearAni.Length; ++i)
		{
			_appearAni[i] = null;
		}

		for (int i = 0; i < _itemToggle.Length; ++i)
		{
			_itemToggle[i] = null;
		}
		
		for (int i = 0; i < _itemButton.Length; ++i)
		{
			_itemButton[i] = null;
		}
		
		// The list is cleared before the reference is dropped, so no equipped types stay reachable
		// through a copy of the list.
		_equipItems.Clear ();
		_equipItems = null;
	}
	
	public void InitPopup(int level)
	{
		// The popup is switched on only while it is being set up, and is switched off again at the
		// end of this method.
		gameObject.SetActive (true);
		
		for (int i = 0; i < _appearAni.Length; ++i)
		{
			_appearAni[i].Stop ();
			// Shrinking to 0.01 rather than 0 leaves the appear animations a non-degenerate start
			// scale to grow from.
			_appearAni[i].gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		}
		foreach(UISprite sprite in _obstacles)
		{
			sprite.gameObject.SetActive(false);
		}
		Vector3 localPosition = this._conditions.transform.localPosition;
		// The condition block is parked off-screen at x = 1000 until SetClearLevelCondition puts
		// it back at x = 0.
		localPosition.x = 1000.0f;
		this._conditions.transform.localPosition = localPosition;
		// The mode is derived from the level, and setting it first also updates the title and
		// bottom widgets before the title or description is refreshed.
		this.mode = LPCommon.instance.GetGameModeByLevel(level);
		
		switch(this.mode)
		{
		case GameMode.Normal:
			this.RefreshTitle(level);
			break;
			
		case GameMode.Bonus:
			this.RefreshDescription();
			break;
			
		case GameMode.Event:
			this.RefreshTitle(level);
			this.RefreshDescription();
			break;
			
		case GameMode.Treasure:
			this.RefreshTitle(level);
			break;
			
		default:
			break;
		}

		gameObject.SetActive (false);
		
		_goIngredients.SetActive (false);
	}
	
	/// <summary>
	/// Shows the display number for the level next to the mode's title sprite and centers the pair.
	/// The title goes to minus half the number's width, and the number sits the title width divided
	/// by 2.2 to its right. For example, a number 40 wide and a title 110 wide put the title at x =
	/// -20 and the number at x = -20 + 50 = 30.
	/// </summary>
	public void RefreshTitle(int index)
	{
		this._level.text = LPGameData.instance.GetDisplayLevel(index).ToString();
		// The label is resized to its text first, so the width read below matches the new number.
		this._level.AssumeNaturalSize();
		Vector3 localPosition = Vector3.zero;
		
		switch(this.mode)
		{
		case GameMode.Normal:
			this._levelTitle.gameObject.SetActive(true);
			this._eventTitle.gameObject.SetActive(false);
			this._treasureTitle.gameObject.SetActive(false);			
			
			localPosition = this._levelTitle.transform.localPosition;
			localPosition.x = -this._level.width / 2.0f;
			this._levelTitle.transform.localPosition = localPosition;
			
			localPosition.x += (this._levelTitle.width / 2.2f);
			this._level.transform.localPosition = localPosition;
			break;
			
		case GameMode.Event:
			this._levelTitle.gameObject.SetActive(false);
			this._eventTitle.gameObject.SetActive(true);
			this._treasureTitle.gameObject.SetActive(false);
			
			localPosition = this._eventTitle.transform.localPosition;
			localPosition.x = -this._level.width / 2.0f;
			this._eventTitle.transform.localPosition = localPosition;
			
			localPosition.x += (this._eventTitle.width / 2.2f);
			this._level.transform.localPosition = localPosition;
			break;
			
		case GameMode.Treasure:
			this._levelTitle.gameObject.SetActive(false);
			this._eventTitle.gameObject.SetActive(false);
			this._treasureTitle.gameObject.SetActive(true);
			
			localPosition = this._treasureTitle.transform.localPosition;
			localPosition.x = -this._level.width / 2.0f;
			this._treasureTitle.transform.localPosition = localPosition;
			
			localPosition.x += (this._treasureTitle.width / 2.2f);
			this._level.transform.localPosition = localPosition;
			break;
			
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// Bonus and Treasure show the bonus description. Event hides both descriptions. Other modes
	/// leave them as they were.
	/// </summary>
	public void RefreshDescription()
	{
		switch(this.mode)
		{
		case GameMode.Bonus:
		case GameMode.Treasure:
			this._bonusDesciption.SetActive(true);
			this._eventDesciption.SetActive(false);
			break;
			
		case GameMode.Event:
			this._bonusDesciption.SetActive(false);
			this._eventDesciption.SetActive(false);
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Converts the one-based level to the zero-based index LPCommon expects. A result of -1 is
	/// treated as "no tutorial" by SetInfo and UpdateEvent.
	/// </summary>
	public int GetTutorialIndex(int level)
	{
		return LPCommon.instance.GetTutorialIndex(level - 1);
	}

	public void SetInfo(int level, Dictionary<ushort, USER_ITEM> lstUserItem)
	{
		// On a level change, selections carried over from the previous level are dropped. Below,
		// the toggles are also switched off.
		if ((int)curLevel != level)
		{
			_equipItems.Clear();
		}
		bool enableButton = LPCommon.instance.GetCanUseItem(level - 1);

		int tutorialIndex = GetTutorialIndex(level);
		
		// 가끔씩 튜토리얼 수가 더 많은데? 가짜 값이 나와서 고정 처리함.
		if (level > 20)
			tutorialIndex = -1;	
		
		// Items are usable only outside a tutorial and when LPCommon allows them for this level.
		// During a tutorial, only the first slot stays enabled.
		enableButton = ((tutorialIndex == -1) && enableButton);
	
		Logger.Log.Invoke ("tutorial = " + tutorialIndex);

		for (int i = 0; i < _itemButton.Length; ++i)
		{
			// For example, during a tutorial button 0 is enabled and buttons 1 and 2 are disabled,
			// whatever GetCanUseItem returned.
			_itemButton[i].isEnabled = ((tutorialIndex != -1 && i == 0) || enableButton);
		}

		for (int i = 0; i < _items.Length; ++i)
		{
			if ((int)curLevel != level)
			{
				_items[i].transform.parent.GetComponent<UIToggle>().value = false;
			}
			// The sprite name is built from the slot number. For example, slot index 1 gives
			// "level_item_02", or "level_item_02_inactive" when that slot is disabled.
			_items[i].spriteName = ((tutorialIndex != -1 && i == 0) || enableButton) ? "level_item_0" + (i+1) : "level_item_0" + (i+1) + "_inactive";
			_items[i].MakePixelPerfect();
			
			Vector3 vector = _items[i].transform.localPosition;
			// y = 50 is the resting height. SelectItem raises an equipped item to 77 and lowers it
			// back to 50.
			vector.y = 50.0f;
			_items[i].transform.localPosition = vector;
		}

		UpdateEvent(tutorialIndex != -1);

		Logger.Log.Invoke ("lstUserItem.Keys count = " + lstUserItem.Keys.Count);
		foreach (ushort type in lstUserItem.Keys)
		{
			Logger.Log.Invoke ("SetInfo  lstUserItem item = " + type + " count = " + lstUserItem[type].nRemainCount);
		}

		// The passed dictionary becomes the shared inventory that SetInventory, SelectItem and
		// UpdateInventory read from here on.
		LPGameData.instance._dicInventory = lstUserItem;

		// With bInit true, SetInventory re-applies each item's current toggle state without
		// sounds. After a level change the toggles are off, so this unequips each item.
		SetInventory (true);
		SetClearLevelCondition (level);
		
		curLevel = (Lpp.SecInt)level;
	}
	
	/// <summary>
	/// Marks which obstacle kinds a level's map contains by serializing the map back to JSON and
	/// searching the text for fixed key/value fragments. The N-th fragment found, in array order,
	/// claims the next free icon slot and gets its own sprite. If there is room, a further icon is
	/// added when bujangTurn is positive. With a null map, all icons are hidden.
	/// </summary>
	public void UpdateObstacles(Dictionary<string, object> dict)
	{
		if (dict != null)
		{
			// Serializing the whole map lets one substring test per obstacle kind stand in for
			// walking the nested map structure.
			string allMap = Json.Serialize(dict);
			
			Logger.Log.Invoke ("map = " + allMap);
			
			// Fragments without a closing quote, such as the CupCake and Bomb entries, also match
			// any value that starts with that text.
			string[] nameStrings =
				{
				// 1. 비밀의 알
				"\"fixture\":\"Egg\"",
				
				// 2. 컵케이크
				"\"equipment\":\"CupCake",
				
				// 3. 눈꽃송이
				"\"fixture\":\"SnowFlake\"",
				
				// 4. 젤리 꿀덩어리
				"\"fixture\":\"Honey\"",
				
				// 5. 폭탄
				"\"equipment\":\"Bomb",
				
				// 6. 퍼즐
				"\"fixture\":\"Stone\"",
				
				// 7. 바람 마법사
				"\"equipment\":\"Baram\"",
				
				// 8. 사슬
				"\"fixture\":\"Chain\"",
				
				// 9. 미스테리
				"\"equipment\":\"Mistery\"",

				// 10. 네로남편
				"\"fixture\":\"NormalPak\"",
				
				// 11. 맷돌
				"\"fixture\":\"BigHammer\"",
				
				// 12. 부장님
				"\"prev\":",
				
				// 13. 마법 항아리
				"\"state\":\"MagicPot\"",
				
				// 14. 큰사슬
				"\"fixture\":\"BigChain\"",
				
				// 15. 범인
				"\"fixture\":\"ChainMan\"",

				// 16. 젤리곰 통
				"\"fixture\":\"HoneyPot\"",
			};
			
			
			int index = 0;
			int count = 0;
			
			foreach(string name in nameStrings)
			{
				if(allMap.Contains(name))
				{
					// Once every icon slot is used, the search stops and later obstacle kinds are
					// not shown.
					if(count < this._obstacles.Length)
						this._obstacles[count].gameObject.SetActive(true);
					else
						break;
					
					// The case number is the fragment's position in nameStrings, not the slot it
					// fills. Sprite numbers 11 and 13 are not used here, and 11 is given to the
					// bujang icon below.
					switch(index)
					{
					case 0:
						this._obstacles[count].spriteName = "LevelStart_block_01";
						break;
						
					case 1:
						this._obstacles[count].spriteName = "LevelStart_block_02";
						break;
						
					case 2:
						this._obstacles[count].spriteName = "LevelStart_block_03";
						break;
						
					case 3:
						this._obstacles[count].spriteName = "LevelStart_block_04";
						break;
						
					case 4:
						this._obstacles[count].spriteName = "LevelStart_block_05";
						break;
						
					case 5:
						this._obstacles[count].spriteName = "LevelStart_block_06";
						break;
						
					case 6:
						this._obstacles[count].spriteName = "LevelStart_block_07";
						break;
						
					case 7:
						this._obstacles[count].spriteName = "LevelStart_block_08";
						break;
						
					case 8:
						this._obstacles[count].spriteName = "LevelStart_block_09";
						break;
					
					case 9:
						this._obstacles[count].spriteName = "LevelStart_block_10";
						break;
					
					case 10:
						this._obstacles[count].spriteName = "LevelStart_block_12";
						break;

					case 11:
						this._obstacles[count].spriteName = "LevelStart_block_14";
						break;

					case 12:
						this._obstacles[count].spriteName = "LevelStart_block_15";
						break;

					case 13:
						this._obstacles[count].spriteName = "LevelStart_block_16";
						break;

					case 14:
						this._obstacles[count].spriteName = "LevelStart_block_17";
						break;
						
					case 15:
						this._obstacles[count].spriteName = "LevelStart_block_18";
						break;

					default:
						break;
					}

					this._obstacles[count].MakePixelPerfect();
					
					++count;
				}
				
				++index;
			}
			
			// The bujang icon is only added while fewer than eight slots have been filled.
			if (count < 8)
			{
				if (dict.ContainsKey("bujangTurn"))
				{
					int turn = System.Convert.ToInt32(dict["bujangTurn"]);
					
					if (turn > 0)
					{
						this._obstacles[count].gameObject.SetActive(true);
						this._obstacles[count].spriteName = "LevelStart_block_11";
						++count;
					}
				}
			}
			
			// Centers the filled icons on a 45-unit pitch using integer halves. For count = 3,
			// areaWidth = 135 and startX = -67 + 22 = -45, which gives x = -45, 0 and 45.
			int areaWidth = (int)(45 * count);
			float startX = -(int)(areaWidth / 2) + (45 / 2);
			
			int j = 0;
			foreach(UISprite sprite in this._obstacles)
			{
				if (j < count)
				{
					sprite.transform.localPosition = new Vector3(startX + (j * 45), 0, 0);
				}
				else
				{
					// Slots beyond the filled count are hidden, which also clears icons left over
					// from a previous level.
					sprite.gameObject.SetActive(false);
				}
				
				++j;
			}			
		}
		else
		{
			foreach(UISprite sprite in _obstacles)
			{
				sprite.gameObject.SetActive(false);
			}
		}
		
	}
	
	public void ShowAppearAni()
	{
		Logger.Log.Invoke ("ShowApearAni");
		StartCoroutine(ShowAni());
	}
	
	/// <summary>
	/// Plays the appear animations 0.02 s apart. It then blocks lobby input for 0.2 s and either
	/// requests the weekly mission or moves on to the next level-start popup.
	/// </summary>
	public IEnumerator ShowAni()
	{
		if (_appearAni != null)
		{
			for (int i = 0; i < _appearAni.Length; ++i)
			{
				if(_appearAni[i] != null)
				{
					_appearAni[i].Play ();
				}
				// The wait runs even for null entries, so the stagger timing depends only on the
				// array length.
				yield return new WaitForSeconds(0.02f);
			}
		}
		

		LobbyUIControl.instance.SetEnableInput(false);
		yield return new WaitForSeconds (0.2f);

		// The weekly mission is checked only in Normal mode past last level 35, and only when the
		// stored day differs from today's day of month.
		if (_mode == GameMode.Normal && LPCommon.instance.lastLevel > 35)
		{
			int prevDay = PlayerPrefs.GetInt("WeeklyMission.Level", -1);
			int curDay = LPCommon.instance.curTimeStamp.Day;
			if(prevDay != curDay)
			{
				if (LobbyUIControl.instance)
				{
					LobbyUIControl.instance.RequestWeeklyMission(LPCommon.instance.CheckNextPopupOnLevelStart);
					// The coroutine ends here without re-enabling input.
					// CheckNextPopupOnLevelStart is passed as the callback of the weekly mission
					// request.
					yield break;
				}
			}
		}

		LobbyUIControl.instance.SetEnableInput(true);
		LPCommon.instance.CheckNextPopupOnLevelStart ();

		yield return null;
	}


	/// <summary>
	/// Removes the ranking entries created by the previous ShowLevelRanking call. Destroy takes
	/// effect at the end of the frame, so the new children added right after sit beside the old
	/// ones until then.
	/// </summary>
	private void DestroyItem()
	{
		foreach (Transform obj in _grid.gameObject.transform)
		{
			Destroy (obj.gameObject);
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Rebuilds the friend ranking strip. Without a LINE login it shows only the login prompt. With
	/// an empty list it shows the empty-rank view. Otherwise it shows at least 10 slots 145 units
	/// apart, padding with numbered empty users. For example, 3 entries give ranks 1 to 3 filled
	/// and empty ranks 4 to 10.
	/// </summary>
	public void ShowLevelRanking(List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking)
	{
		DestroyItem ();

		if (LPCommon.instance.lineLogin)
		{
			if (lstFriendLevelScoreRanking.Count == 0)
			{
				_emptyRank.SetActive(true);
				_lineLogin.SetActive(false);
			}
			else
			{
				_emptyRank.SetActive(false);
				_lineLogin.SetActive(false);
				Logger.Log.Invoke ("lstFriendLevelScoreRanking.Count = " + lstFriendLevelScoreRanking.Count);
				for(int i = 0, itemCount = ( lstFriendLevelScoreRanking.Count > 10 ) ? lstFriendLevelScoreRanking.Count : 10 ; i < itemCount; i ++)
				{
					GameObject obj = NGUITools.AddChild(_grid.gameObject, _rankingListItem);
					obj.transform.localPosition = new Vector3(i * 145, 0, 0);
					LevelRankingListItem item = obj.GetComponent<LevelRankingListItem>();

					if ( i < lstFriendLevelScoreRanking.Count )
					{
						item.SetInfo(lstFriendLevelScoreRanking[i]);
					}
					else
					{
						item.EmptyUser(i + 1);
					}
				}
			}
		}
		else
		{
			_emptyRank.SetActive(false);
			_lineLogin.SetActive(true);
		}
		
		_scroll.ResetPosition ();
		// The scroll panel is kept one depth above the popup's own panel, and its clip offset and
		// position are reset so the strip starts at the first entry.
		_scroll.panel.depth = _panel.depth + 1;
		_scroll.transform.localPosition = Vector3.zero;
		_scroll.panel.clipOffset = new Vector2 (0,0);
	}

	/// <summary>
	/// Same layout as the friend ranking above, filled from the treasure-island leaderboard
	/// instead.
	/// </summary>
	public void ShowLevelRanking(List<XDRTreasureIslandRankInfo> leaderBoard)
	{
		DestroyItem ();
		
		if (LPCommon.instance.lineLogin)
		{
			if (leaderBoard.Count == 0)
			{
				_emptyRank.SetActive(true);
				_lineLogin.SetActive(false);
			}
			else
			{
				_emptyRank.SetActive(false);
				_lineLogin.SetActive(false);
				Logger.Log.Invoke ("leaderBoard.Count = " + leaderBoard.Count);

				// Here padding goes up to 7 rows. Longer lists are shown in full with no padding.
				for(int i = 0, itemCount = ( leaderBoard.Count > 7 ) ? leaderBoard.Count : 7 ; i < itemCount; i ++)
				{
					GameObject obj = NGUITools.AddChild(_grid.gameObject, _rankingListItem);
					obj.transform.localPosition = new Vector3(i * 145, 0, 0);
					LevelRankingListItem item = obj.GetComponent<LevelRankingListItem>();
					
					if ( i < leaderBoard.Count )
					{
						item.SetInfo(leaderBoard[i]);
					}
					else
					{
						item.EmptyUser(i + 1);
					}
				}
			}
		}
		else
		{
			_emptyRank.SetActive(false);
			_lineLogin.SetActive(true);
		}
		
		_scroll.ResetPosition ();
		_scroll.panel.depth = _panel.depth + 1;
		_scroll.transform.localPosition = Vector3.zero;
		_scroll.panel.clipOffset = new Vector2 (0,0);
	}
	
	private void SetClearLevelCondition(int level)
	{
		// The condition block returns on-screen here after InitPopup parked it at x = 1000. Every
		// condition label is then hidden, so only the one matching the current mission is shown.
		Vector3 localPosition = this._conditions.transform.localPosition;
		localPosition.x = 0;
		this._conditions.transform.localPosition = localPosition;
		
		// 맨 처음 목표스코어, 젤리 등을 모두 숨김
		_goalScore.gameObject.SetActive (false);
		_clearJelly.gameObject.SetActive (false);
		_moveCake.gameObject.SetActive (false);
		_clearBlock.gameObject.SetActive (false);
		_clearHyper.gameObject.SetActive (false);
		_clearEgg.gameObject.SetActive (false);
		_clearThief.gameObject.SetActive (false);
		_clearThiefEvent.gameObject.SetActive (false);
		_clearBoss.gameObject.SetActive (false);
		_clearChainman.gameObject.SetActive (false);

		this.UpdateObstacles(LPCommon.instance.GetStage(level - 1));
		
		// Level data is indexed from 0. A null mission marks the level as failed to load, and
		// OnPlayButtonClicked then refuses to start it.
		Dictionary<string, object> goalDictionary = (Dictionary<string, object>)LPCommon.instance.GetMission(level - 1);
		
		if(goalDictionary != null)
		{
			string conditionString = (string)goalDictionary["condition"];
			// The "condition" string names the mission type and is also the key of that mission's
			// own data under goalDictionary.
			MissionType missionType = (MissionType)(int)EnumHelper.Parse(typeof(MissionType), conditionString);
			
			Logger.Log.Invoke ("condition = " + missionType.ToString());
			
			switch(missionType)
			{
			case MissionType.GoalScore:
				Dictionary<string, object> goalScoreDictionary = (Dictionary<string, object>)goalDictionary[conditionString];
				if (goalScoreDictionary.ContainsKey("score"))
				{
					this._goalScore.gameObject.SetActive(true);
					this._goalScore.text = Localization.Get("lobby_mission_goal_score");
					this._goalScore.AssumeNaturalSize();
					
					// The number shown comes from the first entry of the top-level "scores" list.
					// The nested dictionary is only checked for a "score" key.
					List<object> scores = (List<object>)goalDictionary["scores"];
					int score = System.Convert.ToInt32(scores[0]);
					UILabel scoreLabel = this._goalScore.transform.FindChild("score_label").GetComponent<UILabel>();					
					// "N0" formats with group separators and no decimals, so 150000 is shown as
					// 150,000 in an en-US culture.
					scoreLabel.text = score.ToString("N0");					
					scoreLabel.AssumeNaturalSize();					
					
					// The text label is moved right by half the score width, and the score label
					// goes left by half the text width, which keeps the pair centered.
					float width = scoreLabel.width / 2.0f;					
					Vector3 myPosition = this._goalScore.transform.localPosition;
					myPosition.x = width;					
					this._goalScore.transform.localPosition = myPosition;
					
					width = this._goalScore.width / 2.0f;					
					myPosition = scoreLabel.transform.localPosition;
					myPosition.x = -width;					
					scoreLabel.transform.localPosition = myPosition;					
				}				
				break;
				
			case MissionType.CakeMove:
				this._moveCake.gameObject.SetActive(true);
				this._moveCake.text = Localization.Get("lobby_mission_cupcake");
				this._moveCake.AssumeNaturalSize();
				
				UISprite cupcake = this._moveCake.transform.FindChild("icon").GetComponent<UISprite>();
				float cupcakeWidth = cupcake.width / 2.0f;
				
				Vector3 myPosition2 = this._moveCake.transform.localPosition;
				myPosition2.x = cupcakeWidth;				
				this._moveCake.transform.localPosition = myPosition2;
				
				cupcakeWidth = this._moveCake.width / 2.0f;				
				myPosition2 = cupcake.transform.localPosition;
				myPosition2.x = -cupcakeWidth;				
				cupcake.transform.localPosition = myPosition2;
				break;
				
			case MissionType.BossClear:
				List<object> bossMission = goalDictionary[conditionString] as List<object>;
				// When a mission list is missing, the method returns early here and in the other
				// list-based cases, before isLoadingFailed is assigned, so the flag keeps its
				// earlier value.
				if (bossMission == null)
					return;
				
				UISprite bossIcon = this._clearBoss.transform.FindChild("image").GetComponent<UISprite>();
				
				// Only the first boss entry is read, because the loop breaks after it. That entry
				// turns on the label and sets the icon sprite.
				foreach (object obj in bossMission)
				{					
					Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
					
					string category = (string)dictionary["category"];
					BossCategory bossCategory = (BossCategory)(int)EnumHelper.Parse(typeof(BossCategory), category);
					
					this._clearBoss.gameObject.SetActive(true);
					this._clearBoss.text = Localization.Get("lobby_mission_event1");
					bossIcon.spriteName = "Event05_Block00";
					bossIcon.MakePixelPerfect();
					
					break;
				}
				
				this._clearBoss.AssumeNaturalSize();
				
				// A 10-unit gap is added on each side. The label goes to half the icon width + 10,
				// and the icon to minus half the label width - 10.
				int additionalWidth = 10;				
				float labelWidth = bossIcon.width / 2.0f + additionalWidth;				
				Vector3 myPosition3 = this._clearBoss.transform.localPosition;
				myPosition3.x = labelWidth;				
				this._clearBoss.transform.localPosition = myPosition3;
				
				labelWidth = this._clearBoss.width / 2.0f;
				
				myPosition3 = bossIcon.transform.localPosition;
				myPosition3.x = -labelWidth - additionalWidth;
				
				bossIcon.transform.localPosition = myPosition3;
				break;
				
			case MissionType.EggClear:
				List<object> eggMission = goalDictionary[conditionString] as List<object>;
				if (eggMission == null)
					return;				
				
				// Picks the group start in _clearBlockPos: 3 entries start at index 3, 2 at index
				// 1, and any other count at 0.
				int addtionalFriendIndex = (eggMission.Count == 3) ? 3 : ((eggMission.Count == 2) ? 1 : 0);
				
				this._clearEgg.gameObject.SetActive(true);
				this._clearEgg.text = Localization.Get("lobby_mission_friend");
				this._clearEgg.AssumeNaturalSize();
				
				for (int i = 0; i < this._friends.Length; ++i)
				{
					this._friends[i].gameObject.SetActive(false);
				}
				
				int idx = 0;
				foreach (object obj in eggMission)
				{
					// Only three eggs can be shown. idx counts only the eggs that got an icon, so
					// an unknown category does not use up a position.
					if (idx > 2)
						continue;
					
					Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
					Egg.EGG_CATEGORY friendType = (Egg.EGG_CATEGORY)(int)EnumHelper.Parse(typeof(Egg.EGG_CATEGORY), (string)dictionary["category"]);
					
					UISprite friendIcon = null;						
					switch(friendType)
					{
					case Egg.EGG_CATEGORY.SALLY:
						friendIcon = this._friends[0];
						break;
						
					case Egg.EGG_CATEGORY.EDWARD:
						friendIcon = this._friends[1];
						break;
						
					case Egg.EGG_CATEGORY.LEONARD:
						friendIcon = this._friends[2];
						break;
						
					default:
						break;
					}
					
					// 없는 category 일수도 있으니, 거른다
					if (friendIcon != null)
					{
						UILabel countLabel = friendIcon.transform.FindChild("count").GetComponent<UILabel>();
						countLabel.text = System.Convert.ToInt32(dictionary["threshold"]).ToString();
						
						friendIcon.gameObject.SetActive(true);
						
						Vector3 friendPosition = friendIcon.transform.localPosition;
						friendPosition.x = (_clearBlockPos[addtionalFriendIndex + idx]);
						friendIcon.transform.localPosition = friendPosition;
						
						++idx;
					}
				}
				break;
				
			case MissionType.JellyClear:
				this._clearJelly.gameObject.SetActive(true);
				this._clearJelly.text = Localization.Get("lobby_mission_jelly");
				this._clearJelly.AssumeNaturalSize();
				
				UISprite icon = this._clearJelly.transform.FindChild("icon").GetComponent<UISprite>();
				
				float width2 = icon.width / 2.0f;				
				Vector3 myPositon4 = this._clearJelly.transform.localPosition;				
				myPositon4.x = width2 + 10;				
				this._clearJelly.transform.localPosition = myPositon4;
				
				width2 = this._clearJelly.width / 2.0f;				
				myPositon4 = icon.transform.localPosition;				
				myPositon4.x = -width2 - 10;				
				icon.transform.localPosition = myPositon4;				
				break;
				
			case MissionType.BlockClear:
				List<object> blockMission = goalDictionary[conditionString] as List<object>;
				if (blockMission == null)
					return;				
				
				// 4 or more entries start at index 6, 3 at index 3, 2 at index 1, and 1 at index
				// 0. The loop below draws at most four blocks.
				int blockAddtionalIndex = (blockMission.Count >= 4) ? 6 : ((blockMission.Count == 3) ? 3 : ((blockMission.Count == 2) ? 1 : 0));
				
				this._clearBlock.gameObject.SetActive(true);
				this._clearBlock.text = Localization.Get("lobby_mission_clear_block");
				this._clearBlock.AssumeNaturalSize();
				
				for (int i = 0; i < this._normalBlock.Length; ++i)
				{
					this._normalBlock[i].gameObject.SetActive(false);
				}
				
				int blockIdx = 0;
				foreach (object obj in blockMission)
				{
					if (blockIdx > 3)
						continue;
					
					Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
					UILabel countLabel = this._normalBlock[blockIdx].transform.FindChild("count").GetComponent<UILabel>();
					countLabel.text = System.Convert.ToInt32(dictionary["threshold"]).ToString();
					
					this._normalBlock[blockIdx].gameObject.SetActive(true);
					// The sprite number is the parsed category value + 1. For example, a category
					// value of 2 gives "block_03".
					this._normalBlock[blockIdx].spriteName = "block_0" + (1 + (int)EnumHelper.Parse(typeof(Category), (string)dictionary["category"])).ToString();
					
					Vector3 blockPosition = this._normalBlock[blockIdx].transform.localPosition;
					blockPosition.x = (_clearBlockPos[blockAddtionalIndex + blockIdx]);
					this._normalBlock[blockIdx].transform.localPosition = blockPosition;
					
					++blockIdx;
				}
				break;
				
			case MissionType.HyperClear:
				Logger.Log.Invoke ("Condition HyperClear!!!!!!!!!!!!!!!");
				List<object> hyperMission = goalDictionary[conditionString] as List<object>;
				if (hyperMission == null)
					return;

				// Hyper entries are built as new children each time, so children left by an
				// earlier call are destroyed first.
				foreach (Transform obj in this._clearHyper.gameObject.transform)
				{
					if(this._clearHyper.gameObject.name != obj.name)
						Destroy(obj.gameObject);
				}
				
				// Uses the same group start rule as the block mission.
				int hyperAddtionalIndex = (hyperMission.Count >= 4) ? 6 : ((hyperMission.Count == 3) ? 3 : ((hyperMission.Count == 2) ? 1 : 0));
				
				this._clearHyper.gameObject.SetActive(true);
				
				// Stays true only if every entry is a combination. It then chooses the cross text
				// instead of the clear-block text.
				bool isJustCross = true;
				
				int hyperIndex = 0;
				foreach (object obj in hyperMission)
				{
					if (hyperIndex > 3)
						continue;
					
					Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
					
					HyperCategory type = (HyperCategory)(int)EnumHelper.Parse(typeof(HyperCategory), (string)dictionary["category"]);
					
					List<UISprite> spriteList = new List<UISprite>();
					
					if ((type & HyperCategory.Comb) == HyperCategory.Comb)
					{
						GameObject combi = NGUITools.AddChild(this._clearHyper.gameObject, this._hyperCombi);
						
						Transform first = combi.transform.FindChild("hyper_01");
						Transform second = combi.transform.FindChild("hyper_02");
						
						if (first)
						{
							spriteList.Add(first.GetComponent<UISprite>());
						}
						if (second)
						{
							spriteList.Add(second.GetComponent<UISprite>());
						}
						
						UILabel countLabel = combi.transform.FindChild("count").GetComponent<UILabel>();
						countLabel.text = System.Convert.ToInt32(dictionary["threshold"]).ToString();
						
						// Combination icons sit at y = -49 and single icons at y = -56.
						combi.transform.localPosition = new Vector3(_clearBlockPos[hyperAddtionalIndex + hyperIndex], -49, 0);
					}
					else
					{
						GameObject hyper = NGUITools.AddChild(this._clearHyper.gameObject, this._hyper);
						
						Transform mixed = hyper.transform.FindChild("hyper");
						if (mixed)
						{
							spriteList.Add(mixed.GetComponent<UISprite>());
						}
						
						UILabel countLabel = hyper.transform.FindChild("count").GetComponent<UILabel>();
						countLabel.text = System.Convert.ToInt32(dictionary["threshold"]).ToString();
						
						hyper.transform.localPosition = new Vector3(_clearBlockPos[hyperAddtionalIndex + hyperIndex], -56, 0);
						
						isJustCross = false;
					}
					
					int spriteIdx = 0;
					if ((type & HyperCategory.I) == HyperCategory.I)
					{
						spriteList[spriteIdx].spriteName = "block_item_rainbow";
						++spriteIdx;
						
						if (type == HyperCategory.CombII)
						{
							spriteList[spriteIdx].spriteName = "block_item_rainbow";
							++spriteIdx;
						}
					}
					if ((type & HyperCategory.Four) == HyperCategory.Four)
					{
						spriteList[spriteIdx].spriteName = "block_stripes";
						++spriteIdx;
						
						if (type == HyperCategory.CombFF)
						{
							spriteList[spriteIdx].spriteName = "block_stripes";
							++spriteIdx;
						}
					}
					if ((type & HyperCategory.L) == HyperCategory.L)
					{
						spriteList[spriteIdx].spriteName = "block_flower";
						++spriteIdx;
						
						if (type == HyperCategory.CombLL)
						{
							spriteList[spriteIdx].spriteName = "block_flower";
							++spriteIdx;
						}
					}
					if ((type & HyperCategory.T) == HyperCategory.T)
					{
						spriteList[spriteIdx].spriteName = "block_flower";
						++spriteIdx;
						
						if (type == HyperCategory.CombTT)
						{
							spriteList[spriteIdx].spriteName = "block_flower";
							++spriteIdx;
						}
					}
					if ((type & HyperCategory.X) == HyperCategory.X)
					{
						spriteList[spriteIdx].spriteName = "block_flower";
						++spriteIdx;
						
						if (type == HyperCategory.CombXX)
						{
							spriteList[spriteIdx].spriteName = "block_flower";
							++spriteIdx;
						}
					}
					
					++hyperIndex;
				}
				
				if(isJustCross)
				{
					this._clearHyper.text = Localization.Get("lobby_mission_cross");
				}
				else
				{
					this._clearHyper.text = Localization.Get("lobby_mission_clear_block");
				}
				break;
				
			case MissionType.ThiefClear:
				List<object> thiefList = goalDictionary[conditionString] as List<object>;
				if (thiefList == null)
					return;
				
				// The first thief entry with a positive threshold decides which label is shown,
				// and the loop breaks after it. Entries with a threshold of 0 are skipped.
				foreach (object obj in thiefList)
				{
					Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
					
					string category = (string)dictionary["category"];
					ThiefCategory type = (ThiefCategory)(int)EnumHelper.Parse(typeof(ThiefCategory), category);
					int count = System.Convert.ToInt32(dictionary["threshold"]);
					
					if (count > 0)
					{
						UISprite thiefIcon = null;
						int adjust = 0;
						
						switch (type)
						{
						case ThiefCategory.ThiefA:
						case ThiefCategory.ThiefB:
						case ThiefCategory.ThiefC:
							this._clearThief.gameObject.SetActive(true);
							this._clearThief.text = Localization.Get("lobby_mission_sally") + " ";
							this._clearThief.AssumeNaturalSize();
							
							thiefIcon = this._clearThief.transform.FindChild("image").GetComponent<UISprite>();
							
							// Centers label and icon together with a 10-unit gap. For example, a
							// label 100 wide and an icon 40 wide give adjust = 150, so the label
							// is placed at 75 - 100 = -25 and the icon at x = -10.
							adjust = this._clearThief.width + thiefIcon.width + 10;
							
							this._clearThief.transform.localPosition = new Vector2((adjust / 2) - this._clearThief.width, -14);
							thiefIcon.transform.localPosition = new Vector2(-10, -14);
							break;
							
						case ThiefCategory.ThiefD:
						case ThiefCategory.ThiefE:
						case ThiefCategory.ThiefF:	
							this._clearThiefEvent.gameObject.SetActive(true);
							this._clearThiefEvent.text = Localization.Get("lb_gachaping_gachaping") + " ";
							this._clearThiefEvent.AssumeNaturalSize();
							
							thiefIcon = this._clearThiefEvent.transform.FindChild("image").GetComponent<UISprite>();
							
							adjust = this._clearThiefEvent.width + thiefIcon.width + 10;
							
							this._clearThiefEvent.transform.localPosition = new Vector2((adjust / 2) - this._clearThiefEvent.width, -14);
							thiefIcon.transform.localPosition = new Vector2(-10, -14);						
							break;						
						}
						
						break;
					}
				}
				break;	

			case MissionType.ChainmanClear:
				this._clearChainman.gameObject.SetActive(true);
				this._clearChainman.text = Localization.Get("lobby_mission_chainman");
				this._clearChainman.AssumeNaturalSize();
				
				UISprite chainmanIcon = this._clearChainman.transform.FindChild("icon").GetComponent<UISprite>();
				
				float chainmanWidth = chainmanIcon.width / 2.0f;				
				Vector3 chainmanLabelPosition = this._clearChainman.transform.localPosition;				
				chainmanLabelPosition.x = chainmanWidth + 10;				
				this._clearChainman.transform.localPosition = chainmanLabelPosition;
				
				chainmanWidth = this._clearChainman.width / 2.0f;				
				chainmanLabelPosition = chainmanIcon.transform.localPosition;				
				chainmanLabelPosition.x = -chainmanWidth - 10;				
				chainmanIcon.transform.localPosition = chainmanLabelPosition;	
				break;
			}

			isLoadingFailed = false;
		}
		else
		{
			isLoadingFailed = true;
		}
	}

	/// <summary>
	/// Writes each owned item's remaining count into its slot label. With bInit, it also runs
	/// SelectItem silently for that item type, so the slot's raised state and animations match its
	/// toggle. Item types other than these three are ignored.
	/// </summary>
	public void SetInventory(bool bInit = false)
	{
		Logger.Log.Invoke ("SetInventory");

		foreach (ushort type in LPGameData.instance._dicInventory.Keys)
		{
			USER_ITEM item = LPGameData.instance._dicInventory[type];
			
			switch ((ItemType)type)
			{
			case ItemType.IT_ADDMOVE:
				this._InventoryCnt[0].text = item.nRemainCount.ToString();
				this._InventoryCnt[0].MakePixelPerfect();

				if(bInit)
					SelectItem(1, true);
				
				break;
				
			case ItemType.IT_RAINBOW:
				this._InventoryCnt[1].text = item.nRemainCount.ToString();
				this._InventoryCnt[1].MakePixelPerfect();

				if(bInit)
					SelectItem(3, true);

				break;
				
			case ItemType.IT_MIXBALL:
				this._InventoryCnt[2].text = item.nRemainCount.ToString();
				this._InventoryCnt[2].MakePixelPerfect();

				if(bInit)
					SelectItem(4, true);
				
				break;
			}
		}

	}

	public void SetDefaultUI()
	{
		// When an event is showing, the lobby state is set to None instead of being recomputed.
		bool isEventShown = NewLobbyControl.instance.isEventShown;
		if(!isEventShown)
		{
			LobbyUIControl.instance.UpdateUIState ();
		}
		else
		{
			LobbyUIControl.instance.uiState = UIState.None;
		}

		
		// ShipUI 레이어 depth 가 설정된 상태가 아니라면, ShipUILayer 의 depth 로 설정됨. 그렇기 때문에 LevelStartPopup 에서는
		// LobbyUILayer 에 있는 _topPanel 에 대해 depth 2 지정을 해 줌. 끝나고 돌아왔을 때에는 UpdateUIState 에서 원래 depth 를 셋팅함.
		if(LobbyUIControl.instance.uiState != UIState.ShipUI)
		{
			LobbyUIControl.instance._topPanel.depth = 2;
		}
	}
	
	public void OnCloseButtonClicked()
	{
		Logger.Log.Invoke ("OnCloseButtonClicked");

		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		// SetDefaultUI is passed to the base popup's SetDelegate as the callback for this close.
		SetDelegate(() =>
		            {
			SetDefaultUI();
		}, false);

		// Closing from the stage scene returns to the level lobby by loading the lobby scene,
		// instead of just closing the popup.
		if(LPCommon._curScene == "Stage")
		{
			LPCommon.instance._lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
			LPCommon.ChangeScene("NewLobby", null);
		}
		else
		{
			OnClosePopupButtonClicked();

		}
	}

	public void SelectItem01()
	{
		SelectItem (1, false);
	}
	
	public void SelectItem02()
	{
		SelectItem (3, false);
	}

	public void SelectItem03()
	{
		SelectItem (4, false);
	}

	/// <summary>
	/// Equips or unequips one item according to its toggle. Types 1, 3 and 4 map to slots 0, 1 and
	/// 2, and any other type falls back to slot 0. An item with no stock has its toggle turned off.
	/// On a user click this opens the purchase flow; on an init pass it calls itself again, which
	/// runs the unequip branch and resets the slot.
	/// </summary>
	private void SelectItem(ushort type, bool bInit = false)
	{
		int itemIndex = 0;
		
		if (type == 1)
		{
			itemIndex = 0;
		}
		else if (type == 3)
		{
			itemIndex = 1;
		}
		else if (type == 4)
		{
			itemIndex = 2;
		}

		Logger.Log.Invoke("SelectItem type = " + type + " _itemToggle[itemIndex].value = " + _itemToggle[itemIndex].value);

		// The toggle's current value decides the direction: on means equip, off means unequip.
		if (_itemToggle[itemIndex].value)
		{
			if( LPGameData.instance._dicInventory.ContainsKey(type) )
			{
				Logger.Log.Invoke("LPCommon.instance._dicInventory[type].nRemainCount = " + LPGameData.instance._dicInventory[type].nRemainCount);
				
				if( LPGameData.instance._dicInventory[type].nRemainCount > 0 )
				{
					Logger.Log.Invoke("equip item = " + type);

					if(!bInit)
						Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
					
					if ( _equipItems.Contains( type ) == false )
					{
						_equipItems.Add( type );
					}
					
					Vector3 vector = _items[itemIndex].transform.localPosition;
					// y = 77 is the raised, equipped height. The unequip branch returns it to 50.
					vector.y = 77.0f;
					_items[itemIndex].transform.localPosition = vector;
					
					_selectItemAni[itemIndex].Play ();
					_selectItemLight[itemIndex].gameObject.SetActive(true);
					_selectItemLight[itemIndex].Play ();
				}
				else
				{
					_itemToggle[itemIndex].value = false;

					if(!bInit)
					{
						Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
						RequestPurchaseInfo(type);
					}
					else
					{
						// With the toggle now off, this second call takes the unequip branch and
						// lowers the icon and stops its animations without sound.
						SelectItem(type, true);
					}

				}
			}
			else
			{
				Logger.LogError.Invoke ("The key is not in inventory!!!!");
			}
		}
		else
		{
			if ( _equipItems.Contains( type ) == true )
			{
				_equipItems.Remove( type );
			}
			
			Logger.Log.Invoke("Un equip item = " + type);
			if(!bInit)
				Speaker.instance.Play(SoundTags.LB_FX_ITEM_UNEQUIP);
			
			_selectItemAni[itemIndex].Stop ();
			_selectItemLight[itemIndex].gameObject.SetActive(false);
			_selectItemLight[itemIndex].Stop ();
			
			Vector3 vector = _items[itemIndex].transform.localPosition;
			vector.y = 50.0f;
			_items[itemIndex].transform.localPosition = vector;			
		}
	}

	public void OnPlayButtonSound()
	{
		Logger.Log.Invoke ("OnPlayButtonSound");
		Speaker.instance.Play(SoundTags.LB_FX_PLAYBUTTON);
	}

	int UshortToInt(ushort obj)
	{
		return (int)obj;
	}

	public void OnPlayButtonClicked()
	{
		Logger.Log.Invoke ("OnPlayButtonClicked");

		// The level is not started when SetClearLevelCondition found no mission data for it.
		if(isLoadingFailed)
		{
			Logger.Log.Invoke ("Loading map file is failed. : " + curLevel);
			return;
		}
		
		// Input stays disabled while the start request is in flight.
		LobbyUIControl.instance.SetEnableInput(false);

		if (mode == GameMode.Treasure)
		{
			// The treasure request takes the item ids as ints, so the ushort list is converted.
			// The normal request takes _equipItems as it is.
			List<int> nEquipItems = _equipItems.ConvertAll<int>(new System.Converter<ushort, int>(UshortToInt));

			Logger.Log.Invoke ("curLevel : " + (int)curLevel);
			Logger.Log.Invoke ("joinedIsland : " + LPCommon.instance.islandJoinInfo.joinedIsland);

			foreach(int item in nEquipItems)
			{
				Logger.Log.Invoke (string.Format("nEquipItems : {0}", item));
			}

			REQ_TreasureIslandLevelStart msg = new REQ_TreasureIslandLevelStart ();

			msg.equippedItemIdList = nEquipItems;
			msg.levelId = (int)curLevel;
			msg.islandId = LPCommon.instance.islandJoinInfo.joinedIsland;

			NetworkController.instance.HttpAsyncCall (msg, false, false, false, false);
		}
		else
		{
			REQ_V180_LevelStart msg = new REQ_V180_LevelStart ();
			msg.equippedItemIdList = _equipItems;
			msg.levelId = (ushort)(int)curLevel;
			NetworkController.instance.HttpAsyncCall (msg, false, false, false, false);

		}
	}
	
	/// <summary>
	/// The add-move item opens the friend coin oven. Any other item type asks the server for the
	/// goods list for that item type.
	/// </summary>
	void RequestPurchaseInfo(ushort type)
	{
		if (type == (ushort)ItemType.IT_ADDMOVE)
		{
			LobbyUIControl.instance.ShowFriendCoinOven();
		}
		else
		{
			REQ_V130_GetGameGoodsListByItemType msg = new REQ_V130_GetGameGoodsListByItemType ();
			
			msg.nUserNo = LPCommon.instance.user._number;
			msg.itemType = type;
			msg.nGoodsType = 3;
			
			NetworkController.instance.HttpAsyncCall(msg, false, false, false, false);
		}
	}
	
	/// <summary>
	/// Refreshes the bought item's count, turns its toggle on and equips it. SelectItem reads the
	/// count from LPGameData's inventory, not from msg, so the item is equipped only if that
	/// dictionary already holds a positive count.
	/// </summary>
	public void CompleteBuyItem( RES_V130_BuyGameItemGoods msg )
	{
		// "IT_RAINBOW" == 3
		if (msg.nItemType == (ushort)ItemType.IT_RAINBOW)
		{
			_InventoryCnt[1].text = msg.nItemCount.ToString();
			
			_itemToggle[1].value = true;
			
			SelectItem( msg.nItemType );
		}
		else if (msg.nItemType == (ushort)ItemType.IT_MIXBALL)
		{
			_InventoryCnt[2].text = msg.nItemCount.ToString();
			
			_itemToggle[2].value = true;
			
			SelectItem( msg.nItemType );
		}
	}

	/// <summary>
	/// Copies the remaining counts of the three items from the shared inventory into their labels.
	/// Missing items keep their old label text.
	/// </summary>
	public void UpdateInventory()
	{
		Logger.Log.Invoke ("UpdateInventory");

		if(LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_RAINBOW))
		{
			_InventoryCnt[1].text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_RAINBOW].nRemainCount.ToString();
			Logger.Log.Invoke ("UpdateInventory IT_RAINBOW = " + _InventoryCnt[1].text);
		}

		if(LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_MIXBALL))
		{
			_InventoryCnt[2].text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_MIXBALL].nRemainCount.ToString();
			Logger.Log.Invoke ("UpdateInventory IT_MIXBALL = " + _InventoryCnt[2].text);
		}

		if(LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_ADDMOVE))
		{
			_InventoryCnt[0].text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_ADDMOVE].nRemainCount.ToString();
			Logger.Log.Invoke ("UpdateInventory IT_ADDMOVE = " + _InventoryCnt[0].text);
		}
	}

	public void OnLineLoginClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LineSDKController.instance.LeadLineLogin();
	}

	/// <summary>
	/// Recomputes tutorial status from the stored curLevel and refreshes the tags on the rainbow
	/// and mix-ball slots.
	/// </summary>
	public void UpdateEvent()
	{
		UpdateEvent ((GetTutorialIndex ((int)curLevel) != -1));
	}

	/// <summary>
	/// During a tutorial, every tag is hidden. Otherwise, item types 3 and 4 each get three
	/// callbacks, for slots 1 and 2, that show a sale tag, show an event tag or hide the tag. Which
	/// callback runs is left to AdjustGoodsEventByItemType.
	/// </summary>
	private void UpdateEvent(bool isTutorial)
	{
		if (isTutorial)
		{
			foreach (UISprite obj in _events)
			{
				if (obj.gameObject.activeSelf)
				{
					obj.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			LPGameData.instance.AdjustGoodsEventByItemType (3, 2, 
			                                                () =>
			{
				if(_events[1].gameObject.activeSelf == false)
				{
					_events[1].gameObject.SetActive (true);
				}
				_events[1].spriteName = "sale_tag";
			},
			                                                () =>
			{
				if(_events[1].gameObject.activeSelf == false)
				{
					_events[1].gameObject.SetActive (true);
				}
				_events[1].spriteName = "event_tag";
			},
			                                                () =>
			{
				if(_events[1].gameObject.activeSelf)
				{
					_events[1].gameObject.SetActive (false);
				}
			} 
			                                                );


			LPGameData.instance.AdjustGoodsEventByItemType (4, 2, 
			                                                () =>
			{
				if(_events[2].gameObject.activeSelf == false)
				{
					_events[2].gameObject.SetActive (true);
				}
				_events[2].spriteName = "sale_tag";
			},
			                                                () =>
			{
				if(_events[2].gameObject.activeSelf == false)
				{
					_events[2].gameObject.SetActive (true);
				}
				_events[2].spriteName = "event_tag";
			},
			                                                () =>
			{
				if(_events[2].gameObject.activeSelf)
				{
					_events[2].gameObject.SetActive (false);
				}
			} 
			                                                );
		}
	}

	/// <summary>
	/// Ranks reward groups, where the group is type / 100. Group 200 ranks 0, group 400 ranks 1,
	/// group 100 ranks 2, and any other group ranks as its own group number. For example, type
	/// 20005 is in group 200 and ranks first.
	/// </summary>
	private static int _getRewardTypeOrder(int rewardType)
	{
		int type = rewardType / 100;
		switch (type)
		{
		case 200:	// gold
			return 0;
		case 400:	// item
			return 1;
		case 100:	// product
			return 2;
		default:
			return type;
		}
	}

	/// <summary>
	/// Sort comparison for rewards: different groups are ordered by group rank, and rewards in the
	/// same group by ascending type. For example, 40012 and 10003 have ranks 1 and 2, so 40012
	/// comes first.
	/// </summary>
	private static int _possibleRewardCompare(XDRFixedReward i, XDRFixedReward j)
	{
		int iType = i.type / 100;
		int jType = j.type / 100;
		if (iType != jType)
		{
			int iOrder = _getRewardTypeOrder(i.type);
			int jOrder = _getRewardTypeOrder(j.type);
			return iOrder - jOrder;
		}
		return (i.type - j.type);
	}

	public void UpdateIngredients(RES_PossibleIngredientOnLevel msg)
	{
		// Only the first _ingredients.Length rewards are kept, and the sort orders only those, not
		// the whole list.
		List<XDRFixedReward> cachedRewards = new List<XDRFixedReward>();
		for (int i = 0; i < _ingredients.Length; ++i)
		{
			if (msg.possibleRewards.Count > i)
			{
				cachedRewards.Add(msg.possibleRewards[i]);
			}
		}
		cachedRewards.Sort(_possibleRewardCompare);

		for(int i = 0; i < _ingredients.Length; i++)
		{
			if(cachedRewards.Count > i)
			{
				// The ingredients container is shown only once at least one reward is present.
				// InitPopup hides it again.
				if(_goIngredients.activeSelf == false)
				{
					_goIngredients.SetActive(true);
				}

				_ingredients[i].gameObject.SetActive(true);
				LPGameData.instance.SetRewardTexture(cachedRewards[i].type, _ingredients[i], true);
				LPGameData.instance.SetRewardGrade(cachedRewards[i].type, _stars[i], LPGameData.GradeSize.Small);
			}
			else
			{
				_ingredients[i].gameObject.SetActive(false);
			}
		}
	}
}
