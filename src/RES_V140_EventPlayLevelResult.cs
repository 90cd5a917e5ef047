/*
 * Encodes a response made of eleven fixed-size scalar fields, with no collections or strings,
 * after an optional 4-byte identifier header. The field order here differs from the matching
 * request's: nScore comes before isComplete. Each side must therefore follow this class's order,
 * not the request's. GetLength, Save and Load list the fields in identical order.
 */
using System;
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_V140_EventPlayLevelResult : IMessage
{
	public const int nMsgID = 4272554;
	private bool bSubMessageFlag;

	public int nErrCode;
	public UInt16 nPlayLevel;
	public UInt32 nScore;
	public bool isComplete;
	public Byte nMedal;
	public UInt32 nClearPoint;
	public UInt16 nClearRewardItemType;
	public UInt32 nClearRewardItemAmount;
	public UInt16 nHeart;
	public UInt16 nRemainSec;
    public bool isChargeHeartAndItem;

   	public RES_V140_EventPlayLevelResult()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_V140_EventPlayLevelResult";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// One entry per field in Save's order, so the sum matches the bytes Save produces.
		nStreamLength += Serializer.GetIntLength(nErrCode);
		nStreamLength += Serializer.GetUShortLength(nPlayLevel);
		nStreamLength += Serializer.GetUIntLength(nScore);
		nStreamLength += Serializer.GetBooleanLength(isComplete);
		nStreamLength += Serializer.GetByteLength(nMedal);
		nStreamLength += Serializer.GetUIntLength(nClearPoint);
		nStreamLength += Serializer.GetUShortLength(nClearRewardItemType);
		nStreamLength += Serializer.GetUIntLength(nClearRewardItemAmount);
		nStreamLength += Serializer.GetUShortLength(nHeart);
		nStreamLength += Serializer.GetUShortLength(nRemainSec);
		nStreamLength += Serializer.GetBooleanLength(isChargeHeartAndItem);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// nErrCode is written first, so a reader learns it before any other field.
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveUShort(stream, nPlayLevel);
		Serializer.SaveUInt(stream, nScore);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveByte(stream, nMedal);
		// nScore, nClearPoint and nClearRewardItemAmount are all UInt32. If two of them were
		// swapped in Save but not in Load, the values would be misassigned with no exception.
		Serializer.SaveUInt(stream, nClearPoint);
		Serializer.SaveUShort(stream, nClearRewardItemType);
		Serializer.SaveUInt(stream, nClearRewardItemAmount);
		Serializer.SaveUShort(stream, nHeart);
		Serializer.SaveUShort(stream, nRemainSec);
		Serializer.SaveBoolean(stream, isChargeHeartAndItem);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("RES_V140_EventPlayLevelResult.Load() - Invalid message identifier");
			}
		}

		// The read order must mirror Save exactly. Because the fields are fixed-size, an error in
		// the order shifts or misassigns values instead of failing.
		nErrCode = Serializer.LoadInt(stream);
		nPlayLevel = Serializer.LoadUShort(stream);
		nScore = Serializer.LoadUInt(stream);
		isComplete = Serializer.LoadBoolean(stream);
		nMedal = Serializer.LoadByte(stream);
		nClearPoint = Serializer.LoadUInt(stream);
		nClearRewardItemType = Serializer.LoadUShort(stream);
		nClearRewardItemAmount = Serializer.LoadUInt(stream);
		nHeart = Serializer.LoadUShort(stream);
		nRemainSec = Serializer.LoadUShort(stream);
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
