/*
 * A persistent singleton receives each decoded server response from NetworkController. It routes
 * the response to the OnXxx method, in any part of this partial class, whose single parameter type
 * equals the response's runtime type. Handlers are found once by reflection, and a handler
 * returning IEnumerator is started as a coroutine. Callers can park a one-shot step under the
 * expected response name with AddNextOnRes; the handler fires it through CheckNextOnRes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using XDR;

/// <summary>
/// The singleton and the dispatch of each response to its OnXxx handler in the other parts.
/// </summary>
public partial class LPPopupController : MonoBehaviour
{
	private static LPPopupController _instance = null;
	/// <summary>
	/// Static and built on the first response, so every instance shares one map from message class
	/// to handler.
	/// </summary>
	private static Dictionary<Type, MethodInfo> _handlers = null;

	private string _reserveProductID = string.Empty;
	/// <summary>
	/// One pending step per response name: a second AddNextOnRes for the same request replaces the
	/// first.
	/// </summary>
	private Dictionary<string, Action<IMessage>> _nextOnRes = new Dictionary<string, Action<IMessage>>();

	public static LPPopupController instance
	{
		get { return _instance; }
	}

	private LobbyUIControl _lobbyUIControl
	{
		get { return LobbyUIControl.instance; }
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		// The last controller to wake becomes the instance.
		_instance = this;
	}

	/// <summary>
	/// Runs the handler whose parameter is the response's class.
	/// </summary>
	public void OnResponse(IMessage msg)
	{
		if (_handlers == null)
		{
			_handlers = new Dictionary<Type, MethodInfo>();
			foreach (MethodInfo method in typeof(LPPopupController).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] parameters = method.GetParameters();
				// Lookup later uses msg.GetType() exactly, so a message whose class only derives
				// from a handler's parameter type finds no handler. If two On methods take the
				// same type, whichever GetMethods lists later is kept.
				if (method.Name.StartsWith("On") && parameters.Length == 1 && typeof(IMessage).IsAssignableFrom(parameters[0].ParameterType))
				{
					_handlers[parameters[0].ParameterType] = method;
				}
			}
		}
		MethodInfo handler;
		if (!_handlers.TryGetValue(msg.GetType(), out handler))
		{
			Logger.LogWarning("LPPopupController no handler for " + msg.GetName());
			return;
		}
		// Invoke wraps a handler's exception in TargetInvocationException; NetworkController
		// catches it per message.
		object result = handler.Invoke(this, new object[] { msg });
		if (result is IEnumerator)
		{
			StartCoroutine((IEnumerator)result);
		}
	}

	/// <summary>
	/// Keeps a step to run once, when the handler of the request's response calls CheckNextOnRes.
	/// </summary>
	public void AddNextOnRes(IMessage req, Action<IMessage> next)
	{
		// The first four characters of the request's name are replaced by "RES_", e.g. a request
		// named REQ_A waits for RES_A.
		_nextOnRes["RES_" + req.GetName().Substring(4)] = next;
	}

	public void CheckNextOnRes(IMessage res)
	{
		Action<IMessage> next;
		if (_nextOnRes.TryGetValue(res.GetName(), out next))
		{
			// Removed before the call, so the step runs once, and a step it adds again for the
			// same name is kept.
			_nextOnRes.Remove(res.GetName());
			next(res);
		}
	}

	public void RemoveNextOnRes(IMessage res)
	{
		_nextOnRes.Remove(res.GetName());
	}

	/// <summary>
	/// Each running event's plan: the seasonal ones show their lobby button.
	/// </summary>
	private void OnEventDataSync(RES_V170_EventDataSync msg)
	{
		// Each key is an event name and each value its plan; only known events get a lobby button,
		// and unknown ones are only stored.
		foreach (KeyValuePair<string, string> pair in msg.eventStatus)
		{
			switch (pair.Key)
			{
			case "CHRISTMAS":
				NewLobbyControl.instance.AddChristmasButton(pair.Key, pair.Value);
				break;
			case "LUCKY_BAG":
				NewLobbyControl.instance.AddLuckyBagButton(pair.Key, pair.Value);
				break;
			case "COLLECT_MINIMON":
				NewLobbyControl.instance.AddCollectMinimonButton(pair.Key, pair.Value);
				break;
			case "COLLECTION_EVENT":
				NewLobbyControl.instance.AddCollectionEventButton(pair.Key, pair.Value);
				break;
			case "VALENTAIN":
				NewLobbyControl.instance.AddValentainButton(pair.Key, pair.Value);
				break;
			case "EVENT_STAGE":
				// Open while playable, then the result image until the end.
				LPGameData.instance.AddEventPlan(pair.Key, pair.Value);
				if (LPGameData.instance.isEventOngoing(pair.Key))
					NewLobbyControl.instance.AddEventStageButton(LPGameData.instance.isEventPlayable(pair.Key));
				break;
			case "COMPETITION":
				LPGameData.instance.AddEventPlan(pair.Key, pair.Value);
				if (LPGameData.instance.isEventOngoing(pair.Key))
				{
					LPGameData.EventPlan plan = LPGameData.instance.GetEventPlan(pair.Key);
					// The stored plan's stamps go on as one "start,end" string.
					LPGameData.instance.UpdateCompetitionPeriod(plan.startStamp + "," + plan.endStamp);
					NewLobbyControl.instance.AddCompetitionButton();
				}
				break;
			default:
				LPGameData.instance.AddEventPlan(pair.Key, pair.Value);
				break;
			}
		}
		// Set after every pair is handled, so code waiting on it sees all event buttons already
		// added.
		NewLobbyControl.instance.isEventDataSyncReady = true;
	}

	public void DownloadResources()
	{
		Intro.instance.DownloadResources();
	}
}
