/*
 * Declares message classes that each convert a fixed set of public fields to and from a binary
 * stream through the IMessage contract. Every class follows one pattern: GetLength adds up the
 * encoded size of what Save will write, Save writes a big-endian message id and then the fields in
 * a fixed order, and Load checks that id and then reads the fields back in the same order. A
 * private sub-message flag, set through SetSubMessageFlag, removes the id from all three methods
 * at once. Collections are written as a four-byte big-endian count followed by their elements, and
 * Load clears each collection before it refills it.
 */
using System;
using System.IO;
using System.Net;
using XDR;
using Translator = XDR.Translator;

/// <summary>
/// Request whose body is a single signed int; on the wire it is the id header, unless that header
/// is suppressed, followed by islandTypeId.
/// </summary>
public sealed class REQ_RandomTreasureIslandsByType : IMessage
{
	/// <summary>
	/// Identifier checked against the first four bytes on Load. GetLength, Save and Load each
	/// repeat this value as a literal, so all four places must stay equal or a message this class
	/// saves will fail its own Load.
	/// </summary>
	public const int nMsgID = 43800810;
	
	/// <summary>
	/// When true, GetLength, Save and Load all skip the id header. Writer and reader must agree on
	/// this setting. If they don't, Load either treats the first field as the id or starts reading
	/// fields at the id bytes.
	/// </summary>
	private bool bSubMessageFlag;
	
	public int islandTypeId;
	
	/// <summary>
	/// Defaults to false, so a freshly built message writes and expects its own id.
	/// </summary>
	public REQ_RandomTreasureIslandsByType()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return REQ_RandomTreasureIslandsByType.nMsgID;
	}
	public override string GetName()
	{
		return "REQ_RandomTreasureIslandsByType";
	}
	/// <summary>
	/// Mirrors Save item by item, so the sum equals the number of bytes Save produces. Adding a
	/// field means changing GetLength, Save and Load together, in the same position in each.
	/// </summary>
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(43800810);
		}
		length += Translator.Serializer.GetIntLength(this.islandTypeId);
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// HostToNetworkOrder makes the int big-endian whatever the machine's byte order. For
			// example, an id of 1 would go out as bytes 00 00 00 01.
			stream.Write(IPAddress.HostToNetworkOrder(43800810));
		}
		Translator.Serializer.SaveInt(stream, this.islandTypeId);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Reads four bytes and converts them back from big-endian. If they don't match,
			// XDRException is thrown before any field is read, so the existing field values stay
			// as they were.
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 43800810)
			{
				throw new XDRException("REQ_RandomTreasureIslandsByType.Load() - Invalid message identifier");
			}
		}
		this.islandTypeId = Translator.Serializer.LoadInt(stream);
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
/// Response with six scalar fields, followed by two dictionaries and a list. Each collection is
/// prefixed with its element count.
/// </summary>
public sealed class RES_RandomTreasureIslandsByType : IMessage
{
	public const int nMsgID = 237394682;
	
	private bool bSubMessageFlag;
	
	public uint resultCode;
	
	public long islandId;
	
	public uint islandTypeId;
	
	public uint currentTotalPoint;
	
	public ulong expireTimeStamp;
	
	public uint currentMemberCount;
	
	public System.Collections.Generic.Dictionary<uint, uint> medals = new System.Collections.Generic.Dictionary<uint, uint>();
	
	public System.Collections.Generic.Dictionary<string, uint> membersLastActivityLevelId = new System.Collections.Generic.Dictionary<string, uint>();
	
	/// <summary>
	/// List order is kept: Save writes the items from first to last, and Load appends them in the
	/// order it reads them.
	/// </summary>
	public System.Collections.Generic.List<XDRTreasureIslandRankInfo> leaderBoard = new System.Collections.Generic.List<XDRTreasureIslandRankInfo>();
	
	public RES_RandomTreasureIslandsByType()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_RandomTreasureIslandsByType.nMsgID;
	}
	public override string GetName()
	{
		return "RES_RandomTreasureIslandsByType";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(237394682);
		}
		length += Translator.Serializer.GetUIntLength(this.resultCode);
		length += Translator.Serializer.GetLongLength(this.islandId);
		length += Translator.Serializer.GetUIntLength(this.islandTypeId);
		length += Translator.Serializer.GetUIntLength(this.currentTotalPoint);
		length += Translator.Serializer.GetULongLength(this.expireTimeStamp);
		length += Translator.Serializer.GetUIntLength(this.currentMemberCount);
		// This 4 accounts for the medal count that Save writes with BinaryWriter.Write(int), which
		// always takes four bytes. Worked example: with two medals the block adds 4 plus two key
		// lengths and two value lengths.
		length += 4;
		foreach (System.Collections.Generic.KeyValuePair<uint, uint> medal in this.medals)
		{
			length += Translator.Serializer.GetUIntLength(medal.Key);
			length += Translator.Serializer.GetUIntLength(medal.Value);
		}
		// Four bytes for the member count written in Save. Each entry then adds its UTF-8 string
		// key length and its uint value length.
		length += 4;
		foreach (System.Collections.Generic.KeyValuePair<string, uint> member in this.membersLastActivityLevelId)
		{
			length += Translator.Serializer.GetStringLength(member.Key, "utf-8");
			length += Translator.Serializer.GetUIntLength(member.Value);
		}
		// Four bytes for the leaderboard count, then the serialized length of each nested rank
		// record.
		length += 4;
		foreach (XDRTreasureIslandRankInfo rankInfo in this.leaderBoard)
		{
			length += Translator.Serializer.GetMessageLength(rankInfo);
		}
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(237394682));
		}
		Translator.Serializer.SaveUInt(stream, this.resultCode);
		Translator.Serializer.SaveLong(stream, this.islandId);
		Translator.Serializer.SaveUInt(stream, this.islandTypeId);
		Translator.Serializer.SaveUInt(stream, this.currentTotalPoint);
		Translator.Serializer.SaveULong(stream, this.expireTimeStamp);
		Translator.Serializer.SaveUInt(stream, this.currentMemberCount);
		// The count goes out through BinaryWriter directly, not through the serializer. Load must
		// therefore read it back with ReadInt32 plus NetworkToHostOrder, as it does.
		stream.Write(IPAddress.HostToNetworkOrder(this.medals.Count));
		foreach (System.Collections.Generic.KeyValuePair<uint, uint> medal in this.medals)
		{
			Translator.Serializer.SaveUInt(stream, medal.Key);
			Translator.Serializer.SaveUInt(stream, medal.Value);
		}
		stream.Write(IPAddress.HostToNetworkOrder(this.membersLastActivityLevelId.Count));
		foreach (System.Collections.Generic.KeyValuePair<string, uint> member in this.membersLastActivityLevelId)
		{
			Translator.Serializer.SaveString(stream, member.Key, "utf-8");
			Translator.Serializer.SaveUInt(stream, member.Value);
		}
		stream.Write(IPAddress.HostToNetworkOrder(this.leaderBoard.Count));
		foreach (XDRTreasureIslandRankInfo rankInfo in this.leaderBoard)
		{
			// Each rank record is written as a nested message. Its byte size comes from
			// GetMessageLength in GetLength, which keeps the two methods in step.
			Translator.Serializer.SaveMessage(stream, rankInfo);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 237394682)
			{
				throw new XDRException("RES_RandomTreasureIslandsByType.Load() - Invalid message identifier");
			}
		}
		this.resultCode = Translator.Serializer.LoadUInt(stream);
		this.islandId = Translator.Serializer.LoadLong(stream);
		this.islandTypeId = Translator.Serializer.LoadUInt(stream);
		this.currentTotalPoint = Translator.Serializer.LoadUInt(stream);
		this.expireTimeStamp = Translator.Serializer.LoadULong(stream);
		this.currentMemberCount = Translator.Serializer.LoadUInt(stream);
		// Clearing first lets one instance be loaded more than once: the new entries replace the
		// earlier ones instead of merging with them.
		this.medals.Clear();
		// If the count is zero or negative, the loop never runs and the dictionary stays empty. If
		// the stream repeats a key, Dictionary.Add throws ArgumentException partway through,
		// leaving a partly filled object.
		int medalCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < medalCount; i++)
		{
			uint key = Translator.Serializer.LoadUInt(stream);
			uint value = Translator.Serializer.LoadUInt(stream);
			this.medals.Add(key, value);
		}
		this.membersLastActivityLevelId.Clear();
		int memberCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int j = 0; j < memberCount; j++)
		{
			// Keys are decoded as UTF-8, matching the encoding Save uses. Two keys that decode to
			// the same string make Add throw.
			string memberKey = Translator.Serializer.LoadString(stream, "utf-8");
			uint levelId = Translator.Serializer.LoadUInt(stream);
			this.membersLastActivityLevelId.Add(memberKey, levelId);
		}
		this.leaderBoard.Clear();
		int rankCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int k = 0; k < rankCount; k++)
		{
			// Every entry gets its own new instance, so the list items never share state with each
			// other or with earlier loads.
			XDRTreasureIslandRankInfo rankInfo = new XDRTreasureIslandRankInfo();
			Translator.Serializer.LoadMessage(stream, rankInfo);
			this.leaderBoard.Add(rankInfo);
		}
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
/// Request that carries one int, levelId, after the optional id header.
/// </summary>
public sealed class REQ_TreasureIslandPlayLevelMain : IMessage
{
	public const int nMsgID = 223653962;
	
	private bool bSubMessageFlag;
	
	public int levelId;
	
	public REQ_TreasureIslandPlayLevelMain()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return REQ_TreasureIslandPlayLevelMain.nMsgID;
	}
	public override string GetName()
	{
		return "REQ_TreasureIslandPlayLevelMain";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(223653962);
		}
		length += Translator.Serializer.GetIntLength(this.levelId);
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(223653962));
		}
		Translator.Serializer.SaveInt(stream, this.levelId);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 223653962)
			{
				throw new XDRException("REQ_TreasureIslandPlayLevelMain.Load() - Invalid message identifier");
			}
		}
		this.levelId = Translator.Serializer.LoadInt(stream);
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
/// Response with two ints followed by a counted dictionary of items.
/// </summary>
public sealed class RES_TreasureIslandPlayLevelMain : IMessage
{
	public const int nMsgID = 151701850;
	
	private bool bSubMessageFlag;
	
	public int resultCode;
	
	public int levelId;
	
	/// <summary>
	/// Keys are ushort values from 0 to 65535. Each value is encoded as a nested USER_ITEM message
	/// right after its key.
	/// </summary>
	public System.Collections.Generic.Dictionary<ushort, USER_ITEM> inventory = new System.Collections.Generic.Dictionary<ushort, USER_ITEM>();
	
	public RES_TreasureIslandPlayLevelMain()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_TreasureIslandPlayLevelMain.nMsgID;
	}
	public override string GetName()
	{
		return "RES_TreasureIslandPlayLevelMain";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(151701850);
		}
		length += Translator.Serializer.GetIntLength(this.resultCode);
		length += Translator.Serializer.GetIntLength(this.levelId);
		// Four bytes for the inventory count written in Save. Each entry then adds its ushort key
		// length plus the nested item's message length.
		length += 4;
		foreach (System.Collections.Generic.KeyValuePair<ushort, USER_ITEM> entry in this.inventory)
		{
			length += Translator.Serializer.GetUShortLength(entry.Key);
			length += Translator.Serializer.GetMessageLength(entry.Value);
		}
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(151701850));
		}
		Translator.Serializer.SaveInt(stream, this.resultCode);
		Translator.Serializer.SaveInt(stream, this.levelId);
		// Count first, then key and item pairs. Load depends on this exact interleaving: key, then
		// item, then the next key.
		stream.Write(IPAddress.HostToNetworkOrder(this.inventory.Count));
		foreach (System.Collections.Generic.KeyValuePair<ushort, USER_ITEM> entry in this.inventory)
		{
			Translator.Serializer.SaveUShort(stream, entry.Key);
			Translator.Serializer.SaveMessage(stream, entry.Value);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 151701850)
			{
				throw new XDRException("RES_TreasureIslandPlayLevelMain.Load() - Invalid message identifier");
			}
		}
		this.resultCode = Translator.Serializer.LoadInt(stream);
		this.levelId = Translator.Serializer.LoadInt(stream);
		// Clears any earlier inventory so a reused instance holds only the entries from this
		// stream.
		this.inventory.Clear();
		int itemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < itemCount; i++)
		{
			ushort key = Translator.Serializer.LoadUShort(stream);
			// Builds a new USER_ITEM for each entry before filling it from the stream. A repeated
			// key makes Dictionary.Add throw ArgumentException.
			USER_ITEM item = new USER_ITEM();
			Translator.Serializer.LoadMessage(stream, item);
			this.inventory.Add(key, item);
		}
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
/// Response holding a bool, an int, one nested rank record and a counted list of rank records.
/// </summary>
public sealed class RES_TreasureIslandEndNotify : IMessage
{
	public const int nMsgID = 116467002;
	
	private bool bSubMessageFlag;
	
	public bool isSuccess;
	
	public int islandTypeId;
	
	/// <summary>
	/// Created at construction. Load never assigns a new object to this field; it passes the
	/// existing object to LoadMessage, so a reference held elsewhere still points to the same
	/// object after Load.
	/// </summary>
	public XDRTreasureIslandRankInfo myRank = new XDRTreasureIslandRankInfo();
	
	public System.Collections.Generic.List<XDRTreasureIslandRankInfo> leaderBoard = new System.Collections.Generic.List<XDRTreasureIslandRankInfo>();
	
	public RES_TreasureIslandEndNotify()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_TreasureIslandEndNotify.nMsgID;
	}
	public override string GetName()
	{
		return "RES_TreasureIslandEndNotify";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(116467002);
		}
		length += Translator.Serializer.GetBooleanLength(this.isSuccess);
		length += Translator.Serializer.GetIntLength(this.islandTypeId);
		// The single nested record has no count prefix, unlike the list that follows, so exactly
		// one record is always expected here.
		length += Translator.Serializer.GetMessageLength(this.myRank);
		length += 4;
		// Each leaderboard record adds its own nested message length on top of the four-byte
		// count.
		foreach (XDRTreasureIslandRankInfo rankInfo in this.leaderBoard)
		{
			length += Translator.Serializer.GetMessageLength(rankInfo);
		}
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(116467002));
		}
		// The bool is written first. Load reads it first too, and any change in this order would
		// misalign every later field.
		Translator.Serializer.SaveBoolean(stream, this.isSuccess);
		Translator.Serializer.SaveInt(stream, this.islandTypeId);
		Translator.Serializer.SaveMessage(stream, this.myRank);
		stream.Write(IPAddress.HostToNetworkOrder(this.leaderBoard.Count));
		foreach (XDRTreasureIslandRankInfo rankInfo in this.leaderBoard)
		{
			Translator.Serializer.SaveMessage(stream, rankInfo);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 116467002)
			{
				throw new XDRException("RES_TreasureIslandEndNotify.Load() - Invalid message identifier");
			}
		}
		this.isSuccess = Translator.Serializer.LoadBoolean(stream);
		this.islandTypeId = Translator.Serializer.LoadInt(stream);
		// Fills the existing myRank in place, in the same position where Save wrote it.
		Translator.Serializer.LoadMessage(stream, this.myRank);
		// Empties the list before reading, so loading twice does not pile up records from both
		// streams.
		this.leaderBoard.Clear();
		int rankCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < rankCount; i++)
		{
			XDRTreasureIslandRankInfo rankInfo = new XDRTreasureIslandRankInfo();
			Translator.Serializer.LoadMessage(stream, rankInfo);
			this.leaderBoard.Add(rankInfo);
		}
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
/// Request with a bool followed by a UTF-8 string.
/// </summary>
public sealed class REQ_TreasureIslandVirtualMid : IMessage
{
	public const int nMsgID = 169619834;
	
	private bool bSubMessageFlag;
	
	public bool useVirtualMid;
	
	public string virtualProfileMid;
	
	public REQ_TreasureIslandVirtualMid()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return REQ_TreasureIslandVirtualMid.nMsgID;
	}
	public override string GetName()
	{
		return "REQ_TreasureIslandVirtualMid";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(169619834);
		}
		// Both fields are always counted and written, whatever the value of useVirtualMid.
		length += Translator.Serializer.GetBooleanLength(this.useVirtualMid);
		length += Translator.Serializer.GetStringLength(this.virtualProfileMid, "utf-8");
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(169619834));
		}
		Translator.Serializer.SaveBoolean(stream, this.useVirtualMid);
		// The string is encoded as UTF-8, so its byte size can differ from its character count;
		// GetLength passes the same encoding to stay consistent.
		Translator.Serializer.SaveString(stream, this.virtualProfileMid, "utf-8");
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 169619834)
			{
				throw new XDRException("REQ_TreasureIslandVirtualMid.Load() - Invalid message identifier");
			}
		}
		this.useVirtualMid = Translator.Serializer.LoadBoolean(stream);
		// Read back as UTF-8, matching Save.
		this.virtualProfileMid = Translator.Serializer.LoadString(stream, "utf-8");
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
/// Response with an int result followed by a UTF-8 string.
/// </summary>
public sealed class RES_TreasureIslandVirtualMid : IMessage
{
	public const int nMsgID = 165026970;
	
	private bool bSubMessageFlag;
	
	public int resultCode;
	
	public string virtualProfileMid;
	
	public RES_TreasureIslandVirtualMid()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_TreasureIslandVirtualMid.nMsgID;
	}
	public override string GetName()
	{
		return "RES_TreasureIslandVirtualMid";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(165026970);
		}
		// Sizes are taken in the same order Save writes them: first the int, then the string.
		length += Translator.Serializer.GetIntLength(this.resultCode);
		length += Translator.Serializer.GetStringLength(this.virtualProfileMid, "utf-8");
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(165026970));
		}
		Translator.Serializer.SaveInt(stream, this.resultCode);
		Translator.Serializer.SaveString(stream, this.virtualProfileMid, "utf-8");
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 165026970)
			{
				throw new XDRException("RES_TreasureIslandVirtualMid.Load() - Invalid message identifier");
			}
		}
		this.resultCode = Translator.Serializer.LoadInt(stream);
		// The string follows the int in the stream, so the int must be read first.
		this.virtualProfileMid = Translator.Serializer.LoadString(stream, "utf-8");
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
/// Request carrying one 64-bit signed islandId. This is the same type that
/// RES_RandomTreasureIslandsByType uses for its islandId.
/// </summary>
public sealed class REQ_TreasureIslandMakePublic : IMessage
{
	public const int nMsgID = 57431978;
	
	private bool bSubMessageFlag;
	
	public long islandId;
	
	public REQ_TreasureIslandMakePublic()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return REQ_TreasureIslandMakePublic.nMsgID;
	}
	public override string GetName()
	{
		return "REQ_TreasureIslandMakePublic";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(57431978);
		}
		// A long is passed to the serializer's long sizing, matching SaveLong in Save and LoadLong
		// in Load.
		length += Translator.Serializer.GetLongLength(this.islandId);
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(57431978));
		}
		Translator.Serializer.SaveLong(stream, this.islandId);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 57431978)
			{
				throw new XDRException("REQ_TreasureIslandMakePublic.Load() - Invalid message identifier");
			}
		}
		this.islandId = Translator.Serializer.LoadLong(stream);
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
/// Response whose only field after the optional id header is an int result.
/// </summary>
public sealed class RES_TreasureIslandMakePublic : IMessage
{
	public const int nMsgID = 82514106;
	
	private bool bSubMessageFlag;
	
	public int resultCode;
	
	public RES_TreasureIslandMakePublic()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_TreasureIslandMakePublic.nMsgID;
	}
	public override string GetName()
	{
		return "RES_TreasureIslandMakePublic";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(82514106);
		}
		// With the sub-message flag set, this single int is the whole encoded body.
		length += Translator.Serializer.GetIntLength(this.resultCode);
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(82514106));
		}
		Translator.Serializer.SaveInt(stream, this.resultCode);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 82514106)
			{
				throw new XDRException("RES_TreasureIslandMakePublic.Load() - Invalid message identifier");
			}
		}
		this.resultCode = Translator.Serializer.LoadInt(stream);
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
/// Request with twelve fields: seven UTF-8 strings, one byte and four sbytes, written in
/// declaration order.
/// </summary>
public sealed class REQ_V120_UserVerify : IMessage
{
	public const int nMsgID = 6158202;
	
	private bool bSubMessageFlag;
	
	public string strMid;
	
	/// <summary>
	/// Unsigned byte, range 0 to 255. It sits between two strings in the stream, so its position
	/// matters to Load.
	/// </summary>
	public byte loginType;
	
	public string strNick;
	
	public string strAccessToken;
	
	public string strAppId;
	
	public string strCountryCode;
	
	public string strAcceptLanguage;
	
	public string strVerifyToken;
	
	/// <summary>
	/// This field and the three after it are sbyte, each holding -128 to 127, and they are the last
	/// four items in the stream.
	/// </summary>
	public sbyte osType;
	
	public sbyte majorNo;
	
	public sbyte minorNo;
	
	public sbyte buildNo;
	
	public REQ_V120_UserVerify()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return REQ_V120_UserVerify.nMsgID;
	}
	public override string GetName()
	{
		return "REQ_V120_UserVerify";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(6158202);
		}
		// Each string is sized with UTF-8, the same encoding Save and Load use for it.
		length += Translator.Serializer.GetStringLength(this.strMid, "utf-8");
		length += Translator.Serializer.GetByteLength(this.loginType);
		length += Translator.Serializer.GetStringLength(this.strNick, "utf-8");
		length += Translator.Serializer.GetStringLength(this.strAccessToken, "utf-8");
		length += Translator.Serializer.GetStringLength(this.strAppId, "utf-8");
		length += Translator.Serializer.GetStringLength(this.strCountryCode, "utf-8");
		length += Translator.Serializer.GetStringLength(this.strAcceptLanguage, "utf-8");
		length += Translator.Serializer.GetStringLength(this.strVerifyToken, "utf-8");
		length += Translator.Serializer.GetSByteLength(this.osType);
		length += Translator.Serializer.GetSByteLength(this.majorNo);
		length += Translator.Serializer.GetSByteLength(this.minorNo);
		// The last size is added in the return expression. It must still mirror the final
		// SaveSByte in Save.
		return length + Translator.Serializer.GetSByteLength(this.buildNo);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(6158202));
		}
		// Writes in declaration order. Load reads in exactly this order, so moving any line here
		// means moving its twin in Load and in GetLength.
		Translator.Serializer.SaveString(stream, this.strMid, "utf-8");
		Translator.Serializer.SaveByte(stream, this.loginType);
		Translator.Serializer.SaveString(stream, this.strNick, "utf-8");
		Translator.Serializer.SaveString(stream, this.strAccessToken, "utf-8");
		Translator.Serializer.SaveString(stream, this.strAppId, "utf-8");
		Translator.Serializer.SaveString(stream, this.strCountryCode, "utf-8");
		Translator.Serializer.SaveString(stream, this.strAcceptLanguage, "utf-8");
		Translator.Serializer.SaveString(stream, this.strVerifyToken, "utf-8");
		Translator.Serializer.SaveSByte(stream, this.osType);
		Translator.Serializer.SaveSByte(stream, this.majorNo);
		Translator.Serializer.SaveSByte(stream, this.minorNo);
		Translator.Serializer.SaveSByte(stream, this.buildNo);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 6158202)
			{
				throw new XDRException("REQ_V120_UserVerify.Load() - Invalid message identifier");
			}
		}
		// Reads the seven strings and the byte in the same interleaved order Save used, then the
		// four sbytes.
		this.strMid = Translator.Serializer.LoadString(stream, "utf-8");
		this.loginType = Translator.Serializer.LoadByte(stream);
		this.strNick = Translator.Serializer.LoadString(stream, "utf-8");
		this.strAccessToken = Translator.Serializer.LoadString(stream, "utf-8");
		this.strAppId = Translator.Serializer.LoadString(stream, "utf-8");
		this.strCountryCode = Translator.Serializer.LoadString(stream, "utf-8");
		this.strAcceptLanguage = Translator.Serializer.LoadString(stream, "utf-8");
		this.strVerifyToken = Translator.Serializer.LoadString(stream, "utf-8");
		this.osType = Translator.Serializer.LoadSByte(stream);
		this.majorNo = Translator.Serializer.LoadSByte(stream);
		this.minorNo = Translator.Serializer.LoadSByte(stream);
		this.buildNo = Translator.Serializer.LoadSByte(stream);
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
/// Response with an int, a long and a UTF-8 string, in that order.
/// </summary>
public sealed class RES_V120_UserVerify : IMessage
{
	public const int nMsgID = 144904186;
	
	private bool bSubMessageFlag;
	
	public int nErrCode;
	
	public long nUserNo;
	
	public string strMid;
	
	public RES_V120_UserVerify()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_V120_UserVerify.nMsgID;
	}
	public override string GetName()
	{
		return "RES_V120_UserVerify";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(144904186);
		}
		length += Translator.Serializer.GetIntLength(this.nErrCode);
		length += Translator.Serializer.GetLongLength(this.nUserNo);
		// The string's size is added in the return expression and must stay last, as it is in Save
		// and Load.
		return length + Translator.Serializer.GetStringLength(this.strMid, "utf-8");
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(144904186));
		}
		Translator.Serializer.SaveInt(stream, this.nErrCode);
		Translator.Serializer.SaveLong(stream, this.nUserNo);
		Translator.Serializer.SaveString(stream, this.strMid, "utf-8");
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 144904186)
			{
				throw new XDRException("RES_V120_UserVerify.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = Translator.Serializer.LoadInt(stream);
		this.nUserNo = Translator.Serializer.LoadLong(stream);
		// The string is read last, after the int and the long, matching Save.
		this.strMid = Translator.Serializer.LoadString(stream, "utf-8");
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
/// Request carrying one 64-bit userNo. This has the same type as nUserNo in RES_V120_UserVerify.
/// </summary>
public sealed class REQ_UserInven : IMessage
{
	public const int nMsgID = 117124458;
	
	private bool bSubMessageFlag;
	
	public long userNo;
	
	public REQ_UserInven()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return REQ_UserInven.nMsgID;
	}
	public override string GetName()
	{
		return "REQ_UserInven";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Translator.Serializer.GetIntLength(117124458);
		}
		// Only the optional header and the long contribute to the length.
		length += Translator.Serializer.GetLongLength(this.userNo);
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(117124458));
		}
		Translator.Serializer.SaveLong(stream, this.userNo);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 117124458)
			{
				throw new XDRException("REQ_UserInven.Load() - Invalid message identifier");
			}
		}
		// Reads the long right after the optional id check; nothing else follows it in the stream.
		this.userNo = Translator.Serializer.LoadLong(stream);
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
