using UnityEngine;
using System;
using System.Collections.Generic;
using LGUnity;
using LGCUnity;
using MiniJSON;

/// <summary>
/// The game's bridge to the platform SDK: login and the server's user verify, friends, profiles, messages, boards, billing and NELO logs.
/// </summary>
public class LineSDKController : MonoBehaviour
{
	public string _CDNAddress = string.Empty;
	public string _serverZone = string.Empty;
	public bool _loadAllFriendInfo = false;
	public bool _loadGameFriendInfo = false;
	public bool _lockPurchaseInput = false;

	private string _country = string.Empty;
	private Dictionary<string, Action<List<LPUser>>> _userRequests = new Dictionary<string, Action<List<LPUser>>>();
	private Dictionary<string, Action<bool>> _serviceActions = new Dictionary<string, Action<bool>>();

	private static LineSDKController _instance = null;
	public static LineSDKController instance
	{
		get	{	return _instance;	}
	}

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		LGUnityPlugin.Answer answer;
		while ((answer = LGUnityPlugin.Poll()) != null)
		{
			OnLGUnityListener(answer);
		}
	}

	public void InitLineSDK()
	{
		LGUnityPlugin.Init(GameInfo.ApplicationId);
	}

	public void LineLogin()
	{
		LGUnityPlugin.Login();
	}

	public void LeadLineLogin()
	{
		LGUnityPlugin.LeadLineLogin();
	}

	public void LineLogout()
	{
		LPCommon.instance.lineLogin = false;
		LGUnityPlugin.DeleteAuthInfo();
	}

	public void RequestLineFriends()
	{
		_loadAllFriendInfo = false;
		_loadGameFriendInfo = false;
		_userRequests[LGUnityPlugin.RequestFriends(false)] = (users) =>
		{
			_loadAllFriendInfo = true;
			OnFriendsLoaded(LPGameData.instance._lstInviteFriends, users);
		};
		_userRequests[LGUnityPlugin.RequestFriends(true)] = (users) =>
		{
			_loadGameFriendInfo = true;
			OnFriendsLoaded(LPGameData.instance._lstGameFriends, users);
		};
	}

	void OnFriendsLoaded(List<string> lstMid, List<LPUser> users)
	{
		lstMid.Clear();
		foreach (LPUser user in users)
		{
			LPGameData.instance._dicFriendsInfo[user._mid] = user;
			lstMid.Add(user._mid);
		}
		if (_loadAllFriendInfo && _loadGameFriendInfo)
		{
			// Friends who do not play yet are the ones to invite.
			LPGameData.instance._lstInviteFriends.RemoveAll(LPGameData.instance._lstGameFriends.Contains);
			LPPopupController.instance.DownloadResources();
		}
	}

	/// <summary>
	/// Asks for the profiles of other players; they go to the island users when the answer for the returned key comes.
	/// </summary>
	public string RequestUserProfile(List<string> lstMid)
	{
		string requestKey = LGUnityPlugin.RequestProfiles(lstMid);
		_userRequests[requestKey] = (users) =>
		{
			foreach (LPUser user in users)
			{
				LPGameData.instance._dicIslandUserInfo[user._mid] = user;
			}
		};
		return requestKey;
	}

	public void AddServiceAction(string requestKey, Action<bool> action)
	{
		_serviceActions[requestKey] = action;
	}

	public void SendLineMessage(string templateId, string nick, List<string> lstMid, string param = null)
	{
		LGUnityPlugin.SendMessage(templateId, lstMid, param == null ? new string[] { nick } : new string[] { nick, param });
	}

	public void ShowBoard(string category)
	{
		LGUnityPlugin.ShowBoard(category);
	}

	public void ShowBoardWithTermId(string termId, string title)
	{
		LGUnityPlugin.ShowBoardWithTermId(termId, title);
	}

	/// <summary>
	/// Reserves the product on the game server; its answer (OnPurchaseReserve) starts the billing through RequestPurchase.
	/// </summary>
	public void PurchaseReserve(string productID)
	{
		// A purchase already under way keeps the input locked until its answer unlocks it.
		if (_lockPurchaseInput)
		{
			return;
		}
		_lockPurchaseInput = true;

		REQ_PurchaseReserve req = new REQ_PurchaseReserve();
		req.userNo = LPCommon.instance.user._number;
		req.productId = productID;
		req.location = _country;
		req.currency = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "JPY" : "USD";
		NetworkController.instance.HttpAsyncCall(req);
	}

	public void RequestPurchase(RES_PurchaseReserve msg)
	{
		_lockPurchaseInput = true;
		LGUnityPlugin.Purchase(msg.orderId, msg.productId, msg.price, msg.currency);
	}

	public void UnlockPurchaseInput()
	{
		_lockPurchaseInput = false;
	}

	public void RequestAggregatedInfo(bool bShow)
	{
		LGUnityPlugin.RequestAggregatedInfo(bShow);
	}

	public void SendNeloLog(string name, string message, int level, int errCode, Dictionary<string, string> fields = null)
	{
		Nelo.SendLog(level, name, message, errCode, fields);
	}

	void OnLGUnityListener(LGUnityPlugin.Answer answer)
	{
		Logger.Log("LGUnity " + (LGUnityCommand)answer.command + " : " + (LGUnityStatus)answer.status + " " + answer.json);
		Dictionary<string, object> data = Json.Deserialize(answer.json) as Dictionary<string, object>;
		bool success = (LGUnityStatus)answer.status == LGUnityStatus.LGUNITY_LISTENER_STAT_SUCCESS;

		switch ((LGUnityCommand)answer.command)
		{
		case LGUnityCommand.LGUNITY_LISTENER_COMMAND_INIT:
			if (!success)
			{
				LPCommonDialog.ShowOkay(Localization.Get("cm_error_login_fail"), InitLineSDK, InitLineSDK);
				return;
			}
			_CDNAddress = (string)data["cdn"];
			_serverZone = (string)data["zone"];
			Intro.instance.ShowLoginButton();
			Intro.instance.StartCoroutine(Intro.instance.SetLoadingState());
			break;

		case LGUnityCommand.LGUNITY_LISTENER_COMMAND_LOGIN:
			if ((LGUnityStatus)answer.status == LGUnityStatus.LGUNITY_LISTENER_STAT_LOGIN_CANCEL)
			{
				Intro.instance.ShowLoginButton();
				Intro.instance.StartCoroutine(Intro.instance.SetLoadingState());
				return;
			}
			if (!success)
			{
				LPCommonDialog.ShowOkay(Localization.Get("cm_error_login_fail"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
				return;
			}
			UserVerify(data);
			break;

		case LGUnityCommand.LGUNITY_LISTENER_COMMAND_LEAD_LINE_LOGIN:
			// The guest account is now linked: the game logs in again from the start as a LINE user.
			if (success)
			{
				LPCommon.instance.GotoLogin();
			}
			break;

		case LGUnityCommand.LGUNITY_LISTENER_COMMAND_LAN:
			// A failed answer stores no users; the friend lists then stay empty and the game goes on.
			Action<List<LPUser>> store;
			if (_userRequests.TryGetValue(answer.key, out store))
			{
				_userRequests.Remove(answer.key);
				store(success ? ReadUsers(data) : new List<LPUser>());
			}
			Action<bool> action;
			if (_serviceActions.TryGetValue(answer.key, out action))
			{
				_serviceActions.Remove(answer.key);
				action(success);
			}
			break;

		case LGUnityCommand.LGUNITY_LISTENER_COMMAND_BILLING:
			if (!success)
			{
				// Unpaid: the server is not asked for a result, and the player may buy again.
				UnlockPurchaseInput();
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null);
				SendNeloLog("BILLING " + data["productId"], ((LGUnityError)answer.error).ToString(), (int)NELO2_LOG_LEVEL.ERROR, answer.error);
				return;
			}
			REQ_V280_PurchaseResult req = new REQ_V280_PurchaseResult();
			req.userNo = LPCommon.instance.user._number;
			req.orderId = (string)data["orderId"];
			req.purchasedProductId = (string)data["productId"];
			NetworkController.instance.HttpAsyncCall(req);
			break;
		}
	}

	/// <summary>
	/// Keeps the logged-in user and asks the game server to verify it; OnUserVerify goes on to the friends and the download.
	/// </summary>
	void UserVerify(Dictionary<string, object> data)
	{
		bool lineLogin = Convert.ToInt32(data["loginType"]) == (int)LoginType.LT_LINE;
		LPCommon.instance.user._profile = ReadUser(data);
		LPCommon.instance.lineLogin = lineLogin;
		_country = (string)data["country"];
		// A guest has no friends to wait for.
		_loadAllFriendInfo = !lineLogin;
		_loadGameFriendInfo = !lineLogin;

		LPCommon.loadingState = LOADING_STATE.CONNECTSERVER;
		Intro.instance.StartCoroutine(Intro.instance.SetLoadingState());

		string[] version = NetworkController.instance._clientVersion.Split('.');
		REQ_V120_UserVerify req = new REQ_V120_UserVerify();
		req.strMid = LPCommon.instance.user._profile._mid;
		req.loginType = (byte)(lineLogin ? LoginType.LT_LINE : LoginType.LT_GUEST);
		req.strNick = LPCommon.instance.user._profile._nick;
		req.strAccessToken = (string)data["accessToken"];
		req.strAppId = GameInfo.ApplicationId;
		req.strCountryCode = _country;
		req.strAcceptLanguage = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "ja" : "en";
		req.strVerifyToken = (string)data["verifyToken"];
		req.osType = (sbyte)(Application.platform == RuntimePlatform.IPhonePlayer ? OsType.OS_IOS : OsType.OS_ANDROID);
		req.majorNo = sbyte.Parse(version[0]);
		req.minorNo = sbyte.Parse(version[1]);
		req.buildNo = sbyte.Parse(version[2]);
		NetworkController.instance.HttpAsyncCall(req);
	}

	List<LPUser> ReadUsers(Dictionary<string, object> data)
	{
		List<LPUser> users = new List<LPUser>();
		foreach (object item in (List<object>)data["users"])
		{
			users.Add(ReadUser((Dictionary<string, object>)item));
		}
		return users;
	}

	LPUser ReadUser(Dictionary<string, object> item)
	{
		LPUser user = new LPUser();
		user._mid = (string)item["mid"];
		user._nick = (string)item["nick"];
		user._photo = (string)item["photo"];
		return user;
	}
}
