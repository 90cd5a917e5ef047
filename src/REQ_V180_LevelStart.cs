/*
 * Serializes a ushort levelId followed by a count-prefixed list of ushort item ids, behind an
 * optional big-endian message identifier header that the private sub-message flag controls. Save
 * writes and Load reads the fields in the same order in which GetLength adds them up. Any change
 * to a field must therefore be made in all three methods.
 */
using XDR;
using System;
using System.Net;
using System.IO;
using XDR.Translator;
using System.Collections.Generic;

public sealed class REQ_V180_LevelStart : IMessage
{
	public const int nMsgID = 254644618;
	
	private bool bSubMessageFlag;

	public ushort levelId;
	public List<ushort> equippedItemIdList = new List<ushort>();

	public REQ_V180_LevelStart()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return REQ_V180_LevelStart.nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V180_LevelStart";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(REQ_V180_LevelStart.nMsgID);
		}
		
		nLen += Serializer.GetUShortLength(this.levelId);
		// The 4 covers the Int32 element count that Save writes ahead of the list items.
		nLen += 4;
		foreach (ushort temp in equippedItemIdList)
		{
			nLen += Serializer.GetUShortLength(temp);
		}
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V180_LevelStart.nMsgID));
		}
		
		Serializer.SaveUShort(stream, this.levelId);
		// The count is written as a raw big-endian Int32, so a list of three items writes the
		// bytes 00 00 00 03.
		stream.Write(IPAddress.HostToNetworkOrder(equippedItemIdList.Count));
		foreach (ushort temp in equippedItemIdList)
		{
			Serializer.SaveUShort(stream, temp);
		}
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V180_LevelStart.nMsgID)
			    throw new XDRException("REQ_V180_LevelStart.Load() - Invalid message identifier");
		}
		
		this.levelId = Serializer.LoadUShort(stream);
		// Clearing first makes a reload into the same object replace the list rather than add to
		// it; a count of zero or less leaves the list empty.
		equippedItemIdList.Clear();
		int arrayCount1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
	    for (int i = 0; i < arrayCount1; i++)
		{
			ushort LoadequippedItemIdList = Serializer.LoadUShort(stream);
			equippedItemIdList.Add(LoadequippedItemIdList);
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
