/*
 * Builds and parses the reply to a V120 goods-list request: an item type, two UTF-8 event IDs and
 * a list of GAMEGOODS_V120 entries. After an optional big-endian message identifier, the scalar
 * fields come first. A four-byte big-endian entry count and the entries follow. GetLength adds up
 * exactly what Save writes, and Load reads the same sequence back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class RES_V120_GetGameGoodsListByItemType : IMessage
{
	public const int nMsgID = 34046298;
	private bool bSubMessageFlag;
	/// <summary>
	/// itemType is a uint here, whereas the matching request sends it as a ushort.
	/// </summary>
	public uint itemType;
	public string discountEventId;
	public string bonusEventId;
	/// <summary>
	/// The list is created eagerly, so it can be enumerated in GetLength and Save even when empty.
	/// </summary>
	public List<GAMEGOODS_V120> goods = new List<GAMEGOODS_V120>();
	public RES_V120_GetGameGoodsListByItemType()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 34046298;
	}
	public override string GetName()
	{
		return "RES_V120_GetGameGoodsListByItemType";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(34046298);
		}
		length += Serializer.GetUIntLength(this.itemType);
		length += Serializer.GetStringLength(this.discountEventId, "utf-8");
		length += Serializer.GetStringLength(this.bonusEventId, "utf-8");
		// These four bytes are the entry count written by stream.Write(int) in Save. With three
		// entries, the list part totals 4 plus the three GetMessageLength results.
		length += 4;
		using (List<GAMEGOODS_V120>.Enumerator enumerator = this.goods.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GAMEGOODS_V120 current = enumerator.Current;
				length += Serializer.GetMessageLength(current);
			}
		}
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(34046298));
		}
		Serializer.SaveUInt(stream, this.itemType);
		Serializer.SaveString(stream, this.discountEventId, "utf-8");
		Serializer.SaveString(stream, this.bonusEventId, "utf-8");
		// The count is written after both strings and before the entries, which is where Load
		// reads it.
		stream.Write(IPAddress.HostToNetworkOrder(this.goods.Count));
		using (List<GAMEGOODS_V120>.Enumerator enumerator = this.goods.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GAMEGOODS_V120 current = enumerator.Current;
				// Each entry is written through SaveMessage, and GetLength uses GetMessageLength
				// for the same entry, so the two stay in agreement.
				Serializer.SaveMessage(stream, current);
			}
		}
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 34046298)
			{
				throw new XDRException("RES_V120_GetGameGoodsListByItemType.Load() - Invalid message identifier");
			}
		}
		this.itemType = Serializer.LoadUInt(stream);
		this.discountEventId = Serializer.LoadString(stream, "utf-8");
		this.bonusEventId = Serializer.LoadString(stream, "utf-8");
		// Clearing before refilling prevents entries from an earlier Load of this instance from
		// surviving.
		this.goods.Clear();
		// A count of zero or less leaves the list empty, because the loop condition fails at once.
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			GAMEGOODS_V120 goodsItem = new GAMEGOODS_V120();
			Serializer.LoadMessage(stream, goodsItem);
			this.goods.Add(goodsItem);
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
