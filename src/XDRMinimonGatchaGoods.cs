/*
 * Serializes three uint fields, gatchaId, doubleRemainCount and discountedPrice, then a bool
 * isChanceUp, in that order after an optional network-order message ID. Save, Load and GetLength
 * each walk the fields in this same sequence. Reordering one of them without the others would
 * shift every later field on the wire.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRMinimonGatchaGoods : XDR.IMessage
{
	public const int nMsgID = 260255818;

	/// <summary>
	/// When true, the ID header is neither counted, written nor expected, so the sender and the
	/// receiver must set it alike.
	/// </summary>
	private bool bSubMessageFlag;

	// definition
	public uint gatchaId;
	public uint doubleRemainCount;
	public uint discountedPrice;
	public bool isChanceUp;

	public XDRMinimonGatchaGoods()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRMinimonGatchaGoods";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// gatchaId
		n += Serializer.GetUIntLength(gatchaId);
		// doubleRemainCount
		n += Serializer.GetUIntLength(doubleRemainCount);
		// discountedPrice
		n += Serializer.GetUIntLength(discountedPrice);
		// isChanceUp
		n += Serializer.GetBooleanLength(isChanceUp);

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// gatchaId
		Serializer.SaveUInt(stream, gatchaId);
		// doubleRemainCount
		Serializer.SaveUInt(stream, doubleRemainCount);
		// discountedPrice
		Serializer.SaveUInt(stream, discountedPrice);
		// isChanceUp
		Serializer.SaveBoolean(stream, isChanceUp);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Fails with an XDRException before reading any field if the leading int, converted
			// from network order, is not nMsgID.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRMinimonGatchaGoods.Load() - Invalid message identifier");
			}
		}

		// gatchaId
		gatchaId = Serializer.LoadUInt(stream);
		// doubleRemainCount
		doubleRemainCount = Serializer.LoadUInt(stream);
		// discountedPrice
		discountedPrice = Serializer.LoadUInt(stream);
		// isChanceUp
		isChanceUp = Serializer.LoadBoolean(stream);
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
