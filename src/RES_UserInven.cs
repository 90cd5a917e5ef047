/*
 * Defines wire messages for inventory and minimon requests and responses, each overriding the same
 * XDR.IMessage members. Save writes an optional big-endian message ID header and then the fields
 * in declaration order, Load reads them back in exactly that order, and GetLength adds up the
 * sizes of the same pieces. Collections travel as a 4-byte big-endian count followed by each
 * element, and dictionary entries are written key then value. The three methods must stay in step:
 * a field added to one but not the others shifts every later byte the peer reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;

// 유저의 Malefice Inventory 정보
public sealed class RES_UserInven : XDR.IMessage
{
	/// <summary>
	/// Written as the first 4 bytes of a top-level message and compared on Load. Every message
	/// class here has a different value, so Load rejects bytes saved by another message type.
	/// </summary>
	public const int nMsgID = 62176986;
	/// <summary>
	/// When true, Save, Load and GetLength all skip the ID header. Writer and reader must use the
	/// same setting, otherwise the reader takes the wrong 4 bytes as the header or as the first
	/// field.
	/// </summary>
	private bool bSubMessageFlag;
	/// <summary>
	/// Keyed by a ushort; on the wire each entry is the ushort key followed by the serialized
	/// USER_ITEM.
	/// </summary>
	public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();

	/// <summary>
	/// Starts as a top-level message, so the ID header is included until SetSubMessageFlag(true) is
	/// called.
	/// </summary>
	public RES_UserInven()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_UserInven";
	}

	/// <summary>
	/// Follows Save piece by piece, so the result matches the number of bytes Save writes; an empty
	/// dictionary still contributes the 4-byte count.
	/// </summary>
	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		// This is the count prefix. Save writes it with BinaryWriter.Write(int), which always
		// emits 4 bytes, so a constant is added here instead of a serializer call.
		length += 4;
		foreach (KeyValuePair<ushort, USER_ITEM> entry in lstUserItem)
		{
			length += XDR.Translator.Serializer.GetUShortLength(entry.Key);
			length += XDR.Translator.Serializer.GetMessageLength(entry.Value);
		}
		return length;
	}

	/// <summary>
	/// The order of writes here defines the wire layout: optional ID, count, then key/value pairs.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// BinaryWriter writes ints little-endian, so HostToNetworkOrder swaps the bytes first.
			// On a little-endian host this puts the most significant byte of the ID on the wire
			// first.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		// For example, three entries are written as bytes 00 00 00 03, and Load reverses the swap
		// with NetworkToHostOrder.
		stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach (KeyValuePair<ushort, USER_ITEM> entry in lstUserItem)
		{
			XDR.Translator.Serializer.SaveUShort(stream, entry.Key);
			XDR.Translator.Serializer.SaveMessage(stream, entry.Value);
		}
	}

	/// <summary>
	/// Reads fields in the same order Save writes them. A ReadInt32 past the end of the stream
	/// throws EndOfStreamException.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Checked only for top-level messages. A mismatch throws XDRException before the
			// dictionary is cleared, so its existing content is kept.
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_UserInven.Load() - Invalid message identifier");
			}
		}
		// Clearing first makes Load replace the entries instead of merging them, so one instance
		// can be reused for several loads without piling up entries.
		lstUserItem.Clear();
		// A count of zero or below leaves the dictionary empty, because the loop body never runs.
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			ushort key = XDR.Translator.Serializer.LoadUShort(stream);
			// Each entry gets a new USER_ITEM, so no two entries share an instance.
			USER_ITEM item = new USER_ITEM();
			XDR.Translator.Serializer.LoadMessage(stream, item);
			// Dictionary.Add throws ArgumentException if the stream repeats a key, which ends the
			// load with the entries read so far still present.
			lstUserItem.Add(key, item);
		}
	}

	/// <summary>
	/// The setting only affects later calls to Save, Load and GetLength, because all three read the
	/// field each time they run.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// Carries nothing but the message ID. With the sub-message flag set, GetLength returns 0 and Save
/// writes no bytes.
/// </summary>
public sealed class REQ_V220_MinimonDeckSync : XDR.IMessage
{
	public const int nMsgID = 105626058;
	private bool bSubMessageFlag;

	public REQ_V220_MinimonDeckSync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V220_MinimonDeckSync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	/// <summary>
	/// Only validates the header; with the flag set it reads nothing at all.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("REQ_V220_MinimonDeckSync.Load() - Invalid message identifier");
			}
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// Response holding a list of XDRMinimon. Unlike the dictionaries, the list keeps its order on the
/// wire: element i is written i-th and read back into index i.
/// </summary>
public sealed class RES_V220_MinimonDeckSync : XDR.IMessage
{
	public const int nMsgID = 47012282;
	private bool bSubMessageFlag;
	public List<XDRMinimon> mimimons = new List<XDRMinimon>();

	public RES_V220_MinimonDeckSync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V220_MinimonDeckSync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		// 4 bytes for the element count written in Save, then the serialized size of each element.
		length += 4;
		foreach (XDRMinimon minimon in mimimons)
		{
			length += XDR.Translator.Serializer.GetMessageLength(minimon);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		// If the list changes between GetLength and Save, the computed length no longer matches
		// the bytes written.
		stream.Write(IPAddress.HostToNetworkOrder(mimimons.Count));
		foreach (XDRMinimon minimon in mimimons)
		{
			XDR.Translator.Serializer.SaveMessage(stream, minimon);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_V220_MinimonDeckSync.Load() - Invalid message identifier");
			}
		}
		// Cleared before reading, so items from an earlier load are dropped.
		mimimons.Clear();
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			// Each element gets a new XDRMinimon for LoadMessage to fill in.
			XDRMinimon minimon = new XDRMinimon();
			XDR.Translator.Serializer.LoadMessage(stream, minimon);
			mimimons.Add(minimon);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// Same ID-only layout as the V220 request; the two differ only in message ID and name.
/// </summary>
public sealed class REQ_V230_MinimonDeckSync : XDR.IMessage
{
	public const int nMsgID = 122403274;
	private bool bSubMessageFlag;

	public REQ_V230_MinimonDeckSync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V230_MinimonDeckSync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("REQ_V230_MinimonDeckSync.Load() - Invalid message identifier");
			}
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// Layout: optional ID, then equippedMinimonId, then the count, then each XDRMinimon.
/// </summary>
public sealed class RES_V230_MinimonDeckSync : XDR.IMessage
{
	public const int nMsgID = 65826762;
	private bool bSubMessageFlag;
	/// <summary>
	/// Written before the list, so Load must read it before the count.
	/// </summary>
	public int equippedMinimonId;
	public List<XDRMinimon> minimons = new List<XDRMinimon>();

	public RES_V230_MinimonDeckSync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V230_MinimonDeckSync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		length += XDR.Translator.Serializer.GetIntLength(equippedMinimonId);
		length += 4;
		foreach (XDRMinimon minimon in minimons)
		{
			length += XDR.Translator.Serializer.GetMessageLength(minimon);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The scalar goes first. If these two writes were swapped, the peer would read the
		// equipped ID as the list count.
		XDR.Translator.Serializer.SaveInt(stream, equippedMinimonId);
		stream.Write(IPAddress.HostToNetworkOrder(minimons.Count));
		foreach (XDRMinimon minimon in minimons)
		{
			XDR.Translator.Serializer.SaveMessage(stream, minimon);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_V230_MinimonDeckSync.Load() - Invalid message identifier");
			}
		}
		// Matches Save: the equipped ID comes before the list count.
		equippedMinimonId = XDR.Translator.Serializer.LoadInt(stream);
		minimons.Clear();
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			XDRMinimon minimon = new XDRMinimon();
			XDR.Translator.Serializer.LoadMessage(stream, minimon);
			minimons.Add(minimon);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

// 미니몬 사용 리퀘스트 메시지
public sealed class REQ_V230_EquipMinimon : XDR.IMessage
{
	public const int nMsgID = 176433450;
	private bool bSubMessageFlag;
	/// <summary>
	/// The single int payload after the header; REQ_V230_UnequipMinimon uses the same field layout.
	/// </summary>
	public int minimonDescId;

	public REQ_V230_EquipMinimon()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V230_EquipMinimon";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		length += XDR.Translator.Serializer.GetIntLength(minimonDescId);
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		XDR.Translator.Serializer.SaveInt(stream, minimonDescId);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("REQ_V230_EquipMinimon.Load() - Invalid message identifier");
			}
		}
		// Read right after the ID check; nothing follows it in this message.
		minimonDescId = XDR.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

// 미니몬 사용 리퀘스트 메시지에 대한 응답
public sealed class RES_V230_EquipMinimon : XDR.IMessage
{
	public const int nMsgID = 87533786;
	private bool bSubMessageFlag;
	public int minimonDescId;
	/// <summary>
	/// Written after minimonDescId and read second by Load, so Save and Load must keep this field
	/// order.
	/// </summary>
	public int resultCode;

	public RES_V230_EquipMinimon()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V230_EquipMinimon";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		length += XDR.Translator.Serializer.GetIntLength(minimonDescId);
		// The total is the header plus two ints; with the flag set, only the two ints remain.
		length += XDR.Translator.Serializer.GetIntLength(resultCode);
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		XDR.Translator.Serializer.SaveInt(stream, minimonDescId);
		XDR.Translator.Serializer.SaveInt(stream, resultCode);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_V230_EquipMinimon.Load() - Invalid message identifier");
			}
		}
		// Two ints in a row of the same type. Swapping these reads would quietly exchange the
		// values instead of failing.
		minimonDescId = XDR.Translator.Serializer.LoadInt(stream);
		resultCode = XDR.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// Request with the same layout as REQ_V230_EquipMinimon, told apart on the wire only by its
/// message ID.
/// </summary>
public sealed class REQ_V230_UnequipMinimon : XDR.IMessage
{
	public const int nMsgID = 155232730;
	private bool bSubMessageFlag;
	public int minimonDescId;

	public REQ_V230_UnequipMinimon()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V230_UnequipMinimon";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		length += XDR.Translator.Serializer.GetIntLength(minimonDescId);
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		XDR.Translator.Serializer.SaveInt(stream, minimonDescId);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("REQ_V230_UnequipMinimon.Load() - Invalid message identifier");
			}
		}
		minimonDescId = XDR.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// Response with the same two-int layout as RES_V230_EquipMinimon; only the ID differs, and that ID
/// is what Load checks.
/// </summary>
public sealed class RES_V230_UnequipMinimon : XDR.IMessage
{
	public const int nMsgID = 192922906;
	private bool bSubMessageFlag;
	public int minimonDescId;
	public int resultCode;

	public RES_V230_UnequipMinimon()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V230_UnequipMinimon";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		length += XDR.Translator.Serializer.GetIntLength(minimonDescId);
		length += XDR.Translator.Serializer.GetIntLength(resultCode);
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		XDR.Translator.Serializer.SaveInt(stream, minimonDescId);
		XDR.Translator.Serializer.SaveInt(stream, resultCode);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_V230_UnequipMinimon.Load() - Invalid message identifier");
			}
		}
		minimonDescId = XDR.Translator.Serializer.LoadInt(stream);
		resultCode = XDR.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// ID-only request; the payload is carried by the matching response type.
/// </summary>
public sealed class REQ_V230_MinimonPossibilityInfo : XDR.IMessage
{
	public const int nMsgID = 104115626;
	private bool bSubMessageFlag;

	public REQ_V230_MinimonPossibilityInfo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V230_MinimonPossibilityInfo";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("REQ_V230_MinimonPossibilityInfo.Load() - Invalid message identifier");
			}
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

public sealed class RES_V230_MinimonPossibilityInfo : XDR.IMessage
{
	public const int nMsgID = 50065530;
	private bool bSubMessageFlag;
	/// <summary>
	/// Each entry goes out as an int key followed by a boolean value, so the size of an entry
	/// depends on the serializer's boolean width.
	/// </summary>
	public Dictionary<int, bool> mapPossibility = new Dictionary<int, bool>();

	public RES_V230_MinimonPossibilityInfo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V230_MinimonPossibilityInfo";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		length += 4;
		foreach (KeyValuePair<int, bool> entry in mapPossibility)
		{
			length += XDR.Translator.Serializer.GetIntLength(entry.Key);
			// The boolean size comes from the serializer rather than a constant, which keeps
			// GetLength consistent with SaveBoolean.
			length += XDR.Translator.Serializer.GetBooleanLength(entry.Value);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		stream.Write(IPAddress.HostToNetworkOrder(mapPossibility.Count));
		foreach (KeyValuePair<int, bool> entry in mapPossibility)
		{
			XDR.Translator.Serializer.SaveInt(stream, entry.Key);
			XDR.Translator.Serializer.SaveBoolean(stream, entry.Value);
		}
	}

	/// <summary>
	/// Reads the count, then for each entry an int key and a boolean, in the same order Save wrote
	/// them.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_V230_MinimonPossibilityInfo.Load() - Invalid message identifier");
			}
		}
		mapPossibility.Clear();
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			int key = XDR.Translator.Serializer.LoadInt(stream);
			bool possible = XDR.Translator.Serializer.LoadBoolean(stream);
			// A repeated key in the stream makes Add throw ArgumentException.
			mapPossibility.Add(key, possible);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// ID-only request with the same shape as the other sync requests; only the message ID and name
/// differ.
/// </summary>
public sealed class REQ_V250_InventorySync : XDR.IMessage
{
	public const int nMsgID = 87014298;
	private bool bSubMessageFlag;

	public REQ_V250_InventorySync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V250_InventorySync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("REQ_V250_InventorySync.Load() - Invalid message identifier");
			}
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

public sealed class RES_V250_InventorySync : XDR.IMessage
{
	public const int nMsgID = 138840090;
	private bool bSubMessageFlag;
	/// <summary>
	/// Pairs of uints, written key then value, both through SaveUInt.
	/// </summary>
	public Dictionary<uint, uint> inventory = new Dictionary<uint, uint>();

	public RES_V250_InventorySync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V250_InventorySync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		// Count prefix, then two uints per entry; an empty inventory costs only the header plus
		// these 4 bytes.
		length += 4;
		foreach (KeyValuePair<uint, uint> entry in inventory)
		{
			length += XDR.Translator.Serializer.GetUIntLength(entry.Key);
			length += XDR.Translator.Serializer.GetUIntLength(entry.Value);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The count is an int taken from Dictionary.Count and written big-endian like the ID,
		// while the entries go through the serializer.
		stream.Write(IPAddress.HostToNetworkOrder(inventory.Count));
		foreach (KeyValuePair<uint, uint> entry in inventory)
		{
			XDR.Translator.Serializer.SaveUInt(stream, entry.Key);
			XDR.Translator.Serializer.SaveUInt(stream, entry.Value);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_V250_InventorySync.Load() - Invalid message identifier");
			}
		}
		inventory.Clear();
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			uint key = XDR.Translator.Serializer.LoadUInt(stream);
			uint value = XDR.Translator.Serializer.LoadUInt(stream);
			// Duplicate keys in the stream throw ArgumentException from Add.
			inventory.Add(key, value);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

// 재료강화로 인한 인벤토리 싱크
public sealed class REQ_IngredientInvenSync : XDR.IMessage
{
	/// <summary>
	/// ID-only request with the same layout as REQ_V250_InventorySync but its own ID, so Load
	/// rejects one as the other.
	/// </summary>
	public const int nMsgID = 31510282;
	private bool bSubMessageFlag;

	public REQ_IngredientInvenSync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_IngredientInvenSync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("REQ_IngredientInvenSync.Load() - Invalid message identifier");
			}
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

// 재료강화로 인한 인벤토리 응답
public sealed class RES_IngredientInvenSync : XDR.IMessage
{
	public const int nMsgID = 66346074;
	private bool bSubMessageFlag;
	/// <summary>
	/// Same uint-to-uint wire layout as RES_V250_InventorySync. Loading one message's bytes into
	/// the other fails only at the ID check, so with the sub-message flag set the two cannot be
	/// told apart.
	/// </summary>
	public Dictionary<uint, uint> inventory = new Dictionary<uint, uint>();

	public RES_IngredientInvenSync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_IngredientInvenSync";
	}

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		length += 4;
		foreach (KeyValuePair<uint, uint> entry in inventory)
		{
			length += XDR.Translator.Serializer.GetUIntLength(entry.Key);
			length += XDR.Translator.Serializer.GetUIntLength(entry.Value);
		}
		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		stream.Write(IPAddress.HostToNetworkOrder(inventory.Count));
		foreach (KeyValuePair<uint, uint> entry in inventory)
		{
			XDR.Translator.Serializer.SaveUInt(stream, entry.Key);
			XDR.Translator.Serializer.SaveUInt(stream, entry.Value);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDR.XDRException("RES_IngredientInvenSync.Load() - Invalid message identifier");
			}
		}
		// Cleared before the count is read. A read that fails after this point leaves the
		// inventory empty or partly filled, not holding its old content.
		inventory.Clear();
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			uint key = XDR.Translator.Serializer.LoadUInt(stream);
			uint value = XDR.Translator.Serializer.LoadUInt(stream);
			inventory.Add(key, value);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
