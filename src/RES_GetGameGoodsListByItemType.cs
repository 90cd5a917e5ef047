/*
 * Builds and parses the reply to a goods-list request: an item type followed by a variable-length
 * list of GAMEGOODS entries. The list is encoded as a four-byte big-endian count followed by each
 * entry through the Serializer message helpers. GetLength adds up the same parts that Save writes.
 * Load rebuilds the list from the count it reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class RES_GetGameGoodsListByItemType : IMessage
{
	public const int nMsgID = 45401834;
	private bool bSubMessageFlag;
	public ushort nItemType;
	/// <summary>
	/// The list is created at construction, so Save and GetLength can enumerate it without a null
	/// check.
	/// </summary>
	public List<GAMEGOODS> lstGoods = new List<GAMEGOODS>();
	public RES_GetGameGoodsListByItemType()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 45401834;
	}
	public override string GetName()
	{
		return "RES_GetGameGoodsListByItemType";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(45401834);
		}
		length += Serializer.GetUShortLength(this.nItemType);
		// This counts the four bytes of the list count that Save writes with
		// BinaryWriter.Write(int). For example, with two entries of 10 bytes each and the header,
		// the total is 4 + the item-type length + 4 + 20.
		length += 4;
		using (List<GAMEGOODS>.Enumerator enumerator = this.lstGoods.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GAMEGOODS current = enumerator.Current;
				length += Serializer.GetMessageLength(current);
			}
		}
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(45401834));
		}
		Serializer.SaveUShort(stream, this.nItemType);
		// The count is converted to big-endian to match NetworkToHostOrder in Load. An empty list
		// writes 0, and no entries follow.
		stream.Write(IPAddress.HostToNetworkOrder(this.lstGoods.Count));
		using (List<GAMEGOODS>.Enumerator enumerator = this.lstGoods.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GAMEGOODS current = enumerator.Current;
				Serializer.SaveMessage(stream, current);
			}
		}
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 45401834)
			{
				throw new XDRException("RES_GetGameGoodsListByItemType.Load() - Invalid message identifier");
			}
		}
		this.nItemType = Serializer.LoadUShort(stream);
		// Clearing first means that reloading the same instance replaces the list instead of
		// appending to it.
		this.lstGoods.Clear();
		// The loop runs zero times for a count of zero or a negative count, so the list stays
		// empty.
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			// Each entry gets a fresh GAMEGOODS object, so the list holds separate instances.
			GAMEGOODS gameGoods = new GAMEGOODS();
			Serializer.LoadMessage(stream, gameGoods);
			this.lstGoods.Add(gameGoods);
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
