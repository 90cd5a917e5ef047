/*
 * Lazily builds, caches and shows the lobby and in-stage popups, giving each popup a shown check,
 * a creating getter and one or more Show methods. A getter instantiates its popup from a prefab
 * path on first access and reuses that instance afterwards. ReleasePopup destroys the cached
 * instances and resets their fields, so the next access builds fresh copies. Most Show methods
 * reparent the popup under LobbyUIControl's anchor, pass it data, place the top panel's depth
 * relative to the popup's panel and hook a close delegate that restores lobby UI state or runs the
 * caller's next step. Popups registered through AddEnablePopup are counted in a set that pauses
 * the stage while it is non-empty and sets the background depth, subject to the static
 * curtainDepthChange flag. Several Show methods share one exclusive slot through SetPopupDelegate,
 * which runs the previous popup's close action before storing the new one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using XDR;

/// <summary>
/// Unity component that holds one cached instance per popup kind. A field stays null until its
/// getter is first read, and the isXShown checks read the field directly so that asking whether a
/// popup is open never creates it.
/// </summary>
public class PopupManager : MonoBehaviour {
	/// <summary>
	/// Passed to LPUtilities.InstPopup by every getter, and its direct children are deactivated in
	/// Start.
	/// </summary>
	public Transform _popupTrs;
	/// <summary>
	/// Each popup field below starts null, is filled by its getter on first access and is reset to
	/// null by ReleasePopup after the GameObject is destroyed.
	/// </summary>
	HeartShopPopup _heartShopPopup = null;
	RubyShopPopup _rubyShopPopup = null;
	RequestHeartPopup _requestHeartPopup = null;
	FriendListPopup _friendListPopup = null;
	FriendPointPopup _friendPointPopup = null;
	MessagePopup _messagePopup = null;
	EventInfoPopup _eventInfoPopup = null;
	EventStageInfoPopup _eventStageInfoPopup = null;
	SettingPopup _settingPopup = null;
	PurchaseItemPopup _purchaseItemPopup = null;
	LevelStartPopup _levelStartPopup = null;
	FriendPointGachaPopup _gachaResult = null;
	NoticePopup _noticePopup = null;
	LevelResultPopup _levelResultPopup = null;
	TreasureLevelResultPopup _treasureLevelResultPopup = null;
	PlayRankingPopup _playRankingPopup = null;
	RankingPopup _rankingPopup = null;
	PausePopup _pausePopup = null;
	MissionPopup _missionPopup = null;
	ContinuePopup _continuePopup = null;
	/// <summary>
	/// The four UsingItemPopup fields share one component type, but each is cached separately and
	/// loaded from its own prefab path, so the hammer, wand, swap and bomb-trigger popups are
	/// distinct objects.
	/// </summary>
	UsingItemPopup _hammerPopup = null;
	UsingItemPopup _magicwandPopup = null;
	UsingItemPopup _magicswapPopup = null;
	UsingItemPopup _bombTriggerPopup = null;
	GotGiftPopup _gotGiftPopup = null;
	LoginEventPopup _loginEventPopup = null;
	CouponInputPopup _couponInputPopup = null;
	BonusLevelPopup _bonusLevelPopup = null;
	ReviewPopup _reviewPopup = null;
	CollaborationPopup _collaborationPopup = null;
	LanguageChangePopup _languageChangePopup = null;
	PurchaseInfoPopup _purchaseInfoPopup = null;
	LoginStampPopup _loginStampPopup = null;
	HeartPresentPopup _heartPresentPopup = null;
	RubySalePopup _rubySalePopup = null;
	WelcomeStampPopup _welcomeStampPopup = null;
	WelcomeGiftPopup _welcomeGiftPopup = null;
	LevelClearRewardPopup _levelClearRewardPopup = null;
	EventRewardPopup _eventRewardPopup = null;
	FreeEquipmentPopup _freeEquipmentPopup = null;
	ColorBlindnessPopup _colorBlindnessPopup = null;
	ContentsScrollPopup _contentsScrollPopup = null;
	JamesGiftPopup _jamesGiftPopup = null;
	WeeklyMissionPopup _weeklyMissionPopup = null;
	WeeklyMissionInfoPopup _weeklyMissionInfoPopup = null;
	ProposalPopup _proposalPopup = null;
	SnoopyEventPopup _snoopyPopup = null;
	MinimonListPopup _minimonListPopup = null;
	EvolutionListPopup _evolutionListPopup = null;
	EvolutionResultPopup _evolutionResultPopup = null;
	RoulettePopup _roulettePopup = null;
	MinimonGachaPopup _minimonGachaPopup = null;
	MinimonDetailPopup _minimonDetailPopup = null;
	MinimonMoreDetailPopup _minimonMoreDetailPopup = null;
	FriendMinimonListPopup _friendMinimonListPopup = null;
	ThirdAnniversaryPopup _thirdAnniversaryPopup = null;
	CompetitionPopup _competitionPopup = null;
	MinimonCollectionPopup _minimonCollectionPopup = null;
	LuckyBagPopup _luckyBagPopup = null;
	EventProgressPopup _eventProgressPopup = null;
	LuckyBagRewardPopup _luckybagRewardPopup = null;
	ChristmasPopup _christmasPopup = null;
	OpenGachaTicketPopup _openGachaTicketPopup = null;
	ValentainEventPopup _valentainEventPopup = null;
	MinimonRewardPopup _minimonRewardPopup = null;
	RewardPackagePopup _rewardPackagePopup = null;
	CollectMinimonPopup _collectMinimonPopup = null;
	CollectionEventPopup _collectionEventPopup = null;
	VersionPopup _versionPopup = null;
	EvolutionIngredientDetailPopup _evolutionIngredientDetailPopup = null;
	TreasureBoxPopup _treasureBoxPopup = null;
	TreasureBoxInfoPopup _treasureBoxInfoPopup = null;
	TreasureBoxResultPopup _treasureBoxResultPopup = null;
	TreasureIslandPopup _treasureIslandPopup = null;
	TreasureExchangePopup _treasureExchangePopup = null;
	TreasureStartPopup _treasureStartPopup = null;
	TreasureJoinPopup _treasureJoinPopup = null;
	TreasureMainPopup _treasureMainPopup = null;
	TreasureRankPopup _treasureRankPopup = null;
	TreasureResultPopup _treasureResultPopup = null;
	TreasureRewardInfoPopup _treasureRewardInfoPopup = null;
	TreasureTutorialPopup _treasureTutorialPopup = null;
	/// <summary>
	/// Close action of whichever popup currently holds the exclusive slot; SetPopupDelegate runs it
	/// and then overwrites it with the next popup's close action.
	/// </summary>
	public Action _closePopup = null;
	/// <summary>
	/// Public hook that ReleasePopup resets to null along with the cached popups.
	/// </summary>
	public Action _nextPopup = null;

	/// <summary>
	/// Registration set for popups, updated by AddEnablePopup and RemoveEnablePopup. Its count
	/// decides when the stage is paused or resumed and what depth the lobby background gets. Being
	/// a HashSet, it keeps each popup at most once.
	/// </summary>
	HashSet<LPCommonPopup> _enablePopups = new HashSet<LPCommonPopup>();

	/// <summary>
	/// Static, so the value is shared by every PopupManager and keeps its value after the manager
	/// is destroyed. When false, AddEnablePopup and RemoveEnablePopup leave the background depth
	/// alone. ShowFriendPointPopup and the friend gacha coroutine lower it, and InitPopup,
	/// ShowLoginEventPopup, ShowAttendanceEventPopup and the friend point close action set it back
	/// to true.
	/// </summary>
	public static bool curtainDepthChange = true;

#region Variables
	// Heart Shop Popup
	public bool isHeartShopPopupShown {
		// Returns false while the popup has never been created, without creating it. Otherwise it
		// reports the popup object's own activeSelf flag, which ignores whether its parents are
		// active.
		get { return _heartShopPopup != null ? _heartShopPopup.gameObject.activeSelf : false; }
	}

	/// <summary>
	/// Lazy getter: the first read creates the popup and later reads return the cached one. Every
	/// other getter in this region follows the same pattern with its own type and prefab path.
	/// </summary>
	public HeartShopPopup heartShopPopup {
		get {
			// UnityEngine.Object overloads ==, so a popup whose GameObject was destroyed elsewhere
			// also tests as null here and is recreated instead of being returned.
			if (_heartShopPopup == null) {
				// Hands _popupTrs and the resource path to LPUtilities.InstPopup and keeps the
				// returned component. A wrong path in any getter is hit only when that popup is
				// first used.
				_heartShopPopup = LPUtilities.InstPopup<HeartShopPopup>(_popupTrs, "Prefabs/Popup/HeartShopPopup");
			}
			return _heartShopPopup;
		}
	}
	// Ruby Shop Popup
	public bool isRubyShopPopupShown {
		get { return _rubyShopPopup != null ? _rubyShopPopup.gameObject.activeSelf : false; }
	}

	public RubyShopPopup rubyShopPopup {
		get {
			if (_rubyShopPopup == null) {
				_rubyShopPopup = LPUtilities.InstPopup<RubyShopPopup>(_popupTrs, "Prefabs/Popup/RubyShopPopup");
			}
			return _rubyShopPopup;
		}
	}

	public bool isRequestHeartPopupShown {
		get { return _requestHeartPopup != null ? _requestHeartPopup.gameObject.activeSelf : false; }
	}

	public RequestHeartPopup requestHeartPopup {
		get {
			if (_requestHeartPopup == null) {
				_requestHeartPopup = LPUtilities.InstPopup<RequestHeartPopup>(_popupTrs, "Prefabs/Popup/RequestHeartPopup");
			}
			return _requestHeartPopup;
		}
	}

	public bool isFriendListPopupShown {
		get { return _friendListPopup != null ? _friendListPopup.gameObject.activeSelf : false; }
	}

	public FriendListPopup friendListPopup {
		get {
			if (_friendListPopup == null) {
				_friendListPopup = LPUtilities.InstPopup<FriendListPopup>(_popupTrs, "Prefabs/Popup/FriendListPopup");
			}
			return _friendListPopup;
		}
	}
	
	public bool isFriendPointPopupShown {
		get { return _friendPointPopup != null ? _friendPointPopup.gameObject.activeSelf : false; }
	}
	
	public FriendPointPopup friendPointPopup {
		get {
			if (_friendPointPopup == null) {
				_friendPointPopup = LPUtilities.InstPopup<FriendPointPopup>(_popupTrs, "Prefabs/Popup/FriendPointPopup");
			}
			return _friendPointPopup;
		}
	}
	
	public bool isMessagePopupShown {
		get { return _messagePopup != null ? _messagePopup.gameObject.activeSelf : false; }
	}
	
	public MessagePopup messagePopup {
		get {
			if (_messagePopup == null) {
				_messagePopup = LPUtilities.InstPopup<MessagePopup>(_popupTrs, "Prefabs/Popup/MessagePopup");
			}
			return _messagePopup;
		}
	}
	
	public bool isEventInfoPopupShown {
		get { return _eventInfoPopup != null ? _eventInfoPopup.gameObject.activeSelf : false; }
	}
	
	public EventInfoPopup eventInfoPopup {
		get {
			if (_eventInfoPopup == null) {
				_eventInfoPopup = LPUtilities.InstPopup<EventInfoPopup>(_popupTrs, "Prefabs/Popup/EventInfoPopup");
			}
			return _eventInfoPopup;
		}
	}

	public bool isEventStageInfoPopupShown {
		get { return _eventStageInfoPopup != null ? _eventStageInfoPopup.gameObject.activeSelf : false; }
	}
	
	public EventStageInfoPopup eventStageInfoPopup {
		get {
			if (_eventStageInfoPopup == null) {
				_eventStageInfoPopup = LPUtilities.InstPopup<EventStageInfoPopup>(_popupTrs, "Prefabs/Popup/EventStageInfoPopup");
			}
			return _eventStageInfoPopup;
		}
	}

	public bool isSettingPopupShown {
		get { return _settingPopup != null ? _settingPopup.gameObject.activeSelf : false; }
	}
	
	public SettingPopup settingPopup {
		get {
			if (_settingPopup == null) {
				_settingPopup = LPUtilities.InstPopup<SettingPopup>(_popupTrs, "Prefabs/Popup/SettingPopup");
			}
			return _settingPopup;
		}
	}

	public bool isPurchaseItemPopupShown {
		get { return _purchaseItemPopup != null ? _purchaseItemPopup.gameObject.activeSelf : false; }
	}

	public PurchaseItemPopup purchaseItemPopup {
		get {
			if (_purchaseItemPopup == null) {
				_purchaseItemPopup = LPUtilities.InstPopup<PurchaseItemPopup>(_popupTrs, "Prefabs/Popup/PurchaseItemPopup");
			}
			return _purchaseItemPopup;
		}
	}

	public bool isLevelStartPopupShown {
		get { return _levelStartPopup != null ? _levelStartPopup.gameObject.activeSelf : false; }
	}
	
	public LevelStartPopup levelStartPopup {
		get {
			if (_levelStartPopup == null) {
				_levelStartPopup = LPUtilities.InstPopup<LevelStartPopup>(_popupTrs, "Prefabs/Popup/LevelStartPopup");
			}
			return _levelStartPopup;
		}
	}

	public bool isGachaResultShown {
		get { return _gachaResult != null ? _gachaResult.gameObject.activeSelf : false; }
	}
	
	public FriendPointGachaPopup gachaResult {
		get {
			if (_gachaResult == null) {
				_gachaResult = LPUtilities.InstPopup<FriendPointGachaPopup>(_popupTrs, "Prefabs/Popup/FriendPointGachaPopup");
			}
			return _gachaResult;
		}
	}

	public bool isNoticePopupShown {
		get { return _noticePopup != null ? _noticePopup.gameObject.activeSelf : false; }
	}
	
	public NoticePopup noticePopup {
		get {
			if (_noticePopup == null) {
				_noticePopup = LPUtilities.InstPopup<NoticePopup>(_popupTrs, "Prefabs/Popup/NoticePopup");
			}
			return _noticePopup;
		}
	}

	public bool isLevelResultPopupShown {
		get { return _levelResultPopup != null ? _levelResultPopup.gameObject.activeSelf : false; }
	}
	
	public LevelResultPopup levelResultPopup {
		get {
			if (_levelResultPopup == null) {
				_levelResultPopup = LPUtilities.InstPopup<LevelResultPopup>(_popupTrs, "Prefabs/Popup/LevelResultPopup");
			}
			return _levelResultPopup;
		}
	}

	public bool isTreasureLevelResultPopupShown {
		get { return _treasureLevelResultPopup != null ? _treasureLevelResultPopup.gameObject.activeSelf : false; }
	}
	
	public TreasureLevelResultPopup treasureLevelResultPopup {
		get {
			if (_treasureLevelResultPopup == null) {
				_treasureLevelResultPopup = LPUtilities.InstPopup<TreasureLevelResultPopup>(_popupTrs, "Prefabs/Popup/TreasureLevelResultPopup");
			}
			return _treasureLevelResultPopup;
		}
	}

	public bool isPlayRankingPopupShown {
		get { return _playRankingPopup != null ? _playRankingPopup.gameObject.activeSelf : false; }
	}
	
	public PlayRankingPopup playRankingPopup {
		get {
			if (_playRankingPopup == null) {
				_playRankingPopup = LPUtilities.InstPopup<PlayRankingPopup>(_popupTrs, "Prefabs/Popup/PlayRankingPopup");
			}
			return _playRankingPopup;
		}
	}

	public bool isRankingPopupShown {
		get { return _rankingPopup != null ? _rankingPopup.gameObject.activeSelf : false; }
	}

	public RankingPopup rankingPopup {
		get {
			if (_rankingPopup == null) {
				_rankingPopup = LPUtilities.InstPopup<RankingPopup>(_popupTrs, "Prefabs/Popup/RankingPopup");
			}
			return _rankingPopup;
		}
	}

	public bool isPausePopupShown {
		get { return _pausePopup != null ? _pausePopup.gameObject.activeSelf : false; }
	}
	
	public PausePopup pausePopup {
		get {
			if (_pausePopup == null) {
				_pausePopup = LPUtilities.InstPopup<PausePopup>(_popupTrs, "Prefabs/Popup/PausePopup");
			}
			return _pausePopup;
		}
	}

	public bool isMissionPopupShown {
		get { return _missionPopup != null ? _missionPopup.gameObject.activeSelf : false; }
	}
	
	public MissionPopup missionPopup {
		get {
			if (_missionPopup == null) {
				_missionPopup = LPUtilities.InstPopup<MissionPopup>(_popupTrs, "Prefabs/Popup/MissionPopup");
			}
			return _missionPopup;
		}
	}
	
	public bool isContinuePopupShown {
		get { return _continuePopup != null ? _continuePopup.gameObject.activeSelf : false; }
	}
	
	public ContinuePopup continuePopup {
		get {
			if (_continuePopup == null) {
				_continuePopup = LPUtilities.InstPopup<ContinuePopup>(_popupTrs, "Prefabs/Popup/ContinuePopup");
			}
			return _continuePopup;
		}
	}

	public bool isHammerPopupShown {
		get { return _hammerPopup != null ? _hammerPopup.gameObject.activeSelf : false; }
	}
	
	/// <summary>
	/// The hammer popup uses the generic UsingItemPopup component; the prefab path is what tells it
	/// apart from the wand, swap and bomb-trigger popups.
	/// </summary>
	public UsingItemPopup hammerPopup {
		get {
			if (_hammerPopup == null) {
				_hammerPopup = LPUtilities.InstPopup<UsingItemPopup>(_popupTrs, "Prefabs/Popup/UsingHammerPopup");
			}
			return _hammerPopup;
		}
	}

	public bool isMagicwandPopupShown {
		get { return _magicwandPopup != null ? _magicwandPopup.gameObject.activeSelf : false; }
	}
	
	public UsingItemPopup magicwandPopup {
		get {
			if (_magicwandPopup == null) {
				_magicwandPopup = LPUtilities.InstPopup<UsingItemPopup>(_popupTrs, "Prefabs/Popup/UsingMagicWandPopup");
			}
			return _magicwandPopup;
		}
	}
	
	public bool isMagicswapPopupShown {
		get { return _magicswapPopup != null ? _magicswapPopup.gameObject.activeSelf : false; }
	}
	
	public UsingItemPopup magicswapPopup {
		get {
			if (_magicswapPopup == null) {
				_magicswapPopup = LPUtilities.InstPopup<UsingItemPopup>(_popupTrs, "Prefabs/Popup/UsingMagicSwapPopup");
			}
			return _magicswapPopup;
		}
	}

	public bool isBombTriggerPopupShown {
		get { return _bombTriggerPopup != null ? _bombTriggerPopup.gameObject.activeSelf : false; }
	}
	
	public UsingItemPopup bombTriggerPopup {
		get {
			if (_bombTriggerPopup == null) {
				_bombTriggerPopup = LPUtilities.InstPopup<UsingItemPopup>(_popupTrs, "Prefabs/Popup/UsingBombTriggerPopup");
			}
			return _bombTriggerPopup;
		}
	}

	public bool isGotGiftPopupShown {
		get { return _gotGiftPopup != null ? _gotGiftPopup.gameObject.activeSelf : false; }
	}
	
	public GotGiftPopup gotGiftPopup {
		get {
			if (_gotGiftPopup == null) {
				_gotGiftPopup = LPUtilities.InstPopup<GotGiftPopup>(_popupTrs, "Prefabs/Popup/GotGiftPopup");
			}
			return _gotGiftPopup;
		}
	}

	public bool isloginEventPopupShown {
		get { return _loginEventPopup != null ? _loginEventPopup.gameObject.activeSelf : false; }
	}
	
	public LoginEventPopup loginEventPopup {
		get {
			if (_loginEventPopup == null) {
				_loginEventPopup = LPUtilities.InstPopup<LoginEventPopup>(_popupTrs, "Prefabs/Popup/LoginEventPopup");
			}
			return _loginEventPopup;
		}
	}

	public bool isCouponInputPopupShown {
		get { return _couponInputPopup != null ? _couponInputPopup.gameObject.activeSelf : false; }
	}
	
	public CouponInputPopup couponInputPopup {
		get {
			if (_couponInputPopup == null) {
				_couponInputPopup = LPUtilities.InstPopup<CouponInputPopup>(_popupTrs, "Prefabs/Popup/CouponInputPopup");
			}
			return _couponInputPopup;
		}
	}

	public bool isBonusLevelPopupShown {
		get { return _bonusLevelPopup != null ? _bonusLevelPopup.gameObject.activeSelf : false; }
	}
	
	public BonusLevelPopup bonusLevelPopup {
		get {
			if (_bonusLevelPopup == null) {
				_bonusLevelPopup = LPUtilities.InstPopup<BonusLevelPopup>(_popupTrs, "Prefabs/Popup/BonusLevelPopup");
			}
			return _bonusLevelPopup;
		}
	}

	public bool isReviewPopupShown {
		get { return _reviewPopup != null ? _reviewPopup.gameObject.activeSelf : false; }
	}
	
	public ReviewPopup reviewPopup {
		get {
			if (_reviewPopup == null) {
				_reviewPopup = LPUtilities.InstPopup<ReviewPopup>(_popupTrs, "Prefabs/Popup/ReviewPopup");
			}
			return _reviewPopup;
		}
	}
	
	public bool isCollaborationPopupShown {
		get { return _collaborationPopup != null ? _collaborationPopup.gameObject.activeSelf : false; }
	}
	
	public CollaborationPopup collaborationPopup {
		get {
			if (_collaborationPopup == null) {
				_collaborationPopup = LPUtilities.InstPopup<CollaborationPopup>(_popupTrs, "Prefabs/Popup/CollaborationPopup");
			}
			return _collaborationPopup;
		}
	}
	
	public bool isLanguageChangePopupShown {
		get { return _languageChangePopup != null ? _languageChangePopup.gameObject.activeSelf : false; }
	}
	
	public LanguageChangePopup languageChangePopup {
		get {
			if (_languageChangePopup == null) {
				_languageChangePopup = LPUtilities.InstPopup<LanguageChangePopup>(_popupTrs, "Prefabs/Popup/LanguageChangePopup");
			}
			return _languageChangePopup;
		}
	}

	public bool isPurchaseInfoPopupShown {
		get { return _purchaseInfoPopup != null ? _purchaseInfoPopup.gameObject.activeSelf : false; }
	}
	
	public PurchaseInfoPopup purchaseInfoPopup {
		get {
			if (_purchaseInfoPopup == null) {
				_purchaseInfoPopup = LPUtilities.InstPopup<PurchaseInfoPopup>(_popupTrs, "Prefabs/Popup/PurchaseInfoPopup");
			}
			return _purchaseInfoPopup;
		}
	}
	
	public LoginStampPopup loginStampPopup {
		get {
			if (_loginStampPopup == null) {
				_loginStampPopup = LPUtilities.InstPopup<LoginStampPopup>(_popupTrs, "Prefabs/Popup/LoginStampPopup");
			}
			return _loginStampPopup;
		}
	}
	
	public bool isHeartPresentPopupShown {
		get { return _heartPresentPopup != null ? _heartPresentPopup.gameObject.activeSelf : false; }
	}
	
	public HeartPresentPopup heartPresentPopup {
		get {
			if (_heartPresentPopup == null) {
				_heartPresentPopup = LPUtilities.InstPopup<HeartPresentPopup>(_popupTrs, "Prefabs/Popup/HeartPresentPopup");
			}
			return _heartPresentPopup;
		}
	}

	public bool isRubySalePopupShown {
		get { return _rubySalePopup != null ? _rubySalePopup.gameObject.activeSelf : false; }
	}
	
	public RubySalePopup rubySalePopup {
		get {
			if (_rubySalePopup == null) {
				_rubySalePopup = LPUtilities.InstPopup<RubySalePopup>(_popupTrs, "Prefabs/Popup/RubySalePopup");
			}
			return _rubySalePopup;
		}
	}

	public bool isWelcomeStampPopupShown {
		get { return _welcomeStampPopup != null ? _welcomeStampPopup.gameObject.activeSelf : false; }
	}
	
	public WelcomeStampPopup welcomeStampPopup {
		get {
			if (_welcomeStampPopup == null) {
				_welcomeStampPopup = LPUtilities.InstPopup<WelcomeStampPopup>(_popupTrs, "Prefabs/Popup/WelcomeStampPopup");
			}
			return _welcomeStampPopup;
		}
	}

	public bool isWelcomeGiftPopupShown {
		get { return _welcomeGiftPopup != null ? _welcomeGiftPopup.gameObject.activeSelf : false; }
	}
	
	public WelcomeGiftPopup welcomeGiftPopup {
		get {
			if (_welcomeGiftPopup == null) {
				_welcomeGiftPopup = LPUtilities.InstPopup<WelcomeGiftPopup>(_popupTrs, "Prefabs/Popup/WelcomeGiftPopup");
			}
			return _welcomeGiftPopup;
		}
	}

	public bool isLevelClearRewardPopupShown {
		get { return _levelClearRewardPopup != null ? _levelClearRewardPopup.gameObject.activeSelf : false; }
	}
	
	public LevelClearRewardPopup levelClearRewardPopup {
		get {
			if (_levelClearRewardPopup == null) {
				_levelClearRewardPopup = LPUtilities.InstPopup<LevelClearRewardPopup>(_popupTrs, "Prefabs/Popup/LevelClearRewardPopup");
			}
			return _levelClearRewardPopup;
		}
	}
	
	public bool isEventRewardPopupShown {
		get { return _eventRewardPopup != null ? _eventRewardPopup.gameObject.activeSelf : false; }
	}
	
	public EventRewardPopup eventRewardPopup {
		get {
			if (_eventRewardPopup == null) {
				_eventRewardPopup = LPUtilities.InstPopup<EventRewardPopup>(_popupTrs, "Prefabs/Popup/EventRewardPopup");
			}
			return _eventRewardPopup;
		}
	}
	
	public bool isFreeEquipmentPopupShown {
		get { return _freeEquipmentPopup != null ? _freeEquipmentPopup.gameObject.activeSelf : false; }
	}
	
	public FreeEquipmentPopup freeEquipmentPopup {
		get {
			if (_freeEquipmentPopup == null) {
				_freeEquipmentPopup = LPUtilities.InstPopup<FreeEquipmentPopup>(_popupTrs, "Prefabs/Popup/FreeEquipmentPopup");
			}
			return _freeEquipmentPopup;
		}
	}
	
	public bool isColorBlindnessPopupShown {
		get { return _colorBlindnessPopup != null ? _colorBlindnessPopup.gameObject.activeSelf : false; }
	}
	
	public ColorBlindnessPopup colorBlindnessPopup {
		get {
			if (_colorBlindnessPopup == null) {
				_colorBlindnessPopup = LPUtilities.InstPopup<ColorBlindnessPopup>(_popupTrs, "Prefabs/Popup/ColorBlindnessPopup");
			}
			return _colorBlindnessPopup;
		}
	}
	
	public bool isContentsScrollPopupShown {
		get { return _contentsScrollPopup != null ? _contentsScrollPopup.gameObject.activeSelf : false; }
	}
	
	public ContentsScrollPopup contentsScrollPopup {
		get {
			if (_contentsScrollPopup == null) {
				_contentsScrollPopup = LPUtilities.InstPopup<ContentsScrollPopup>(_popupTrs, "Prefabs/Popup/ContentsScrollPopup");
			}
			return _contentsScrollPopup;
		}
	}
	
	public bool isJamesGiftPopupShown {
		get { return _jamesGiftPopup != null ? _jamesGiftPopup.gameObject.activeSelf : false; }
	}
	
	public JamesGiftPopup jamesGiftPopup {
		get {
			if (_jamesGiftPopup == null) {
				_jamesGiftPopup = LPUtilities.InstPopup<JamesGiftPopup>(_popupTrs, "Prefabs/Popup/JamesGiftPopup");
			}
			return _jamesGiftPopup;
		}
	}
	
	public bool isWeeklyMissionPopupShown {
		get { return _weeklyMissionPopup != null ? _weeklyMissionPopup.gameObject.activeSelf : false; }
	}
	
	public WeeklyMissionPopup weeklyMissionPopup {
		get {
			if (_weeklyMissionPopup == null) {
				_weeklyMissionPopup = LPUtilities.InstPopup<WeeklyMissionPopup>(_popupTrs, "Prefabs/Popup/WeeklyMissionPopup");
			}
			return _weeklyMissionPopup;
		}
	}

	public bool isWeeklyMissionInfoPopupShown {
		get { return _weeklyMissionInfoPopup != null ? _weeklyMissionInfoPopup.gameObject.activeSelf : false; }
	}
	
	public WeeklyMissionInfoPopup weeklyMissionInfoPopup {
		get {
			if (_weeklyMissionInfoPopup == null) {
				_weeklyMissionInfoPopup = LPUtilities.InstPopup<WeeklyMissionInfoPopup>(_popupTrs, "Prefabs/Popup/WeeklyMissionInfoPopup");
			}
			return _weeklyMissionInfoPopup;
		}
	}

	public bool isProposalPopupShown {
		get { return _proposalPopup != null ? _proposalPopup.gameObject.activeSelf : false; }
	}
	
	public ProposalPopup proposalPopup {
		get {
			if (_proposalPopup == null) {
				_proposalPopup = LPUtilities.InstPopup<ProposalPopup>(_popupTrs, "Prefabs/Popup/ProposalPopup");
			}
			return _proposalPopup;
		}
	}

	public bool isSnoopyPopupShown {
		get { return _snoopyPopup != null ? _snoopyPopup.gameObject.activeSelf : false; }
	}
	
	public SnoopyEventPopup snoopyPopup {
		get {
			if (_snoopyPopup == null) {
				_snoopyPopup = LPUtilities.InstPopup<SnoopyEventPopup>(_popupTrs, "Prefabs/Popup/SnoopyEventPopup");
			}
			return _snoopyPopup;
		}
	}

	public bool isMinimonListPopupShown {
		get { return _minimonListPopup != null ? _minimonListPopup.gameObject.activeSelf : false; }
	}
	
	public MinimonListPopup minimonListPopup {
		get {
			if (_minimonListPopup == null) {
				_minimonListPopup = LPUtilities.InstPopup<MinimonListPopup>(_popupTrs, "Prefabs/Popup/MinimonListPopup");
			}
			return _minimonListPopup;
		}
	}

	public bool isEvolutionListPopupShown {
		get { return _evolutionListPopup != null ? _evolutionListPopup.gameObject.activeSelf : false; }
	}
	
	public EvolutionListPopup evolutionListPopup {
		get {
			if (_evolutionListPopup == null) {
				_evolutionListPopup = LPUtilities.InstPopup<EvolutionListPopup>(_popupTrs, "Prefabs/Popup/EvolutionListPopup");
			}
			return _evolutionListPopup;
		}
	}

	public bool isEvolutionResultPopupShown {
		get { return _evolutionResultPopup != null ? _evolutionResultPopup.gameObject.activeSelf : false; }
	}
	
	public EvolutionResultPopup evolutionResultPopup {
		get {
			if (_evolutionResultPopup == null) {
				_evolutionResultPopup = LPUtilities.InstPopup<EvolutionResultPopup>(_popupTrs, "Prefabs/Popup/EvolutionResultPopup");
			}
			return _evolutionResultPopup;
		}
	}

	public bool isRoulettePopupShown {
		get { return _roulettePopup != null ? _roulettePopup.gameObject.activeSelf : false; }
	}
	
	public RoulettePopup roulettePopup {
		get {
			if (_roulettePopup == null) {
				_roulettePopup = LPUtilities.InstPopup<RoulettePopup>(_popupTrs, "Prefabs/Popup/RoulettePopup");
			}
			return _roulettePopup;
		}
	}

	public bool isMinimonGachaPopupShown {
		get { return _minimonGachaPopup != null ? _minimonGachaPopup.gameObject.activeSelf : false; }
	}
	
	public MinimonGachaPopup minimonGachaPopup {
		get {
			if (_minimonGachaPopup == null) {
				_minimonGachaPopup = LPUtilities.InstPopup<MinimonGachaPopup>(_popupTrs, "Prefabs/Popup/MinimonGachaPopup");
			}
			return _minimonGachaPopup;
		}
	}

	public bool isMinimonDetailPopupShown {
		get { return _minimonDetailPopup != null ? _minimonDetailPopup.gameObject.activeSelf : false; }
	}
	
	public MinimonDetailPopup minimonDetailPopup {
		get {
			if (_minimonDetailPopup == null) {
				_minimonDetailPopup = LPUtilities.InstPopup<MinimonDetailPopup>(_popupTrs, "Prefabs/Popup/MinimonDetailPopup");
			}
			return _minimonDetailPopup;
		}
	}

	public bool isMinimonMoreDetailPopupShown {
		get { return _minimonMoreDetailPopup != null ? _minimonMoreDetailPopup.gameObject.activeSelf : false; }
	}
	
	public MinimonMoreDetailPopup minimonMoreDetailPopup {
		get {
			if (_minimonMoreDetailPopup == null) {
				_minimonMoreDetailPopup = LPUtilities.InstPopup<MinimonMoreDetailPopup>(_popupTrs, "Prefabs/Popup/MinimonMoreDetailPopup");
			}
			return _minimonMoreDetailPopup;
		}
	}

	public bool isFriendMinimonListPopupShown {
		get { return _friendMinimonListPopup != null ? _friendMinimonListPopup.gameObject.activeSelf : false; }
	}
	
	public FriendMinimonListPopup friendMinimonListPopup {
		get {
			if (_friendMinimonListPopup == null) {
				_friendMinimonListPopup = LPUtilities.InstPopup<FriendMinimonListPopup>(_popupTrs, "Prefabs/Popup/FriendMinimonListPopup");
			}
			return _friendMinimonListPopup;
		}
	}

	public bool isThirdAnniversaryPopupShown {
		get { return _thirdAnniversaryPopup != null ? _thirdAnniversaryPopup.gameObject.activeSelf : false; }
	}
	
	public ThirdAnniversaryPopup thirdAnniversaryPopup {
		get {
			if (_thirdAnniversaryPopup == null) {
				_thirdAnniversaryPopup = LPUtilities.InstPopup<ThirdAnniversaryPopup>(_popupTrs, "Prefabs/Popup/ThirdAnniversaryPopup");
			}
			return _thirdAnniversaryPopup;
		}
	}

	public bool isCompetitionPopupShown {
		get { return _competitionPopup != null ? _competitionPopup.gameObject.activeSelf : false; }
	}
	
	public CompetitionPopup competitionPopup {
		get {
			if (_competitionPopup == null) {
				_competitionPopup = LPUtilities.InstPopup<CompetitionPopup>(_popupTrs, "Prefabs/Popup/CompetitionPopup");
			}
			return _competitionPopup;
		}
	}

	public bool isMinimonCollectionPopupShown {
		get { return _minimonCollectionPopup != null ? _minimonCollectionPopup.gameObject.activeSelf : false; }
	}
	
	public MinimonCollectionPopup minimonCollectionPopup {
		get {
			if (_minimonCollectionPopup == null) {
				_minimonCollectionPopup = LPUtilities.InstPopup<MinimonCollectionPopup>(_popupTrs, "Prefabs/Popup/MinimonCollectionPopup");
			}
			return _minimonCollectionPopup;
		}
	}

	public bool isLuckyBagPopupShown {
		get { return _luckyBagPopup != null ? _luckyBagPopup.gameObject.activeSelf : false; }
	}
	
	public LuckyBagPopup luckyBagPopup {
		get {
			if (_luckyBagPopup == null) {
				_luckyBagPopup = LPUtilities.InstPopup<LuckyBagPopup>(_popupTrs, "Prefabs/Popup/LuckyBagPopup");
			}
			return _luckyBagPopup;
		}
	}

	public bool isEventProgressPopupShown {
		get { return _eventProgressPopup != null ? _eventProgressPopup.gameObject.activeSelf : false; }
	}
	
	public EventProgressPopup eventProgressPopup {
		get {
			if (_eventProgressPopup == null) {
				// The field's type is EventProgressPopup, but the prefab it loads is the lucky-bag
				// progress prefab, which matches its use in ShowLuckyBagProgressPopup.
				_eventProgressPopup = LPUtilities.InstPopup<EventProgressPopup>(_popupTrs, "Prefabs/Popup/LuckyBagProgressPopup");
			}
			return _eventProgressPopup;
		}
	}

	public bool isLuckybagRewardPopupShown {
		get { return _luckybagRewardPopup != null ? _luckybagRewardPopup.gameObject.activeSelf : false; }
	}
	
	public LuckyBagRewardPopup luckybagRewardPopup {
		get {
			if (_luckybagRewardPopup == null) {
				_luckybagRewardPopup = LPUtilities.InstPopup<LuckyBagRewardPopup>(_popupTrs, "Prefabs/Popup/LuckyBagRewardPopup");
			}
			return _luckybagRewardPopup;
		}
	}

	public bool isChristmasPopupShown {
		get { return _christmasPopup != null ? _christmasPopup.gameObject.activeSelf : false; }
	}
	
	public ChristmasPopup christmasPopup {
		get {
			if (_christmasPopup == null) {
				_christmasPopup = LPUtilities.InstPopup<ChristmasPopup>(_popupTrs, "Prefabs/Popup/ChristmasPopup");
			}
			return _christmasPopup;
		}
	}

	public bool isOpenGachaTicketPopupShown {
		get { return _openGachaTicketPopup != null ? _openGachaTicketPopup.gameObject.activeSelf : false; }
	}
	
	public OpenGachaTicketPopup openGachaTicketPopup {
		get {
			if (_openGachaTicketPopup == null) {
				_openGachaTicketPopup = LPUtilities.InstPopup<OpenGachaTicketPopup>(_popupTrs, "Prefabs/Popup/OpenGachaTicketPopup");
			}
			return _openGachaTicketPopup;
		}
	}

	public bool isValentainEventPopupShown {
		get { return _valentainEventPopup != null ? _valentainEventPopup.gameObject.activeSelf : false; }
	}
	
	public ValentainEventPopup valentainEventPopup {
		get {
			if (_valentainEventPopup == null) {
				_valentainEventPopup = LPUtilities.InstPopup<ValentainEventPopup>(_popupTrs, "Prefabs/Popup/ValentainEventPopup");
			}
			return _valentainEventPopup;
		}
	}
	
	public bool isMinimonRewardPopupShown {
		get { return _minimonRewardPopup != null ? _minimonRewardPopup.gameObject.activeSelf : false; }
	}
	
	public MinimonRewardPopup minimonRewardPopup {
		get {
			if (_minimonRewardPopup == null) {
				_minimonRewardPopup = LPUtilities.InstPopup<MinimonRewardPopup>(_popupTrs, "Prefabs/Popup/MinimonRewardPopup");
			}
			return _minimonRewardPopup;
		}
	}

	public bool isRewardPackagePopupShown {
		get { return _rewardPackagePopup != null ? _rewardPackagePopup.gameObject.activeSelf : false; }
	}
	
	public RewardPackagePopup rewardPackagePopup {
		get {
			if (_rewardPackagePopup == null) {
				_rewardPackagePopup = LPUtilities.InstPopup<RewardPackagePopup>(_popupTrs, "Prefabs/Popup/RewardPackagePopup");
			}
			return _rewardPackagePopup;
		}
	}
	
	public bool isCollectMinimonPopupShown {
		get { return _collectMinimonPopup != null ? _collectMinimonPopup.gameObject.activeSelf : false; }
	}
	
	public CollectMinimonPopup collectMinimonPopup {
		get {
			if (_collectMinimonPopup == null) {
				_collectMinimonPopup = LPUtilities.InstPopup<CollectMinimonPopup>(_popupTrs, "Prefabs/Popup/CollectMinimonPopup");
			}
			return _collectMinimonPopup;
		}
	}
	
	public bool isCollectionEventPopupShown {
		get { return _collectionEventPopup != null ? _collectionEventPopup.gameObject.activeSelf : false; }
	}
	
	public CollectionEventPopup collectionEventPopup {
		get {
			if (_collectionEventPopup == null) {
				_collectionEventPopup = LPUtilities.InstPopup<CollectionEventPopup>(_popupTrs, "Prefabs/Popup/CollectionEventPopup");
			}
			return _collectionEventPopup;
		}
	}

	public bool isVersionPopupPopupShown {
		get { return _versionPopup != null ? _versionPopup.gameObject.activeSelf : false; }
	}
	
	public VersionPopup versionPopup {
		get {
			if (_versionPopup == null) {
				_versionPopup = LPUtilities.InstPopup<VersionPopup>(_popupTrs, "Prefabs/Popup/VersionPopup");
			}
			return _versionPopup;
		}
	}
	
	public bool isEvolutionIngredientDetailPopupShown {
		get { return _evolutionIngredientDetailPopup != null ? _evolutionIngredientDetailPopup.gameObject.activeSelf : false; }
	}
	
	public EvolutionIngredientDetailPopup evolutionIngredientDetailPopup {
		get {
			if (_evolutionIngredientDetailPopup == null) {
				// The prefab path's name differs from the component type name; the getter loads
				// EvolutionIngredientPopup and reads it as EvolutionIngredientDetailPopup.
				_evolutionIngredientDetailPopup = LPUtilities.InstPopup<EvolutionIngredientDetailPopup>(_popupTrs, "Prefabs/Popup/EvolutionIngredientPopup");
			}
			return _evolutionIngredientDetailPopup;
		}
	}

	public bool isTreasureBoxPopupShown {
		get { return _treasureBoxPopup != null ? _treasureBoxPopup.gameObject.activeSelf : false; }
	}
	
	public TreasureBoxPopup treasureBoxPopup {
		get {
			if (_treasureBoxPopup == null) {
				_treasureBoxPopup = LPUtilities.InstPopup<TreasureBoxPopup>(_popupTrs, "Prefabs/Popup/TreasureBoxPopup");
			}
			return _treasureBoxPopup;
		}
	}

	public bool isTreasureBoxInfoPopupShown {
		get { return _treasureBoxInfoPopup != null ? _treasureBoxInfoPopup.gameObject.activeSelf : false; }
	}
	
	public TreasureBoxInfoPopup treasureBoxInfoPopup {
		get {
			if (_treasureBoxInfoPopup == null) {
				_treasureBoxInfoPopup = LPUtilities.InstPopup<TreasureBoxInfoPopup>(_popupTrs, "Prefabs/Popup/TreasureBoxInfoPopup");
			}
			return _treasureBoxInfoPopup;
		}
	}

	public bool isTreasureBoxResultPopupShown {
		get { return _treasureBoxResultPopup != null ? _treasureBoxResultPopup.gameObject.activeSelf : false; }
	}
	
	public TreasureBoxResultPopup treasureBoxResultPopup {
		get {
			if (_treasureBoxResultPopup == null) {
				_treasureBoxResultPopup = LPUtilities.InstPopup<TreasureBoxResultPopup>(_popupTrs, "Prefabs/Popup/TreasureBoxResultPopup");
			}
			return _treasureBoxResultPopup;
		}
	}

	public bool isTreasureIslandPopupShown {
		get { return _treasureIslandPopup != null ? _treasureIslandPopup.gameObject.activeSelf : false; }
	}
	public TreasureIslandPopup treasureIslandPopup {
		get {
			if (_treasureIslandPopup == null) {
				_treasureIslandPopup = LPUtilities.InstPopup<TreasureIslandPopup>(_popupTrs, "Prefabs/Popup/TreasureIslandPopup");
			}
			return _treasureIslandPopup;
		}
	}

	public bool isTreasureExchangePopupShown {
		get { return _treasureExchangePopup != null ? _treasureExchangePopup.gameObject.activeSelf : false; }
	}
	public TreasureExchangePopup treasureExchangePopup {
		get {
			if (_treasureExchangePopup == null) {
				_treasureExchangePopup = LPUtilities.InstPopup<TreasureExchangePopup>(_popupTrs, "Prefabs/Popup/TreasureExchangePopup");
			}
			return _treasureExchangePopup;
		}
	}

	public bool isTreasureStartPopupShown {
		get { return _treasureStartPopup != null ? _treasureStartPopup.gameObject.activeSelf : false; }
	}
	public TreasureStartPopup treasureStartPopup {
		get {
			if (_treasureStartPopup == null) {
				_treasureStartPopup = LPUtilities.InstPopup<TreasureStartPopup>(_popupTrs, "Prefabs/Popup/TreasureStartPopup");
			}
			return _treasureStartPopup;
		}
	}

	public bool isTreasureJoinPopupShown {
		get { return _treasureJoinPopup != null ? _treasureJoinPopup.gameObject.activeSelf : false; }
	}
	public TreasureJoinPopup treasureJoinPopup {
		get {
			if (_treasureJoinPopup == null) {
				_treasureJoinPopup = LPUtilities.InstPopup<TreasureJoinPopup>(_popupTrs, "Prefabs/Popup/TreasureJoinPopup");
			}
			return _treasureJoinPopup;
		}
	}
	public bool isTreasureMainPopupShown
	{
		get { return _treasureMainPopup != null ? _treasureMainPopup.gameObject.activeSelf : false; }
	}
	public TreasureMainPopup treasureMainPopup {
		get {
			if (_treasureMainPopup == null) {
				_treasureMainPopup = LPUtilities.InstPopup<TreasureMainPopup>(_popupTrs, "Prefabs/Popup/TreasureMainPopup");
			}
			return _treasureMainPopup;
		}
	}

	public bool isTreasureRankPopupShown {
		get { return _treasureRankPopup != null ? _treasureRankPopup.gameObject.activeSelf : false; }
	}
	public TreasureRankPopup treasureRankPopup {
		get {
			if (_treasureRankPopup == null) {
				_treasureRankPopup = LPUtilities.InstPopup<TreasureRankPopup>(_popupTrs, "Prefabs/Popup/TreasureRankPopup");
			}
			return _treasureRankPopup;
		}
	}

	public bool isTreasureResultPopupShown {
		get { return _treasureResultPopup != null ? _treasureResultPopup.gameObject.activeSelf : false; }
	}
	public TreasureResultPopup treasureResultPopup {
		get {
			if (_treasureResultPopup == null) {
				_treasureResultPopup = LPUtilities.InstPopup<TreasureResultPopup>(_popupTrs, "Prefabs/Popup/TreasureResultPopup");
			}
			return _treasureResultPopup;
		}
	}

	public bool isTreasureRewardInfoPopupShown {
		get { return _treasureRewardInfoPopup != null ? _treasureRewardInfoPopup.gameObject.activeSelf : false; }
	}
	public TreasureRewardInfoPopup treasureRewardInfoPopup {
		get {
			if (_treasureRewardInfoPopup == null) {
				_treasureRewardInfoPopup = LPUtilities.InstPopup<TreasureRewardInfoPopup>(_popupTrs, "Prefabs/Popup/TreasureRewardInfoPopup");
			}
			return _treasureRewardInfoPopup;
		}
	}

	public bool isTreasureTutorialPopupShown {
		get { return _treasureTutorialPopup != null ? _treasureTutorialPopup.gameObject.activeSelf : false; }
	}
	public TreasureTutorialPopup treasureTutorialPopup {
		get {
			if (_treasureTutorialPopup == null) {
				_treasureTutorialPopup = LPUtilities.InstPopup<TreasureTutorialPopup>(_popupTrs, "Prefabs/Popup/TreasureTutorialPopup");
			}
			return _treasureTutorialPopup;
		}
	}

	/// <summary>
	/// True while any one of the christmas, minimon gacha, lucky bag or minimon list popups is
	/// active. It is built from the shown checks, so reading it never instantiates any of them.
	/// </summary>
	public bool hasUIHidden {
		get {
			return isChristmasPopupShown ||
			isMinimonGachaPopupShown ||
				isLuckyBagPopupShown ||
				isMinimonListPopupShown;
		}
	}

	/// <summary>
	/// True while the treasure island, join or main popup is active; all three switch the lobby
	/// into UIState.ShipUI when shown.
	/// </summary>
	public bool hasShipShown {
		get {
			return isTreasureIslandPopupShown || isTreasureJoinPopupShown || isTreasureMainPopupShown;
		}
	}

	/// <summary>
	/// Registers a popup in the set and applies the side effects of a newly counted popup. It
	/// returns whether the popup was actually added.
	/// </summary>
	public bool AddEnablePopup(LPCommonPopup popup) {
		// Yields false for a null popup, for a call after OnDestroy has nulled the set, and for a
		// popup already in the set. Because HashSet.Add refuses duplicates, registering the same
		// popup twice neither pauses again nor changes the depth again.
		bool res = (_enablePopups != null) && (popup != null) ? _enablePopups.Add(popup) : false;
		if (res) {
			// After a successful add the count is at least 1, so this pauses the stage whenever a
			// StageControl instance exists. The bool test on the Unity object is false when none
			// exists or it was destroyed.
			if (_enablePopups.Count > 0 && StageControl.instance) {
				StageControl.instance.PlayGame(false);
			}
			// The background depth follows the number of registered popups: adding A and then B
			// passes 1 and then 2. While curtainDepthChange is false, the set still grows but no
			// depth call is made.
			if (LobbyUIControl.instance && curtainDepthChange) {
				LobbyUIControl.instance.SetBGDepth(_enablePopups.Count);
			}
		}
		return res;
	}
	/// <summary>
	/// Mirror of AddEnablePopup. It returns false when the popup was not registered, was null, or
	/// the set is gone, and in those cases it has no side effects.
	/// </summary>
	public bool RemoveEnablePopup(LPCommonPopup popup) {
		bool res = (_enablePopups != null) && (popup != null) ? _enablePopups.Remove(popup) : false;
		if (res) {
			// Play resumes only when the last registered popup leaves. With A and B registered,
			// removing A leaves a count of 1 and the stage stays paused; removing B resumes it.
			if (_enablePopups.Count == 0 && StageControl.instance) {
				StageControl.instance.PlayGame(true);
			}
			if (LobbyUIControl.instance && curtainDepthChange) {
				LobbyUIControl.instance.SetBGDepth(_enablePopups.Count);
			}
		}
		return res;
	}
	/// <summary>
	/// Reports 0 rather than throwing once OnDestroy has nulled the set.
	/// </summary>
	public int enablePopupCnt { get { return _enablePopups != null ? _enablePopups.Count : 0; } }

	/// <summary>
	/// Closes each popup currently in the registration set and then runs next, even when the set
	/// was empty.
	/// </summary>
	public void CloseAllEnablePopup(Action next) {
		Action onClose = null;
		// The ClosePopup methods are combined into one multicast delegate and called only after
		// this loop ends. The set is therefore no longer being enumerated if a close removes its
		// popup through RemoveEnablePopup. The call order follows the HashSet's enumeration order.
		foreach (var popup in _enablePopups) {
			onClose += popup.ClosePopup;
		}
		if (onClose != null) {
			onClose();
		}
		// next runs synchronously right after the close calls return, so anything it opens is
		// shown on top of popups whose close is still in progress.
		if (next != null) next();
	}
	#endregion
	/// <summary>
	/// Deactivates each child that _popupTrs has when the component starts, so those start hidden
	/// and their shown checks read false.
	/// </summary>
	void Start() {
		foreach (Transform child in _popupTrs) {
			child.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Destroys the cached popups and then nulls the set. After that, AddEnablePopup and
	/// RemoveEnablePopup return false and enablePopupCnt returns 0 through their null checks.
	/// </summary>
	void OnDestroy() {
		ReleasePopup();
		_enablePopups = null;
	}

	// 팝업 초기화
	public void InitPopup() {
		// Besides destroying the cached popups, this restores the shared curtainDepthChange flag
		// and resets the lobby UI state. A LobbyUIControl instance must exist, because it is used
		// without a check.
		ReleasePopup();
		curtainDepthChange = true;
		LobbyUIControl.instance.uiState = UIState.None;
	}
	
	// 팝업 릴리즈
	void ReleasePopup() {
		// Emptying the set directly skips RemoveEnablePopup, so neither PlayGame(true) nor
		// SetBGDepth runs for the popups dropped here. Only _nextPopup is reset; _closePopup keeps
		// its stored action.
		_enablePopups.Clear();
		_nextPopup = null;
		// Each block destroys the popup's GameObject and sets the field to null, so the matching
		// getter builds a new copy on its next access instead of handing out a destroyed one.
		if (_heartShopPopup != null) {
			Destroy(_heartShopPopup.gameObject);
			_heartShopPopup = null;
		}
		if(_rubyShopPopup != null) {
			Destroy(_rubyShopPopup.gameObject);
			_rubyShopPopup = null;
		}
		if(_requestHeartPopup != null) {
			Destroy(_requestHeartPopup.gameObject);
			_requestHeartPopup = null;
		}
		if (_friendListPopup != null) {
			Destroy(_friendListPopup.gameObject);
			_friendListPopup = null;
		}
		if (_friendPointPopup != null) {
			Destroy(_friendPointPopup.gameObject);
			_friendPointPopup = null;
		}
		if (_messagePopup != null) {
			Destroy(_messagePopup.gameObject);
			_messagePopup = null;
		}
		if (_settingPopup != null) {
			Destroy(_settingPopup.gameObject);
			_settingPopup = null;
		}
		if (_purchaseItemPopup != null) {
			Destroy(_purchaseItemPopup.gameObject);
			_purchaseItemPopup = null;
		}
		if (_levelStartPopup != null) {
			Destroy(_levelStartPopup.gameObject);
			_levelStartPopup = null;
		}
		if (_gachaResult != null) {
			Destroy(_gachaResult.gameObject);
			_gachaResult = null;
		}
		if (_noticePopup != null) {
			Destroy(_noticePopup.gameObject);
			_noticePopup = null;
		}
		if (_levelResultPopup != null) {
			Destroy(_levelResultPopup.gameObject);
			_levelResultPopup = null;
		}
		if(_treasureLevelResultPopup != null) {
			Destroy(_treasureLevelResultPopup.gameObject);
			_treasureLevelResultPopup = null;
		}
		if(_playRankingPopup != null) {
			Destroy(_playRankingPopup.gameObject);
			_playRankingPopup = null;
		}
		if(_rankingPopup != null) {
			Destroy(_rankingPopup.gameObject);
			_rankingPopup = null;
		}
		if (_pausePopup != null) {
			Destroy(_pausePopup.gameObject);
			_pausePopup = null;
		}
		if(_missionPopup != null) {
			Destroy(_missionPopup.gameObject);
			_missionPopup = null;
		}
		if(_continuePopup != null) {
			Destroy(_continuePopup.gameObject);
			_continuePopup = null;
		}
		if(_hammerPopup != null) {
			Destroy(_hammerPopup.gameObject);
			_hammerPopup = null;
		}
		if(_magicwandPopup != null) {
			Destroy(_magicwandPopup.gameObject);
			_magicwandPopup = null;
		}
		if(_magicswapPopup != null) {
			Destroy(_magicswapPopup.gameObject);
			_magicswapPopup = null;
		}
		if(_bombTriggerPopup != null) {
			Destroy(_bombTriggerPopup.gameObject);
			_bombTriggerPopup = null;
		}
		if(_gotGiftPopup != null) {
			Destroy(_gotGiftPopup.gameObject);
			_gotGiftPopup = null;
		}
		if(_couponInputPopup != null) {
			Destroy(_couponInputPopup.gameObject);
			_couponInputPopup = null;
		}
		if(_bonusLevelPopup != null) {
			Destroy(_bonusLevelPopup.gameObject);
			_bonusLevelPopup = null;
		}
		if(_reviewPopup != null) {
			Destroy(_reviewPopup.gameObject);
			_reviewPopup = null;
		}
		if(_collaborationPopup != null) {
			Destroy(_collaborationPopup.gameObject);
			_collaborationPopup = null;
		}
		if(_languageChangePopup != null) {
			Destroy(_languageChangePopup.gameObject);
			_languageChangePopup = null;
		}
		if(_purchaseInfoPopup != null) {
			Destroy(_purchaseInfoPopup.gameObject);
			_purchaseInfoPopup = null;
		}
		if(_loginStampPopup != null) {
			Destroy(_loginStampPopup.gameObject);
			_loginStampPopup = null;
		}
		if(_loginEventPopup != null) {
			Destroy(_loginEventPopup.gameObject);
			_loginEventPopup = null;
		}
		if(_heartPresentPopup != null) {
			Destroy(_heartPresentPopup.gameObject);
			_heartPresentPopup = null;
		}
		if(_eventInfoPopup != null) {
			Destroy(_eventInfoPopup.gameObject);
			_eventInfoPopup = null;
		}
		if(_eventStageInfoPopup != null) {
			Destroy(_eventStageInfoPopup.gameObject);
			_eventStageInfoPopup = null;
		}
		if(_rubySalePopup != null) {
			Destroy(_rubySalePopup.gameObject);
			_rubySalePopup = null;
		}
		if(_welcomeStampPopup != null) {
			Destroy(_welcomeStampPopup.gameObject);
			_welcomeStampPopup = null;
		}
		if(_welcomeGiftPopup != null) {
			Destroy(_welcomeGiftPopup.gameObject);
			_welcomeGiftPopup = null;
		}
		if(_levelClearRewardPopup != null) {
			Destroy(_levelClearRewardPopup.gameObject);
			_levelClearRewardPopup = null;
		}
		if(_eventRewardPopup != null) {
			Destroy(_eventRewardPopup.gameObject);
			_eventRewardPopup = null;
		}
		if(_freeEquipmentPopup != null) {
			Destroy(_freeEquipmentPopup.gameObject);
			_freeEquipmentPopup = null;
		}
		if(_colorBlindnessPopup != null) {
			Destroy(_colorBlindnessPopup.gameObject);
			_colorBlindnessPopup = null;
		}
		if(_contentsScrollPopup != null) {
			Destroy(_contentsScrollPopup.gameObject);
			_contentsScrollPopup = null;
		}
		if(_jamesGiftPopup != null) {
			Destroy(_jamesGiftPopup.gameObject);
			_jamesGiftPopup = null;
		}
		if(_weeklyMissionPopup != null) {
			Destroy(_weeklyMissionPopup.gameObject);
			_weeklyMissionPopup = null;
		}
		if(_weeklyMissionInfoPopup != null) {
			Destroy(_weeklyMissionInfoPopup.gameObject);
			_weeklyMissionInfoPopup = null;
		}
		if(_proposalPopup != null) {
			Destroy(_proposalPopup.gameObject);
			_proposalPopup = null;
		}
		if(_snoopyPopup != null) {
			Destroy(_snoopyPopup.gameObject);
			_snoopyPopup = null;
		}
		if(_minimonListPopup != null) {
			Destroy(_minimonListPopup.gameObject);
			_minimonListPopup = null;
		}
		if(_evolutionListPopup != null) {
			Destroy(_evolutionListPopup.gameObject);
			_evolutionListPopup = null;
		}
		if(_evolutionResultPopup != null) {
			Destroy(_evolutionResultPopup.gameObject);
			_evolutionResultPopup = null;
		}
		if(_roulettePopup != null) {
			Destroy(_roulettePopup.gameObject);
			_roulettePopup = null;
		}
		if(_minimonGachaPopup != null) {
			Destroy(_minimonGachaPopup.gameObject);
			_minimonGachaPopup = null;
		}
		if(_minimonDetailPopup != null) {
			Destroy(_minimonDetailPopup.gameObject);
			_minimonDetailPopup = null;
		}
		if(_minimonMoreDetailPopup != null) {
			Destroy(_minimonMoreDetailPopup.gameObject);
			_minimonMoreDetailPopup = null;
		}
		if(_friendMinimonListPopup != null) {
			Destroy(_friendMinimonListPopup.gameObject);
			_friendMinimonListPopup = null;
		}
		if(_thirdAnniversaryPopup != null) {
			Destroy(_thirdAnniversaryPopup.gameObject);
			_thirdAnniversaryPopup = null;
		}
		if(_competitionPopup != null) {
			Destroy(_competitionPopup.gameObject);
			_competitionPopup = null;
		}
		if(_minimonCollectionPopup != null) {
			Destroy(_minimonCollectionPopup.gameObject);
			_minimonCollectionPopup = null;
		}
		if(_luckyBagPopup != null) {
			Destroy(_luckyBagPopup.gameObject);
			_luckyBagPopup = null;
		}
		if(_eventProgressPopup != null) {
			Destroy(_eventProgressPopup.gameObject);
			_eventProgressPopup = null;
		}
		if(_luckybagRewardPopup != null) {
			Destroy(_luckybagRewardPopup.gameObject);
			_luckybagRewardPopup = null;
		}
		if(_christmasPopup != null) {
			Destroy(_christmasPopup.gameObject);
			_christmasPopup = null;
		}
		if(_openGachaTicketPopup != null) {
			Destroy(_openGachaTicketPopup.gameObject);
			_openGachaTicketPopup = null;
		}
		if(_valentainEventPopup != null) {
			Destroy(_valentainEventPopup.gameObject);
			_valentainEventPopup = null;
		}
		if(_minimonRewardPopup != null) {
			Destroy(_minimonRewardPopup.gameObject);
			_minimonRewardPopup = null;
		}
		if(_rewardPackagePopup != null) {
			Destroy(_rewardPackagePopup.gameObject);
			_rewardPackagePopup = null;
		}
		if(_collectMinimonPopup != null) {
			Destroy(_collectMinimonPopup.gameObject);
			_collectMinimonPopup = null;
		}
		if(_collectionEventPopup != null) {
			Destroy(_collectionEventPopup.gameObject);
			_collectionEventPopup = null;
		}
		if(_versionPopup != null) {
			Destroy(_versionPopup.gameObject);
			_versionPopup = null;
		}
		if(_evolutionIngredientDetailPopup != null) {
			Destroy(_evolutionIngredientDetailPopup.gameObject);
			_evolutionIngredientDetailPopup = null;
		}
		if (_treasureBoxPopup != null) {
			Destroy(_treasureBoxPopup.gameObject);
			_treasureBoxPopup = null;
		}
		if (_treasureBoxInfoPopup != null) {
			Destroy(_treasureBoxInfoPopup.gameObject);
			_treasureBoxInfoPopup = null;
		}
		if (_treasureBoxResultPopup != null) {
			Destroy(_treasureBoxResultPopup.gameObject);
			_treasureBoxResultPopup = null;
		}
		if (_treasureIslandPopup != null) {
			Destroy(_treasureIslandPopup.gameObject);
			_treasureIslandPopup = null;
		}
		if (_treasureExchangePopup != null) {
			Destroy(_treasureExchangePopup.gameObject);
			_treasureExchangePopup = null;
		}
		if(_treasureStartPopup != null) {
			Destroy(_treasureStartPopup.gameObject);
			_treasureStartPopup = null;
		}
		if(_treasureJoinPopup != null) {
			Destroy(_treasureJoinPopup.gameObject);
			_treasureJoinPopup = null;
		}
		if(_treasureMainPopup != null) {
			Destroy(_treasureMainPopup.gameObject);
			_treasureMainPopup = null;
		}
		if(_treasureRankPopup != null) {
			Destroy(_treasureRankPopup.gameObject);
			_treasureRankPopup = null;
		}
		if(_treasureResultPopup != null) {
			Destroy(_treasureResultPopup.gameObject);
			_treasureResultPopup = null;
		}
		if(_treasureRewardInfoPopup != null) {
			Destroy(_treasureRewardInfoPopup.gameObject);
			_treasureRewardInfoPopup = null;
		}
		if (_treasureTutorialPopup != null) {
			Destroy(_treasureTutorialPopup.gameObject);
			_treasureTutorialPopup = null;
		}
	}
	
	/// <summary>
	/// Shared exclusive slot for the heart shop, ruby shop, friend list variants, friend point,
	/// event info, event stage info, message, setting and ranking popups. Example: with the setting
	/// popup registered, calling ShowMessagePopup first runs the setting popup's close action and
	/// then stores the message popup's close action.
	/// </summary>
	void SetPopupDelegate(Action _curPopup) {
		// The stored action is not cleared after it runs; it stays until the next call replaces
		// it.
		if (_closePopup != null) _closePopup();
		
		_closePopup = _curPopup;
	}

	void ShowLobbyContents(bool bShow) {
	}

	/// <summary>
	/// Returns at once if the shop is already active, so a repeat call neither refreshes the goods
	/// list nor reruns the close action of the slot holder.
	/// </summary>
	public void ShowHeartShopPopup(RES_V190_HeartGoodsList info) {
		if (isHeartShopPopupShown) return;
		
		// Close action for the exclusive slot. It runs when another slot popup is opened through
		// SetPopupDelegate.
		SetPopupDelegate(()=> 
		                 { 
			heartShopPopup.ClosePopup();
		});
		ShowLobbyContents(false);
		// Every Show method in this class except ShowHeartPresentPopup moves its popup under
		// LobbyUIControl's anchor before showing it, so the popup is laid out with the lobby UI
		// rather than under _popupTrs.
		heartShopPopup.transform.parent = LobbyUIControl.instance._anchor;
		heartShopPopup.InitPopup();
		// InitPopup runs before showing, and SetInfo with the goods list waits for the ShowPopup
		// callback, with 0.2f passed as the second argument.
		heartShopPopup.ShowPopup(()=> 
		                         { 
			heartShopPopup.SetInfo(info);
		}, 0.2f);
		// Runs when the shop reports closing through its delegate, separately from the slot's
		// close action.
		heartShopPopup.SetDelegate(()=>
		                           {
			ShowLobbyContents(true);
		});
		// Places the top panel one step above the shop's panel: a panel depth of 20 gives the top
		// panel 21, so under NGUI's depth ordering the top bar draws over the shop.
		LobbyUIControl.instance._topPanel.depth = heartShopPopup._panel.depth + 1;
	}

	/// <summary>
	/// Unlike the heart shop, a repeat call while the shop is open is treated as a refresh of the
	/// goods list.
	/// </summary>
	public void ShowRubyShopPopup(RES_V280_RubyGoodsList info)
	{
		// Refresh path: lobby input is turned back on and the new goods are pushed through
		// UpdateInfo. The slot, show and depth steps below are skipped.
		if (isRubyShopPopupShown)
		{
			LobbyUIControl.instance.SetEnableInput(true);
			rubyShopPopup.UpdateInfo(info);
			return;
		}
		
		// The slot's close action also destroys the shop's listed items before closing, so the
		// next opening rebuilds them from SetInfo.
		SetPopupDelegate(()=> 
		                 { 
			rubyShopPopup.DestroyItem();
			rubyShopPopup.ClosePopup();
		});
		ShowLobbyContents(false);
		rubyShopPopup.transform.parent = LobbyUIControl.instance._anchor;
		rubyShopPopup.InitPopup();
		rubyShopPopup.ShowPopup(()=> 
		                        { 
			rubyShopPopup.SetInfo(info);
		}, 0.2f);
		// On its own close the shop destroys its items and, if a minimon gacha, lucky bag or
		// christmas popup is still active underneath, sets the lobby UI state to None so that
		// popup's hidden-UI layout is kept.
		rubyShopPopup.SetDelegate(()=>
		                          {
			rubyShopPopup.DestroyItem();
			ShowLobbyContents(true);
			
			if (isMinimonGachaPopupShown || isLuckyBagPopupShown || isChristmasPopupShown)
			{
				LobbyUIControl.instance.uiState = UIState.None;
			}
		});
		
		// The top panel is raised above the shop only when there is no NewLobbyControl or its
		// chapter popup is not showing; otherwise the top panel keeps its current depth.
		if (NewLobbyControl.instance == null || !NewLobbyControl.instance.isChapterPopupShown)
		{
			LobbyUIControl.instance._topPanel.depth = rubyShopPopup._panel.depth + 1;
		}
	}
	
	/// <summary>
	/// Everything is built inside the callback given to LPCommon.FadeInOut. The build step itself
	/// is wrapped in next so that an ingredient reward hook can run first.
	/// </summary>
	public void ShowLevelResultPopup(RES_V250_PlayLevelResult info) {
		// Sets the slide-down flag and level data before ShowPopup, then shows the friend ranking
		// and switches the lobby to UIState.TopUI with the top panel one above the result panel.
		Action next = ()=> {
			levelResultPopup.transform.parent = LobbyUIControl.instance._anchor;
			
			levelResultPopup._slideDownEff = true;
			levelResultPopup.SetLevelInfo(info);
			levelResultPopup.ShowPopup(()=> 
			                           {	            
				// The medal value, cast to int, drives the result effect.
				// CheckNextPopupOnLevelResult is passed as the continuation that follows it.
				levelResultPopup.ShowResultEff((int)info.medal, LPCommon.instance.CheckNextPopupOnLevelResult);
			});
			levelResultPopup.ShowLevelRanking(info.lstFriendLevelScoreRanking);
			LobbyUIControl.instance.uiState = UIState.TopUI;
			LobbyUIControl.instance._topPanel.depth = levelResultPopup._panel.depth + 1;
		};
		StartCoroutine(
			LPCommon.FadeInOut(
				1.2f, 0,
				() => {
					// If LPCommon has a gotIngredients hook, that hook receives next and decides
					// when to build the result popup; otherwise the popup is built right away.
					if (LPCommon.instance.gotIngredients != null) {
						LPCommon.instance.gotIngredients(next);
					} else {
						next();
					}
				})
			);
	}

	/// <summary>
	/// Same sequence as ShowLevelResultPopup, but with SetBonusInfo, no gotIngredients hook and no
	/// friend ranking list.
	/// </summary>
	public void ShowBonusLevelResultPopup(RES_V200_BonusLevelResult info) {
		StartCoroutine(
			LPCommon.FadeInOut(
				1.2f, 0,
				() => {
					levelResultPopup.transform.parent = LobbyUIControl.instance._anchor;
					
					levelResultPopup._slideDownEff = true;
					levelResultPopup.SetBonusInfo(info);
					levelResultPopup.ShowPopup(()=> 
					                           {	            
						levelResultPopup.ShowResultEff((int)info.medal, LPCommon.instance.CheckNextPopupOnLevelResult);
					});
					LobbyUIControl.instance.uiState = UIState.TopUI;
					LobbyUIControl.instance._topPanel.depth = levelResultPopup._panel.depth + 1;
				})
			);
	}

	/// <summary>
	/// Event-stage version of the level result. It may first arm a clear reward hook and then
	/// builds the popup inside the fade callback.
	/// </summary>
	public void ShowEventLevelResultPopup(RES_V200_EventLevelResult info) {
		// With a positive clear reward amount, a hook is stored on LPCommon that will show the
		// clear reward popup with this type and amount when it is given a next step. With an
		// amount of 0 nothing is assigned here and the hook keeps its previous value.
		if (info.clearRewardAmount > 0) {
			LPCommon.instance.gotLevelClearReward = (Action next) =>
			{
				ShowLevelClearRewardPopup(info.clearRewardType, info.clearRewardAmount, next);
			};
		}

		StartCoroutine(
			LPCommon.FadeInOut(
				1.2f, 0,
				() => {
					levelResultPopup.transform.parent = LobbyUIControl.instance._anchor;
					
					levelResultPopup._slideDownEff = true;
					levelResultPopup.SetEventInfo(info);
					levelResultPopup.ShowPopup(()=> 
					                           {	            
						levelResultPopup.ShowResultEff((int)info.medal, LPCommon.instance.CheckNextPopupOnLevelResult);
					});
					LobbyUIControl.instance.uiState = UIState.TopUI;
					LobbyUIControl.instance._topPanel.depth = levelResultPopup._panel.depth + 1;
				})
			);
	}

	/// <summary>
	/// Treasure island result. Unlike the other result paths, the next popup check waits for the
	/// island leaderboard update instead of following the result effect.
	/// </summary>
	public void ShowTreasureLevelResultPopup(RES_TreasureIslandLevelResult info) {	
		StartCoroutine(
			LPCommon.FadeInOut(
				1.2f, 0,
				() => {
					treasureLevelResultPopup.transform.parent = LobbyUIControl.instance._anchor;
					
					treasureLevelResultPopup._slideDownEff = true;
					// Level info is applied in the show callback, and ShowResultEff gets a null
					// continuation, so the effect ending does not move the popup chain forward.
					treasureLevelResultPopup.ShowPopup(()=> 
					                           {	            
						treasureLevelResultPopup.SetLevelInfo(info);
						treasureLevelResultPopup.ShowResultEff((int)info.medal, null);
					});
					LobbyUIControl.instance.uiState = UIState.TopUI;
					LobbyUIControl.instance._topPanel.depth = treasureLevelResultPopup._panel.depth + 1;

					// InitPopup with the level id runs after ShowPopup has been called, not before
					// it as in most other Show methods here.
					treasureLevelResultPopup.InitPopup(info.levelId);

					// On success the ranking is shown from the leaderboard and the next popup
					// check runs. On failure an okay dialog with the lobby_request_fail text
					// appears and no next check is started from here.
					LPGameData.instance.UpdateIslandUserInfo(info.leaderBoard, (isSuccess) =>
					{
						if(isSuccess == true)
						{
							treasureLevelResultPopup.ShowLevelRanking(info.leaderBoard);
							LPCommon.instance.CheckNextPopupOnLevelResult();
						}
						else
						{
							LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
						}
					});
				})
			);
	}

	/// <summary>
	/// Switches the lobby to UIState.TopDeco and shows the in-play ranking without data; the two
	/// UpdatePlayRankingPopup overloads supply it afterwards.
	/// </summary>
	public void ShowPlayRankingPopup() {
		LobbyUIControl.instance.uiState = UIState.TopDeco;
		playRankingPopup.transform.parent = LobbyUIControl.instance._anchor;
		playRankingPopup.ShowPopup(null);
	}
	
	/// <summary>
	/// Both overloads go through the getter, so they create the ranking popup if it does not exist
	/// yet.
	/// </summary>
	public void UpdatePlayRankingPopup(RES_V250_PlayLevelResult info) {
		playRankingPopup.SetInfo(info);
	}

	public void UpdatePlayRankingPopup(RES_TreasureIslandLevelResult info) {
		playRankingPopup.SetInfo(info);
	}
	
	/// <summary>
	/// The friend id list reaches InitPopup only inside the ShowPopup callback.
	/// </summary>
	public void ShowRequestHeartPopup(RES_GetSentPresentFriends info) {
		requestHeartPopup.transform.parent = LobbyUIControl.instance._anchor;
		requestHeartPopup.ShowPopup(()=> { requestHeartPopup.InitPopup(info.lstFriendMidList); });
	}
	
	/// <summary>
	/// The update methods from here down to UpdateWakeUpFriendPopup go through the getters, so each
	/// creates its popup if needed. The FL_POPUP_TYPE argument picks which list of the shared
	/// friend list popup is updated.
	/// </summary>
	public void UpdateRequestHeartPopup(RES_SendPresentMail info) {
		requestHeartPopup.UpdateDisableList( info.strFriendMid );
	}
	
	public void UpdateInviteFriendPopup(RES_InviteFriend info) {
		friendListPopup.UpdateDisableList( info.strFriendMid, FL_POPUP_TYPE.INVITE);
	}
	
	public void UpdateSendGiftFriendPopup(RES_SendPresentMail info) {
		friendListPopup.UpdateDisableList( info.strFriendMid, FL_POPUP_TYPE.GIFT);
	}
	
	public void UpdateWakeUpFriendPopup(RES_V170_SendWakeUpMsgToFriend info) {
		friendListPopup.UpdateDisableList( info.friendsMid, FL_POPUP_TYPE.WAKEUP );
	}
	
	/// <summary>
	/// Only touches the ranking popup while it is active, so no hidden popup is created. The friend
	/// index from the message is cast to int.
	/// </summary>
	public void UpdateRankingListPopup(RES_SendPresentMail info) {
		if (isRankingPopupShown) {
			rankingPopup.UpdateDisableList((int)info.nFriendIndex);
		}
	}
	
	/// <summary>
	/// Invite version of the shared friend list popup. It returns early when the list is already
	/// active, so a second invite request does not re-enter the slot or reinitialize the list.
	/// </summary>
	public void ShowFriendListPopup(RES_GetInvitedFriends info) {
		if (isFriendListPopupShown) return;
		
		// The four friend list variants register the same close action, which destroys the listed
		// items and closes the popup.
		SetPopupDelegate(()=> 
		                 { 
			friendListPopup.DestroyItem();
			friendListPopup.ClosePopup();
		});
		ShowLobbyContents(false);
		friendListPopup.transform.parent = LobbyUIControl.instance._anchor;
		// The invite data is loaded before showing, and the INVITE mode is selected in the show
		// callback.
		friendListPopup.InitFriendsPopup(info);
		friendListPopup.ShowPopup(()=> 
		                          { 
			friendListPopup.SetInfo(FL_POPUP_TYPE.INVITE);
		}, 0.2f);
		// On close the items are destroyed and LPCommon's start popup chain continues through
		// CheckNextPopupOnStart; the wake-up and James variants do not continue that chain.
		friendListPopup.SetDelegate(()=>
		                            {
			friendListPopup.DestroyItem();
			ShowLobbyContents(true);
			LPCommon.instance.CheckNextPopupOnStart();
		});
		LobbyUIControl.instance._topPanel.depth = friendListPopup._panel.depth + 1;
	}
	
	/// <summary>
	/// Wake-up variant of the friend list. It returns early if the list is already active.
	/// </summary>
	public void ShowWakeUpListPopup(RES_V170_WakeUpFriendsEventInfo info) {
		Logger.Log("ShowWakeUpListPopup");
		if (isFriendListPopupShown) return;
		
		SetPopupDelegate(()=> 
		                 { 
			friendListPopup.DestroyItem();
			friendListPopup.ClosePopup();
		});		
		// Keeps the game friends that are not in recentlyActiveFriends, in their original order.
		// Example: friends [a, b, c] with recent [b] give [a, c]. An empty friend list gives an
		// empty list.
		List<string> nonFriendList = new List<string>();
		for (int i = 0; i < LPGameData.instance._lstGameFriends.Count; ++i) {
			
			if (!info.recentlyActiveFriends.Contains(LPGameData.instance._lstGameFriends[i]))
			{
				nonFriendList.Add(LPGameData.instance._lstGameFriends[i]);
			}
		}
		ShowLobbyContents(false);
		friendListPopup.transform.parent = LobbyUIControl.instance._anchor;	
		// Passes the filtered list, the already invited friends and the default reward amount to
		// the popup before it is shown.
		friendListPopup.InitDormancyListPopup(nonFriendList, info.alreadyInvitedFriends, info.defaultReward.amount);
		friendListPopup.ShowPopup(()=> 
		                          { 
			friendListPopup.SetInfo(FL_POPUP_TYPE.WAKEUP);
		}, 0.2f);
		friendListPopup.SetDelegate(()=>
		                            {
			friendListPopup.DestroyItem();
			ShowLobbyContents(true);
		});
		LobbyUIControl.instance._topPanel.depth = friendListPopup._panel.depth + 1;
	}
	
	
	/// <summary>
	/// Gift variant. There is no shown check, so a call while the list is open still runs
	/// SetPopupDelegate, whose stored close action closes it, and then sets the list up again in
	/// GIFT mode.
	/// </summary>
	public void ShowSendGiftListPopup(RES_GetSentPresentFriends msg) {
		SetPopupDelegate(()=> 
		                 { 
			friendListPopup.DestroyItem();
			friendListPopup.ClosePopup();
		});
		ShowLobbyContents(false);
		friendListPopup.transform.parent = LobbyUIControl.instance._anchor;
		friendListPopup.InitGiftPopup(msg.lstFriendMidList);
		friendListPopup.ShowPopup(()=> 
		                          { 
			friendListPopup.SetInfo(FL_POPUP_TYPE.GIFT);
		}, 0.2f);
		friendListPopup.SetDelegate(()=>
		                            {
			friendListPopup.DestroyItem();
			ShowLobbyContents(true);
			LPCommon.instance.CheckNextPopupOnStart();
		});
		LobbyUIControl.instance._topPanel.depth = friendListPopup._panel.depth + 1;
	}
	
	/// <summary>
	/// James gift variant. It loads the friends who already received the gift, and its close
	/// delegate does not continue the start popup chain.
	/// </summary>
	public void ShowSendJamesGiftListPopup(RES_V180_AlreadyGiftRecvFriends msg) {
		SetPopupDelegate(()=> 
		                 { 
			friendListPopup.DestroyItem();
			friendListPopup.ClosePopup();
		});

		ShowLobbyContents(false);
		friendListPopup.transform.parent = LobbyUIControl.instance._anchor;
		friendListPopup.InitJamesPopup(msg.alreadyRecvFriendsMid);
		friendListPopup.ShowPopup(()=> 
		                          { 
			friendListPopup.SetInfo(FL_POPUP_TYPE.JAMES);
		}, 0.2f);
		friendListPopup.SetDelegate(()=>
		                            {
			friendListPopup.DestroyItem();
			ShowLobbyContents(true);
		});
		LobbyUIControl.instance._topPanel.depth = friendListPopup._panel.depth + 1;
	}
	
	/// <summary>
	/// Friend point (oven) popup. It keeps the lobby contents visible and takes over the background
	/// depth by lowering curtainDepthChange while it is open.
	/// </summary>
	public void ShowFriendPointPopup(RES_V120_TreasureBoxOpenEnableInfo msg) {
		SetPopupDelegate(()=> 
		                 { 
			// This close action runs when another slot popup opens. It restores the depth flag,
			// stops the oven sound loop, closes the popup and puts the top panel back at 10 plus 3
			// per registered popup: with 2 registered the depth is 16.
			curtainDepthChange = true;
			Speaker.instance.StopLoop(SoundTags.IG_FX_OVEN);
			friendPointPopup.ClosePopup();
			LobbyUIControl.instance._topPanel.depth = 10 + enablePopupCnt * 3;
		});

		ShowLobbyContents(true);
		friendPointPopup.transform.parent = LobbyUIControl.instance._anchor;
		friendPointPopup.ShowPopup(null);
		// Cleared only after ShowPopup has been called, so any depth update made during that call
		// still sees the previous flag. Later registrations leave the background depth untouched
		// until the close action restores the flag.
		curtainDepthChange = false;
		friendPointPopup.SetInfo(msg);
		// The top panel goes two steps below the popup's panel: a panel depth of 30 gives 28, so
		// the popup draws over the top bar.
		LobbyUIControl.instance._topPanel.depth = friendPointPopup._panel.depth - 2;
	}
	
	/// <summary>
	/// Both parameters are optional. A non-null notice list selects InitPopupOnNotice; otherwise
	/// InitPopup runs with just the expose button flag.
	/// </summary>
	public void ShowEventInfoPopup(bool showExposeButton = false, RES_NoticeInfoList msg = null) {
		Logger.Log("ShowEventInfoPopup");
		SetPopupDelegate(()=> 
		                 { 
			eventInfoPopup.DestroyItem();
			eventInfoPopup.ClosePopup();
		});
		
		eventInfoPopup.transform.parent = LobbyUIControl.instance._anchor;
		// HideAll runs before ShowPopup, and the chosen init runs in the show callback after 0.2f
		// is passed.
		eventInfoPopup.HideAll();
		if (msg != null) {
			eventInfoPopup.ShowPopup(()=> 
			                         { 
				eventInfoPopup.InitPopupOnNotice(showExposeButton, msg);
			}, 0.2f);
		} else {
			eventInfoPopup.ShowPopup(()=> 
			                         { 
				eventInfoPopup.InitPopup(showExposeButton);
			}, 0.2f);
		}
		// As with the friend point popup, the top panel sits two steps below this popup's panel.
		LobbyUIControl.instance._topPanel.depth = eventInfoPopup._panel.depth - 2;
	}

	/// <summary>
	/// Shown through ShowPopupNoAnim instead of ShowPopup. It shares the exclusive slot and puts
	/// the top panel two steps below its panel.
	/// </summary>
	public void ShowEventStageInfoPopup() {
		Logger.Log("ShowEventStageInfoPopup");
		SetPopupDelegate(()=> 
		                 {
			eventStageInfoPopup.ClosePopup();
		});
		
		eventStageInfoPopup.transform.parent = LobbyUIControl.instance._anchor;
		eventStageInfoPopup.ShowPopupNoAnim();
		LobbyUIControl.instance._topPanel.depth = eventStageInfoPopup._panel.depth - 2;
	}

	/// <summary>
	/// Message box popup. The caller's next runs after the popup has initialized inside the show
	/// callback, not when the popup closes.
	/// </summary>
	public void ShowMessagePopup(Action next) {
		Logger.Log("ShowMessagePopup");
		SetPopupDelegate(()=> 
		                 {
			messagePopup.DestroyItem();
			messagePopup.ClosePopup();
		});
		
		messagePopup.transform.parent = LobbyUIControl.instance._anchor;
		messagePopup.HideAll();
		// The button set depends on whether the treasure island popup is active: Treasure while it
		// is, Message otherwise.
		if (isTreasureIslandPopupShown) {
			messagePopup.SetMessageButton(MessagePopup.MessageType.Treasure);
		} else { 
			messagePopup.SetMessageButton(MessagePopup.MessageType.Message);
		}
		// InitPopup and then next run in the show callback, with 0f passed as the second argument.
		messagePopup.ShowPopup(()=> 
		                       { 
			messagePopup.InitPopup();
			if (next != null) next();
		}, 0f);
		LobbyUIControl.instance._topPanel.depth = messagePopup._panel.depth + 1;
	}
	
	/// <summary>
	/// Closes through the popup's own close button handler, so it follows the same path as a user
	/// tap. It does nothing when the popup is not active, which also avoids creating it.
	/// </summary>
	public void HideMessagePopup() {
		if (isMessagePopupShown) {
			messagePopup.OnCloseButtonClicked();
		}
	}
	
	/// <summary>
	/// Settings popup in the exclusive slot. InitPopup runs before showing, and the top panel goes
	/// one step above the popup.
	/// </summary>
	public void ShowSettingPopup() {
		SetPopupDelegate(()=> 
		                 { 
			settingPopup.ClosePopup();
		});
		
		settingPopup.transform.parent = LobbyUIControl.instance._anchor;
		settingPopup.InitPopup();
		settingPopup.ShowPopup(null);
		LobbyUIControl.instance._topPanel.depth = settingPopup._panel.depth + 1;
	}

	/// <summary>
	/// SetInfo with the goods list is called right after ShowPopup, not in a callback.
	/// </summary>
	public void ShowPurchaseItemPopup(RES_V130_GetGameGoodsListByItemType msg) {
		purchaseItemPopup.transform.parent = LobbyUIControl.instance._anchor;
		purchaseItemPopup.ShowPopup(null);
		purchaseItemPopup.SetInfo(msg);
	}

	/// <summary>
	/// Reuses the purchase item popup in a different mode through SetFriendCoinOven instead of
	/// SetInfo.
	/// </summary>
	public void ShowFriendCoinOvenPopup() {
		purchaseItemPopup.transform.parent = LobbyUIControl.instance._anchor;
		purchaseItemPopup.ShowPopup(null);
		purchaseItemPopup.SetFriendCoinOven();
	}

	public void ShowAvatarShopPopup() {
	}
	
	public void ShowOpenStagePopup(RES_StageOpenEnableInfo info) {
	}
	
	/// <summary>
	/// Level start popup. The parent is set before the fade begins, and the rest runs inside the
	/// FadeInOut callback.
	/// </summary>
	public void ShowLevelMainPopup(int level, Dictionary<ushort, USER_ITEM> lstUserItem, List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = null) {
		// 팝업이 보일 부모를 지정
		levelStartPopup.transform.parent = LobbyUIControl.instance._anchor;
		
		// Stays 0f and is passed to ShowPopup as its second argument.
		float delay = 0f;
		StartCoroutine( 
			LPCommon.FadeInOut(
				1f, 0,
				() =>
				{

			// A result popup still open from the previous level is closed first, so the start
			// popup does not open over it.
			if (isLevelResultPopupShown) {
						levelResultPopup.ClosePopup();
			}

					// Through LPCommon's CheckLastUpdateDay, an ingredient level id request is
					// sent with HttpAsyncCall and the flags true, false, false, false.
					LPCommon.instance.CheckLastUpdateDay(() => {
						REQ_IngredientContainsLevelIds list = new REQ_IngredientContainsLevelIds();
						NetworkController.instance.HttpAsyncCall(list, true, false, false, false);
					});

					// Lobby input is turned back on here, while NewLobbyControl's blockInput is
					// released only later in the show callback.
					LobbyUIControl.instance.SetEnableInput(true);

					if (StageControl.instance != null) {
							StageControl.instance._stage.RemoveEvent(); // 맵화면의 재화 획득 연출 종료
					}
					Speaker.instance.Play(SoundTags.LB_FX_OPEN_LEVELPOPUP);
				// InitPopup runs before showing. SetInfo, the appear animation and the input
				// release wait for the show callback. Without a NewLobbyControl instance the
				// release is skipped and only a log line is written.
				levelStartPopup.InitPopup(level);
				levelStartPopup.ShowPopup(() => { 	
						Logger.Log("ShowLevelMainPopup : SetInfo");
						levelStartPopup.SetInfo(level, lstUserItem);
						Logger.Log("ShowLevelMainPopup : ShowAprearAni");						
						levelStartPopup.ShowAppearAni();
						Logger.Log("ShowLevelMainPopup : EnableInput");
						if(NewLobbyControl.instance != null) {
							NewLobbyControl.instance.blockInput = false;
						} else {
							Logger.Log("NewLobbyControl.instance is null.");
						}
					}, delay);
					// The friend ranking is shown only when a list was passed; the default is
					// null.
					if (lstFriendLevelScoreRanking != null) {
						levelStartPopup.ShowLevelRanking(lstFriendLevelScoreRanking);
				}
					LobbyUIControl.instance.uiState = UIState.TopUI;
					LobbyUIControl.instance._topPanel.depth = levelStartPopup._panel.depth + 1;
				})
			);
	}

	/// <summary>
	/// Treasure island overload of the method above, with the same steps and a leaderboard instead
	/// of friend rankings. A change to one sequence needs the same change in the other.
	/// </summary>
	public void ShowLevelMainPopup(int level, Dictionary<ushort, USER_ITEM> lstUserItem, List<XDRTreasureIslandRankInfo> leaderboard) {
		// 팝업이 보일 부모를 지정
		levelStartPopup.transform.parent = LobbyUIControl.instance._anchor;
		
		float delay = 0f;
		StartCoroutine( 
			LPCommon.FadeInOut(
				1f, 0,
				() =>
				{
					
					if (isLevelResultPopupShown) {
						levelResultPopup.ClosePopup();
					}
					
					LPCommon.instance.CheckLastUpdateDay(() => {
						REQ_IngredientContainsLevelIds list = new REQ_IngredientContainsLevelIds();
						NetworkController.instance.HttpAsyncCall(list, true, false, false, false);
					});
					
					LobbyUIControl.instance.SetEnableInput(true);
					
					if (StageControl.instance != null) {
						StageControl.instance._stage.RemoveEvent(); // 맵화면의 재화 획득 연출 종료
					}
					Speaker.instance.Play(SoundTags.LB_FX_OPEN_LEVELPOPUP);
					levelStartPopup.InitPopup(level);
					levelStartPopup.ShowPopup(() => { 	
						Logger.Log("ShowLevelMainPopup : SetInfo");
						levelStartPopup.SetInfo(level, lstUserItem);
						Logger.Log("ShowLevelMainPopup : ShowAprearAni");						
						levelStartPopup.ShowAppearAni();
						Logger.Log("ShowLevelMainPopup : EnableInput");
						if(NewLobbyControl.instance != null) {
							NewLobbyControl.instance.blockInput = false;
						} else {
							Logger.Log("NewLobbyControl.instance is null.");
						}
					}, delay);
					if (leaderboard != null) {
						levelStartPopup.ShowLevelRanking(leaderboard);
					}
					LobbyUIControl.instance.uiState = UIState.TopUI;
					LobbyUIControl.instance._topPanel.depth = levelStartPopup._panel.depth + 1;
				})
			);
	}
	
	/// <summary>
	/// Refreshes the start popup's item inventory through the getter, which creates the popup if
	/// needed.
	/// </summary>
	public void UpdateLevelMainInventory() {
		levelStartPopup.UpdateInventory();
	}
	
	/// <summary>
	/// Runs the friend gacha reveal as a coroutine on this component, so it stops if the component
	/// is destroyed.
	/// </summary>
	public void ShowFriendPointGacha(RES_V120_TreasureBoxOpen info) {
		StartCoroutine(_showFriendGacha(info));
	}
	/// <summary>
	/// Timeline: one frame, 0.5 seconds, the oven's cookie opens, another 0.5 seconds, then the
	/// result popup appears. That is about one second plus a frame after the call.
	/// </summary>
	IEnumerator _showFriendGacha(RES_V120_TreasureBoxOpen info) {
		yield return null;
		yield return new WaitForSeconds(0.5f);
		friendPointPopup.CookieOpen();
		yield return new WaitForSeconds(0.5f);
		gachaResult.transform.parent = LobbyUIControl.instance._anchor;
		// The depth flag is lowered only around ShowPopup, so showing the gacha result leaves the
		// background depth alone, and the flag is set back to true right after.
		curtainDepthChange = false;
		gachaResult.ShowPopup(null);
		curtainDepthChange = true;
		gachaResult.SetInfo(info);
	}

	/// <summary>
	/// The three notice methods only reparent the notice popup and pass data. Showing is left to
	/// SetInfo, ShowPopupImage or ShowPopupImageLink.
	/// </summary>
	public void ShowNoticePopup(RES_NoticeList info) {
		noticePopup.transform.parent = LobbyUIControl.instance._anchor;
		noticePopup.SetInfo(info);
	}

	public void ShowNoticePopupImage(string imageUrl, long llNoticeSeq) {
		noticePopup.transform.parent = LobbyUIControl.instance._anchor;
		noticePopup.ShowPopupImage(imageUrl, llNoticeSeq);
	}

	public void ShowNoticePopupImageLink(string imageUrl, string linkUrl, long llNoticeSeq) {
		noticePopup.transform.parent = LobbyUIControl.instance._anchor;
		noticePopup.ShowPopupImageLink(imageUrl, linkUrl, llNoticeSeq);
	}

	/// <summary>
	/// Ranking popup in the exclusive slot, or an in-place reload when it is already open.
	/// </summary>
	public void ShowRankingPopup(RES_FriendRanking info) {
		Logger.Log("ShowRankingPopup type = " + info.nRankingType);
		// First opening: the slot is registered, InitPopup gets the ranking data in the show
		// callback, and the close delegate continues the start popup chain.
		if (!isRankingPopupShown)
		{
			Logger.Log("ShowRankingPopup activeSelf false");
			SetPopupDelegate(()=> 
			                 {
				rankingPopup.DestroyItem();
				rankingPopup.ClosePopup();
			});
			ShowLobbyContents(false);
			rankingPopup.transform.parent = LobbyUIControl.instance._anchor;
			rankingPopup.ShowPopup(()=> 
			                       {
				rankingPopup.InitPopup(info);
			}, 0.2f);
			rankingPopup.SetDelegate(()=>
			                         {
				rankingPopup.DestroyItem();
				ShowLobbyContents(true);
				LPCommon.instance.CheckNextPopupOnStart();
			});
			LobbyUIControl.instance._topPanel.depth = rankingPopup._panel.depth + 1;
		}
		else
		{
			Logger.Log("ShowRankingPopup activeSelf true  info.nRankingType = " + info.nRankingType + " rankingPopup._rankType = " + rankingPopup._rankType); 
			// Already open: the new ranking data, for example another ranking type, is loaded into
			// the same popup without reopening it.
			rankingPopup.InitPopup(info);
		}
	}

	/// <summary>
	/// Pause popup. It resets the lobby UI state and calls InitPopup after showing.
	/// </summary>
	public void ShowPausePopup(bool ignoreScaleAnim) {
		LobbyUIControl.instance.uiState = UIState.None;
		pausePopup.transform.parent = LobbyUIControl.instance._anchor;
		// To skip the scale-in, the scale effect is turned off for one ShowPopup call, the popup
		// root is set straight to full scale, and the effect flag is restored so later pauses
		// animate again.
		if (!ignoreScaleAnim)
			pausePopup.ShowPopup();
		else {
			pausePopup._scaleEff = false;
			pausePopup.ShowPopup();
			pausePopup._popup.transform.localScale = Vector3.one;
			pausePopup._scaleEff = true;
		}
		pausePopup.InitPopup();
	}

	public void ShowMissionPopup(MissionType type, List<Mission.Objective> list, Action next) {
		// 튜토리얼 진행 중일 때는 튜토리얼을 막기 위해 넘김.
		if (StageControl.instance.tutorialIndex != -1) {
			// StageControl.instance is used without a null check, so a StageControl must exist
			// when this is called. While a tutorial is running, next is called immediately instead
			// of showing the popup.
			if (next != null) next();
			return;
		}

		// Shows the mission popup, fills its mission objectives and hands next over as the popup's
		// delegate.
		LobbyUIControl.instance.uiState = UIState.None;
		missionPopup.transform.parent = LobbyUIControl.instance._anchor;
		missionPopup.ShowPopup();
		missionPopup.InitPopup();
		missionPopup.SetMissionItem(type, list);
		missionPopup.SetDelegate(next);
		Speaker.instance.Play(SoundTags.IG_FX_SHOW_MISSION_POPUP);
	}

	public void ShowCouponInputPopup() {
		couponInputPopup.transform.parent = LobbyUIControl.instance._anchor;
		couponInputPopup.ShowPopup();
	}

	/// <summary>
	/// LPCommon's EndProcessStep runs on every call, before the shown check.
	/// </summary>
	public void ShowContinuePopup(MissionType type, List<Mission.Objective> list, RES_V130_GetGameGoodsListByItemType msg) {
		LPCommon.instance.EndProcessStep();
		// First opening plays the sound, resets the UI state, shows the popup and loads the goods
		// and mission items. When the popup is already open, only the goods list is reloaded
		// through InitPopup.
		if (!isContinuePopupShown) {
		Speaker.instance.Play(SoundTags.LB_FX_MISSION_CONTINUE_POPUP);
		LobbyUIControl.instance.uiState = UIState.None;
			continuePopup.transform.parent = LobbyUIControl.instance._anchor;
		continuePopup.ShowPopup();
		continuePopup.InitPopup(msg);
		continuePopup.SetMissionItem(type, list);
		}
		else {
			continuePopup.InitPopup(msg);
		}
	}

	/// <summary>
	/// Triggers the popup's continue handler only while it is active.
	/// </summary>
	public void CloseContinuePopup() {
		if (isContinuePopupShown) {
			continuePopup.OnContinue();
		}
	}

	/// <summary>
	/// Reads the continue counter from the field instead of the getter, so it returns 0 without
	/// creating the popup when it has never been shown.
	/// </summary>
	public int GetContinueCount() {
		return _continuePopup != null ? _continuePopup._continueCnt : 0;
	}

	/// <summary>
	/// The localized description gets the chapter number as its argument; next is handed to
	/// InitPopup.
	/// </summary>
	public void ShowGotGiftPopup(int chapter, Action next) {
		gotGiftPopup.transform.parent = LobbyUIControl.instance._anchor;
		gotGiftPopup.ShowPopup();
		string desc = string.Format(Localization.Get("lb_result_got_gifts"), chapter.ToString());
		gotGiftPopup.InitPopup(desc, next);
	}

	/// <summary>
	/// The reward value and next go to InitPopup after showing.
	/// </summary>
	public void ShowBonusLevelPopup(int reward, Action next) {		
		bonusLevelPopup.transform.parent = LobbyUIControl.instance._anchor;
		bonusLevelPopup.ShowPopup();		
		bonusLevelPopup.InitPopup(reward, next);
	}

	/// <summary>
	/// Nothing is shown now. A deferred action is stored on LPCommon that shows the review popup
	/// with this message, and passes on the next step it receives, whenever LPCommon invokes
	/// reviewEvent.
	/// </summary>
	public void ShowReviewPopup(RES_RequestStoreReview msg) {
		LPCommon.instance.reviewEvent = (Action next) =>
		{
			reviewPopup.transform.parent = LobbyUIControl.instance._anchor;
			reviewPopup.ShowPopup();
			reviewPopup.InitPopup(msg);
			reviewPopup.SetDelegate(next);
		};
	}

	/// <summary>
	/// Reuses the review popup to show the review reward, with reward type and amount cast to int.
	/// </summary>
	public void ShowRewardPopup(RES_StoreReviewFinishReward msg) {
		reviewPopup.transform.parent = LobbyUIControl.instance._anchor;
		reviewPopup.ShowPopup();
		reviewPopup.ShowRewardPopup((int)(msg.rewardType), (int)(msg.amount));
	}
	
	/// <summary>
	/// Does nothing while the popup is already active; in that case next is not run by this call.
	/// </summary>
	public void ShowCollaborationPopup(Action next) {
		if (!isCollaborationPopupShown) {
			collaborationPopup.transform.parent = LobbyUIControl.instance._anchor;
			collaborationPopup.ShowPopup();
			collaborationPopup.Init(next);
		}
	}

	/// <summary>
	/// Login reward popup. The localized template is formatted with the reward name and amount, and
	/// CheckNextPopupOnStart is the continuation.
	/// </summary>
	public void ShowLoginEventPopup(uint rewardType, uint amount) {
		Logger.Log("ShowLoginEventPopup : rewardType = " + rewardType + " amount = " + amount);
		loginEventPopup.transform.parent = LobbyUIControl.instance._anchor;
		// The shared depth flag is forced back to true before showing, so this popup's
		// registration updates the background depth even if an earlier popup left the flag
		// lowered.
		curtainDepthChange = true;
		string rewardName = LPGameData.instance.GetRewardName(rewardType);
		string msg = string.Format(Localization.Get("lb_login_event"),rewardName, amount.ToString()); 
		loginEventPopup.ShowPopup();
		loginEventPopup.InitPopup(msg, LPCommon.instance.CheckNextPopupOnStart, LOGIN_EVT.EVT_LOGIN);
	}

	/// <summary>
	/// Same as ShowLoginEventPopup, but with the daily reward template and LOGIN_EVT.EVT_ATTEND.
	/// </summary>
	public void ShowAttendanceEventPopup(uint rewardType, uint amount) {
		Logger.Log("ShowAttendanceEventPopup : rewardType = " + rewardType + " amount = " + amount);
		loginEventPopup.transform.parent = LobbyUIControl.instance._anchor;
		curtainDepthChange = true;
		string rewardName = LPGameData.instance.GetRewardName(rewardType);
		string msg = string.Format(Localization.Get("lb_popup_daily_reward"),rewardName, amount.ToString()); 
		loginEventPopup.ShowPopup();
		loginEventPopup.InitPopup(msg, LPCommon.instance.CheckNextPopupOnStart, LOGIN_EVT.EVT_ATTEND);
	}

	/// <summary>
	/// Item-use popup. A second call while it is active is ignored. Opening it sets the lobby UI
	/// state to None and switches LobbyUIControl to its fixed height; the wand, swap and
	/// bomb-trigger methods below do the same.
	/// </summary>
	public void ShowUsingHammerPopup() {
		if (isHammerPopupShown) return;
		
		LobbyUIControl.instance.uiState = UIState.None;
		hammerPopup.transform.parent = LobbyUIControl.instance._anchor;
		hammerPopup.ShowPopup(null);
		LobbyUIControl.instance.SetFixedHeight();
	}

	/// <summary>
	/// Closes through the popup's close button handler and restores the default height. Nothing
	/// happens when the popup is not active, so the height is not reset for a popup that is not
	/// open.
	/// </summary>
	public void CloseUsingHammerPopup() {
		if (isHammerPopupShown) {
			hammerPopup.OnClosePopupButtonClicked();
			LobbyUIControl.instance.SetDefaultHeight();
		}
	}

	public void ShowUsingMagicWandPopup() {
		if (isMagicwandPopupShown) return;
		
		LobbyUIControl.instance.uiState = UIState.None;
		magicwandPopup.transform.parent = LobbyUIControl.instance._anchor;
		magicwandPopup.ShowPopup(null);
		LobbyUIControl.instance.SetFixedHeight();
	}
	
	public void CloseUsingMagicWandPopup() {
		if (isMagicwandPopupShown) {
			magicwandPopup.OnClosePopupButtonClicked();
			LobbyUIControl.instance.SetDefaultHeight();
		}
	}

	public void ShowUsingMagicSwapPopup() {
		if (isMagicswapPopupShown) return;

		LobbyUIControl.instance.uiState = UIState.None;
		magicswapPopup.transform.parent = LobbyUIControl.instance._anchor;
		magicswapPopup.ShowPopup(null);
		LobbyUIControl.instance.SetFixedHeight();
	}

	public void CloseUsingMagicSwapPopup() {
		if (isMagicswapPopupShown) {
			magicswapPopup.OnClosePopupButtonClicked();
			LobbyUIControl.instance.SetDefaultHeight();
		}
	}

	public void ShowUsingBombTriggerPopup() {
		if (isBombTriggerPopupShown) return;

		LobbyUIControl.instance.uiState = UIState.None;
		bombTriggerPopup.transform.parent = LobbyUIControl.instance._anchor;
		bombTriggerPopup.ShowPopup(null);
		LobbyUIControl.instance.SetFixedHeight();
	}

	public void CloseUsingBombTriggerPopup() {
		if (isBombTriggerPopupShown) {
			bombTriggerPopup.OnClosePopupButtonClicked();
			LobbyUIControl.instance.SetDefaultHeight();
		}
	}

	/// <summary>
	/// Login stamp popup. The bonus animation plays in the show callback, with 0.3f as the second
	/// argument.
	/// </summary>
	public void ShowLoginStampPopup(RES_LoginStampStatus info) {
		Logger.Log("ShowLoginStampPopup");
		loginStampPopup.transform.parent = LobbyUIControl.instance._anchor;
		loginStampPopup.ShowPopup(()=>
		                          {
			// Plays only when the bonus reward is marked received and the popup has a bonus slot;
			// the Unity bool test is false for a missing slot.
			if (info.bonusReward.isReceived && loginStampPopup._bonusSlot) {
				loginStampPopup._bonusSlot._bonusEff.GetComponent<Animation>().Play();
			}
		}, 0.3f);
		// InitPopup runs after ShowPopup has been called, and closing continues the start popup
		// chain.
		loginStampPopup.InitPopup(info);
		loginStampPopup.SetDelegate(LPCommon.instance.CheckNextPopupOnStart);
	}

	/// <summary>
	/// Language change confirmation. okay and deny go to InitPopup after showing.
	/// </summary>
	public void ShowLanguageChangePopup(LPLanguage selectLang, Action okay, Action deny) {
		languageChangePopup.transform.parent = LobbyUIControl.instance._anchor;
		languageChangePopup.ShowPopup(null);
		languageChangePopup.InitPopup(selectLang, okay, deny);
	}


	/// <summary>
	/// This popup is not reparented to the lobby anchor, unlike the others here. InitPopup runs
	/// before showing and the brown animation plays in the show callback.
	/// </summary>
	public void ShowHeartPresentPopup() {
		heartPresentPopup.InitPopup();
		heartPresentPopup.ShowPopup(()=>
		                            {
			heartPresentPopup.ShowBrownAni();
		});	
	}

	/// <summary>
	/// The ruby sale popup is filled in its show callback, and StageControl is flagged as having
	/// shown the promotion when a StageControl instance exists.
	/// </summary>
	public void ShowRubySalePopup(RES_RubyPromotionPopup info) {
		rubySalePopup.transform.parent = LobbyUIControl.instance._anchor;
		rubySalePopup.InitPopup();
		rubySalePopup.ShowPopup(()=>
		                        {
			rubySalePopup.SetInfo(info);
		});
		if (StageControl.instance) {
			StageControl.instance.isShowRubyPromotionPopup = true;
		}
	}

	/// <summary>
	/// Deferred like ShowReviewPopup: the welcome stamp is shown only when LPCommon invokes
	/// newbieStampEvent, and the next step it receives is passed on as the popup's delegate.
	/// </summary>
	public void ShowWelcomeStampPopup(RES_V170_NewbieStamp info) {
		LPCommon.instance.newbieStampEvent = (Action next) =>
		{
			welcomeStampPopup.transform.parent = LobbyUIControl.instance._anchor;
			welcomeStampPopup.ShowPopup(null);
			welcomeStampPopup.InitPopup(info);
			welcomeStampPopup.SetDelegate(next);
		};
	}

	/// <summary>
	/// Shows the wake-up rewards and continues the start popup chain on close.
	/// </summary>
	public void ShowWelcomeGiftPopup(RES_V170_NotifyWakeUpReward info) {
		welcomeGiftPopup.transform.parent = LobbyUIControl.instance._anchor;
		welcomeGiftPopup.ShowPopup(null);
		welcomeGiftPopup.SetInfo(info.rewards);
		welcomeGiftPopup.SetDelegate(LPCommon.instance.CheckNextPopupOnStart);
	}

	/// <summary>
	/// The two overloads differ only in whether an NPC id is passed to SetInfo along with the
	/// reward type and amount.
	/// </summary>
	public void ShowLevelClearRewardPopup(uint rewardType, uint rewardAmount, Action next) {
		levelClearRewardPopup.transform.parent = LobbyUIControl.instance._anchor;
		levelClearRewardPopup.ShowPopup(null);
		levelClearRewardPopup.SetInfo(rewardType, rewardAmount);
		levelClearRewardPopup.SetDelegate(next);
	}
	
	public void ShowLevelClearRewardPopup(uint npcId, uint rewardType, uint rewardAmount, Action next) {
		levelClearRewardPopup.transform.parent = LobbyUIControl.instance._anchor;
		levelClearRewardPopup.ShowPopup(null);
		levelClearRewardPopup.SetInfo(npcId, rewardType, rewardAmount);
		levelClearRewardPopup.SetDelegate(next);
	}
	
	/// <summary>
	/// Reuses the level clear reward popup for the collect event result, loaded through
	/// SetCollectEventInfo.
	/// </summary>
	public void ShowZigsawRewardPopup(RES_V270_NotifyCollectEventObjectGather msg, Action next) {
		levelClearRewardPopup.transform.parent = LobbyUIControl.instance._anchor;
		levelClearRewardPopup.ShowPopup(null);
		levelClearRewardPopup.SetCollectEventInfo(msg);
		levelClearRewardPopup.SetDelegate(next);
	}

	/// <summary>
	/// The message's reward goes to the popup and next runs through its delegate.
	/// </summary>
	public void ShowEventRewardPopup(RES_V170_EventStageRewardNotify info, Action next) {
		eventRewardPopup.transform.parent = LobbyUIControl.instance._anchor;
		eventRewardPopup.ShowPopup(null);
		eventRewardPopup.SetInfo(info.reward);
		eventRewardPopup.SetDelegate(next);
	}

	/// <summary>
	/// Free equipment offer for the given type, with next as the close delegate.
	/// </summary>
	public void ShowFreeEquipmentPopup(int type, Action next) {
		freeEquipmentPopup.transform.parent = LobbyUIControl.instance._anchor;
		freeEquipmentPopup.ShowPopup(null);
		freeEquipmentPopup.SetInfo(type);
		freeEquipmentPopup.SetDelegate(next);
	}
	
	/// <summary>
	/// Color blindness setting popup, initialized after showing.
	/// </summary>
	public void ShowColorBlindnessPopup() {
		colorBlindnessPopup.transform.parent = LobbyUIControl.instance._anchor;
		colorBlindnessPopup.ShowPopup(null);
		colorBlindnessPopup.InitPopup();
	}
	
	/// <summary>
	/// The two overloads load either gift box info or heart subscription sale info into the same
	/// scroll popup.
	/// </summary>
	public void ShowContensScrollPopup(RES_V180_GiftBoxInfo info) {
		contentsScrollPopup.transform.parent = LobbyUIControl.instance._anchor;
		contentsScrollPopup.ShowPopup(null);
		contentsScrollPopup.SetInfo(info);
	}
	
	public void ShowContensScrollPopup(RES_V180_HeartSubscriptionSaleInfo info) {
		contentsScrollPopup.transform.parent = LobbyUIControl.instance._anchor;
		contentsScrollPopup.ShowPopup(null);
		contentsScrollPopup.SetInfo(info);
	}
	
	/// <summary>
	/// Shows the James gift popup with only a close delegate. The WithoutCheck variant below also
	/// sets the item key, message and okay action.
	/// </summary>
	public void ShowJamesGiftPopup(Action next) {
		jamesGiftPopup.transform.parent = LobbyUIControl.instance._anchor;
		jamesGiftPopup.ShowPopup(null);
		jamesGiftPopup.SetDelegate(next);
	}

	public void ShowJamesGiftPopupWithoutCheck(string itemKey, string message, Action okay, Action closed) {
		jamesGiftPopup.transform.parent = LobbyUIControl.instance._anchor;
		jamesGiftPopup.ShowPopup(null);
		jamesGiftPopup.SetInfo(itemKey, message, okay);
		jamesGiftPopup.SetDelegate(closed);
	}

	/// <summary>
	/// Lets LobbyUIControl recompute its UI state after the new player event popup hides.
	/// </summary>
	public void OnHideNewPlayerEventPopup() {
		LobbyUIControl.instance.UpdateUIState();
	}

	//팝업 다음 작업 지정
	public void SetWeeklyMissionPopupDelegate(Action next = null) {
		// Replaces the weekly mission popup's delegate; the default null clears it. The getter
		// creates the popup if needed.
		weeklyMissionPopup.SetDelegate(next);
	}
	
	/// <summary>
	/// Shows the weekly mission status. The close delegate is set separately through
	/// SetWeeklyMissionPopupDelegate.
	/// </summary>
	public void ShowWeeklyMissionPopup(RES_V200_WeeklyMissionStatus msg) {
		weeklyMissionPopup.transform.parent = LobbyUIControl.instance._anchor;
		weeklyMissionPopup.ShowPopup(null);
		weeklyMissionPopup.SetInfo(msg);
	}

	public void ShowWeeklyMissionInfoPopup(string text) {
		weeklyMissionInfoPopup.transform.parent = LobbyUIControl.instance._anchor;
		weeklyMissionInfoPopup.ShowPopup(null);
		weeklyMissionInfoPopup.SetInfo(text);
	}
	
	/// <summary>
	/// The two overloads load either a boss suggestion or a chain mail message into the same
	/// proposal popup.
	/// </summary>
	public void ShowProposalPopup(RES_V210_BossSuggestion msg) {
		proposalPopup.transform.parent = LobbyUIControl.instance._anchor;
		proposalPopup.ShowPopup(null);
		proposalPopup.SetInfo(msg);
	}
	public void ShowProposalPopup(RES_V210_LuckyChainMail msg) {
		proposalPopup.transform.parent = LobbyUIControl.instance._anchor;
		proposalPopup.ShowPopup(null);
		proposalPopup.SetInfo(msg);
	}
	
	/// <summary>
	/// Snoopy event popup. NewLobbyControl.instance is used without a check here and in the
	/// callback, so it must exist.
	/// </summary>
	public void ShowSnoopyPopup(Action next) {
		snoopyPopup.transform.parent = LobbyUIControl.instance._anchor;
		// Lobby input stays blocked until the show callback releases it, and that callback also
		// hides the horizontal stage contents when that controller exists.
		NewLobbyControl.instance.blockInput = true;
		snoopyPopup.ShowPopup(()=> 
		                 {
                            NewLobbyControl.instance.blockInput = false;
							if (HorizontalStageController.instance)
							{
								HorizontalStageController.instance.ShowContents(false);
							}
							});
		snoopyPopup.UpdatePeriod();
		snoopyPopup.SetInfo();
		// On close the lobby returns to UIState.TopNBottom before next runs.
		snoopyPopup.SetDelegate(()=>
							    {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			if (next != null) next();
		});
							    
	}

	/// <summary>
	/// Parameterless entry point, which forwards a null next.
	/// </summary>
	public void ShowMinimonListPopup() {
		ShowMinimonListPopup(null);
	}

	/// <summary>
	/// Minimon list. Lobby input is blocked until the show callback releases it and shows the
	/// menus, the UI state goes to None, and the stage anchor is hidden while the list is open.
	/// </summary>
	public void ShowMinimonListPopup(Action next) {
		minimonListPopup.transform.parent = LobbyUIControl.instance._anchor;
		if (NewLobbyControl.instance) {
			NewLobbyControl.instance.blockInput = true;
		}
		minimonListPopup.ShowPopup(()=> 
								   {
							if (NewLobbyControl.instance) {
								NewLobbyControl.instance.blockInput = false;
							}
							minimonListPopup.ShowMenus();
							});
		minimonListPopup.SetInfo();

		LobbyUIControl.instance.uiState = UIState.None;

		// The stage map anchor is turned off here and turned back on by the close delegate.
		if (StageControl.instance) {
			StageControl.instance._stage.anchor.gameObject.SetActive(false);
		}
		minimonListPopup.SetDelegate(() =>
								   {
			// The close state depends on what is still open. A level start or result popup gives
			// TopUI. Otherwise, with no collect or collection event popup and a NewLobbyControl
			// whose event is not showing, the state is TopNBottom. Any other case gives None.
			if (isLevelStartPopupShown || isLevelResultPopupShown) LobbyUIControl.instance.uiState = UIState.TopUI;
			else if (!isCollectMinimonPopupShown && !isCollectionEventPopupShown && NewLobbyControl.instance != null && !NewLobbyControl.instance.isEventShown) LobbyUIControl.instance.uiState = UIState.TopNBottom;
			else LobbyUIControl.instance.uiState = UIState.None;
			if (StageControl.instance) {
				StageControl.instance._stage.anchor.gameObject.SetActive(true);
			}
			if (next != null) next();
		});
	}
	/// <summary>
	/// Evolution list for one minimon. Input is blocked until the show callback releases it, and
	/// the UI state is None while it is open.
	/// </summary>
	public void ShowEvolutionListPopup(int minimonID, Action next = null) {
		evolutionListPopup.transform.parent = LobbyUIControl.instance._anchor;
		if (NewLobbyControl.instance) {
			NewLobbyControl.instance.blockInput = true;
		}
		evolutionListPopup.ShowPopup(()=> 
		                   {
			if (NewLobbyControl.instance) {
				NewLobbyControl.instance.blockInput = false;
			}
		});
		evolutionListPopup.SetInfo(minimonID);
		LobbyUIControl.instance.uiState = UIState.None;
		evolutionListPopup.SetDelegate(() =>
		{
			// On close the state is TopNBottom only when the minimon list, collect and collection
			// event popups are all inactive and a NewLobbyControl exists with no event showing;
			// otherwise it is None.
			if (!isMinimonListPopupShown && !isCollectMinimonPopupShown && !isCollectionEventPopupShown && NewLobbyControl.instance != null && !NewLobbyControl.instance.isEventShown) LobbyUIControl.instance.uiState = UIState.TopNBottom;
			else LobbyUIControl.instance.uiState = UIState.None;
			if (next != null) next();
		});
	}

	/// <summary>
	/// Unlike most popups here, SetInfo runs before showing, and the evolution effect plays in the
	/// show callback.
	/// </summary>
	public void ShowEvolutionResultPopup(int minimonID, RES_V300_MinimonEvolution msg, Action next = null) {
		evolutionResultPopup.transform.parent = LobbyUIControl.instance._anchor;
		evolutionResultPopup.SetInfo(minimonID, msg);
		evolutionResultPopup.ShowPopup(()=> 
		                   {
			evolutionResultPopup.ShowEvolution();
		});
		evolutionResultPopup.SetDelegate(() =>
		{
			if (next != null) next();
		});
	}

	/// <summary>
	/// First call shows the gacha, loads the ready data and starts the blink, and the show callback
	/// sets the UI state to None and completes the ready step. A call while it is open only pushes
	/// the new data through UpdateInfo.
	/// </summary>
	public void ShowMinimonGachaPopup(RES_V290_MinimonGatchaReady msg, Action next) {
		if (!isMinimonGachaPopupShown) {
			minimonGachaPopup.transform.parent = LobbyUIControl.instance._anchor;
			minimonGachaPopup.ShowPopup(()=>
			{
				LobbyUIControl.instance.uiState = UIState.None;
				minimonGachaPopup.DoGatchaReadyCompleter();
			});
			minimonGachaPopup.SetInfo(msg);
			minimonGachaPopup.ShowBlink();
		} else {
			minimonGachaPopup.UpdateInfo(msg);
		}
		
		// The delegate is replaced on every call, so the next passed by the latest call is the one
		// that runs.
		minimonGachaPopup.SetDelegate(()=>
		                              {
			if (next != null) next();
		});
	}

	/// <summary>
	/// Pushes a gacha result only while the gacha popup is active, so none is created for it.
	/// </summary>
	public void UpdateMinimonGachaPopup(RES_V290_MinimonGatcha msg) {
		if (isMinimonGachaPopupShown) {
			minimonGachaPopup.UpdateInfo(msg);
		}
	}

	/// <summary>
	/// Three overloads show the same detail popup from a lobby profile, a profile detail response
	/// or a local minimon info record.
	/// </summary>
	public void ShowMinimonDetailPopup(LOBBY_PROFILE_USER_INFO info, Action next) {
		minimonDetailPopup.transform.parent = LobbyUIControl.instance._anchor;
		minimonDetailPopup.ShowPopup();
		minimonDetailPopup.SetInfo(info);
		minimonDetailPopup.SetDelegate(()=>
		                               {
			if (next != null) next();
		});
	}
	
	public void ShowMinimonDetailPopup(RES_V230_LobbyProfileDetailInfo info, Action next) {
		minimonDetailPopup.transform.parent = LobbyUIControl.instance._anchor;
		minimonDetailPopup.ShowPopup();
		minimonDetailPopup.SetInfo(info);
		minimonDetailPopup.SetDelegate(()=>
		                               {
			if (next != null) next();
		});
	}
	
	public void ShowMinimonDetailPopup(LPGameData.MinimonInfo info, Action next) {
		minimonDetailPopup.transform.parent = LobbyUIControl.instance._anchor;
		minimonDetailPopup.ShowPopup();
		minimonDetailPopup.SetInfo(info);
		minimonDetailPopup.SetDelegate(()=>
		                               {
			if (next != null) next();
		});
	}
	
	/// <summary>
	/// Extra detail view for the given index, with next as the close delegate.
	/// </summary>
	public void ShowMinimonMoreDetailPopup(int index, Action next) {
		minimonMoreDetailPopup.transform.parent = LobbyUIControl.instance._anchor;
		minimonMoreDetailPopup.ShowPopup();
		minimonMoreDetailPopup.SetInfo(index);
		minimonMoreDetailPopup.SetDelegate(()=>
		                                   {
			if (next != null) next();
		});
	}

	/// <summary>
	/// Friend minimon list from the detail info response, with next run on close.
	/// </summary>
	public void ShowFriendMinimonListPopup(RES_V230_LobbyMinimonDetailInfo info, Action next) {
		friendMinimonListPopup.transform.parent = LobbyUIControl.instance._anchor;
		friendMinimonListPopup.ShowPopup();
		friendMinimonListPopup.SetInfo(info);
		friendMinimonListPopup.SetDelegate(()=>
		                                   {
			if (next != null) next();
		});
	}

	/// <summary>
	/// Anniversary popup. The UI state is None while it is open and TopNBottom after close, before
	/// next runs.
	/// </summary>
	public void ShowThirdAnniversaryPopup(RES_LineGame3rdAnniversaryPopupInfo msg, Action next) {
		thirdAnniversaryPopup.transform.parent = LobbyUIControl.instance._anchor;
		thirdAnniversaryPopup.ShowPopup();
		thirdAnniversaryPopup.SetInfo(msg);
		LobbyUIControl.instance.uiState = UIState.None;
		thirdAnniversaryPopup.SetDelegate(()=>
		                                  {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			if (next != null) next();
		});
	}

	/// <summary>
	/// Rival ranking popup, loaded with the message and followed by next on close.
	/// </summary>
	public void ShowCompetitionPopup(RES_RivalNPCRanking msg, Action next) {
		competitionPopup.transform.parent = LobbyUIControl.instance._anchor;
		competitionPopup.ShowPopup();
		competitionPopup.SetInfo(msg);
		competitionPopup.SetDelegate(()=>
		                             {
			if (next != null) next();
		});
	}

	/// <summary>
	/// UpdateInfo runs only when the collection is not already open; SetInfo and the delegate are
	/// applied on every call.
	/// </summary>
	public void ShowMinimonCollectionPopup(Action next) {
		if (!isMinimonCollectionPopupShown) {
			minimonCollectionPopup.UpdateInfo();
		}
		minimonCollectionPopup.transform.parent = LobbyUIControl.instance._anchor;
		minimonCollectionPopup.ShowPopup();
		minimonCollectionPopup.SetInfo();
		minimonCollectionPopup.SetDelegate(()=>
		                                   {
			if (next != null) next();
		});
	}

	/// <summary>
	/// Lucky bag popup, with the same None-while-open and TopNBottom-after-close state handling as
	/// the christmas and valentine popups.
	/// </summary>
	public void ShowLuckyBagPopup(Action next) {
		LobbyUIControl.instance.uiState = UIState.None;
		luckyBagPopup.transform.parent = LobbyUIControl.instance._anchor;
		luckyBagPopup.ShowPopup();
		luckyBagPopup.SetInfo();
		luckyBagPopup.SetDelegate(()=> 
		                          {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			if (next != null) next();
		});
	}

	/// <summary>
	/// Progress is shown as the message's goal and count through the shared event progress popup.
	/// </summary>
	public void ShowLuckyBagProgressPopup(RES_LuckyBagLevelProgress msg, Action next) {
		eventProgressPopup.transform.parent = LobbyUIControl.instance._anchor;
		eventProgressPopup.ShowPopup();
		eventProgressPopup.SetInfo(msg.goal, msg.count);
		eventProgressPopup.SetDelegate(()=>
		                               {
			if (next != null) next();
		});
	}

	/// <summary>
	/// The two overloads fill the reward popup either from a lucky bag item id or from a type and
	/// description.
	/// </summary>
	public void ShowLuckyBagRewardPopup(RES_LuckyBagNotify msg, Action next) {
		luckybagRewardPopup.transform.parent = LobbyUIControl.instance._anchor;
		luckybagRewardPopup.ShowPopup();
		luckybagRewardPopup.SetInfo(msg.luckyBagItemId);
		luckybagRewardPopup.SetDelegate(()=>
		                                {
			if (next != null) next();
		});
	}

	public void ShowLuckyBagRewardPopup(int type, string desc, Action next = null) {
		luckybagRewardPopup.transform.parent = LobbyUIControl.instance._anchor;
		luckybagRewardPopup.ShowPopup();
		luckybagRewardPopup.SetInfo(type, desc);
		luckybagRewardPopup.SetDelegate(()=>
		                                {
			if (next != null) next();
		});
	}

	/// <summary>
	/// Collect minimon popup. The UI state is None while open, the horizontal stage contents are
	/// hidden in the show callback when that controller exists, and the state returns to TopNBottom
	/// on close.
	/// </summary>
	public void ShowCollectMinimonPopup(Action next) {
		LobbyUIControl.instance.uiState = UIState.None;
		collectMinimonPopup.transform.parent = LobbyUIControl.instance._anchor;
		collectMinimonPopup.ShowPopup(()=> 
		                              {
		                              	if (HorizontalStageController.instance)
		                              	{
		                              		HorizontalStageController.instance.ShowContents(false);
		                              	}
		                              });
		collectMinimonPopup.SetInfo();
		collectMinimonPopup.SetDelegate(()=> 
		                                {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			if (next != null) next();
		});
	}

	/// <summary>
	/// Same flow as ShowCollectMinimonPopup for the collection event popup.
	/// </summary>
	public void ShowCollectionEventPopup(Action next) {
		LobbyUIControl.instance.uiState = UIState.None;
		collectionEventPopup.transform.parent = LobbyUIControl.instance._anchor;
		collectionEventPopup.ShowPopup(()=> 
		                               {
											if (HorizontalStageController.instance)
											{
												HorizontalStageController.instance.ShowContents(false);
											}
		});
		collectionEventPopup.SetInfo();
		collectionEventPopup.SetDelegate(()=> 
		                                 {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			if (next != null) next();
		});
	}

	/// <summary>
	/// Christmas event popup. The UI state is None while open and TopNBottom after close.
	/// </summary>
	public void ShowChristmasPopup(Action next) {
		LobbyUIControl.instance.uiState = UIState.None;
		christmasPopup.transform.parent = LobbyUIControl.instance._anchor;
		christmasPopup.ShowPopup();
		christmasPopup.SetInfo();
		christmasPopup.SetDelegate(()=> 
		                           {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			if (next != null) next();
		});
	}

	/// <summary>
	/// next is handed to SetInfo along with the ticket type rather than set as a close delegate.
	/// </summary>
	public void ShowOpenGachaTicketPopup(int type, Action next) {
		openGachaTicketPopup.transform.parent = LobbyUIControl.instance._anchor;
		openGachaTicketPopup.ShowPopup();
		openGachaTicketPopup.SetInfo(type, next);
	}

	/// <summary>
	/// Valentine event popup, with the same state handling as the christmas popup.
	/// </summary>
	public void ShowValentainEventPopup(Action next) {
		LobbyUIControl.instance.uiState = UIState.None;
		valentainEventPopup.transform.parent = LobbyUIControl.instance._anchor;
		valentainEventPopup.ShowPopup();
		valentainEventPopup.SetInfo();
		valentainEventPopup.SetDelegate(()=> 
		                           {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			if (next != null) next();
		});
	}

	/// <summary>
	/// Shows a minimon reward value and runs next on close.
	/// </summary>
	public void ShowMinimonRewardPopup(int reward, Action next) {
		minimonRewardPopup.transform.parent = LobbyUIControl.instance._anchor;
		minimonRewardPopup.ShowPopup();
		minimonRewardPopup.SetInfo(reward);
		minimonRewardPopup.SetDelegate(()=>
		                               {
			if (next != null) next();
		});
	}

	/// <summary>
	/// The two overloads fill the package popup from either a newbie welcome notice or a wake-up
	/// reward notice.
	/// </summary>
	public void ShowRewardPackagePopup(RES_WelcomeNewbieRewardNotify msg, Action next = null) {
		rewardPackagePopup.transform.parent = LobbyUIControl.instance._anchor;
		rewardPackagePopup.ShowPopup();
		rewardPackagePopup.SetInfo(msg);
		rewardPackagePopup.SetDelegate(()=>
		                               {
			if (next != null) next();
		});
	}

	public void ShowRewardPackagePopup(RES_V170_NotifyWakeUpReward msg, Action next = null) {
		rewardPackagePopup.transform.parent = LobbyUIControl.instance._anchor;
		rewardPackagePopup.ShowPopup();
		rewardPackagePopup.SetInfo(msg);
		rewardPackagePopup.SetDelegate(()=> 
		                               {
			if (next != null) next();
		});
	}
	
	/// <summary>
	/// Roulette popup for an ingredient gather notice, with next on close.
	/// </summary>
	public void ShowRoulettePopup(RES_V300_IngredientGatherNotify msg, Action next) {
		roulettePopup.transform.parent = LobbyUIControl.instance._anchor;
		roulettePopup.ShowPopup();
		roulettePopup.SetInfo(msg);
		roulettePopup.SetDelegate(()=> 
		                          {
			if (next != null) next();
		});
	}

	/// <summary>
	/// Shows the version text.
	/// </summary>
	public void ShowVersionPopup(string text) {
		versionPopup.transform.parent = LobbyUIControl.instance._anchor;
		versionPopup.ShowPopup();
		versionPopup.SetInfo(text);
	}

	/// <summary>
	/// Detail view of one evolution ingredient by id, with next on close.
	/// </summary>
	public void ShowEvolutionIngredientDetailPopup(int ingredientId, Action next) {
		evolutionIngredientDetailPopup.transform.parent = LobbyUIControl.instance._anchor;
		evolutionIngredientDetailPopup.ShowPopup();
		evolutionIngredientDetailPopup.SetIngredient(ingredientId);
		evolutionIngredientDetailPopup.SetDelegate(()=>
		                                   {
			if (next != null) next();
		});
	}

	/// <summary>
	/// Treasure box popup. next may be null and is passed as-is to SetDelegate.
	/// </summary>
	public void ShowTreasureBoxPopup(Action next = null) {
		treasureBoxPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureBoxPopup.ShowPopup();
		treasureBoxPopup.SetInfo();
		treasureBoxPopup.SetDelegate(next);
	}

	/// <summary>
	/// Init runs before showing, and the reward data is applied in the show callback.
	/// </summary>
	public void ShowTreasureBoxResultPopup(RES_RewardGatherNotify msg, Action next) {
		treasureBoxResultPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureBoxResultPopup.Init();
		treasureBoxResultPopup.ShowPopup(()=>
		                                 {
			treasureBoxResultPopup.SetInfo(msg);
		});
		treasureBoxResultPopup.SetDelegate(next);
	}

	/// <summary>
	/// Info popup with next as its delegate.
	/// </summary>
	public void ShowTreasureBoxInfoPopup(Action next) {
		treasureBoxInfoPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureBoxInfoPopup.ShowPopup(null);
		treasureBoxInfoPopup.SetDelegate(next);
	}

	/// <summary>
	/// Treasure island entry. The show callback switches the lobby to ShipUI and puts the top panel
	/// three steps above the island panel, for example 40 gives 43.
	/// </summary>
	public void ShowTreasureIslandPopup(Action next = null) {
		treasureIslandPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureIslandPopup.ShowPopup(()=> {
				LobbyUIControl.instance.uiState = UIState.ShipUI;
				LobbyUIControl.instance._topPanel.depth = treasureIslandPopup._panel.depth + 3 ;

				//island_tutorial
				int iTutoA = PlayerPrefs.GetInt("island_tutorial_a", 0);
				// The first tutorial is shown only while the island_tutorial_a preference is 0. It
				// goes through LobbyUIControl's _popupMgr reference.
				if ( iTutoA == 0 ) {
					LobbyUIControl.instance._popupMgr.ShowTreasureTutorialPopup(null);
					// The preference is written right after the tutorial is requested, so later
					// openings skip it even if the tutorial is never finished.
					PlayerPrefs.SetInt("island_tutorial_a", 1 );
				}
			});
		// This overload passes type 0; the overload below passes the caller's type.
		treasureIslandPopup.SetInfo(0);
		treasureIslandPopup.SetDelegate(next);
	}

	public void ShowTreasureIslandPopup(int type, Action next = null) {
		treasureIslandPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureIslandPopup.ShowPopup(()=> {
				LobbyUIControl.instance.uiState = UIState.ShipUI;
				LobbyUIControl.instance._topPanel.depth = treasureIslandPopup._panel.depth + 3 ;
				
				//island_tutorial
				int iTutoA = PlayerPrefs.GetInt("island_tutorial_a", 0);
				if ( iTutoA == 0 ) {
					LobbyUIControl.instance._popupMgr.ShowTreasureTutorialPopup(null);
					PlayerPrefs.SetInt("island_tutorial_a", 1 );
				}
			});
		treasureIslandPopup.SetInfo(type);
		treasureIslandPopup.SetDelegate(next);
	}

	/// <summary>
	/// Exchange popup. Its show callback switches the lobby to ShipUI and puts the top panel three
	/// steps above the exchange panel.
	/// </summary>
	public void ShowTreasureExchangePopup(RES_ExchangeTreasureCoinInfo msg, Action next) {
		treasureExchangePopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureExchangePopup.ShowPopup(()=>
		                  {
			LobbyUIControl.instance.uiState = UIState.ShipUI;
			LobbyUIControl.instance._topPanel.depth = treasureExchangePopup._panel.depth + 3 ;
		});
		treasureExchangePopup.SetInfo(msg);
		treasureExchangePopup.SetDelegate(next);
	}

	/// <summary>
	/// The delete action goes to SetInfo with the index and message sequence.
	/// </summary>
	public void ShowTreasureStartPopup(int index, long messageSeq, Action delete) {
		treasureStartPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureStartPopup.ShowPopup(null);
		treasureStartPopup.SetInfo(index, messageSeq, delete);
	}

	/// <summary>
	/// Join popup for an island type, with the same ShipUI state and depth handling as the other
	/// island popups.
	/// </summary>
	public void ShowTreasureJoinPopup(int islandType, Action next) {
		treasureJoinPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureJoinPopup.ShowPopup(()=>
		                            {
			LobbyUIControl.instance.uiState = UIState.ShipUI;
			LobbyUIControl.instance._topPanel.depth = treasureJoinPopup._panel.depth + 3 ;
		});
		treasureJoinPopup.SetInfo(islandType);
		treasureJoinPopup.SetDelegate(next);
	}

	/// <summary>
	/// Four overloads show the main island popup from different responses. The first two always
	/// call ShowPopup, and the island_tutorial_b preference gates the second tutorial the same way
	/// island_tutorial_a gates the first.
	/// </summary>
	public void ShowTreasureMainPopup(RES_TreasureIslandDetailInfo msg, Action next = null) {
		treasureMainPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureMainPopup.ShowPopup(()=>
		                            {
			LobbyUIControl.instance.uiState = UIState.ShipUI;
			LobbyUIControl.instance._topPanel.depth = treasureMainPopup._panel.depth + 3 ;

			//island_tutorial
		
			int iTutoB = PlayerPrefs.GetInt("island_tutorial_b", 0);

			// The main tutorial runs through ShowTreasureMainTutorialPopup only while the
			// preference is 0, and the preference is set immediately afterwards.
			if ( iTutoB == 0 ) {
				LobbyUIControl.instance._popupMgr.ShowTreasureMainTutorialPopup(null);
				PlayerPrefs.SetInt("island_tutorial_b", 1 );
			}
		});
		// Init and SetInfo run after ShowPopup has been called, so the popup is filled while its
		// show is in progress.
		treasureMainPopup.Init();
		treasureMainPopup.SetInfo(msg);
		treasureMainPopup.SetDelegate(next);
	}
	/// <summary>
	/// Creation response overload, with the same sequence as the detail overload.
	/// </summary>
	public void ShowTreasureMainPopup(RES_TreasureIslandCreate msg, Action next = null) {
		treasureMainPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureMainPopup.ShowPopup(()=>
		                            {
			LobbyUIControl.instance.uiState = UIState.ShipUI;
			LobbyUIControl.instance._topPanel.depth = treasureMainPopup._panel.depth + 3 ;

			//island_tutorial
			int iTutoB = PlayerPrefs.GetInt("island_tutorial_b", 0);
			
			if ( iTutoB == 0 ) {
				LobbyUIControl.instance._popupMgr.ShowTreasureMainTutorialPopup(null);
				PlayerPrefs.SetInt("island_tutorial_b", 1 );
			}
		});
		treasureMainPopup.Init();
		treasureMainPopup.SetInfo(msg);
		treasureMainPopup.SetDelegate(next);
	}
	public void ShowTreasureMainPopup(RES_TreasureIslandJoin msg, Action next = null) {
		// For a join response the show and tutorial steps run only when the main popup is not
		// already active; Init, SetInfo and the delegate are applied either way.
		if (!isTreasureMainPopupShown) {
			treasureMainPopup.transform.parent = LobbyUIControl.instance._anchor;
			treasureMainPopup.ShowPopup(()=>
			                            {
				LobbyUIControl.instance.uiState = UIState.ShipUI;
				LobbyUIControl.instance._topPanel.depth = treasureMainPopup._panel.depth + 3 ;

				//island_tutorial
				int iTutoB = PlayerPrefs.GetInt("island_tutorial_b", 0);
				
				if ( iTutoB == 0 ) {
					LobbyUIControl.instance._popupMgr.ShowTreasureMainTutorialPopup(null);
					PlayerPrefs.SetInt("island_tutorial_b", 1 );
				}
			});
		}
		treasureMainPopup.Init();
		treasureMainPopup.SetInfo(msg);
		treasureMainPopup.SetDelegate(next);
	}
	/// <summary>
	/// Random island response. After the popup is visible the lobby enters ShipUI and a yes/no
	/// dialog offers another random pick of this island type or joining the offered island id.
	/// </summary>
	public void ShowTreasureMainPopup(RES_RandomTreasureIslandsByType msg, Action next = null) {
		Action actionPopupShow = 
			()=> {
			LobbyUIControl.instance.uiState = UIState.ShipUI;
			LobbyUIControl.instance._topPanel.depth = treasureMainPopup._panel.depth + 3 ;
			// The first callback asks for new random islands of the same type, and the second
			// joins msg.islandId. The last two arguments are localization keys for the dialog's
			// buttons.
			LPCommonDialog.ShowYesNo(Localization.Get("lb_treasure_reqrandomstart"), 
			                         ()=>
			{						
				LobbyUIControl.instance.RequestRandomTreasureIslandsByType((int)msg.islandTypeId);			
			}, 
			                         ()=>
			{						
				LobbyUIControl.instance.RequestIslandJoin(msg.islandId);			
			}, "lb_treasure_randomrefresh", "lb_treasure_randomstart");	
		};

		// When the popup is not yet open the dialog waits for the show callback; when it is
		// already open the dialog is shown right away.
		if (!isTreasureMainPopupShown) {
			treasureMainPopup.transform.parent = LobbyUIControl.instance._anchor;
			treasureMainPopup.ShowPopup(actionPopupShow);
		}
		else {
			if(actionPopupShow != null) actionPopupShow();
		}

		// Init, SetInfo and SetDelegate run on every call, replacing the previous island's data
		// and next.
		treasureMainPopup.Init();
		treasureMainPopup.SetInfo(msg);
		treasureMainPopup.SetDelegate(next);
	}
	/// <summary>
	/// Rank popup. Init runs first, and the score, position, leaderboard and last activity map are
	/// applied in the show callback.
	/// </summary>
	public void ShowTreasureRankPopup(int islandType, double curscore, int curPos, List<XDRTreasureIslandRankInfo> leaderBoard, Dictionary<string, uint> membersLastActivityLevelId) {
		treasureRankPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureRankPopup.Init();
		treasureRankPopup.ShowPopup(()=>
		                            {
			treasureRankPopup.SetInfo(islandType, curscore, curPos, leaderBoard, membersLastActivityLevelId);
		});
	}

	/// <summary>
	/// Island end result. The data is applied in the show callback and next is the close delegate.
	/// </summary>
	public void ShowTreasureResultPopup(RES_TreasureIslandEndNotify msg, Action next) {
		treasureResultPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureResultPopup.Init();
		treasureResultPopup.ShowPopup(()=>
		                {
			treasureResultPopup.SetInfo(msg);
		});
		treasureResultPopup.SetDelegate(next);

		// The top panel goes two steps below the result panel so the result draws over it.
		LobbyUIControl.instance._topPanel.depth = treasureResultPopup._panel.depth - 2;
	}
	/// <summary>
	/// Reward info for an island type, with next on close.
	/// </summary>
	public void ShowTreasureRewardInfoPopup(int islandType, Action next = null) {
		treasureRewardInfoPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureRewardInfoPopup.ShowPopup(null);
		treasureRewardInfoPopup.SetInfo(islandType);
		treasureRewardInfoPopup.SetDelegate(next);
	}

	/// <summary>
	/// First island tutorial. The step sequence is registered with the Add calls and then started
	/// by showing the popup with CheckNext as its callback. The next parameter is not used by this
	/// body.
	/// </summary>
	public void ShowTreasureTutorialPopup(Action next) {
		treasureTutorialPopup.transform.parent = LobbyUIControl.instance._anchor;
		// AddInit comes first, before any balloon, move or highlight steps are added.
		treasureTutorialPopup.AddInit();
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_a"), ()=> {treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_aa"), ()=> {treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddMove( new Vector2(0, -200));
		treasureTutorialPopup.AddHighlightOn(new Vector2(0, 305),new Vector2(610, 300));
		
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_b"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_bb"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_bbb"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddHighlightOn(new Vector2(0, 500),new Vector2(500, 120));
		
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_c"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddMove( new Vector2(0f, 0));
		treasureTutorialPopup.AddHighlightOn(new Vector2(0, -481 ),new Vector2(175,185));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_d"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddHighlightOn(new Vector2(162, -481 ),new Vector2(175,185));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_e"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddHighlightOn(new Vector2(-162, -481 ),new Vector2(175,185));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_f"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		
		// CheckNext is the show callback, so the first registered step starts once the popup is
		// shown.
		treasureTutorialPopup.ShowPopup(treasureTutorialPopup.CheckNext);
		// The top panel goes one step below the tutorial panel so the tutorial overlay draws over
		// it.
		LobbyUIControl.instance._topPanel.depth = treasureTutorialPopup._panel.depth - 1;
	}
	/// <summary>
	/// Main popup tutorial, built the same way. Two AddAction steps hand control to
	/// DoTreasureMainTutorialMiddleAction1 and DoTreasureMainTutorialMiddleAction2 partway through.
	/// kNext is not used by this body.
	/// </summary>
	public void ShowTreasureMainTutorialPopup(Action kNext) {
		treasureTutorialPopup.transform.parent = LobbyUIControl.instance._anchor;
		treasureTutorialPopup.AddInit();
		treasureTutorialPopup.AddMove( new Vector2(0, -100));
		treasureTutorialPopup.AddHighlightOn(new Vector2(0, 250),new Vector2(610, 200));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_g"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		
		treasureTutorialPopup.AddHighlightOn(new Vector2(0, 205),new Vector2(610, 130));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_i"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_ii"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		treasureTutorialPopup.AddHighlightOn(new Vector2(162, 229 ),new Vector2(80,80));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_j"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();
		
		treasureTutorialPopup.AddMove( new Vector2(0f, 330));
		treasureTutorialPopup.AddHighlightOn(new Vector2(0, -120),new Vector2(620, 480));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_h"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();});
		treasureTutorialPopup.AddhideBalloon();

		treasureTutorialPopup.AddMove( new Vector2(0, -200));

		treasureTutorialPopup.AddHighlightOn(new Vector2(0,-490), new Vector2(165,165));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_k"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();}); 
		treasureTutorialPopup.AddhideBalloon();
		
		// The first action step opens the rank popup from the main popup and then resumes the
		// tutorial.
		treasureTutorialPopup.AddAction(DoTreasureMainTutorialMiddleAction1);
		
		treasureTutorialPopup.AddMove( new Vector2(0, -340));
		treasureTutorialPopup.AddHighlightOn(new Vector2(0, 150),new Vector2(630, 680));
		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_l"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();}, new Vector2(580, 130));
		treasureTutorialPopup.AddhideBalloon();

		treasureTutorialPopup.AddShowBalloon(Localization.Get("lb_treasure_tutorial_ll"), ()=>{treasureTutorialPopup.ActiveBrownTouchLight();}, new Vector2(580, 130));
		treasureTutorialPopup.AddhideBalloon();

		// The second action step closes the rank popup before the tutorial continues.
		treasureTutorialPopup.AddAction(DoTreasureMainTutorialMiddleAction2);
		
		treasureTutorialPopup.ShowPopup(treasureTutorialPopup.CheckNext);
		LobbyUIControl.instance._topPanel.depth = treasureTutorialPopup._panel.depth - 1;
	}
	
	/// <summary>
	/// Closes the tutorial if it is active, presses the main popup's rank button if the main popup
	/// is active, and then, if the tutorial is no longer active, shows it again and advances it so
	/// it sits over the rank view.
	/// </summary>
	public void DoTreasureMainTutorialMiddleAction1()
	{
		if(isTreasureTutorialPopupShown)
		{
			treasureTutorialPopup.ClosePopup();			
		}		

		// Goes through OnRankButtonClicked, the same path as a tap on the main popup's rank
		// button.
		if(isTreasureMainPopupShown)
		{
			treasureMainPopup.OnRankButtonClicked();
		}

		// Checked again after the close call. If the tutorial is still active, it is not reshown
		// and CheckNext is not called from here.
		if(!isTreasureTutorialPopupShown)
		{
			treasureTutorialPopup.ShowPopup();
			treasureTutorialPopup.CheckNext();
		}
	}

	/// <summary>
	/// Closes the rank popup only if it is active and then advances the tutorial in either case.
	/// </summary>
	public void DoTreasureMainTutorialMiddleAction2()
	{
		if(isTreasureRankPopupShown)
		{
			treasureRankPopup.ClosePopup();			
		}		
		
		treasureTutorialPopup.CheckNext();
	}
}
