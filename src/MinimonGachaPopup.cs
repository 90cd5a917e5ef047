/*
 * Drives the minimon gacha popup. It shows each product's price and event badge from a server
 * ready response, sends draw requests, and plays a coroutine that reveals the drawn minimons. It
 * also runs a looping banner of notices whose thumbnails are cached on disk. A draw goes from
 * RequestMinimonGatcha to the result handler UpdateInfo(RES_V290_MinimonGatcha), which fills
 * _listResult, starts _showGacha and asks for a new ready state; prevType, set when the request is
 * sent, chooses how that result is revealed and which price the once-more button shows. Banner
 * data flows from OnEventInfoList through UpdateEventInfoList, Download and the _Download worker,
 * which calls InitBanner once its queue is empty; after that, Update, OnDragFinished and the
 * GoToPosition overloads move a virtual slot index kept near 15. Init must run before the popup is
 * reused, since it clears results, costs, badges and the one-shot notice-list flag.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class MinimonGachaPopup : LPCommonPopup
{
	/// <summary>
	/// Subfolder under the temporary cache path; each notice gets its own child folder, named by
	/// its sequence number, that holds its downloaded thumbnail.
	/// </summary>
	private const string NOTICE_IMG_PATH	= "notice_imgs";
	/// <summary>
	/// Width in UI units of one banner slot. GoToPosition and GetCurrentIndex center a slot in the
	/// 800-wide clip region set by InitBanner, leaving a side margin of (800 - 505) / 2 = 147.5.
	/// </summary>
	private const int NOTICE_SIZE			= 505;
	/// <summary>
	/// Seconds between automatic banner advances in Update.
	/// </summary>
	private const float BANNER_CHANGE_TIME = 4.0f;

	/// <summary>
	/// Product ids; they match the gatchaId cases in UpdateInfo and are sent as gatchaGoodsId by
	/// RequestMinimonGatcha.
	/// </summary>
	private const int GACHA_TYPE_FRIEND_COIN = 1;
	private const int GACHA_TYPE_RUBY_SINGLE = 2;
	private const int GACHA_TYPE_RUBY_PACKAGE = 3;

	/// <summary>
	/// One queued thumbnail download: the source URL, the notice it belongs to and the file path it
	/// is cached to.
	/// </summary>
	public class ThumbnailInfo
	{
		public string _url;
		public long _llNoticeSeq;
		public string _localPath;
	}

	[SerializeField]
	private UILabel[] _labelNames;
	[SerializeField]
	private UILabel _labelRuby;
	[SerializeField]
	private UILabel _labelCoin;

	[SerializeField]
	private UILabel _labelSingleRubyCost;
	[SerializeField]
	private UILabel _labelPackageRubyCost;
	[SerializeField]
	private UILabel _labelCoinCost;

	[SerializeField]
	private UILabel _labelCostOnceMore;

	[SerializeField]
	private UILabel _labelPrevCostRuby;
	[SerializeField]
	private UILabel _labelPrevCostCoin;
	[SerializeField]
	private UILabel _labelPrevCostOnceMore;
	[SerializeField]
	private UISprite[] _imageCostOnceMore;

	[SerializeField]
	private GameObject _gacha;
	[SerializeField]
	private GameObject _result;

	[SerializeField]
	private GameObject[] _lstBlink;
	[SerializeField]
	private UISprite _ballA;
	[SerializeField]
	private UISprite _ballB;
	[SerializeField]
	private GameObject _light;
	[SerializeField]
	private Animation _animGacha;
	[SerializeField]
	private Animation[] _animResults;

	[SerializeField]
	private UITexture[] _minimons;
	[SerializeField]
	private UISprite[] _bannerDots;
	[SerializeField]
	private GameObject[] _newMinimons;


	[SerializeField]
	private UILabel[] _labelBonuses;

	[SerializeField]
	private UILabel[] _labelSkills;

	[SerializeField]
	private UILabel[] _labelSkillDescs;
	[SerializeField]
	private UIButton _btnClose;
	[SerializeField]
	private UIButton _btnOnceMore;

	[SerializeField]
	private UISprite _starsSingle;
	[SerializeField]
	private UISprite _starsLeft;
	[SerializeField]
	private UISprite _starsRight;
	[SerializeField]
	private GameObject[] _coinEvents;
	[SerializeField]
	private GameObject[] _rubySingleEvents;
	[SerializeField]
	private GameObject[] _rubyPackageEvents;
	[SerializeField]
	private GameObject[] _onceMoreEvents;

	[SerializeField]
	private UILabel _labelPrevRubySingleCost;
	[SerializeField]
	private UILabel _labelPrevRubyPackageCost;
	[SerializeField]
	private UILabel _labelPrevCoinCost;
	[SerializeField]
	private UILabel _labelPrevOnceMoreCost;

	[SerializeField]
	private UILabel _labelGachaResult;

	[SerializeField]
	private GameObject _single;
	[SerializeField]
	private GameObject _double;

	[SerializeField]
	private GameObject[] _effectObjects;
	[SerializeField]
	private GameObject[] _emitters;

	[SerializeField]
	private GameObject _hasNext;
	[SerializeField]
	private GameObject _finished;

	[SerializeField]
	private GameObject _closeButton;


	/// <summary>
	/// Kind of the last request sent. It picks the intro animation and reveal layout in _showGacha,
	/// the once-more labels in UpdateInfo, and what OnButtonRetry repeats.
	/// </summary>
	private int prevType = GACHA_TYPE_FRIEND_COIN;
	/// <summary>
	/// Minimon ids from the latest gacha result, emptied when the reveal ends; while the list is
	/// non-empty, Update stops the banner rotation.
	/// </summary>
	private List<uint> _listResult = new List<uint>();

	#region property

	/// <summary>
	/// Makes UpdateEventInfoList run only once until Init clears this flag.
	/// </summary>
	private bool _eventListInitialized = false;
	/// <summary>
	/// One-shot callback stored by SetGachaDelegate.
	/// </summary>
	private Action _minimonGatchaReadyCompleter;

	/// <summary>
	/// The plain and discounted fields both receive the server's discounted price; the balance
	/// checks and the request body read the plain ones.
	/// </summary>
	private int _coinCost;
	private int _rubySingleCost;
	private int _rubyPackageCost;

	private int _coinDiscountedCost;
	private int _rubySingleDiscountedCost;
	private int _rubyPackageDiscountedCost;

	/// <summary>
	/// Flags from the ready response; a double chance is on when doubleRemainCount is non-zero.
	/// </summary>
	private bool _rubySingleDoubleChance;
	private bool _rubyPackageDoubleChance;
	private bool _coinDoubleChance;

	private bool _rubySingleChanceup;
	private bool _rubyPackageChanceup;
	private bool _coinChanceup;

	public string strRuby
	{
		set
		{
			_labelRuby.text = value;
		}
	}

	public string strCoin
	{
		set
		{
			_labelCoin.text = value;
		}
	}

	public void SetGachaDelegate(Action next)
	{
		_minimonGatchaReadyCompleter = next;
	}

	/// <summary>
	/// Runs the stored callback at most once. It is cleared after the call, so a second call does
	/// nothing until SetGachaDelegate stores another one.
	/// </summary>
	public void DoGatchaReadyCompleter()
	{
		if (_minimonGatchaReadyCompleter != null)
		{
			_minimonGatchaReadyCompleter();
		}
		_minimonGatchaReadyCompleter = null;
	}

	/// <summary>
	/// True when any result has grade 3 or higher; ids not found in game data are skipped. For coin
	/// and single draws it picks the high intro animation, the result sound and the result emitter.
	/// </summary>
	private bool hasEpic
	{
		get
		{
			if (_listResult == null || _listResult.Count == 0)
			{
				return false;
			}

			foreach (uint index in _listResult)
			{
				LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon((int)index);
				if (minimon != null && minimon.grade >= 3)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Same test as hasEpic, but only for the first queued result, which is the one each package
	/// reveal round shows.
	/// </summary>
	private bool isFirstOneEpic
	{
		get
		{
			if (_listResult == null || _listResult.Count == 0)
			{
				return false;
			}
			LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon((int)_listResult[0]);
			if (minimon != null && minimon.grade >= 3)
			{
				return true;
			}
			
			return false;
		}
	}

	#endregion

	#region Notice

	public UIDraggablePanel2 _dragPanel;

	[SerializeField]
	private SpringPanel _spring;

	/// <summary>
	/// Banner slot the carousel is on. It runs past the notice count and is mapped back with
	/// modulo; for example, slot 15 with 3 notices shows notice 0.
	/// </summary>
	private int _curIndex;

	/// <summary>
	/// Set while _Download is draining the queue, so Download does not start a second worker.
	/// </summary>
	private bool _latch;

	/// <summary>
	/// Time since the last banner move; GoToPosition resets it, and so does Update whenever auto
	/// rotation is off.
	/// </summary>
	private float _bannerTime;

	public List<NOTICE_INFO> _listEventInfo = new List<NOTICE_INFO>();

	/// <summary>
	/// Downloads waiting for _Download, keyed by url + "_" + sequence. The sorted list lets the
	/// worker always take entry 0.
	/// </summary>
	private SortedList<string, ThumbnailInfo> _pendingTasks = new SortedList<string, ThumbnailInfo>();
	/// <summary>
	/// Decoded thumbnails keyed by URL, read by the banner items that InitBanner builds.
	/// </summary>
	private Dictionary<string, Texture2D> _thumbnailStored = new Dictionary<string, Texture2D>();

	#endregion

	/// <summary>
	/// Drag end picks the next banner slot. The close button goes through
	/// OnClosePopupButtonClicked, which returns to the machine view when results are showing.
	/// </summary>
	public void Start()
	{
		_dragPanel.onDragFinished = OnDragFinished;
		EventDelegate.Set(_btnClose.onClick, new EventDelegate.Callback(OnClosePopupButtonClicked));
	}
	void OnDisable()
	{
		// Deactivation stops the worker coroutine, so the next Download call must be able to start it again.
		_latch = false;
	}

	private void OnDestroy()
	{
		_labelNames = null;
		_labelRuby = null;
		_labelCoin = null;
		_labelSingleRubyCost = null;
		_labelPackageRubyCost = null;
		_labelCoinCost = null;
		_labelCostOnceMore = null;
		_labelPrevCostRuby = null;
		_labelPrevCostCoin = null;
		_labelPrevCostOnceMore = null;
		_imageCostOnceMore = null;

		_gacha = null;
		_result = null;
		_lstBlink = null;
		_ballA = null;
		_ballB = null;
		_light = null;
		_animGacha = null;
		_animResults = null;

		_minimons = null;
		_newMinimons = null;

		_labelBonuses = null;
		_labelSkills = null;
		_labelSkillDescs = null;

		_btnClose = null;
		_btnOnceMore = null;

		_starsSingle = null;
		_starsLeft = null;
		_starsRight = null;
		_coinEvents = null;
		_rubySingleEvents = null;
		_rubyPackageEvents = null;
		_onceMoreEvents = null;

		_labelPrevRubySingleCost = null;
		_labelPrevCoinCost = null;
		_labelPrevOnceMoreCost = null;

		_labelGachaResult = null;

		_single = null;
		_double = null;

		_effectObjects = null;
		_emitters = null;

		_hasNext = null;
		_finished = null;

		_closeButton = null;

		_minimonGatchaReadyCompleter = null;

		if (_listResult != null)
		{
			_listResult.Clear();
			_listResult = null;
		}

		if (_pendingTasks != null)
		{
			_pendingTasks.Clear();
			_pendingTasks = null;
		}

		if (_thumbnailStored != null)
		{
			_thumbnailStored.Clear();
			_thumbnailStored = null;
		}

		if (_listEventInfo != null)
		{
			_listEventInfo.Clear();
			_listEventInfo = null;
		}
		_dragPanel = null;
		base.OnDestroy();
	}

	/// <summary>
	/// Removes every item from the banner list; Init and InitBanner call this before rebuilding.
	/// </summary>
	public void DestroyItem()
	{
		_dragPanel.RemoveAll();
	}

	/// <summary>
	/// Returns the popup to its machine view with empty result slots, zero costs, no event badges
	/// and no banner items, and lets UpdateEventInfoList run again.
	/// </summary>
	public void Init()
	{
		foreach (GameObject objBlink in _lstBlink)
		{
			objBlink.SetActive(false);
		}

		_gacha.SetActive(true);
		_result.SetActive(false);
		_light.SetActive(false);

		_single.SetActive(false);
		_double.SetActive(false);

		foreach (GameObject newImage in _newMinimons)
		{
			newImage.SetActive(false);
		}

		_animGacha.Stop();

		foreach (UITexture minimon in _minimons)
		{
			minimon.mainTexture = null;
		}

		foreach (UILabel lable in _labelBonuses)
		{
			lable.text = string.Empty;
		}

		foreach (UILabel lable in _labelSkillDescs)
		{
			lable.text = string.Empty;
		}

		foreach (UISprite _banner in _bannerDots)
		{
			_banner.gameObject.SetActive(false);
		}

		_listResult.Clear();
		_listEventInfo.Clear();

		_coinCost = 0;
		_rubySingleCost = 0;
		_rubyPackageCost = 0;

		_coinDiscountedCost = 0;
		_rubySingleDiscountedCost = 0;
		_rubyPackageDiscountedCost = 0;

		_rubySingleDoubleChance = false;
		_rubyPackageDoubleChance = false;
		_coinDoubleChance = false;

		_rubySingleChanceup = false;
		_rubyPackageChanceup = false;
		_coinChanceup = false;

		_eventListInitialized = false;
		// StopCoroutine by name stops only coroutines started by name, which is how ShowBlink and
		// UpdateInfo start these two.
		StopCoroutine("_showBlinks");
		StopCoroutine("_showGacha");

		ResetEffect();
		DestroyItem();
	}

	/// <summary>
	/// Hides all result effects and particle emitters. Init calls this, and so does every path that
	/// leaves or restarts a reveal.
	/// </summary>
	private void ResetEffect()
	{
		foreach (GameObject objEffect in _effectObjects)
		{
			objEffect.SetActive(false);
		}

		foreach (GameObject objEmitter in _emitters)
		{
			objEmitter.SetActive(false);
		}
	}

	/// <summary>
	/// Full refresh from a ready response. Init clears everything first, so costs and badges come
	/// only from this message; then the balance labels are filled.
	/// </summary>
	public void SetInfo(RES_V290_MinimonGatchaReady msg)
	{
		Init();
		UpdateInfo(msg);

		_labelRuby.text = LPCommon.instance.ruby.ToString();
		_labelCoin.text = LPCommon.instance.friendCoin.ToString();
	}

	/// <summary>
	/// Reads each product's price and event flags from the ready response, then shows at most one
	/// badge per product. Products whose gatchaId is missing from _dicGachaInfo, or is not 1 to 3,
	/// are ignored and keep their previous values.
	/// </summary>
	public void UpdateInfo(RES_V290_MinimonGatchaReady msg)
	{
		Logger.Log("RES_V290_MinimonGatchaReady");
		foreach (uint gatchaGoodsId in msg.gatchaGoodsStat.Keys)
		{
			XDRMinimonGatchaGoods minimonGachaGood = msg.gatchaGoodsStat[gatchaGoodsId];
			var gatchaID = (int)minimonGachaGood.gatchaId;

			if (LPGameData.instance._dicGachaInfo.ContainsKey(gatchaID))
			{
				switch (gatchaID)
				{
				case 1:
					_coinCost = (int)minimonGachaGood.discountedPrice;
					_coinDiscountedCost = (int)minimonGachaGood.discountedPrice;
					_coinDoubleChance = minimonGachaGood.doubleRemainCount != 0 ? true : false;
					_coinChanceup = minimonGachaGood.isChanceUp;
					break;

				case 2:
					_rubySingleCost = (int)minimonGachaGood.discountedPrice;
					_rubySingleDiscountedCost= (int)minimonGachaGood.discountedPrice;
					_rubySingleDoubleChance = minimonGachaGood.doubleRemainCount != 0 ? true : false;
					_rubySingleChanceup = minimonGachaGood.isChanceUp;
					break;

				case 3:
					_rubyPackageCost = (int)minimonGachaGood.discountedPrice;
					_rubyPackageDiscountedCost = (int)minimonGachaGood.discountedPrice;
					_rubyPackageDoubleChance = minimonGachaGood.doubleRemainCount != 0 ? true : false;
					_rubyPackageChanceup = minimonGachaGood.isChanceUp;
					break;

				default:
					break;
				}
				Logger.Log("discountedPrice = " + minimonGachaGood.discountedPrice + ", doubleRemainCount = " + minimonGachaGood.doubleRemainCount + ", gatchaGoodsId = " + minimonGachaGood.gatchaId + ", isChanceUp = " + minimonGachaGood.isChanceUp);
			}
		}

		// When any double flag differs from the shared sale master, the master is updated, an open
		// minimon list popup refreshes its event view, and the sale info is recalculated. If
		// nothing changed, this step is skipped.
		if (LPGameData.instance._minimonSaleMaster.rubySingleDoubleFlag != _rubySingleDoubleChance ||
		    LPGameData.instance._minimonSaleMaster.rubyPackageDoubleFlag != _rubyPackageDoubleChance ||
		    LPGameData.instance._minimonSaleMaster.coinDoubleFlag != _coinDoubleChance)
		{
			LPGameData.instance._minimonSaleMaster.rubyPackageDoubleFlag = _rubyPackageDoubleChance;
			LPGameData.instance._minimonSaleMaster.rubySingleDoubleFlag = _rubySingleDoubleChance;
			LPGameData.instance._minimonSaleMaster.coinDoubleFlag = _coinDoubleChance;

			if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown)
			{
				LobbyUIControl.instance._popupMgr.minimonListPopup.UpdateEvent();
			}
			LPGameData.instance.UpdateMinimonSaleInfo();
		}

		Logger.Log("UpdateEvent");
		// All badges start hidden so that only the one chosen below stays on.
		foreach (GameObject gameObj in _coinEvents)
		{
			gameObj.SetActive(false);
		}
		foreach (GameObject gameObj in _rubySingleEvents)
		{
			gameObj.SetActive(false);
		}
		foreach (GameObject gameObj in _rubyPackageEvents)
		{
			gameObj.SetActive(false);
		}
		foreach (GameObject gameObj in _onceMoreEvents)
		{
			gameObj.SetActive(false);
		}

		// Badge priority per product: double chance (slot 2), then a price that differs from the
		// base price in _dicGachaInfo (slot 1), then chance up (slot 0). For example, a coin
		// product with both a double chance and a discount shows only slot 2.
		if (_coinDoubleChance)
		{
			_coinEvents [2].SetActive(true);
		}
		else if(_coinDiscountedCost != LPGameData.instance._dicGachaInfo[1]._coin)
		{
			_coinEvents [1].SetActive(true);
		}
		else if (_coinChanceup)
		{
			_coinEvents [0].SetActive(true);
		}

		if (_rubySingleDoubleChance)
		{
			_rubySingleEvents [2].SetActive(true);
		}
		else if (_rubySingleDiscountedCost != LPGameData.instance._dicGachaInfo[2]._ruby)
		{
			_rubySingleEvents [1].SetActive(true);
		}
		else if (_rubySingleChanceup)
		{
			_rubySingleEvents [0].SetActive(true);
		}

		if (_rubyPackageDoubleChance)
		{
			_rubyPackageEvents [2].SetActive(true);
		}
		else if (_rubyPackageDiscountedCost != LPGameData.instance._dicGachaInfo[3]._ruby)
		{
			_rubyPackageEvents [1].SetActive(true);
		}
		else if (_rubyPackageChanceup)
		{
			_rubyPackageEvents [0].SetActive(true);
		}

		// The "prev" labels show the base price and the others the price actually charged; for
		// example, a base of 10 rubies discounted to 8 shows X10 and X8.
		_labelPrevRubyPackageCost.text = String.Format("X{0}", LPGameData.instance._dicGachaInfo[3]._ruby);
		_labelPrevRubySingleCost.text = String.Format("X{0}", LPGameData.instance._dicGachaInfo[2]._ruby);
		_labelPrevCoinCost.text = String.Format("X{0}", LPGameData.instance._dicGachaInfo[1]._coin);

		_labelPackageRubyCost.text = String.Format("X{0}", _rubyPackageDiscountedCost);
		_labelSingleRubyCost.text = String.Format("X{0}", _rubySingleDiscountedCost);
		_labelCoinCost.text = String.Format("X{0}", _coinDiscountedCost);

		// The once-more button repeats prevType, so it copies that product's badge choice and both
		// of its price labels.
		switch (prevType)
		{
		case GACHA_TYPE_FRIEND_COIN:
			if (_coinDoubleChance)
			{
				_onceMoreEvents [2].SetActive(true);
			}
			else if(_coinDiscountedCost != LPGameData.instance._dicGachaInfo[1]._coin)
			{
				_onceMoreEvents [1].SetActive(true);
			}
			else if (_coinChanceup)
			{
				_onceMoreEvents [0].SetActive(true);
			}
			_labelPrevOnceMoreCost.text = _labelPrevCoinCost.text;
			_labelCostOnceMore.text = _labelCoinCost.text;
			break;

		case GACHA_TYPE_RUBY_SINGLE:
			if (_rubySingleDoubleChance)
			{
				_onceMoreEvents [2].SetActive(true);
			}
			else if (_rubySingleDiscountedCost != LPGameData.instance._dicGachaInfo[2]._ruby)
			{
				_onceMoreEvents [1].SetActive(true);
			}
			else if (_rubySingleChanceup)
			{
				_onceMoreEvents [0].SetActive(true);
			}
			_labelPrevOnceMoreCost.text = _labelPrevRubySingleCost.text;
			_labelCostOnceMore.text = _labelSingleRubyCost.text;
			break;

		case GACHA_TYPE_RUBY_PACKAGE:
			if (_rubyPackageDoubleChance)
			{
				_onceMoreEvents [2].SetActive(true);
			}
			else if (_rubyPackageDiscountedCost != LPGameData.instance._dicGachaInfo[3]._ruby)
			{
				_onceMoreEvents [1].SetActive(true);
			}
			else if (_rubyPackageChanceup)
			{
				_onceMoreEvents [0].SetActive(true);
			}
			_labelPrevOnceMoreCost.text = _labelPrevRubyPackageCost.text;
			_labelCostOnceMore.text = _labelPackageRubyCost.text;
			break;
		}
	}

	/// <summary>
	/// Restarts the blink sequence from the beginning instead of running two at once.
	/// </summary>
	public void ShowBlink()
	{
		StopCoroutine("_showBlinks");
		StartCoroutine("_showBlinks");
	}

	/// <summary>
	/// Fills result slot pos (0 single, 1 left, 2 right) with minimon index and returns whether to
	/// mark it new. An unknown id gets placeholder texts and image, hides its stars and changes the
	/// result header text.
	/// </summary>
	private bool SetMinimon(int pos, uint index)
	{
		bool found = true;
		LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon((int)index);
		if (minimon == null)
		{
			Logger.Log("Can't find minimon : " + index);
			found = false;
		}

		// Both ball sprites get the same random color; only _ballA gets a random rotation.
		switch(UnityEngine.Random.Range(0, 4))
		{
		case 0:
			_ballA.spriteName = "MinimonGacha_BallBlue";
			_ballB.spriteName = "MinimonGacha_BallBlue";
			break;
		case 1:
			_ballA.spriteName = "MinimonGacha_BallGreen";
			_ballB.spriteName = "MinimonGacha_BallGreen";
			break;
		case 2:
			_ballA.spriteName = "MinimonGacha_BallPurple";
			_ballB.spriteName = "MinimonGacha_BallPurple";
			break;
		case 3:
			_ballA.spriteName = "MinimonGacha_BallRed";
			_ballB.spriteName = "MinimonGacha_BallRed";
			break;
		case 4:
			_ballA.spriteName = "MinimonGacha_BallYellow";
			_ballB.spriteName = "MinimonGacha_BallYellow";
			break;
		default:
			_ballA.spriteName = "MinimonGacha_BallBlue";
			_ballB.spriteName = "MinimonGacha_BallBlue";
			break;
		}

		_ballA.transform.localEulerAngles = new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(0, 360));
		UISprite stars = null;
		if (pos == 0)
		{
			stars = _starsSingle;
		}
		else if (pos == 1)
		{
			stars = _starsLeft;
		}
		else if (pos == 2)
		{
			stars = _starsRight;
		}

		if (found)
		{
			LPGameData.instance.SetMinimonGrade((int)index, stars, LPGameData.GradeSize.Large);
			_labelNames[pos].text = Localization.Get(minimon.name);
			_minimons[pos].mainTexture = LPGameData.instance.GetMinimonTexture(minimon.prefabName + "_Big");
			_minimons[pos].MakePixelPerfect();

			string bonusDesc = minimon.GetBonusDesc();
			string skillDesc = minimon.GetFirstSkillDesc(LPGameData.MinimonDescType.Gacha);

			_labelBonuses[pos].text = String.Format("[FEFE80]{0}:[FFFFFF]{1}", Localization.Get("lobby_minimon_score"), bonusDesc);
			_labelSkills[pos].text = String.Format("[FEFE80]{0}:", Localization.Get("lobby_minimon_skill"));
			_labelSkillDescs[pos].text = skillDesc;
		}
		else
		{
			stars.gameObject.SetActive(false);
			_labelNames[pos].text = Localization.Get("lb_minimon_undefined");
			_minimons[pos].mainTexture = LPGameData.instance.GetMinimonTexture("m_000_Big");
			_minimons[pos].MakePixelPerfect();

			_labelBonuses[pos].text = String.Format("[FEFE80]{0}:[FFFFFF]{1}", Localization.Get("lobby_minimon_score"), Localization.Get("lb_minimon_undefined"));
			_labelSkills[pos].text = String.Format("[FEFE80]{0}:", Localization.Get("lobby_minimon_skill"));
			_labelSkillDescs[pos].text = Localization.Get("lb_minimon_undefined");

			_labelGachaResult.text = Localization.Get("lobby_minimon_result_update");

		}

		// Number of copies of this id in the current result list.
		int count = 0;
		foreach (uint eachIndex in _listResult)
		{
			if (eachIndex == index)
			{
				++count;
			}
		}

		// A minimon counts as new when the owned stack is no larger than its copies in this
		// result; for example, stackCount 2 with the same id drawn twice gives 2 - 2 = 0, so it is
		// new. When there are duplicates, only the left slot (pos 1) can be marked, so a pair
		// shows a single new tag.
		bool isNew = minimon!=null ? minimon.stackCount - count <= 0 : false;
		Logger.Log("isNew = " + isNew + ", count = " + count + ", index = " + index);
		Logger.Log("result = " + (count == 1 ? isNew : pos == 1 && isNew));
		return count == 1 ? isNew : pos == 1 && isNew;
	}

	/// <summary>
	/// Handles a draw result: stores the ids, applies collection rewards and starts the reveal. It
	/// always asks for a fresh ready state, so prices and badges reflect the draw.
	/// </summary>
	public void UpdateInfo(RES_V290_MinimonGatcha msg)
	{
		Logger.Log("MinimonGachaPopup : UpdateInfo " + msg.minimonIdList.Count);

		_listResult.Clear();
		if (msg.minimonIdList.Count > 0)
		{
			_listResult.AddRange(msg.minimonIdList);

			foreach (uint index in _listResult)
			{
				LPGameData.instance.UpdateMinimonCollectionReward((int)index);
			}

			// With more than two results (a package), the first id with the highest grade moves to
			// the end, and the package reveal, which shows index 0 and then removes it, shows that
			// id last. For example, [5, 9, 7] with grades 1, 3, 3 becomes [5, 7, 9]. If no id is
			// found in game data, maxGrade stays 0 and the order is kept.
			if (_listResult.Count > 2)
			{
				int maxGrade = 0;
				uint maxIndex = 0;
				foreach (uint index in _listResult)
				{
					LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon((int)index);
					if (minimon!=null)
					{
						if (minimon.grade > maxGrade)
						{
							maxGrade = minimon.grade;
							maxIndex = index;
						}
					}
				}

				if (maxGrade > 0)
				{
					_listResult.Remove(maxIndex);
					_listResult.Add(maxIndex);
				}
			}


			StartCoroutine("_showGacha");
		}
		else
		{
			Logger.LogError("RES_V250_MinimonGatchaRoulette.minimonIdList.Count is zero.");
		}

		ReqMinimonGatchaReady();
	}

	/// <summary>
	/// Input stays off from here; other code turns it back on, such as the end of _showGacha.
	/// </summary>
	public void ReqMinimonGatchaReady()
	{
		LobbyUIControl.instance.SetEnableInput(false);
		REQ_V290_MinimonGatchaReady req = new REQ_V290_MinimonGatchaReady();
		NetworkController.instance.HttpAsyncCall(req, false);
	}

	/// <summary>
	/// Sizes the three labels of slot pos to their text and places them as a block centered on the
	/// slot, with the bonus line above the skill line. Take a bonus label 200x20, a skill label 60
	/// wide and a description 100x20: totalWidth is max(200, 160) = 200 and totalHeight is 45, so
	/// in integer math the bonus label sits at x 0, y (45 - 20) / 2 - 2 = 10.
	/// </summary>
	private void UpdateSkill(int pos)
	{
		_labelBonuses[pos].AssumeNaturalSize();
		_labelSkills[pos].AssumeNaturalSize();
		_labelSkillDescs[pos].AssumeNaturalSize();

		int widthSkill = _labelSkills[pos].width + _labelSkillDescs[pos].width;
		int totalWidth = Mathf.Max(_labelBonuses[pos].width, widthSkill);
		int totalHeight = _labelBonuses[pos].height + _labelSkillDescs[pos].height + 5;

		_labelBonuses[pos].transform.localPosition = new Vector2((_labelBonuses[pos].width - totalWidth) / 2, (totalHeight - _labelBonuses[pos].height) / 2 - 2);
		_labelSkills[pos].transform.localPosition = new Vector2((_labelSkills[pos].width - totalWidth) / 2, _labelSkillDescs[pos].height - (totalHeight + _labelSkills[pos].height) / 2 - 2);
		_labelSkillDescs[pos].transform.localPosition = new Vector2(_labelSkills[pos].width - totalWidth / 2, (_labelSkillDescs[pos].height - totalHeight) / 2 - 2);
	}

	/// <summary>
	/// Hides every blink object, then shows them one by one. The waits add up: the first appears
	/// after 0.25 s, the second after 0.75 s and the third after 1.5 s.
	/// </summary>
	private IEnumerator _showBlinks()
	{
		for (int i = 0; i < _lstBlink.Length; i++)
		{
			_lstBlink[i].SetActive(false);
		}

		for (int i = 0; i < _lstBlink.Length; i++)
		{
			yield return new WaitForSeconds(0.25f + i * 0.25f);
			_lstBlink[i].SetActive(true);
		}
		yield return null;
	}

	/// <summary>
	/// Reveal sequence. Input is turned off at the start and back on at the end, or when a package
	/// reveal pauses between results.
	/// </summary>
	private IEnumerator _showGacha()
	{
		int count = _listResult.Count;
		if (count == 0)
		{
			Logger.Log("has no Minimon");
			yield break;
		}

		LobbyUIControl.instance.SetEnableInput(false);

		yield return null;

		foreach (GameObject newImage in _newMinimons)
		{
			newImage.SetActive(false);
		}

		// The intro animation runs only when coming from the machine view; later package rounds
		// begin with the result panel already active and skip it.
		if (_result.activeSelf ==false)
		{
			_light.SetActive(true);

			// Package draws use the multi animation; other draws use the high one when any result
			// is epic. Emitter 0 is turned on for those two and off again after the short wait
			// below.
			if (prevType == GACHA_TYPE_RUBY_PACKAGE)
			{
				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA6_START);
				_animGacha.Play("minimon_gacha_multi");
				yield return new WaitForSeconds(_animGacha["minimon_gacha_multi"].length);
				_emitters[0].SetActive(true);
			}
			else if (hasEpic)
			{
				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA3_START);
				_animGacha.Play("minimon_gacha_high");
				yield return new WaitForSeconds(_animGacha["minimon_gacha_high"].length);
				_emitters[0].SetActive(true);
			}
			else
			{
				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA2_START);
				_animGacha.Play("minimon_gacha");
				yield return new WaitForSeconds(_animGacha["minimon_gacha"].length);
			}

			yield return null;

			_animGacha.Stop();
		}

		yield return new WaitForSeconds(0.2f);

		_emitters[0].SetActive(false);

		// Result slots are squashed before the panels swap, so their scale animations start from
		// nothing.
		_animResults [0].transform.localScale = Vector3.zero;

		_animResults [1].transform.localScale = new Vector3(-144.0f, 0.0f, 0.0f);
		_animResults [2].transform.localScale = new Vector3(144.0f, 0.0f, 0.0f);

		_animResults [3].gameObject.SetActive(false);

		yield return null;

		_light.SetActive(false);
		_gacha.SetActive(false);
		_result.SetActive(true);

		_hasNext.SetActive(false);
		_finished.SetActive(false);

		_emitters[1].SetActive(false);

		_labelGachaResult.text = Localization.Get("lobby_minimon_result_desc");
		
		// Coin and single ruby draws show one or two results at once; with more than two, no slot
		// is filled but the reveal still finishes.
		if (prevType == GACHA_TYPE_FRIEND_COIN || prevType == GACHA_TYPE_RUBY_SINGLE)
		{
			if (_listResult.Count == 1)
			{
				_single.SetActive(true);
				_double.SetActive(false);

				// SetMinimon runs before one frame is yielded, so the labels already hold their
				// new text when UpdateSkill measures them.
				bool isNew = SetMinimon(0, _listResult[0]);
				yield return null;

				UpdateSkill(0);

				_animResults [3].gameObject.SetActive(true);

				_animResults [0].Play("result_scale");
				_animResults [3].Play("result_high_single");

				if (hasEpic)
				{
					Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA3_RESULT);
				}
				else
				{
					Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA2_RESULT);
				}

				yield return new WaitForSeconds(_animResults[0]["result_scale"].length);

				_animResults [0].Stop();

				if (isNew)
				{
					Speaker.instance.Play(SoundTags.IG_FX_MINIMON_NEW);
					_newMinimons[0].SetActive(true);
				}
			}
			else if (_listResult.Count == 2)
			{
				_single.SetActive(false);
				_double.SetActive(true);

				bool isLeftNew = SetMinimon(1, _listResult[0]);
				bool isRightNew = SetMinimon(2, _listResult[1]);
				yield return null;

				UpdateSkill(1);
				UpdateSkill(2);

				_animResults [3].gameObject.SetActive(true);

				_animResults [3].Play("result_high_double");
				_animResults [1].Play("result_scale");

				if (hasEpic)
				{
					Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA3_RESULT);
				}
				else
				{
					Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA2_RESULT);
				}

				// The right slot starts 0.3 s after the left one, for a staggered pop.
				yield return new WaitForSeconds(0.3f);

				_animResults [2].Play("result_scale");

				yield return new WaitForSeconds(_animResults[2]["result_scale"].length);

				_animResults [1].Stop();
				_animResults [2].Stop();
				// Left and right slots are set back to unit scale after their animations stop.
				_animResults[1].transform.localScale = Vector3.one;
				_animResults[2].transform.localScale = Vector3.one;

				if (isLeftNew || isRightNew)
				{
					Speaker.instance.Play(SoundTags.IG_FX_MINIMON_NEW);
				}

				if (isLeftNew)
				{
					_newMinimons[1].SetActive(true);
				}

				if (isRightNew)
				{
					_newMinimons[2].SetActive(true);
				}
			}

			if (hasEpic)
			{
				_emitters[1].SetActive(true);
			}

			_hasNext.SetActive(false);
			_finished.SetActive(true);
		}
		else if(prevType == GACHA_TYPE_RUBY_PACKAGE)
		{
			_single.SetActive(true);
			_double.SetActive(false);

			bool isNew = SetMinimon(0, _listResult[0]);
			yield return null;
			
			UpdateSkill(0);
			
			_animResults [3].gameObject.SetActive(true);
			
			_animResults [0].Play("result_scale");
			_animResults [3].Play("result_high_single");

			if (isFirstOneEpic)
			{
				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA3_RESULT);
			}
			else
			{
				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA2_RESULT);
			}

			yield return new WaitForSeconds(_animResults[0]["result_scale"].length);
			
			_animResults [0].Stop();
			
			if (isNew)
			{
				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_NEW);
				_newMinimons[0].SetActive(true);
			}

			if (isFirstOneEpic)
			{
				_emitters[1].SetActive(true);
			}

			_listResult.RemoveAt(0);
			_hasNext.SetActive(true);
			_finished.SetActive(false);

			// If results remain, the list is kept and the coroutine ends early with the close
			// button hidden, so OnNextButtonClicked can start the next round. After the last
			// result, the list is empty and the close button comes back.
			if (_listResult.Count > 0)
			{
				_closeButton.SetActive(false);
				LobbyUIControl.instance.SetEnableInput(true);
				yield break;
			}
			else
			{
				_closeButton.SetActive(true);
			}
		}
		// End of the reveal: the result list is emptied, which also lets Update resume banner
		// rotation.
		_listResult.Clear();
		LobbyUIControl.instance.SetEnableInput(true);
	}

	/// <summary>
	/// Button handlers ignore presses while a request is in flight.
	/// </summary>
	public void OnButtonFriendCoin()
	{
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}
		RequestMinimonGatcha(GACHA_TYPE_FRIEND_COIN);
	}

	public void OnButtonSingleRuby()
	{
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}
		RequestMinimonGatcha(GACHA_TYPE_RUBY_SINGLE);
	}

	public void OnButtonPackageRuby()
	{
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}
		RequestMinimonGatcha(GACHA_TYPE_RUBY_PACKAGE);
	}

	public void OnButtonRetry()
	{
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}
		RequestMinimonGatcha(prevType);
	}

	/// <summary>
	/// Plays the confirm sound and turns input off; nothing here turns it back on.
	/// </summary>
	public void OnButtonPlaySound()
	{
		Logger.Log("OnButtonPlaySound");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LobbyUIControl.instance.SetEnableInput(false);
	}

	/// <summary>
	/// If package results are still queued, effects are reset and the next round starts. Otherwise
	/// the view goes back to the machine, the banner is resynced and the blinks replay.
	/// </summary>
	public void OnNextButtonClicked()
	{
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		if (_listResult.Count > 0)
		{
			ResetEffect();
			StartCoroutine("_showGacha");
		}
		else
		{
			LobbyUIControl.instance.SetEnableInput(true);

			_gacha.SetActive(true);
			_result.SetActive(false);
			UpdatePosition();
			ShowBlink();

			ResetEffect();
		}
	}

	/// <summary>
	/// From the machine view, this closes the popup and sets the lobby state: None when the minimon
	/// list popup is still open, otherwise TopNBottom. From the result view, it only returns to the
	/// machine view.
	/// </summary>
	public void OnClosePopupButtonClicked()
	{
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		if (_gacha.activeSelf)
		{
			base.OnClosePopupButtonClicked();

			if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown)
			{
				LobbyUIControl.instance.uiState = UIState.None;
			}
			else
			{
				LobbyUIControl.instance.uiState = UIState.TopNBottom;
			}
		}
		else
		{
			LobbyUIControl.instance.SetEnableInput(true);

			_gacha.SetActive(true);
			_result.SetActive(false);
			UpdatePosition();
			ShowBlink();

			ResetEffect();
		}
	}
		
	/// <summary>
	/// Sends a draw request of the given type. A non-zero mailID skips the balance checks.
	/// Otherwise, a shortage shows a dialog and nothing is sent; the ruby dialog also offers the
	/// shop.
	/// </summary>
	public void RequestMinimonGatcha(int type, int mailID = 0)
	{
		if (mailID == 0)
		{
			if(type == GACHA_TYPE_FRIEND_COIN)
			{
				if (LPCommon.instance.friendCoin < _coinCost)
				{
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"));
					return;
				}
			}
			else if(type == GACHA_TYPE_RUBY_SINGLE)
			{
				if (LPCommon.instance.ruby < _rubySingleCost)
				{
					LPCommonDialog.ShowOkay(
						Localization.Get("lobby_shortage_of_ruby"),
						OnRubyShopButtonClicked
					);
					return;
				}
			}
			else if(type == GACHA_TYPE_RUBY_PACKAGE)
			{
				if (LPCommon.instance.ruby < _rubyPackageCost)
				{
					LPCommonDialog.ShowOkay(
						Localization.Get("lobby_shortage_of_ruby"),
						OnRubyShopButtonClicked
					);
					return;
				}
			}
		}

		REQ_V290_MinimonGatcha req = new REQ_V290_MinimonGatcha();
		req.gatchaGoodsId = (uint)type;
		req.mailSeq = mailID;
		Logger.Log("reqMinimonGatcha.gatchaGoodsId  = " + type);
		switch(type)
		{
		case GACHA_TYPE_FRIEND_COIN:
			req.needRuby = 0;
			req.needCoin = (uint)_coinCost;
			req.isDouble = _coinDoubleChance;
			req.isChance = _coinChanceup;

			// Sets the once-more button's icon and cost to the product being bought now.
			_imageCostOnceMore[0].spriteName = "freindcoin_bonusmessage";
			_imageCostOnceMore [0].width = 60;
			_imageCostOnceMore [0].height = 61;
			_imageCostOnceMore [1].spriteName = "freindcoin_bonusmessage";
			_labelPrevCostOnceMore.text = _coinCost.ToString();
			break;
		case GACHA_TYPE_RUBY_SINGLE:
			req.needRuby = (uint)_rubySingleCost;
			req.needCoin = 0;
			req.isDouble = _rubySingleDoubleChance;
			req.isChance = _rubySingleChanceup;

			_imageCostOnceMore[0].spriteName = "basic_ui_board_bt_icon_ruby";
			_imageCostOnceMore [0].width = 60;
			_imageCostOnceMore [0].height = 61;
			_imageCostOnceMore [1].spriteName = "basic_ui_board_bt_icon_ruby";
			_labelPrevCostOnceMore.text = _rubySingleCost.ToString();
			break;
		case GACHA_TYPE_RUBY_PACKAGE:
			req.needRuby = (uint)_rubyPackageCost;
			req.needCoin = 0;
			req.isDouble = _rubyPackageDoubleChance;
			req.isChance = _rubyPackageChanceup;

			_imageCostOnceMore[0].spriteName = "basic_ui_board_bt_icon_ruby";
			_imageCostOnceMore [0].width = 60;
			_imageCostOnceMore [0].height = 61;
			_imageCostOnceMore [1].spriteName = "basic_ui_board_bt_icon_ruby";
			_labelPrevCostOnceMore.text = _rubyPackageCost.ToString();
			break;
		}
		NetworkController.instance.HttpAsyncCall(req, false);
		// prevType changes only after a request is sent, so a blocked request leaves the retry and
		// reveal settings as they were.
		prevType = type;
	}

	public void OnRubyShopButtonClicked()
	{
		if (LobbyUIControl.instance)
		{
			LobbyUIControl.instance.OnRubyShopButtonClicked();
		}
	}

	/// <summary>
	/// Opens the help board for the coin gacha.
	/// </summary>
	public void OnCoinButtonClicked()
	{
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_coin_gacha", Localization.Get("lobby_help"));
	}


	/// <summary>
	/// Keeps at most five notices, one per banner dot, and deletes cached thumbnail folders whose
	/// names match no kept notice's sequence number. It runs once until Init resets the flag; later
	/// calls leave the old list in place.
	/// </summary>
	public void UpdateEventInfoList(List<NOTICE_INFO> list)
	{
		Logger.Log("UpdateEventInfoList  : " + list.Count);
		if (_eventListInitialized)
		{
			return;
		}
		_eventListInitialized = true;

		_listEventInfo.Clear();
		_listEventInfo.AddRange(list);
		if (_listEventInfo.Count > 5)
		{
			_listEventInfo.RemoveRange(5, _listEventInfo.Count - 5);
		}

		DirectoryInfo dirInfo = new DirectoryInfo(Application.temporaryCachePath + "/" + NOTICE_IMG_PATH);
		if (dirInfo.Exists)
		{
			DirectoryInfo[] dirsInfo = dirInfo.GetDirectories();
			for (int i = 0; i < dirsInfo.Length; ++i)
			{
				Logger.Log(dirsInfo[i].FullName);
				Logger.Log(dirsInfo[i].Name);

				bool found = false;
				for (int idx = 0; idx < _listEventInfo.Count; ++idx)
				{
					if (_listEventInfo[idx].llNoticeSeq.ToString() == dirsInfo[i].Name)
					{
						found = true;
						break;
					}
				}

				if (found == false)
				{
					dirsInfo[i].Delete(true);
				}
			}
		}
		else
		{
			dirInfo.Create();
		}
	}

	/// <summary>
	/// Clears the in-memory thumbnails, updates the notice list and queues a download for each
	/// notice; InitBanner runs when the worker has drained the queue.
	/// </summary>
	public void OnEventInfoList(RES_NoticeInfoList msg)
	{
		_thumbnailStored.Clear();
		UpdateEventInfoList(msg.noticeInfoList);
		foreach (var each in _listEventInfo)
		{
			Download(each.llNoticeSeq, each.thumbnailImageURL, InitBanner);
		}
	}

	/// <summary>
	/// Shows one dot per notice. From two dots upward they are 20 units apart and centered at x -5;
	/// for example, three notices use -25, -5 and 15. A single dot sits at 0.
	/// </summary>
	private void InitBannerDots()
	{
		switch (_listEventInfo.Count)
		{
		case 0:
			_bannerDots[0].gameObject.SetActive(false);
			_bannerDots[1].gameObject.SetActive(false);
			_bannerDots[2].gameObject.SetActive(false);
			_bannerDots[3].gameObject.SetActive(false);
			_bannerDots[4].gameObject.SetActive(false);
			break;
		case 1:
			_bannerDots[0].gameObject.SetActive(true);
			_bannerDots[0].transform.localPosition = new Vector2(0f, 0f);
			_bannerDots[1].gameObject.SetActive(false);
			_bannerDots[2].gameObject.SetActive(false);
			_bannerDots[3].gameObject.SetActive(false);
			_bannerDots[4].gameObject.SetActive(false);
			break;
		case 2:
			_bannerDots[0].gameObject.SetActive(true);
			_bannerDots[0].transform.localPosition = new Vector2(-15f, 0f);
			_bannerDots[1].gameObject.SetActive(true);
			_bannerDots[1].transform.localPosition = new Vector2(5f, 0f);
			_bannerDots[2].gameObject.SetActive(false);
			_bannerDots[3].gameObject.SetActive(false);
			_bannerDots[4].gameObject.SetActive(false);
			break;
		case 3:
			_bannerDots[0].gameObject.SetActive(true);
			_bannerDots[0].transform.localPosition = new Vector2(-25f, 0f);
			_bannerDots[1].gameObject.SetActive(true);
			_bannerDots[1].transform.localPosition = new Vector2(-5f, 0f);
			_bannerDots[2].gameObject.SetActive(true);
			_bannerDots[2].transform.localPosition = new Vector2(15f, 0f);
			_bannerDots[3].gameObject.SetActive(false);
			_bannerDots[4].gameObject.SetActive(false);
			break;
		case 4:
			_bannerDots[0].gameObject.SetActive(true);
			_bannerDots[0].transform.localPosition = new Vector2(-35f, 0f);
			_bannerDots[1].gameObject.SetActive(true);
			_bannerDots[1].transform.localPosition = new Vector2(-15f, 0f);
			_bannerDots[2].gameObject.SetActive(true);
			_bannerDots[2].transform.localPosition = new Vector2(5f, 0f);
			_bannerDots[3].gameObject.SetActive(true);
			_bannerDots[3].transform.localPosition = new Vector2(25f, 0f);
			_bannerDots[4].gameObject.SetActive(false);
			break;
		case 5:
			_bannerDots[0].gameObject.SetActive(true);
			_bannerDots[0].transform.localPosition = new Vector2(-45f, 0f);
			_bannerDots[1].gameObject.SetActive(true);
			_bannerDots[1].transform.localPosition = new Vector2(-25f, 0f);
			_bannerDots[2].gameObject.SetActive(true);
			_bannerDots[2].transform.localPosition = new Vector2(-5f, 0f);
			_bannerDots[3].gameObject.SetActive(true);
			_bannerDots[3].transform.localPosition = new Vector2(15f, 0f);
			_bannerDots[4].gameObject.SetActive(true);
			_bannerDots[4].transform.localPosition = new Vector2(35f, 0f);
			break;
		}
	}

	/// <summary>
	/// Shows the dot for the current notice at full alpha and dims the others to 0.3; for example,
	/// slot 16 with three notices gives 16 % 3 = 1, the second dot.
	/// </summary>
	private void UpdateBannerDots()
	{
		if (_listEventInfo.Count == 0)
		{
			return;
		}

		int index = _curIndex % _listEventInfo.Count;

		switch (index)
		{
		case 0:
			_bannerDots[0].color = new Color(1f, 1f, 1f, 1f);
			_bannerDots[1].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[2].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[3].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[4].color = new Color(1f, 1f, 1f, 0.3f);
			break;
		case 1:
			_bannerDots[0].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[1].color = new Color(1f, 1f, 1f, 1f);
			_bannerDots[2].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[3].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[4].color = new Color(1f, 1f, 1f, 0.3f);
			break;
		case 2:
			_bannerDots[0].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[1].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[2].color = new Color(1f, 1f, 1f, 1f);
			_bannerDots[3].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[4].color = new Color(1f, 1f, 1f, 0.3f);
			break;
		case 3:
			_bannerDots[0].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[1].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[2].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[3].color = new Color(1f, 1f, 1f, 1f);
			_bannerDots[4].color = new Color(1f, 1f, 1f, 0.3f);
			break;
		case 4:
			_bannerDots[0].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[1].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[2].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[3].color = new Color(1f, 1f, 1f, 0.3f);
			_bannerDots[4].color = new Color(1f, 1f, 1f, 1f);
			break;
		}
	}

	/// <summary>
	/// Rebuilds the banner list one depth above the popup's panel. With more than one notice, it
	/// builds 30 slots in an 800-wide clip, each showing notice index % count, and one frame later
	/// jumps to slot 15 so there is room to scroll in both directions. Otherwise it builds one slot
	/// per notice in a 505-wide clip, and Update does not rotate it.
	/// </summary>
	public void InitBanner()
	{
		Logger.Log("InitBanner");
		InitBannerDots();

		DestroyItem();

		_dragPanel.panel.depth = _panel.depth + 1;

		_dragPanel.transform.localPosition = new Vector3(0.0f, 0.0f);
		_dragPanel.panel.clipOffset = new Vector2(0.0f, 0.0f);
		if (_listEventInfo.Count > 1)
		{
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.z = 800;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
			_dragPanel.Init(
				30, (LPUIListItem item, int index)=>{
					index = index % _listEventInfo.Count;
					EventInfoListItem _item = (EventInfoListItem)item;
					NOTICE_INFO info = _listEventInfo [index];
					info.noticeInfoType = 2;
					var thumbnailImageURL = info.thumbnailImageURL;
					// A notice whose thumbnail has not loaded yet gets a null texture.
					if (_thumbnailStored.ContainsKey(thumbnailImageURL))
					{
						_item.SetInfo(info, _thumbnailStored[thumbnailImageURL]);
					}
					else
					{
						_item.SetInfo(info, null);
					}
				}
				);
			StartCoroutine(_delay(1.0f, ()=>{
				GoToPosition(15, UpdatePosition);
			}));
		}
		else
		{
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.z = NOTICE_SIZE;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
			_dragPanel.Init(
				_listEventInfo.Count, (LPUIListItem item, int index)=>{
					index = index % _listEventInfo.Count;
					EventInfoListItem _item = (EventInfoListItem)item;
					NOTICE_INFO info = _listEventInfo [index];
					info.noticeInfoType = 2;
					var thumbnailImageURL = info.thumbnailImageURL;
					if (_thumbnailStored.ContainsKey(thumbnailImageURL))
					{
						_item.SetInfo(info, _thumbnailStored[thumbnailImageURL]);
					}
					else
					{
						_item.SetInfo(info, null);
					}
				}
				);
		}
	}

	/// <summary>
	/// Yields one frame, then calls next.
	/// </summary>
	private IEnumerator _delay(float delay, Action next)
	{
		yield return null;

		if (next != null)
		{
			next();
		}
	}

	/// <summary>
	/// Queues the thumbnail at url for notice llNoticeSeq, cached in the notice's own folder under
	/// the last segment of the URL. URLs already decoded and keys already queued are skipped, and a
	/// worker is started only when none holds the latch.
	/// </summary>
	public void Download(long llNoticeSeq, string url, Action next)
	{
		string _fileName = url.Substring(url.LastIndexOf("/") + 1);
		Logger.Log("fileName =  " + _fileName);
		string temporaryCachePath = Application.temporaryCachePath + "/" + NOTICE_IMG_PATH;
		string _dirName = temporaryCachePath + "/" + llNoticeSeq.ToString();
		DirectoryInfo dirInfo = new DirectoryInfo(_dirName);
		if (dirInfo.Exists == false)
		{
			dirInfo.Create();
		}
		string _localPath = _dirName + "/" + _fileName;

		if (_thumbnailStored.ContainsKey(url))
		{
			Logger.Log("_thumbnailStored already has url : " + url);
			return;
		}

		var key = url + "_" + llNoticeSeq.ToString();
		if (_pendingTasks.ContainsKey(key))
		{
			Logger.Log("_pendingTasks already has key : " + key);
			return;
		}

		ThumbnailInfo info = new ThumbnailInfo();
		info._llNoticeSeq = llNoticeSeq;
		info._localPath = _localPath;
		info._url = url;
		_pendingTasks[key] = info;
		// Several calls in one frame may each start a worker. The first yield in _Download lets
		// the first worker take the latch, and the others then exit, so only the first call's next
		// callback runs.
		if (_latch == false)
		{
			StartCoroutine("_Download", next);
		}
	}

	/// <summary>
	/// Removes a queued download; returns false when it was not queued or the worker has already
	/// taken it.
	/// </summary>
	public bool CancelDownload(string url, long llNoticeSeq)
	{
		Logger.Log("CancelDownload");
		try
		{
			var key = url + "_" + llNoticeSeq.ToString();
			return _pendingTasks.Remove(key);
		}
		catch (Exception e)
		{
			Logger.LogWarning(e.Message);
			Logger.LogError(e.StackTrace);
		}
		return false;
	}

	/// <summary>
	/// Drains the queue one entry at a time, removing each entry before working on it, so failures
	/// are not retried. A cached file is decoded first; if it cannot be decoded, it is deleted and
	/// the entry is dropped without a fetch. Otherwise the URL is fetched, and on success the bytes
	/// are decoded, written to the cache path and stored.
	/// </summary>
	private IEnumerator _Download(Action next)
	{
		yield return null;

		if (_latch)
		{
			yield break;
		}

		_latch = true;
		while (_pendingTasks.Count > 0)
		{
			var info = _pendingTasks.Values [0];
			var key = _pendingTasks.Keys [0];
			var url = info._url;
			var localPath = info._localPath;
			_pendingTasks.Remove(key);
			Logger.Log("url : " + url);
			try
			{
				if (File.Exists(localPath))
				{
					byte[] thebytes = File.ReadAllBytes(localPath);
					Texture2D tex = new Texture2D(1,1, TextureFormat.RGB565, false);
					if (tex.LoadImage(thebytes))
					{
						Logger.Log("File.Exists : " + localPath);
						if (_thumbnailStored.ContainsKey(url))
						{
							_thumbnailStored[url] = tex;
						}
						else
						{
							_thumbnailStored.Add(url, tex);
						}
					}
					else
					{
						Logger.Log("LoadImage has failed");
						UnityEngine.Object.Destroy(tex);
						File.Delete(localPath);
					}
					continue;
				}
			}
			catch (Exception e)
			{
				Logger.LogWarning(e.Message);
				Logger.LogError(e.StackTrace);
				continue;
			}

			WWW www = new WWW(url);
			yield return www;

			// A fetch counts as a success only with empty error text and full progress; anything
			// else is only logged.
			if ((www.error == null || www.error == string.Empty) && www.progress == 1.0f)
			{
				try
				{
					Texture2D tex = new Texture2D(1,1, TextureFormat.RGB565, false);
					if (tex.LoadImage(www.bytes))
					{
						File.WriteAllBytes(localPath, www.bytes);
						Logger.Log("LoadImage has accomplished");
						if (_thumbnailStored.ContainsKey(url))
						{
							_thumbnailStored[url] = tex;
						}
						else
						{
							_thumbnailStored.Add(url, tex);
						}
					}
					else
					{
						Logger.Log("LoadImage has failed");
						UnityEngine.Object.Destroy(tex);
					}

				}
				catch (Exception e)
				{
					Logger.LogWarning(e.Message);
					Logger.LogError(e.StackTrace);
				}
			}
			else
			{
				Logger.Log("www.error = " + www.error);
			}

			www.Dispose();

		}
		// The latch is released and next runs only after the queue is empty, so the banner is
		// built once for the whole batch.
		_latch = false;

		if (next != null)
		{
			next();
		}
	}

	/// <summary>
	/// Negative horizontal momentum (a drag to the left) moves to the next slot, positive momentum
	/// to the previous one, and zero springs back to the current slot. Momentum is zeroed so the
	/// panel does not keep drifting.
	/// </summary>
	public void OnDragFinished()
	{
		Speaker.instance.Play(SoundTags.IG_FX_RIFFLE);
		float momentumX = _dragPanel.currentMomentum.x;
		_dragPanel.currentMomentum = Vector3.zero;
		if (momentumX < 0.0f)
		{
			_curIndex = _curIndex + 1;
		}
		else if (momentumX > 0.0f)
		{
			_curIndex = _curIndex - 1;
		}
		GoToPosition(_curIndex, 10.0f, AdjustPosition);
	}

	/// <summary>
	/// Auto rotation runs only while the machine view is visible, the spring is not enabled, there
	/// are several notices and no reveal is active. Every 4 s it advances one slot, keeping any
	/// time past 4 s for the next step. The drag panel is disabled on the frame it advances and
	/// whenever rotation is off.
	/// </summary>
	void Update()
	{
		if (_gacha.gameObject.activeInHierarchy && !_spring.enabled && _listEventInfo.Count > 1 && _listResult.Count == 0)
		{
			_bannerTime = _bannerTime + Time.deltaTime;
			if (_bannerTime > BANNER_CHANGE_TIME)
			{
				_dragPanel.enabled = false;
				_bannerTime -= BANNER_CHANGE_TIME;
				_curIndex = _curIndex + 1;
				GoToPosition(_curIndex, 10.0f, AdjustPosition);
			}
			else
			{
				_dragPanel.enabled = true;
			}
		}
		else
		{
			_dragPanel.enabled = false;
			_bannerTime = 0f;
		}
	}

	/// <summary>
	/// Keeps the slot near 15, inside the 30 built slots, by jumping 2 * count slots, which shows
	/// the same notice. For example, with 3 notices, slot 8 is below 9 and becomes 14, and 8 % 3 =
	/// 14 % 3 = 2; this jump is instant.
	/// </summary>
	private void AdjustPosition()
	{
		int size = _listEventInfo.Count;
		int thresh = size*2;
		if (_curIndex < 15 - thresh)
		{
			_curIndex += thresh;
		}
		else if (_curIndex > 15 + thresh)
		{
			_curIndex -= thresh;
		}
		GoToPosition(_curIndex, UpdatePosition);
	}

	/// <summary>
	/// While the spring moves the panel, the list repositions its items every frame.
	/// </summary>
	private void LateUpdate()
	{
		if (_spring.enabled)
		{
			_dragPanel.UpdateCurrentPosition();
		}
	}

	/// <summary>
	/// Jumps instantly to slot index and resets the rotation timer. Slot n's x is -505 * n + 147.5
	/// before rounding, so slot 15 is near -7427.5. The clip offset is set to the negated x so the
	/// visible window follows the content.
	/// </summary>
	public void GoToPosition(int index, Action next = null)
	{
		_bannerTime = 0f;
		_curIndex = index;
		Vector3 pos = _dragPanel.transform.localPosition;
		float _tmp = -NOTICE_SIZE * index + (800 - NOTICE_SIZE) / 2.0f;
		float dist = Mathf.Abs(pos.x - _tmp);
		pos.x = Mathf.Round(_tmp);
		pos.y = Mathf.Round(pos.y);
		_dragPanel.transform.localPosition = pos;
		pos.x = -pos.x;
		_dragPanel.panel.clipOffset = pos;

		if (next != null)
		{
			next();
		}
		next = null;
	}

	/// <summary>
	/// Moves to slot index by spring at the given strength if it is more than 10 units away, or by
	/// snapping otherwise; either way, UpdatePosition runs before next. Unlike the other overload,
	/// it changes neither _curIndex nor the timer.
	/// </summary>
	public void GoToPosition(int index, float strength, Action next = null)
	{
		Vector3 pos = _dragPanel.transform.localPosition;
		float _tmp = -NOTICE_SIZE * index + (800 - NOTICE_SIZE) / 2.0f;
		float dist = Mathf.Abs(pos.x - _tmp);
		pos.x = Mathf.Round(_tmp);
		pos.y = Mathf.Round(pos.y);
		if (dist > 10.0f)
		{
			SpringPanel.Begin(_dragPanel.gameObject, pos, strength, delegate()
				{
					UpdatePosition();
					if (next != null)
					{
						next();
					}
					next = null;
				});
		}
		else
		{
			_dragPanel.transform.localPosition = pos;
			UpdatePosition();

			if (next != null)
			{
				next();
			}
			next = null;
		}
	}

	/// <summary>
	/// Maps the clip offset back to a notice index clamped to 0..count-1; returns -1 when there is
	/// no panel or no notice.
	/// </summary>
	public int GetCurrentIndex()
	{
		if (_dragPanel == null || _listEventInfo == null || _listEventInfo.Count == 0)
		{
			return -1;
		}

		int index = (int) ((_dragPanel.panel.clipOffset.x + NOTICE_SIZE/2 - (800 - NOTICE_SIZE)/2.0) / (double)NOTICE_SIZE);
		index = Mathf.Clamp(index, 0, _listEventInfo.Count - 1);
		return index;
	}

	/// <summary>
	/// Syncs the list items to the panel position and refreshes the dots.
	/// </summary>
	public void UpdatePosition()
	{
		_dragPanel.UpdateCurrentPosition();
		UpdateBannerDots();
	}

}
