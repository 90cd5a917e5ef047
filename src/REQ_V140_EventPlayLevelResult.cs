/*
 * Builds the binary form of one request and reads it back. The layout is a 4-byte identifier
 * header, which is dropped when the sub-message flag is set, then user number, transaction id, two
 * UTF-8 strings, play level, completion flag, medal and score. After those come a count-prefixed
 * map of item keys to nested USER_ITEM messages, a count-prefixed list of item codes, and a final
 * flag. GetLength, Save and Load all visit the fields in this same order, so a field added to one
 * must be added to the other two at the same position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class REQ_V140_EventPlayLevelResult : IMessage
{
	/// <summary>
	/// Written as the header by Save and compared by Load; the peer must use the same value or Load
	/// throws.
	/// </summary>
	public const int nMsgID = 138366170;
	/// <summary>
	/// When true, GetLength, Save and Load all skip the 4-byte identifier header, so writer and
	/// reader must set it the same way; the constructor starts it false.
	/// </summary>
	private bool bSubMessageFlag;

	public long nUserNo;
	public long nTxId;
	public string displayName;
	public string pictureUrl;
	public UInt16 nPlayLevel;
	public bool isComplete;
	public Byte nMedal;
	public UInt32 nScore;
    public Dictionary<UInt16, USER_ITEM> lstUserItem = new Dictionary<UInt16, USER_ITEM>();
    public List<UInt16> buyGameItemCodeList = new List<UInt16>();
    public bool isChargeHeartAndItem;


   	public REQ_V140_EventPlayLevelResult()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "REQ_V140_EventPlayLevelResult";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		nStreamLength += Serializer.GetLongLength(nUserNo);
		nStreamLength += Serializer.GetLongLength(nTxId);
		nStreamLength += Serializer.GetStringLength(displayName, "utf-8");
		nStreamLength += Serializer.GetStringLength(pictureUrl, "utf-8");
		nStreamLength += Serializer.GetUShortLength(nPlayLevel);
		nStreamLength += Serializer.GetBooleanLength(isComplete);
		nStreamLength += Serializer.GetByteLength(nMedal);
		nStreamLength += Serializer.GetUIntLength(nScore);

		// Four bytes for the Int32 entry count that Save writes before the entries; an empty map
		// still costs these 4 bytes.
		nStreamLength += sizeof(Int32);
		foreach (KeyValuePair<UInt16, USER_ITEM> a in lstUserItem)
		{
			nStreamLength += Serializer.GetUShortLength(a.Key);
			nStreamLength += Serializer.GetMessageLength(a.Value);
		}

		nStreamLength += sizeof(Int32);
		foreach (UInt16 a in buyGameItemCodeList)
		{
			nStreamLength += Serializer.GetUShortLength(a);
		}

		nStreamLength += Serializer.GetBooleanLength(isChargeHeartAndItem);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveLong(stream, nTxId);
		Serializer.SaveString(stream, displayName, "utf-8");
		Serializer.SaveString(stream, pictureUrl, "utf-8");
		Serializer.SaveUShort(stream, nPlayLevel);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveByte(stream, nMedal);
        Serializer.SaveUInt(stream, nScore);

		// The count goes out as a raw Int32 in network byte order, matching the ReadInt32 and
		// NetworkToHostOrder pair in Load.
		stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach (KeyValuePair<UInt16, USER_ITEM> a in lstUserItem)
		{
			Serializer.SaveUShort(stream, a.Key);
			Serializer.SaveMessage(stream, a.Value);
		}

        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
        foreach (UInt16 a in buyGameItemCodeList)
		{
			Serializer.SaveUShort(stream, a);
		}

        Serializer.SaveBoolean(stream, isChargeHeartAndItem);
    }

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("REQ_V140_EventPlayLevelResult.Load() - Invalid message identifier");
			}
		}

		nUserNo = Serializer.LoadLong(stream);
		nTxId = Serializer.LoadLong(stream);
		displayName = Serializer.LoadString(stream, "utf-8");
		pictureUrl = Serializer.LoadString(stream, "utf-8");
		nPlayLevel = Serializer.LoadUShort(stream);
		isComplete = Serializer.LoadBoolean(stream);
		nMedal = Serializer.LoadByte(stream);
		nScore = Serializer.LoadUInt(stream);

		// Clearing first means a reused instance does not keep entries from an earlier Load.
		lstUserItem.Clear();
		Int32 nLstUserItemLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A zero or negative count skips the loop and leaves the map empty.
		for (int i = 0; i < nLstUserItemLength; ++i)
		{
			UInt16 Key = Serializer.LoadUShort(stream);

			USER_ITEM Value = new USER_ITEM();
			Serializer.LoadMessage(stream, Value);

			// If the stream repeats a key, Dictionary.Add throws ArgumentException and the entries
			// read so far stay in the map.
			lstUserItem.Add(Key, Value);
		}

        // Cleared for the same reason as the map, so a second Load does not append to the old
        // codes.
        buyGameItemCodeList.Clear();
        Int32 nBuyGameItemCodeListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nBuyGameItemCodeListLength; ++i)
        {
            UInt16 a = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(a);
        }

        isChargeHeartAndItem = Serializer.LoadBoolean(stream);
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
