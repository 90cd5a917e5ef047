/*
 * Encodes a response with an int, a long and three UInt32 fields, after an optional 4-byte
 * identifier header. Save writes the fields and Load reads them in one fixed order, and GetLength
 * sums the same fields so the size is known before writing.
 */
using System;
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_V140_EventStageReward : IMessage
{
	public const int nMsgID = 141612234;
	private bool bSubMessageFlag;

	public int nErrCode;
	public long nUserNo;
	public UInt32 nCommonRewardType;
	public UInt32 nRewardAmount;
	public UInt32 nRuby;

   	public RES_V140_EventStageReward()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_V140_EventStageReward";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// Sums the same five fields that Save writes, plus the header when the flag is clear.
		nStreamLength += Serializer.GetIntLength(nErrCode);
		nStreamLength += Serializer.GetLongLength(nUserNo);
		nStreamLength += Serializer.GetUIntLength(nCommonRewardType);
		nStreamLength += Serializer.GetUIntLength(nRewardAmount);
		nStreamLength += Serializer.GetUIntLength(nRuby);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveLong(stream, nUserNo);
		// nCommonRewardType, nRewardAmount and nRuby are three consecutive UInt32 values. Their
		// positions alone tell them apart, so their order in Save and Load must stay the same.
		Serializer.SaveUInt(stream, nCommonRewardType);
		Serializer.SaveUInt(stream, nRewardAmount);
		Serializer.SaveUInt(stream, nRuby);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("RES_V140_EventStageReward.Load() - Invalid message identifier");
			}
		}

		// Assigned in Save's order; if the stream ends early, the fields read before that point
		// keep their new values.
		nErrCode = Serializer.LoadInt(stream);
		nUserNo = Serializer.LoadLong(stream);
		nCommonRewardType = Serializer.LoadUInt(stream);
		nRewardAmount = Serializer.LoadUInt(stream);
		nRuby = Serializer.LoadUInt(stream);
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
