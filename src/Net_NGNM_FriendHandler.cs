/*
 * Defines message classes that each turn a fixed set of public fields into a binary stream and
 * back through the XDR Translator.Serializer helpers. Every class follows one pattern: GetLength
 * predicts the byte count, Save writes the fields, and Load reads them back. All three visit the
 * fields in the same order, which the other end of the stream must also use. Unless a message is
 * marked as nested through SetSubMessageFlag, its 32-bit identifier comes before the fields, and
 * Load rejects a stream whose leading identifier differs. Lists travel as a 4-byte count followed
 * by their elements.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using XDR;
using Translator = XDR.Translator;
using XDR.Translator;

/// <summary>
/// RES_MinimonAtlasInfo
/// </summary>
public sealed class RES_MinimonAtlasInfo : XDR.IMessage
{
	/// <summary>
	/// Identifier written ahead of the fields when the message is top-level. Load compares the
	/// first int it reads against this value, so it must match what the sending side uses for this
	/// message.
	/// </summary>
	public const int nMsgID = 155501290;
	/// <summary>
	/// When true, the message is nested inside another, so its identifier is neither counted,
	/// written nor expected. It starts false and only SetSubMessageFlag changes it.
	/// </summary>
	private bool bSubMessageFlag;

	/// <summary>
	/// Starts empty rather than null, so Save and GetLength can iterate it without a check. Load
	/// clears and refills this same list instead of replacing it.
	/// </summary>
	public List<XDRMinimonAtlasInfo> infos = new List<XDRMinimonAtlasInfo>();

	public RES_MinimonAtlasInfo()
	{
		// A new message is top-level, so it carries its identifier until SetSubMessageFlag(true)
		// is called before Save, GetLength or Load.
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "RES_MinimonAtlasInfo";
	}
	public override int GetLength()
	{
		int nLength = 0;

		// The identifier's size counts only when Save would write it, which keeps GetLength equal
		// to the number of bytes Save produces.
		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		// Four bytes for the element count that Save writes with stream.Write of an int. For three
		// entries the total is these 4 plus three GetMessageLength results, plus the identifier
		// length when top-level.
		nLength += 4;
		foreach(XDRMinimonAtlasInfo each in infos)
			nLength += Translator.Serializer.GetMessageLength(each);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		// The identifier goes out through HostToNetworkOrder, the inverse of the
		// NetworkToHostOrder call Load uses to read it back, so both sides agree on byte order.
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		// The count is written directly rather than through Translator.Serializer. It must come
		// before the entries so Load knows how many to read.
		stream.Write(IPAddress.HostToNetworkOrder(infos.Count));
		// Each entry goes through SaveMessage, whose size GetLength measured with GetMessageLength
		// for the same object.
		foreach(XDRMinimonAtlasInfo each in infos)
			Translator.Serializer.SaveMessage(stream, each);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			// Reads the identifier before any field. A mismatch throws XDRException and leaves the
			// fields as they were, since nothing has been assigned yet.
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("RES_MinimonAtlasInfo.Load() - Invalid message identifier");
		}

		// Clearing first makes Load replace rather than append when one instance is loaded more
		// than once.
		infos.Clear();
		// A zero or negative count leaves the list empty because the loop body never runs.
		int cnt_infos = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < cnt_infos; i++) {
			// A fresh object per entry keeps each list item separate from the others.
			XDRMinimonAtlasInfo each = new XDRMinimonAtlasInfo();
			Translator.Serializer.LoadMessage(stream, each);
			infos.Add(each);
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		// Must be set the same way on the saving and loading side. Otherwise one side writes or
		// expects an identifier the other does not, which shifts every later field by its length.
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// REQ_MinimonCompleteReward
/// </summary>
public sealed class REQ_MinimonCompleteReward : XDR.IMessage
{
	public const int nMsgID = 139729482;
	private bool bSubMessageFlag;

	/// <summary>
	/// The only payload field, written with SaveUInt and read with LoadUInt as an unsigned 32-bit
	/// value.
	/// </summary>
	public uint minimonId;

	public REQ_MinimonCompleteReward()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "REQ_MinimonCompleteReward";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		// With the flag set, this message's length is just the length of minimonId.
		nLength += Translator.Serializer.GetUIntLength(minimonId);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Translator.Serializer.SaveUInt(stream, minimonId);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("REQ_MinimonCompleteReward.Load() - Invalid message identifier");
		}

		minimonId = Translator.Serializer.LoadUInt(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// RES_MinimonCompleteReward
/// </summary>
public sealed class RES_MinimonCompleteReward : XDR.IMessage
{
	public const int nMsgID = 201633258;
	private bool bSubMessageFlag;

	public int resultCode;
	/// <summary>
	/// Created up front because Load fills it in place through LoadMessage instead of assigning a
	/// new object. Save and GetLength also pass it without a null check.
	/// </summary>
	public XDRFixedReward reward = new XDRFixedReward();

	public RES_MinimonCompleteReward()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "RES_MinimonCompleteReward";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		nLength += Translator.Serializer.GetIntLength(resultCode);
		// Delegates to the nested message's own length calculation, matching the SaveMessage call
		// in Save.
		nLength += Translator.Serializer.GetMessageLength(reward);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		// resultCode comes before reward on the wire, and Load reads them in that same order.
		Translator.Serializer.SaveInt(stream, resultCode);
		Translator.Serializer.SaveMessage(stream, reward);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("RES_MinimonCompleteReward.Load() - Invalid message identifier");
		}

		resultCode = Translator.Serializer.LoadInt(stream);
		// Overwrites the existing reward instance rather than replacing it, so references held
		// elsewhere see the loaded values.
		Translator.Serializer.LoadMessage(stream, reward);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// REQ_GetSentPresentFriends
/// </summary>
public sealed class REQ_GetSentPresentFriends : XDR.IMessage
{
	public const int nMsgID = 76085018;
	private bool bSubMessageFlag;

	public long nUserNo;
	/// <summary>
	/// A signed byte on the wire, sized by GetSByteLength and written with SaveSByte.
	/// </summary>
	public sbyte nMailType;

	public REQ_GetSentPresentFriends()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "REQ_GetSentPresentFriends";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		nLength += Translator.Serializer.GetLongLength(nUserNo);
		nLength += Translator.Serializer.GetSByteLength(nMailType);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		// nUserNo goes first as a 64-bit value, then nMailType. Load must read them in this order.
		Translator.Serializer.SaveLong(stream, nUserNo);
		Translator.Serializer.SaveSByte(stream, nMailType);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("REQ_GetSentPresentFriends.Load() - Invalid message identifier");
		}

		nUserNo = Translator.Serializer.LoadLong(stream);
		nMailType = Translator.Serializer.LoadSByte(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// RES_GetSentPresentFriends
/// </summary>
public sealed class RES_GetSentPresentFriends : XDR.IMessage
{
	public const int nMsgID = 177022570;
	private bool bSubMessageFlag;

	/// <summary>
	/// Each entry is encoded as UTF-8. The list starts empty, so a response with no entries still
	/// saves a count of zero.
	/// </summary>
	public List<string> lstFriendMidList = new List<string>();
	public sbyte nMailType;

	public RES_GetSentPresentFriends()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "RES_GetSentPresentFriends";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		// Four bytes for the count, then each string's UTF-8 length. With an empty list and the
		// flag set, the total is 4 plus the nMailType length.
		nLength += 4;
		foreach(string each in lstFriendMidList)
			nLength += Translator.Serializer.GetStringLength(each, "utf-8");
		// nMailType follows the list, so its byte position depends on how many strings come before
		// it.
		nLength += Translator.Serializer.GetSByteLength(nMailType);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		stream.Write(IPAddress.HostToNetworkOrder(lstFriendMidList.Count));
		foreach(string each in lstFriendMidList)
			Translator.Serializer.SaveString(stream, each, "utf-8");
		Translator.Serializer.SaveSByte(stream, nMailType);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("RES_GetSentPresentFriends.Load() - Invalid message identifier");
		}

		// Clearing keeps a reused instance from mixing old and new entries.
		lstFriendMidList.Clear();
		int cnt_lstFriendMidList = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < cnt_lstFriendMidList; i++) {
			string each = Translator.Serializer.LoadString(stream, "utf-8");
			lstFriendMidList.Add(each);
		}
		// Read only after all the strings, matching the order in Save.
		nMailType = Translator.Serializer.LoadSByte(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// REQ_SendPresentMail
/// </summary>
public sealed class REQ_SendPresentMail : XDR.IMessage
{
	public const int nMsgID = 97349914;
	private bool bSubMessageFlag;

	public long nUserNo;
	/// <summary>
	/// Signed here, while RES_SendPresentMail has a field of the same name typed as uint. Each
	/// message's Save and Load use that message's own type.
	/// </summary>
	public int nFriendIndex;
	public string strFriendMid;	//utf-8
	public sbyte nMailType;
	public string strContents;	//utf-8
	/// <summary>
	/// Signed byte sent last, after the contents string.
	/// </summary>
	public sbyte nExceedMoneyLimitType;

	public REQ_SendPresentMail()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "REQ_SendPresentMail";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		// Six fields in a fixed order. The two strings' lengths depend on their UTF-8 byte counts,
		// so the total varies from message to message.
		nLength += Translator.Serializer.GetLongLength(nUserNo);
		nLength += Translator.Serializer.GetIntLength(nFriendIndex);
		nLength += Translator.Serializer.GetStringLength(strFriendMid, "utf-8");
		nLength += Translator.Serializer.GetSByteLength(nMailType);
		nLength += Translator.Serializer.GetStringLength(strContents, "utf-8");
		nLength += Translator.Serializer.GetSByteLength(nExceedMoneyLimitType);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		// The field order here, in GetLength and in Load must stay identical. Swapping two fields
		// of different widths would misread everything after them.
		Translator.Serializer.SaveLong(stream, nUserNo);
		Translator.Serializer.SaveInt(stream, nFriendIndex);
		Translator.Serializer.SaveString(stream, strFriendMid, "utf-8");
		Translator.Serializer.SaveSByte(stream, nMailType);
		Translator.Serializer.SaveString(stream, strContents, "utf-8");
		Translator.Serializer.SaveSByte(stream, nExceedMoneyLimitType);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("REQ_SendPresentMail.Load() - Invalid message identifier");
		}

		nUserNo = Translator.Serializer.LoadLong(stream);
		nFriendIndex = Translator.Serializer.LoadInt(stream);
		strFriendMid = Translator.Serializer.LoadString(stream, "utf-8");
		nMailType = Translator.Serializer.LoadSByte(stream);
		strContents = Translator.Serializer.LoadString(stream, "utf-8");
		nExceedMoneyLimitType = Translator.Serializer.LoadSByte(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// RES_SendPresentMail
/// </summary>
public sealed class RES_SendPresentMail : XDR.IMessage
{
	public const int nMsgID = 254525066;
	private bool bSubMessageFlag;

	/// <summary>
	/// Read first after the identifier, ahead of the rest of the payload.
	/// </summary>
	public int nErrCode;
	public uint nFriendIndex;
	public string strFriendMid;	//utf-8
	public sbyte nMailType;
	/// <summary>
	/// nRewardFriendsCoin and nFriendsCoin are both unsigned 32-bit values sent back to back,
	/// reward first.
	/// </summary>
	public uint nRewardFriendsCoin;
	public uint nFriendsCoin;
	public sbyte nExceedMoneyLimitType;

	public RES_SendPresentMail()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "RES_SendPresentMail";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		nLength += Translator.Serializer.GetIntLength(nErrCode);
		nLength += Translator.Serializer.GetUIntLength(nFriendIndex);
		nLength += Translator.Serializer.GetStringLength(strFriendMid, "utf-8");
		nLength += Translator.Serializer.GetSByteLength(nMailType);
		nLength += Translator.Serializer.GetUIntLength(nRewardFriendsCoin);
		nLength += Translator.Serializer.GetUIntLength(nFriendsCoin);
		nLength += Translator.Serializer.GetSByteLength(nExceedMoneyLimitType);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Translator.Serializer.SaveInt(stream, nErrCode);
		Translator.Serializer.SaveUInt(stream, nFriendIndex);
		Translator.Serializer.SaveString(stream, strFriendMid, "utf-8");
		Translator.Serializer.SaveSByte(stream, nMailType);
		Translator.Serializer.SaveUInt(stream, nRewardFriendsCoin);
		Translator.Serializer.SaveUInt(stream, nFriendsCoin);
		Translator.Serializer.SaveSByte(stream, nExceedMoneyLimitType);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("RES_SendPresentMail.Load() - Invalid message identifier");
		}

		// Reads the seven fields in the order Save wrote them.
		nErrCode = Translator.Serializer.LoadInt(stream);
		nFriendIndex = Translator.Serializer.LoadUInt(stream);
		strFriendMid = Translator.Serializer.LoadString(stream, "utf-8");
		nMailType = Translator.Serializer.LoadSByte(stream);
		nRewardFriendsCoin = Translator.Serializer.LoadUInt(stream);
		nFriendsCoin = Translator.Serializer.LoadUInt(stream);
		nExceedMoneyLimitType = Translator.Serializer.LoadSByte(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// REQ_V1_ReceivePresentInMailBox
/// </summary>
public sealed class REQ_V1_ReceivePresentInMailBox : XDR.IMessage
{
	public const int nMsgID = 249408634;
	private bool bSubMessageFlag;

	public long nUserNo;
	/// <summary>
	/// Unsigned 32-bit, placed between the two 64-bit fields on the wire.
	/// </summary>
	public uint nMailIndex;
	public long nMailID;

	public REQ_V1_ReceivePresentInMailBox()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "REQ_V1_ReceivePresentInMailBox";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		nLength += Translator.Serializer.GetLongLength(nUserNo);
		nLength += Translator.Serializer.GetUIntLength(nMailIndex);
		nLength += Translator.Serializer.GetLongLength(nMailID);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Translator.Serializer.SaveLong(stream, nUserNo);
		Translator.Serializer.SaveUInt(stream, nMailIndex);
		Translator.Serializer.SaveLong(stream, nMailID);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("REQ_V1_ReceivePresentInMailBox.Load() - Invalid message identifier");
		}

		nUserNo = Translator.Serializer.LoadLong(stream);
		nMailIndex = Translator.Serializer.LoadUInt(stream);
		nMailID = Translator.Serializer.LoadLong(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// RES_V1_ReceivePresentInMailBox
/// </summary>
public sealed class RES_V1_ReceivePresentInMailBox : XDR.IMessage
{
	public const int nMsgID = 210040410;
	private bool bSubMessageFlag;

	public int nErrCode;
	public long nMailID;
	public uint nMailIndex;
	public uint nNewMailCount;
	public string strFriendMid;	//utf-8
	/// <summary>
	/// Here nMailType is a full int, unlike the sbyte fields of the same name in the other
	/// messages, so it takes the int width on the wire.
	/// </summary>
	public int nMailType;
	public int nEventType;
	public int nEventSubType;
	public int nRewardType;
	public int nRewardAmount;
	public sbyte nExceedMoneyLimitType;
	/// <summary>
	/// Created up front so Load can fill it in place through LoadMessage. It is the last item on
	/// the wire.
	/// </summary>
	public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();

	public RES_V1_ReceivePresentInMailBox()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "RES_V1_ReceivePresentInMailBox";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		nLength += Translator.Serializer.GetIntLength(nErrCode);
		nLength += Translator.Serializer.GetLongLength(nMailID);
		nLength += Translator.Serializer.GetUIntLength(nMailIndex);
		nLength += Translator.Serializer.GetUIntLength(nNewMailCount);
		nLength += Translator.Serializer.GetStringLength(strFriendMid, "utf-8");
		nLength += Translator.Serializer.GetIntLength(nMailType);
		nLength += Translator.Serializer.GetIntLength(nEventType);
		nLength += Translator.Serializer.GetIntLength(nEventSubType);
		nLength += Translator.Serializer.GetIntLength(nRewardType);
		nLength += Translator.Serializer.GetIntLength(nRewardAmount);
		nLength += Translator.Serializer.GetSByteLength(nExceedMoneyLimitType);
		// Twelve payload fields. The nested money info is measured by its own GetMessageLength and
		// comes last.
		nLength += Translator.Serializer.GetMessageLength(oUserMoneyInfo);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Translator.Serializer.SaveInt(stream, nErrCode);
		Translator.Serializer.SaveLong(stream, nMailID);
		Translator.Serializer.SaveUInt(stream, nMailIndex);
		Translator.Serializer.SaveUInt(stream, nNewMailCount);
		Translator.Serializer.SaveString(stream, strFriendMid, "utf-8");
		Translator.Serializer.SaveInt(stream, nMailType);
		Translator.Serializer.SaveInt(stream, nEventType);
		Translator.Serializer.SaveInt(stream, nEventSubType);
		Translator.Serializer.SaveInt(stream, nRewardType);
		Translator.Serializer.SaveInt(stream, nRewardAmount);
		Translator.Serializer.SaveSByte(stream, nExceedMoneyLimitType);
		// Written last, so a change in its size shifts nothing that comes before it.
		Translator.Serializer.SaveMessage(stream, oUserMoneyInfo);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("RES_V1_ReceivePresentInMailBox.Load() - Invalid message identifier");
		}

		nErrCode = Translator.Serializer.LoadInt(stream);
		nMailID = Translator.Serializer.LoadLong(stream);
		nMailIndex = Translator.Serializer.LoadUInt(stream);
		nNewMailCount = Translator.Serializer.LoadUInt(stream);
		strFriendMid = Translator.Serializer.LoadString(stream, "utf-8");
		nMailType = Translator.Serializer.LoadInt(stream);
		nEventType = Translator.Serializer.LoadInt(stream);
		nEventSubType = Translator.Serializer.LoadInt(stream);
		nRewardType = Translator.Serializer.LoadInt(stream);
		nRewardAmount = Translator.Serializer.LoadInt(stream);
		nExceedMoneyLimitType = Translator.Serializer.LoadSByte(stream);
		// Fills the existing oUserMoneyInfo object instead of creating a new one.
		Translator.Serializer.LoadMessage(stream, oUserMoneyInfo);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// REQ_GetInvitedFriends
/// </summary>
public sealed class REQ_GetInvitedFriends : XDR.IMessage
{
	public const int nMsgID = 104259098;
	private bool bSubMessageFlag;

	/// <summary>
	/// The only payload field, a 64-bit value after the optional identifier.
	/// </summary>
	public long nUserNo;

	public REQ_GetInvitedFriends()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "REQ_GetInvitedFriends";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		nLength += Translator.Serializer.GetLongLength(nUserNo);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Translator.Serializer.SaveLong(stream, nUserNo);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("REQ_GetInvitedFriends.Load() - Invalid message identifier");
		}

		nUserNo = Translator.Serializer.LoadLong(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// RES_GetInvitedFriends
/// </summary>
public sealed class RES_GetInvitedFriends : XDR.IMessage
{
	public const int nMsgID = 4244330;
	private bool bSubMessageFlag;

	public List<string> lstFriendMidList = new List<string>();
	public uint nCommonRewardType;
	public uint nRewardAmount;

	public RES_GetInvitedFriends()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "RES_GetInvitedFriends";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		// Counts the 4-byte list length, then each UTF-8 string, then two unsigned ints. With two
		// strings, the total is 4 plus both string lengths plus the two uint lengths, plus the
		// identifier when top-level.
		nLength += 4;
		foreach(string each in lstFriendMidList)
			nLength += Translator.Serializer.GetStringLength(each, "utf-8");
		nLength += Translator.Serializer.GetUIntLength(nCommonRewardType);
		nLength += Translator.Serializer.GetUIntLength(nRewardAmount);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		// Count first, then the strings, then the two reward fields, which is the same sequence
		// Load reads.
		stream.Write(IPAddress.HostToNetworkOrder(lstFriendMidList.Count));
		foreach (string each in lstFriendMidList)
			Translator.Serializer.SaveString(stream, each, "utf-8");
		Translator.Serializer.SaveUInt(stream, nCommonRewardType);
		Translator.Serializer.SaveUInt(stream, nRewardAmount);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("RES_GetInvitedFriends.Load() - Invalid message identifier");
		}

		lstFriendMidList.Clear();
		// A negative count from a malformed stream gives an empty list, and reading moves on to
		// the two uint fields.
		int cnt_lstFriendMidList = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < cnt_lstFriendMidList; i++) {
			string each = Translator.Serializer.LoadString(stream, "utf-8");
			lstFriendMidList.Add(each);
		}
		nCommonRewardType = Translator.Serializer.LoadUInt(stream);
		nRewardAmount = Translator.Serializer.LoadUInt(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}



/// <summary>
/// REQ_InviteFriend
/// </summary>
public sealed class REQ_InviteFriend : XDR.IMessage
{
	public const int nMsgID = 234377562;
	private bool bSubMessageFlag;

	public long nUserNo;
	public string strFriendMid;	//utf-8
	/// <summary>
	/// Unsigned here and sent after the UTF-8 string, so Load can only reach it after decoding the
	/// string.
	/// </summary>
	public uint nFriendIndex;

	public REQ_InviteFriend()
	{
		bSubMessageFlag	= false;
	}
	public override int GetID()
	{
		return nMsgID;
	}
	public override string GetName()
	{
		return "REQ_InviteFriend";
	}
	public override int GetLength()
	{
		int nLength = 0;

		if (bSubMessageFlag == false)
			nLength += Translator.Serializer.GetIntLength(nMsgID);

		nLength += Translator.Serializer.GetLongLength(nUserNo);
		nLength += Translator.Serializer.GetStringLength(strFriendMid, "utf-8");
		nLength += Translator.Serializer.GetUIntLength(nFriendIndex);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag == false)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Translator.Serializer.SaveLong(stream, nUserNo);
		Translator.Serializer.SaveString(stream, strFriendMid, "utf-8");
		Translator.Serializer.SaveUInt(stream, nFriendIndex);
	}
	public override void Load(BinaryReader stream)
	{
		if (bSubMessageFlag == false) {
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
				throw new XDRException("REQ_InviteFriend.Load() - Invalid message identifier");
		}

		// Reads nUserNo, strFriendMid and nFriendIndex in the order Save wrote them.
		nUserNo = Translator.Serializer.LoadLong(stream);
		strFriendMid = Translator.Serializer.LoadString(stream, "utf-8");
		nFriendIndex = Translator.Serializer.LoadUInt(stream);
	}
	/// <summary>
	/// Call this before Save, GetLength or Load, because the flag decides whether the identifier is
	/// part of the stream.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
