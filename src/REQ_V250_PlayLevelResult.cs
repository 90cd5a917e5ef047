/*
 * Serializes a play result: two longs, a uint level id, completion and item-consumption booleans,
 * three uint counters, a count-prefixed list of ushort item ids and a nested inGameStat message.
 * An optional big-endian message identifier header comes first unless the private sub-message flag
 * is set. GetLength, Save and Load must visit the fields in the same order, because Save writes
 * only values with no field tags. Reordering one method would shift every later field when the
 * other side reads it.
 */
using XDR;
using System;
using System.Net;
using System.IO;
using XDR.Translator;
using System.Collections.Generic;

public sealed class REQ_V250_PlayLevelResult : IMessage
{
	public const int nMsgID = 241792682;
	
	private bool bSubMessageFlag;

	public long userNo;
	public long txId;
	public uint levelId;
	public bool isComplete;
	public uint score;
	public uint medal;
	public uint bonusCoinGather;
	public bool isItemConsumeOnLevelStart;
	/// <summary>
	/// Initialized so Save and GetLength can iterate it without a null check; Load clears and
	/// refills this same instance.
	/// </summary>
	public List<ushort> equippedItemIdList = new List<ushort>();
	/// <summary>
	/// Load fills this instance in place through Serializer.LoadMessage.
	/// </summary>
	public XDRInGameStat inGameStat = new XDRInGameStat();

	public REQ_V250_PlayLevelResult()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return REQ_V250_PlayLevelResult.nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V250_PlayLevelResult";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(REQ_V250_PlayLevelResult.nMsgID);
		}
		
		nLen += Serializer.GetLongLength(this.userNo);
		nLen += Serializer.GetLongLength(this.txId);
		nLen += Serializer.GetUIntLength(this.levelId);
		nLen += Serializer.GetBooleanLength(this.isComplete);
		nLen += Serializer.GetUIntLength(this.score);
		nLen += Serializer.GetUIntLength(this.medal);
		nLen += Serializer.GetUIntLength(this.bonusCoinGather);
		nLen += Serializer.GetBooleanLength(this.isItemConsumeOnLevelStart);
		// Four bytes for the Int32 item count written before the list; an empty list still adds
		// these 4.
		nLen += 4;
		foreach (ushort temp in equippedItemIdList)
		{
			nLen += Serializer.GetUShortLength(temp);
		}
		nLen += Serializer.GetMessageLength(this.inGameStat);
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V250_PlayLevelResult.nMsgID));
		}
		
		Serializer.SaveLong(stream, this.userNo);
		Serializer.SaveLong(stream, this.txId);
		Serializer.SaveUInt(stream, this.levelId);
		Serializer.SaveBoolean(stream, this.isComplete);
		Serializer.SaveUInt(stream, this.score);
		Serializer.SaveUInt(stream, this.medal);
		Serializer.SaveUInt(stream, this.bonusCoinGather);
		Serializer.SaveBoolean(stream, this.isItemConsumeOnLevelStart);
		// The count comes before the items so Load knows how many ushorts to read; with items 5
		// and 9 it writes count 2, then both values.
		stream.Write(IPAddress.HostToNetworkOrder(equippedItemIdList.Count));
		foreach (ushort temp in equippedItemIdList)
		{
			Serializer.SaveUShort(stream, temp);
		}
		Serializer.SaveMessage(stream, this.inGameStat);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V250_PlayLevelResult.nMsgID)
			    throw new XDRException("REQ_V250_PlayLevelResult.Load() - Invalid message identifier");
		}
		
		this.userNo = Serializer.LoadLong(stream);
		this.txId = Serializer.LoadLong(stream);
		this.levelId = Serializer.LoadUInt(stream);
		this.isComplete = Serializer.LoadBoolean(stream);
		this.score = Serializer.LoadUInt(stream);
		this.medal = Serializer.LoadUInt(stream);
		this.bonusCoinGather = Serializer.LoadUInt(stream);
		this.isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
		// Cleared so a reused object does not keep items from an earlier load.
		equippedItemIdList.Clear();
		int arrayCount1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
	    for (int i = 0; i < arrayCount1; i++)
		{
			ushort LoadequippedItemIdList = Serializer.LoadUShort(stream);
			equippedItemIdList.Add(LoadequippedItemIdList);
		}
		// The nested message is read last, after the list, matching the order in Save.
		Serializer.LoadMessage(stream, this.inGameStat);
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
