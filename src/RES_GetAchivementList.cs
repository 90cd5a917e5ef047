/*
 * Encodes a response holding a list of COMMON_PROMOTION_ACHIVEMENT messages. The list is written
 * as an Int32 count in network byte order, followed by each element through Serializer in list
 * order. Load clears the list and rebuilds it from the count it reads, so the element order
 * survives a round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_GetAchivementList : IMessage
{
	public const int nMsgID = 216100378;
	private bool bSubMessageFlag;

    public List<COMMON_PROMOTION_ACHIVEMENT> lstAchivement = new List<COMMON_PROMOTION_ACHIVEMENT>();


   	public RES_GetAchivementList()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_GetAchivementList";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// Four bytes for the count prefix, then each element's own encoded length; an empty list
		// adds only these 4 bytes.
		nStreamLength += sizeof(Int32);
        foreach (IMessage a in lstAchivement)
		{
			nStreamLength += Serializer.GetMessageLength(a);
		}

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// The count must be written before any element, because Load reads it first to know how
		// many elements follow.
		stream.Write(IPAddress.HostToNetworkOrder(lstAchivement.Count));
		foreach (IMessage a in lstAchivement)
		{
			Serializer.SaveMessage(stream, a);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("RES_GetAchivementList.Load() - Invalid message identifier");
			}
		}

		// Clearing first keeps a reused instance from keeping achievements from an earlier Load.
		lstAchivement.Clear();
		Int32 nLstAchivementLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLstAchivementLength; ++i)
		{
			// A new instance for every element, so the list entries never share state.
			COMMON_PROMOTION_ACHIVEMENT Value = new COMMON_PROMOTION_ACHIVEMENT();
			Serializer.LoadMessage(stream, Value);

			lstAchivement.Add(Value);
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
