/*
 * Builds and parses a heart-goods list reply. The reply carries a subscription day count, two
 * flags, two UTF-8 event IDs and a list of HeartGoods_V130 entries. After an optional big-endian
 * message identifier, the scalar fields are encoded in a fixed order, followed by a four-byte
 * big-endian entry count and then each entry through the Serializer message helpers. GetLength,
 * Save and Load walk this same sequence. The sub-message flag controls the header in all three.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class RES_V190_HeartGoodsList : IMessage
{
	public const int nMsgID = 224930746;
	private bool bSubMessageFlag;
	/// <summary>
	/// This is a signed int, so a negative value is carried through unchanged.
	/// </summary>
	public int heartSubscriptionRemainDays;
	public bool isExchangedToday;
	public bool isInfiniteHeartTime;
	public string timebaseHeartEventId;
	public string heartSaleEventId;
	/// <summary>
	/// The list is created at construction, so the enumeration in GetLength and Save needs no null
	/// check.
	/// </summary>
	public List<HeartGoods_V130> heartGoodsList = new List<HeartGoods_V130>();
	public RES_V190_HeartGoodsList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 224930746;
	}
	public override string GetName()
	{
		return "RES_V190_HeartGoodsList";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(224930746);
		}
		length += Serializer.GetIntLength(this.heartSubscriptionRemainDays);
		// The two booleans are sized through GetBooleanLength, so their byte count comes from
		// Serializer and is not fixed in this class.
		length += Serializer.GetBooleanLength(this.isExchangedToday);
		length += Serializer.GetBooleanLength(this.isInfiniteHeartTime);
		length += Serializer.GetStringLength(this.timebaseHeartEventId, "utf-8");
		length += Serializer.GetStringLength(this.heartSaleEventId, "utf-8");
		// These are the four bytes of the count that Save writes with BinaryWriter.Write(int). For
		// example, an empty list adds only these 4 bytes, and two entries add 4 plus both
		// GetMessageLength results.
		length += 4;
		using (List<HeartGoods_V130>.Enumerator enumerator = this.heartGoodsList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HeartGoods_V130 current = enumerator.Current;
				length += Serializer.GetMessageLength(current);
			}
		}
		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(224930746));
		}
		Serializer.SaveInt(stream, this.heartSubscriptionRemainDays);
		// isExchangedToday goes before isInfiniteHeartTime. Both are booleans, so a swapped order
		// on one side would exchange their values without any error.
		Serializer.SaveBoolean(stream, this.isExchangedToday);
		Serializer.SaveBoolean(stream, this.isInfiniteHeartTime);
		Serializer.SaveString(stream, this.timebaseHeartEventId, "utf-8");
		Serializer.SaveString(stream, this.heartSaleEventId, "utf-8");
		// The count is written in big-endian to match the NetworkToHostOrder read in Load, and it
		// comes after both event IDs.
		stream.Write(IPAddress.HostToNetworkOrder(this.heartGoodsList.Count));
		using (List<HeartGoods_V130>.Enumerator enumerator = this.heartGoodsList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HeartGoods_V130 current = enumerator.Current;
				Serializer.SaveMessage(stream, current);
			}
		}
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// If the identifier is wrong, the load stops with an XDRException and no field is
			// changed.
			if (msgId != 224930746)
			{
				throw new XDRException("RES_V190_HeartGoodsList.Load() - Invalid message identifier");
			}
		}
		this.heartSubscriptionRemainDays = Serializer.LoadInt(stream);
		this.isExchangedToday = Serializer.LoadBoolean(stream);
		this.isInfiniteHeartTime = Serializer.LoadBoolean(stream);
		this.timebaseHeartEventId = Serializer.LoadString(stream, "utf-8");
		this.heartSaleEventId = Serializer.LoadString(stream, "utf-8");
		// The list is emptied before reading, so a second Load on this instance does not keep old
		// entries.
		this.heartGoodsList.Clear();
		// A count of zero or less makes the loop skip, which leaves the list empty.
		int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < count; i++)
		{
			// Each entry is a new HeartGoods_V130 filled by LoadMessage before it is added.
			HeartGoods_V130 heartGoods = new HeartGoods_V130();
			Serializer.LoadMessage(stream, heartGoods);
			this.heartGoodsList.Add(heartGoods);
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
