/*
 * Encodes a response made of resultCode, two UInt32 prices and two long values, after an optional
 * 4-byte identifier header. The three methods walk these fields in one shared order, which Save
 * and Load both depend on.
 */
using System;
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_V180_HeartSubscriptionSaleInfo : IMessage
{
	public const int nMsgID = 212492010;
	private bool bSubMessageFlag;

	public int resultCode;
	public UInt32 orgPrice;
	public UInt32 salePrice;
	/// <summary>
	/// Carried as a raw long; this class does not interpret or convert its value.
	/// </summary>
	public long startDateTime;
	public long endDateTime;

   	public RES_V180_HeartSubscriptionSaleInfo()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_V180_HeartSubscriptionSaleInfo";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// Five fields plus the optional header, summed in the same order as Save.
		nStreamLength += Serializer.GetIntLength(resultCode);
		nStreamLength += Serializer.GetUIntLength(orgPrice);
		nStreamLength += Serializer.GetUIntLength(salePrice);
		nStreamLength += Serializer.GetLongLength(startDateTime);
		nStreamLength += Serializer.GetLongLength(endDateTime);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, resultCode);
		// orgPrice and salePrice have the same type, so only their positions tell them apart on
		// the wire; the same holds for startDateTime and endDateTime.
		Serializer.SaveUInt(stream, orgPrice);
		Serializer.SaveUInt(stream, salePrice);
		Serializer.SaveLong(stream, startDateTime);
		Serializer.SaveLong(stream, endDateTime);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("RES_V180_HeartSubscriptionSaleInfo.Load() - Invalid message identifier");
			}
		}

		// Read back in Save's order; an identifier mismatch throws earlier and leaves all five
		// fields unchanged.
		resultCode = Serializer.LoadInt(stream);
		orgPrice = Serializer.LoadUInt(stream);
		salePrice = Serializer.LoadUInt(stream);
		startDateTime = Serializer.LoadLong(stream);
		endDateTime = Serializer.LoadLong(stream);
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
