using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiniJSON;

// The session's state (user, currencies, hearts, the level being played, pending popups) and the scene changes; it lives in the Common scene.
public class LPCommon : MonoBehaviour
{
	public class UserInfo
	{
		public long _number;
		public LPUser _profile = new LPUser();
	}

	public class StartGameInfo
	{
		public int mapID;
		public int turn;
		public long nTxId;
		public List<ushort> lstEquipItems = new List<ushort>();
		public int minimonID;
		public List<int> lstMinimonSkills = new List<int>();
	}

	public class PlayInfo
	{
		public int lastLevel;
		public int lastUnlockLevel = -1;
		public int selectLevel;
		public int prevGrade;
		public bool isCompleteLevel;
		public bool gotoNextLevel;
		public bool isLastLevel;
		public bool isLevelGiftsReceived;
		public bool canShowGoldMedal;

		/// <summary>
		/// Moves lastLevel onto a newly unlocked level and clears the marker.
		/// </summary>
		public void UpdateLastLevel()
		{
			if (lastUnlockLevel != -1)
				lastLevel = lastUnlockLevel;
			lastUnlockLevel = -1;
		}
	}

	public class StageInfo
	{
		public int lastMapID;
	}

	public class IslandJoinInfo
	{
		public long joinedIsland;
	}

	/// <summary>
	/// Rows of the event lobby's position tables, by the id of the event pack.
	/// </summary>
	public enum EventTheme
	{
		Summer,
		FINALRace,
		Halloween,
		ChristMas,
	}

	public enum ProcessStepCategory
	{
		NONE,
		CONTINUE,
	}

	#region statics

	/// <summary>
	/// The reference screen the UI is laid out for.
	/// </summary>
	public const float SCREEN_WIDTH = 640f;
	public const float SCREEN_HEIGHT = 1136f;

	/// <summary>
	/// Level numbers: normal levels from 1, bonus from 10001, event from 20001 to 30000 (the current
	/// event's run from EVENT_MIN_LEVEL to EVENT_MAX_LEVEL), treasure islands from 40001.
	/// </summary>
	private const int BONUS_START = 10001;
	private const int EVENT_START = 20001;
	private const int EVENT_END = 30000;
	private const int TREASURE_START = 40001;

	public static int EVENT_MIN_LEVEL = EVENT_START;
	public static int EVENT_MAX_LEVEL = EVENT_START - 1;
	public static EventTheme EVENT_TYPE = EventTheme.Summer;

	/// <summary>
	/// The scene holding SceneController, which loads _nextScene beside it.
	/// </summary>
	public const string LOADING_SCENE = "Loading";

	public static string _curScene = string.Empty;
	public static string _preScene = string.Empty;
	public static string _nextScene = string.Empty;
	public static bool _loadingScene = false;
	public static bool _firstConnect = false;
	public static Action _completeChangeSceneAction;

	private static LOADING_STATE _loadingState = LOADING_STATE.NONE;
	/// <summary>
	/// Setting it shows the state on the intro screen.
	/// </summary>
	public static LOADING_STATE loadingState
	{
		get { return _loadingState; }
		set
		{
			_loadingState = value;
			if (Intro.instance)
				Intro.instance.StartCoroutine(Intro.instance.SetLoadingState());
		}
	}

	private static LPCommon _instance;
	public static LPCommon instance
	{
		get { return _instance; }
	}

	#endregion

	#region session

	public UserInfo user = new UserInfo();
	public bool lineLogin;
	// A session with no login (the tools) keeps the day it started in.
	public DateTime _loginTime = DateTime.UtcNow.AddHours(9);

	private int _ruby;
	private int _friendCoin;
	private int _ship;

	/// <summary>
	/// The balances; each change shows on the lobby's top bar and in an open gacha popup.
	/// </summary>
	public int ruby
	{
		get { return _ruby; }
		set
		{
			_ruby = value;
			if (LobbyUIControl.instance == null) return;
			LobbyUIControl.instance._ruby.text = value.ToString();
			if (LobbyUIControl.instance._popupMgr.isMinimonGachaPopupShown)
				LobbyUIControl.instance._popupMgr.minimonGachaPopup.strRuby = value.ToString();
		}
	}

	public int friendCoin
	{
		get { return _friendCoin; }
		set
		{
			int before = _friendCoin;
			_friendCoin = value;
			if (LobbyUIControl.instance == null) return;
			foreach (Counter counter in LobbyUIControl.instance._friendCoin)
				counter.Count(before, value, 0.5f);
			if (LobbyUIControl.instance._popupMgr.isMinimonGachaPopupShown)
				LobbyUIControl.instance._popupMgr.minimonGachaPopup.strCoin = value.ToString();
		}
	}

	public int ship
	{
		get { return _ship; }
		set
		{
			_ship = value;
			if (LobbyUIControl.instance)
				LobbyUIControl.instance._ship.text = value.ToString();
		}
	}

	public int mailCount;
	public bool isCouponEnable;
	public bool isCollaborationEnabled;
	public int _defaultOvenPrice;
	public long maintanenceStart;
	public long maintanenceEnd;

	public StageInfo stageInfo = new StageInfo();
	public Dictionary<GameMode, PlayInfo> playInfo = new Dictionary<GameMode, PlayInfo>()
	{
		{ GameMode.Normal, new PlayInfo() },
		{ GameMode.Bonus, new PlayInfo() },
		{ GameMode.Event, new PlayInfo() },
		{ GameMode.Treasure, new PlayInfo() },
	};
	public int curLevel;
	public int lastUnlockStage;
	public int maxOpenChapter;
	public LOBBY_VIEW _lobbyView = LOBBY_VIEW.STAGE_LOBBY;
	public bool hasCameBackLobby;

	private StartGameInfo _startGameInfo = new StartGameInfo();
	/// <summary>
	/// Set at each level start, which also starts a new count of the items bought in the level.
	/// </summary>
	public StartGameInfo startGameInfo
	{
		get { return _startGameInfo; }
		set
		{
			_startGameInfo = value;
			dicInstantItems.Clear();
		}
	}
	public int playingLevel = -1;
	public long nTxId;
	public float goldenTimeBonus;
	public int freeEquipmentType;
	public Dictionary<ushort, USER_ITEM> dicInstantItems = new Dictionary<ushort, USER_ITEM>();

	public IslandJoinInfo islandJoinInfo = new IslandJoinInfo();
	public bool isIslandFinished = true;

	public bool gotoNextEvent
	{
		get { return playInfo[GameMode.Event].gotoNextLevel; }
		set { playInfo[GameMode.Event].gotoNextLevel = value; }
	}
	public bool gotoNextTreasure
	{
		get { return playInfo[GameMode.Treasure].gotoNextLevel; }
		set { playInfo[GameMode.Treasure].gotoNextLevel = value; }
	}
	public bool isCompleteEvent
	{
		get { return playInfo[GameMode.Event].isCompleteLevel; }
		set { playInfo[GameMode.Event].isCompleteLevel = value; }
	}
	public bool isCompleteTreasure
	{
		get { return playInfo[GameMode.Treasure].isCompleteLevel; }
		set { playInfo[GameMode.Treasure].isCompleteLevel = value; }
	}
	/// <summary>
	/// The level map's flags: those of bonus levels while one is played, else of normal levels.
	/// </summary>
	public bool gotoNextLevel
	{
		get { return levelPlayInfo.gotoNextLevel; }
		set { levelPlayInfo.gotoNextLevel = value; }
	}
	public bool isCompleteLevel
	{
		get { return levelPlayInfo.isCompleteLevel; }
		set { levelPlayInfo.isCompleteLevel = value; }
	}
	private PlayInfo levelPlayInfo
	{
		get { return playInfo[GetGameMode() == GameMode.Bonus ? GameMode.Bonus : GameMode.Normal]; }
	}
	public int lastLevel
	{
		get { return playInfo[GameMode.Normal].lastLevel; }
	}
	public int lastUnlockLevel
	{
		get { return playInfo[GameMode.Normal].lastUnlockLevel; }
	}
	public int lastEvent
	{
		get { return playInfo[GameMode.Event].lastLevel; }
	}
	public int lastTreasure
	{
		get { return playInfo[GameMode.Treasure].lastLevel; }
	}

	public bool gotoSlingshotForMinimon;
	public string gotoSlingshotForMinimonMailCode = string.Empty;
	public bool gotRewardFromRollette;
	public bool waitingForChargeEvent;

	#endregion

	#region pending popups

	// Shown one after another by CheckNextPopupOnStart, each popup calling it again when closed.
	public Action loginEvent;
	public Action attendEvent;
	public Action stampEvent;
	public Action<Action> newbieStampEvent;
	public Action welcomeGiftEvent;
	public Action ovenEvent;

	// Shown by CheckNextPopupOnLevelStart.
	public Action<Action> canGetIngredients;
	public Action<Action> gotWeeklyReward;

	// Shown by CheckNextPopupOnLevelResult.
	public Action<Action> gotLevelClearReward;
	public Action<Action> gotEventClearReward;
	public Action<Action> gotCompetitionReward;
	public Action<Action> gotZigsawReward;
	public Action<Action> gotLuckyBagReward;
	public Action<Action> gotLuckymail;
	public Action<Action> gotIngredients;

	// Shown by CheckNextPopupOnLobby.
	public Action<Action> islandResultNotification;
	public Action<Action> reviewEvent;
	public Action heartChargeEvent;

	// Shown by CheckRewardOnPurchasingRuby.
	public Action<Action> gotPurchaseReward;

	#endregion

	#region hearts and time

	public int heartCount;
	public bool isInfiniteHeartEnabled;
	public bool isTimeBaseHeartEnabled;

	private float _heartEndTime;
	private Action _heartUpdate;
	private Coroutine _heartTimer;

	/// <summary>
	/// Seconds until the next heart, or until time-based hearts end.
	/// </summary>
	public int remainingForHeart
	{
		get { return Mathf.Max(0, Mathf.CeilToInt(_heartEndTime - Time.time)); }
	}

	private double _serverTimeOffset;
	private float _buffEndTime;
	private int _lastUpdateDay = -1;

	/// <summary>
	/// The server's time in milliseconds since 1970, running on from the last sync.
	/// </summary>
	public double curTime
	{
		get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + _serverTimeOffset; }
	}

	/// <summary>
	/// curTime as a date at UTC+9, the server's zone.
	/// </summary>
	public DateTime curTimeStamp
	{
		get { return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(curTime); }
	}

	/// <summary>
	/// Milliseconds left of the extra-moves buff.
	/// </summary>
	public double buffRemainTime
	{
		get { return Math.Max(0.0, (_buffEndTime - Time.time) * 1000.0); }
	}

	#endregion

	private ProcessStepCategory _processStep = ProcessStepCategory.NONE;
	private int _processStepCount;

	private const string PLAY_LEVEL_RESULT = "PlayLevelResult";
	private const string PLAY_LEVEL_RESULT_TYPE = "PlayLevelResultType";

	private const string TEXT_DATA = "textdata";
	private const string SKILL_DATA = "textdata_skill";

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(this);
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	#region scenes

	/// <summary>
	/// Leaves the current scene for the loading scene, whose SceneController then loads the given
	/// scene and runs complete (and what it adds) once the screen fades in.
	/// </summary>
	public static void ChangeScene(string scene, Action complete = null)
	{
		Logger.Log("ChangeScene " + _curScene + " -> " + scene);
		_nextScene = scene;
		_loadingScene = true;
		_completeChangeSceneAction = complete;
		Application.LoadLevel(LOADING_SCENE);
	}

	/// <summary>
	/// Back to the login screen: the Intro scene replaces the current one, finds the UI that lives
	/// on and shows the login button.
	/// </summary>
	public void GotoLogin()
	{
		Logger.Log("GotoLogin");
		_preScene = _curScene;
		_curScene = "Intro";
		_nextScene = "Intro";
		_loadingScene = false;
		Application.LoadLevel("Intro");
	}

	/// <summary>
	/// Fades the screen to black over half the time, waits the delay, runs action while black and
	/// fades back in over the other half.
	/// </summary>
	public static IEnumerator FadeInOut(float time, float delay, Action action)
	{
		ScreenFade.Fade(Color.black, 0f, 1f, time * 0.5f);
		yield return new WaitForSeconds(time * 0.5f + delay);

		if (action != null)
			action();

		ScreenFade.Fade(Color.black, 1f, 0f, time * 0.5f);
	}

	#endregion

	#region popup chains

	private static bool RunEvent(ref Action e)
	{
		if (e == null)
			return false;
		Action run = e;
		e = null;
		run();
		return true;
	}

	private static bool RunEvent(ref Action<Action> e, Action next)
	{
		if (e == null)
			return false;
		Action<Action> run = e;
		e = null;
		run(next);
		return true;
	}

	/// <summary>
	/// Shows the next pending start-up popup (login and attendance rewards, stamps, gifts, the oven);
	/// each comes back here when closed.
	/// </summary>
	public void CheckNextPopupOnStart()
	{
		if (RunEvent(ref loginEvent) || RunEvent(ref attendEvent) || RunEvent(ref stampEvent) ||
			RunEvent(ref newbieStampEvent, CheckNextPopupOnStart) || RunEvent(ref welcomeGiftEvent) || RunEvent(ref ovenEvent))
			return;
	}

	/// <summary>
	/// After the level start popup: the level's ingredients, then the weekly mission reward; then the
	/// lobby takes input again.
	/// </summary>
	public void CheckNextPopupOnLevelStart()
	{
		if (RunEvent(ref canGetIngredients, CheckNextPopupOnLevelStart) || RunEvent(ref gotWeeklyReward, CheckNextPopupOnLevelStart))
			return;

		if (LobbyUIControl.instance)
			LobbyUIControl.instance.SetEnableInput(true);
	}

	/// <summary>
	/// After the result effect: the rewards and notices that came with the result, one by one.
	/// </summary>
	public void CheckNextPopupOnLevelResult()
	{
		if (RunEvent(ref gotLevelClearReward, CheckNextPopupOnLevelResult) || RunEvent(ref gotEventClearReward, CheckNextPopupOnLevelResult) ||
			RunEvent(ref gotCompetitionReward, CheckNextPopupOnLevelResult) || RunEvent(ref gotZigsawReward, CheckNextPopupOnLevelResult) ||
			RunEvent(ref gotLuckyBagReward, CheckNextPopupOnLevelResult) || RunEvent(ref gotLuckymail, CheckNextPopupOnLevelResult))
			return;
	}

	/// <summary>
	/// Back in the lobby after a level: the island result, the review request, then the free hearts
	/// given when they ran out.
	/// </summary>
	public void CheckNextPopupOnLobby()
	{
		if (RunEvent(ref islandResultNotification, CheckNextPopupOnLobby) || RunEvent(ref reviewEvent, CheckNextPopupOnLobby) ||
			RunEvent(ref heartChargeEvent))
			return;
	}

	/// <summary>
	/// Shows the island result if one is pending, with next after it; else runs next. False when none
	/// was pending.
	/// </summary>
	public bool CheckIslandResultNotification(Action next)
	{
		if (RunEvent(ref islandResultNotification, next))
			return true;

		if (next != null)
			next();
		return false;
	}

	public void CheckRewardOnPurchasingRuby()
	{
		RunEvent(ref gotPurchaseReward, null);
	}

	/// <summary>
	/// Drops what the last level left pending; with resetAllEvent, every pending popup.
	/// </summary>
	public void ResetEvent(bool resetAllEvent)
	{
		canGetIngredients = null;
		gotWeeklyReward = null;
		gotLevelClearReward = null;
		gotEventClearReward = null;
		gotCompetitionReward = null;
		gotZigsawReward = null;
		gotLuckyBagReward = null;
		gotLuckymail = null;
		gotIngredients = null;

		if (resetAllEvent)
		{
			loginEvent = null;
			attendEvent = null;
			stampEvent = null;
			newbieStampEvent = null;
			welcomeGiftEvent = null;
			ovenEvent = null;
			islandResultNotification = null;
			reviewEvent = null;
			heartChargeEvent = null;
			gotPurchaseReward = null;
		}
	}

	public void CheckCollaboration()
	{
		if (isCollaborationEnabled && LobbyUIControl.instance)
			LobbyUIControl.instance._popupMgr.ShowCollaborationPopup(null);
	}

	#endregion

	#region hearts and time

	/// <summary>
	/// Takes the server's heart state; the count-down then refreshes the display every second and
	/// asks the server again when it runs out.
	/// </summary>
	public void SetHeart(bool isInfinite, bool isTimeBase, int heart, long remainSecs, Action update)
	{
		isInfiniteHeartEnabled = isInfinite;
		isTimeBaseHeartEnabled = isTimeBase;
		heartCount = heart;
		_heartEndTime = Time.time + remainSecs;
		_heartUpdate = update;

		if (LobbyUIControl.instance)
			LobbyUIControl.instance.SetHeart();

		if (_heartTimer != null)
			StopCoroutine(_heartTimer);
		_heartTimer = remainSecs > 0 ? StartCoroutine(_countHeart()) : null;
	}

	private IEnumerator _countHeart()
	{
		while (remainingForHeart > 0)
		{
			yield return new WaitForSeconds(1f);
			if (_heartUpdate != null)
				_heartUpdate();
		}
		_heartTimer = null;

		REQ_V310_AssetSync req = new REQ_V310_AssetSync();
		req.userNo = user._number;
		NetworkController.instance.HttpAsyncCall(req);
	}

	/// <summary>
	/// After a lost heart: the first time the hearts run out, asks whether a free refill is due; the
	/// lobby waits for the answer.
	/// </summary>
	public void CheckRemainHeart()
	{
		if (heartCount > 0 || PlayerPrefs.GetInt("FreeHeartCharge", 0) != 0)
			return;

		waitingForChargeEvent = true;
		REQ_HeartConsumeAchievement req = new REQ_HeartConsumeAchievement();
		req.userNo = user._number;
		NetworkController.instance.HttpAsyncCall(req);
	}

	public void SetBuffTime(long remainMills)
	{
		_buffEndTime = Time.time + remainMills / 1000f;
		if (NewLobbyControl.instance)
			NewLobbyControl.instance.SetBuffTime(remainMills);
	}

	public void OnTimeSync(long serverTimeStamp)
	{
		_serverTimeOffset = serverTimeStamp - (double)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	public void UpdateLastUpdateDay()
	{
		_lastUpdateDay = curTimeStamp.Day;
	}

	/// <summary>
	/// Runs next once a day (the first call after the date changes), or always when forced.
	/// </summary>
	public void CheckLastUpdateDay(Action next, bool force = false)
	{
		if (!force && _lastUpdateDay == curTimeStamp.Day)
			return;

		UpdateLastUpdateDay();
		if (next != null)
			next();
	}

	#endregion

	#region levels and data

	public GameMode GetGameModeByLevel(double level)
	{
		if (level >= TREASURE_START)
			return GameMode.Treasure;
		if (level >= EVENT_START && level <= EVENT_END)
			return GameMode.Event;
		if (level >= BONUS_START && level < EVENT_START)
			return GameMode.Bonus;
		if (level >= 1 && level < BONUS_START)
			return GameMode.Normal;
		return GameMode.None;
	}

	/// <summary>
	/// The mode of the level last started.
	/// </summary>
	public GameMode GetGameMode()
	{
		return GetGameModeByLevel(startGameInfo.mapID);
	}

	public int GetEventStageCount()
	{
		return EVENT_MAX_LEVEL - EVENT_MIN_LEVEL + 1;
	}

	/// <summary>
	/// False after the last level of a chapter, event or island.
	/// </summary>
	public bool CanGotoNext()
	{
		return !playInfo[GetGameMode()].isLastLevel;
	}

	/// <summary>
	/// The level file of the map pack, MiniJSON {"stage":{...}, "index", "version", "nick"}, named as
	/// the level tool names them: mapdata_N, mapdata_bonus_N, mapdata_event_N, mapdata_treasure_N,
	/// N counting from 1 in each mode.
	/// </summary>
	private Dictionary<string, object> LoadMapFile(int level)
	{
		string name;
		switch (GetGameModeByLevel(level))
		{
		case GameMode.Normal:
			name = "mapdata_" + level;
			break;
		case GameMode.Bonus:
			name = "mapdata_bonus_" + (level - BONUS_START + 1);
			break;
		case GameMode.Event:
			name = "mapdata_event_" + (level - EVENT_MIN_LEVEL + 1);
			break;
		case GameMode.Treasure:
			name = "mapdata_treasure_" + (level - TREASURE_START + 1);
			break;
		default:
			return null;
		}

		TextAsset map = LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, name) as TextAsset;
		if (map == null)
		{
			Logger.LogError("No map data " + name);
			return null;
		}
		return Json.Deserialize(map.text) as Dictionary<string, object>;
	}

	/// <summary>
	/// The "stage" dictionary (what StageControl.ReadStage reads) of the level index + 1.
	/// </summary>
	public Dictionary<string, object> GetStage(int index)
	{
		Dictionary<string, object> map = LoadMapFile(index + 1);
		object stage;
		if (map != null && map.TryGetValue("stage", out stage))
			return stage as Dictionary<string, object>;
		return null;
	}

	private object GetStageValue(int index, string key)
	{
		Dictionary<string, object> stage = GetStage(index);
		object value;
		if (stage != null && stage.TryGetValue(key, out value))
			return value;
		return null;
	}

	public object GetMission(int index)
	{
		return GetStageValue(index, "clearCondition");
	}

	public int GetTutorialIndex(int index)
	{
		object value = GetStageValue(index, "tutorialIndex");
		return value != null ? Convert.ToInt32(value) : -1;
	}

	public bool GetCanUseItem(int index)
	{
		object value = GetStageValue(index, "canUseItem");
		return value != null ? Convert.ToBoolean(value) : true;
	}

	/// <summary>
	/// The master tables of the text pack ("textdata", MiniJSON) that LPGameData.UpdateGameInfo reads.
	/// </summary>
	public Dictionary<string, object> GetTextData()
	{
		return ReadTextData(TEXT_DATA);
	}

	/// <summary>
	/// The skills of the text pack ("textdata_skill", MiniJSON {"skill":{...}, "minimon":{...}}, as
	/// the skill tool writes it).
	/// </summary>
	public Dictionary<string, object> GetSkillData()
	{
		return ReadTextData(SKILL_DATA);
	}

	private Dictionary<string, object> ReadTextData(string name)
	{
		string text = LPLocalization.LoadText(name);
		if (text == null)
		{
			Logger.LogError("No text data " + name);
			return null;
		}
		return Json.Deserialize(text) as Dictionary<string, object>;
	}

	/// <summary>
	/// After the packs are downloaded: the current event (its theme from the event pack, its levels
	/// from the map pack's UnifiedEventMapInfo {"start", "levels":[...]}), then on to the lobby.
	/// </summary>
	public void LoadEventInfo()
	{
		EVENT_TYPE = (EventTheme)LPDownload.instance.eventID;

		TextAsset info = LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, "UnifiedEventMapInfo") as TextAsset;
		if (info != null)
		{
			Dictionary<string, object> root = (Dictionary<string, object>)Json.Deserialize(info.text);
			EVENT_MIN_LEVEL = Convert.ToInt32(root["start"]);
			EVENT_MAX_LEVEL = EVENT_MIN_LEVEL + ((List<object>)root["levels"]).Count - 1;
		}
		Logger.Log("LoadEventInfo " + EVENT_TYPE + " " + EVENT_MIN_LEVEL + " - " + EVENT_MAX_LEVEL);

		_loginTime = DateTime.UtcNow.AddHours(9);

		// The lobby's master data reads the downloaded texts, so they are in the table first.
		LPLocalization.UpdateTextAsset();
		if (Intro.instance)
			Intro.instance.LoadLobbyScene();
	}

	#endregion

	#region level result

	/// <summary>
	/// Keeps the level result request until the server has answered it, so that a result lost with
	/// the connection is sent again after the next login.
	/// </summary>
	public void SetPlayLevelResult(XDR.IMessage req)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		req.Save(writer);
		writer.Flush();

		PlayerPrefs.SetString(PLAY_LEVEL_RESULT, Convert.ToBase64String(stream.ToArray()));
		PlayerPrefs.SetString(PLAY_LEVEL_RESULT_TYPE, req.GetType().FullName);
		PlayerPrefs.Save();
	}

	public void RemovePlayLevelReult()
	{
		PlayerPrefs.DeleteKey(PLAY_LEVEL_RESULT);
		PlayerPrefs.DeleteKey(PLAY_LEVEL_RESULT_TYPE);
	}

	/// <summary>
	/// Sends a kept level result again and goes on with next once the reply has cleared it; without
	/// one, goes on at once.
	/// </summary>
	public void CheckPlayLevelResult(Action next)
	{
		string data = PlayerPrefs.GetString(PLAY_LEVEL_RESULT, string.Empty);
		if (data == string.Empty)
		{
			if (next != null)
				next();
			return;
		}

		XDR.IMessage req = (XDR.IMessage)Activator.CreateInstance(Type.GetType(PlayerPrefs.GetString(PLAY_LEVEL_RESULT_TYPE)));
		req.Load(new BinaryReader(new MemoryStream(Convert.FromBase64String(data))));
		StartCoroutine(_resendPlayLevelResult(req, next));
	}

	private IEnumerator _resendPlayLevelResult(XDR.IMessage req, Action next)
	{
		Logger.Log("Resend " + req.GetName());
		NetworkController.instance.HttpAsyncCall(req, false, true);

		while (PlayerPrefs.HasKey(PLAY_LEVEL_RESULT))
			yield return null;

		if (next != null)
			next();
	}

	#endregion

	#region process step

	public bool isProcessStepCompleted
	{
		get { return _processStep == ProcessStepCategory.NONE; }
	}

	/// <summary>
	/// Follows a flow (the continue offer) through its steps until EndProcessStep; a flow left
	/// unfinished is reported from the lobby with the last step it reached.
	/// </summary>
	public void StartProcessStep(ProcessStepCategory category)
	{
		_processStep = category;
		_processStepCount = 0;
	}

	public void CountProcessStep(int step)
	{
		if (_processStep != ProcessStepCategory.NONE)
			_processStepCount = step;
	}

	public void EndProcessStep()
	{
		_processStep = ProcessStepCategory.NONE;
		_processStepCount = 0;
	}

	public void SendCountedProcessStep()
	{
		LineSDKController.instance.SendNeloLog("ProcessStep " + _processStep, "User number = " + user._number + ", step = " + _processStepCount, 2, _processStepCount);
		EndProcessStep();
	}

	#endregion

	#region island

	public void UpdateIslandJoinInfo(RES_TreasureIslandJoin msg)
	{
		UpdateIslandJoinInfo(msg.islandId, false, msg.expireTimeStamp);
	}

	public void UpdateIslandJoinInfo(RES_TreasureIslandCreate msg)
	{
		UpdateIslandJoinInfo(msg.islandId, false, msg.expireTimeStamp);
	}

	public void UpdateIslandJoinInfo(RES_TreasureIslandJoinInfo msg)
	{
		UpdateIslandJoinInfo(msg.joinedIslandId, msg.isFinished, msg.expireTimeStamp);
	}

	private void UpdateIslandJoinInfo(long islandId, bool isFinished, ulong expireTimeStamp)
	{
		islandJoinInfo.joinedIsland = islandId;
		isIslandFinished = isFinished;
		if (LobbyUIControl.instance)
			LobbyUIControl.instance.treasureExpiredTime = isFinished ? 0 : expireTimeStamp;
	}

	public void FinishedIsland()
	{
		isIslandFinished = true;
	}

	#endregion

	#region strings

	public bool isMIDMine(string mid)
	{
		return mid == user._profile._mid;
	}

	/// <summary>
	/// Drops what a label can't show: control characters and characters beyond the basic plane
	/// (emoji).
	/// </summary>
	public static string GetValidString(string str)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in str)
		{
			if (!char.IsSurrogate(c) && !char.IsControl(c))
				sb.Append(c);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Shows text on the label, cut short with "..." where it is wider than width.
	/// </summary>
	public static void EllipsisLabel(ref UISysFontLabel label, string text, int width)
	{
		text = GetValidString(text);
		label.text = text;
		label.TextUpdate();
		for (int length = text.Length - 1; length >= 0 && label.textWidth > width; --length)
		{
			label.text = text.Substring(0, length) + "...";
			label.TextUpdate();
		}
	}

	#endregion
}
