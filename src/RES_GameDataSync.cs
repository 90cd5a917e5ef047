/*
 * Serializes a response made of three lists of nested messages: constant values, item goods data
 * and heart goods data. Each list is written as a 4-byte element count in network byte order,
 * followed by its elements through Serializer.SaveMessage, always in that fixed list order. Load
 * rebuilds the lists in the same order, and GetLength adds up the same pieces.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_GameDataSync : IMessage
{
    /// <summary>
    /// The lists are initialised here, so a new instance starts with empty lists rather than null
    /// ones. Load clears and refills these same list objects instead of replacing them.
    /// </summary>
    public List<GameConstValue> constValues = new List<GameConstValue>();
    public List<ItemGoodsData> itemGoodsDatas = new List<ItemGoodsData>();
    public List<HeartGoodsData> heartGoodsDatas = new List<HeartGoodsData>();

	public const int nMsgID = 29079258;
	private bool bSubMessageFlag;

	public RES_GameDataSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_GameDataSync";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		// These 4 bytes account for the count prefix that Save writes with stream.Write of an int.
		// Example with the flag false, two const values measuring 10 each and both other lists
		// empty: 4 + (4 + 20) + 4 + 4 = 36.
		nlength += 4;
		foreach (IMessage element in this.constValues)
		{
			nlength += Serializer.GetMessageLength(element);
		}

		nlength += 4;
		foreach (IMessage element in this.itemGoodsDatas)
		{
			nlength += Serializer.GetMessageLength(element);
		}

		nlength += 4;
		foreach (IMessage element in this.heartGoodsDatas)
		{
			nlength += Serializer.GetMessageLength(element);
		}

		return nlength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (this.bSubMessageFlag == false)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.constValues.Count));
		foreach (IMessage element in this.constValues)
		{
			Serializer.SaveMessage(stream, element);
		}

		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.itemGoodsDatas.Count));
		foreach (IMessage element in this.itemGoodsDatas)
		{
			Serializer.SaveMessage(stream, element);
		}

		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.heartGoodsDatas.Count));
		foreach (IMessage element in this.heartGoodsDatas)
		{
			Serializer.SaveMessage(stream, element);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID) throw new XDRException("RES_GameDataSync.Load() - Invalid message identifier");
		}

		// Clearing first means a reused instance ends up holding only what this stream contains,
		// instead of appending to its earlier contents.
		this.constValues.Clear();
		// A count of zero or a negative count leaves the loop unrun, so the list stays empty.
		int nlen_constValues = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nlen_constValues; i++)
		{
			GameConstValue element = new GameConstValue();
			Serializer.LoadMessage(stream, element);
			this.constValues.Add(element);
		}

		this.itemGoodsDatas.Clear();
		int nlen_itemGoodsDatas = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nlen_itemGoodsDatas; i++)
		{
			ItemGoodsData element = new ItemGoodsData();
			Serializer.LoadMessage(stream, element);
			this.itemGoodsDatas.Add(element);
		}

		this.heartGoodsDatas.Clear();
		int nlen_heartGoodsDatas = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nlen_heartGoodsDatas; i++)
		{
			HeartGoodsData element = new HeartGoodsData();
			Serializer.LoadMessage(stream, element);
			this.heartGoodsDatas.Add(element);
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
