/*
 * A request is written by its own Save, wrapped with client details in a RequestModel, and posted
 * as JSON by a coroutine. The JSON ResponseModel's byte streams are then each decoded by their
 * leading id into a message object and passed in order to LPPopupController.OnResponse. A static
 * counter tracks requests in flight for isWaitingForResponse. ToJson and FromJson map public
 * fields by name, with byte arrays carried as Base64.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using MiniJSON;
using XDR;

/// <summary>
/// Sends each request inside the RequestModel envelope over HTTP to the game server, and hands each
/// message of the ResponseModel that comes back to its LPPopupController handler.
/// </summary>
public class NetworkController : MonoBehaviour
{
	public string _serverAddress = string.Empty;
	public string _clientVersion = "1.0.0";

	private static NetworkController _instance = null;
	/// <summary>
	/// Static and reset in Awake; raised before each post and lowered as soon as its WWW finishes,
	/// error or not.
	/// </summary>
	private static int _waitingCount = 0;
	private static Dictionary<int, Type> _messageTypes = null;
	/// <summary>
	/// Per instance; the first request gets txid 1.
	/// </summary>
	private long _txid = 0;

	public static NetworkController instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// True while any request is waiting for its response.
	/// </summary>
	public static bool isWaitingForResponse
	{
		get { return _waitingCount > 0; }
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		_instance = this;
		_waitingCount = 0;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void HttpAsyncCall(IMessage msg, bool bIndicator = false, bool bCallbackwhenServerError = false, bool bBlockInput = false, bool bTest = false)
	{
		// Runs as a coroutine on this object, so it stops if this object's GameObject is
		// destroyed.
		StartCoroutine(Send(msg, bCallbackwhenServerError));
	}

	private IEnumerator Send(IMessage msg, bool bCallbackwhenServerError)
	{
		_waitingCount++;
		WWW www = new WWW(_serverAddress, MakeRequest(msg), new Dictionary<string, string>() { { "Content-Type", "application/json" } });
		yield return www;
		// Lowered before the handlers run, so they already see isWaitingForResponse false when
		// this was the only request.
		_waitingCount--;

		if (!string.IsNullOrEmpty(www.error))
		{
			Logger.LogError("NetworkController " + msg.GetName() + " : " + www.error);
			// Without the error callback, the player is offered to send the request again.
			if (!bCallbackwhenServerError)
			{
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), () => {
					// OK sends the same message object again, and MakeRequest gives it a new txid.
					HttpAsyncCall(msg, false, bCallbackwhenServerError);
				});
			}
			yield break;
		}

		ResponseModel response = new ResponseModel();
		if (!FromJson(www.text, response))
		{
			Logger.LogError("NetworkController " + msg.GetName() + " : invalid response");
			yield break;
		}
		// errorCode is compared as text; a nonzero code is only logged, and the streams are still
		// handled.
		if (response.errorCode != "0")
		{
			Logger.LogError("NetworkController " + msg.GetName() + " : " + response.errorCode + " " + response.errorMessage);
		}
		foreach (byte[] stream in response.arrStream)
		{
			IMessage res = ReadMessage(stream);
			// Unity's bool operator counts a destroyed controller as missing too, and the messages
			// are then dropped.
			if (res == null || !LPPopupController.instance)
			{
				continue;
			}
			// A handler that fails doesn't keep the other messages from theirs.
			try
			{
				LPPopupController.instance.OnResponse(res);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	private byte[] MakeRequest(IMessage msg)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(ms);
		// The message body is written first and becomes request.streams.
		msg.Save(writer);
		writer.Flush();

		// _clientVersion needs three dot-separated parts, each fitting an sbyte (-128 to 127):
		// "1.0.0" gives 1, 0, 0, while "1.200.0" throws OverflowException.
		string[] version = _clientVersion.Split('.');
		RequestModel request = new RequestModel();
		request.id = msg.GetName();
		request.os = (sbyte)Application.platform;
		request.major = sbyte.Parse(version[0]);
		request.minor = sbyte.Parse(version[1]);
		request.build = sbyte.Parse(version[2]);
		request.countryCode = PlayerPrefs.GetString("LPLanguage", string.Empty);
		// userNo is 0 when there is no LPCommon instance.
		request.userNo = (LPCommon.instance != null) ? LPCommon.instance.user._number : 0;
		request.streams = ms.ToArray();
		request.txid = ++_txid;
		return Encoding.UTF8.GetBytes(ToJson(request));
	}

	/// <summary>
	/// The envelope goes as JSON: its fields by name, byte arrays in Base64.
	/// </summary>
	public static string ToJson(object model)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		// GetFields() with no flags gives only public fields.
		foreach (FieldInfo field in model.GetType().GetFields())
		{
			object value = field.GetValue(model);
			if (value is byte[])
			{
				value = Convert.ToBase64String((byte[])value);
			}
			else if (value is List<byte[]>)
			{
				value = ((List<byte[]>)value).ConvertAll<object>(b => Convert.ToBase64String(b));
			}
			dict[field.Name] = value;
		}
		return Json.Serialize(dict);
	}

	public static bool FromJson(string json, object model)
	{
		// Anything but a JSON object gives false and leaves the model untouched.
		Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;
		if (dict == null)
		{
			return false;
		}
		foreach (FieldInfo field in model.GetType().GetFields())
		{
			object value;
			// Fields missing or null in the JSON keep the model's own values.
			if (!dict.TryGetValue(field.Name, out value) || value == null)
			{
				continue;
			}
			if (field.FieldType == typeof(byte[]))
			{
				value = Convert.FromBase64String((string)value);
			}
			else if (field.FieldType == typeof(List<byte[]>))
			{
				value = ((List<object>)value).ConvertAll(b => Convert.FromBase64String((string)b));
			}
			else
			{
				// MiniJSON gives numbers as long or double, so this converts them to the field's
				// type; a JSON 0 for a string errorCode becomes "0".
				value = Convert.ChangeType(value, field.FieldType);
			}
			field.SetValue(model, value);
		}
		return true;
	}

	/// <summary>
	/// The leading message id picks the message class; a message of no known class is skipped.
	/// </summary>
	public static IMessage ReadMessage(byte[] bytes)
	{
		// Built once. Every concrete IMessage class in this assembly is instantiated once to ask
		// its id, so each needs a public parameterless constructor. With a duplicate id, the class
		// listed later wins.
		if (_messageTypes == null)
		{
			_messageTypes = new Dictionary<int, Type>();
			foreach (Type type in typeof(NetworkController).Assembly.GetTypes())
			{
				if (!type.IsAbstract && typeof(IMessage).IsAssignableFrom(type))
				{
					_messageTypes[((IMessage)Activator.CreateInstance(type)).GetID()] = type;
				}
			}
		}
		BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
		// The id is the first four bytes, big-endian: 00 00 01 02 gives 258.
		int id = System.Net.IPAddress.NetworkToHostOrder(reader.ReadInt32());
		Type msgType;
		if (!_messageTypes.TryGetValue(id, out msgType))
		{
			Logger.LogError("NetworkController unknown message id " + id);
			return null;
		}
		IMessage msg = (IMessage)Activator.CreateInstance(msgType);
		// Rewound so Load reads the whole stream, the id included.
		reader.BaseStream.Position = 0;
		msg.Load(reader);
		return msg;
	}
}
