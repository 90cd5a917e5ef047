/*
 * Encodes a response holding a map from UTF-8 string keys to nested COMMON_PROMOTION_MASTER
 * messages. The map is written as an Int32 entry count in network byte order, followed by key and
 * value pairs. Load clears the map and rebuilds it, adding each pair as it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_GetPromotionList : IMessage
{
	public const int nMsgID = 80420106;
	private bool bSubMessageFlag;

    public Dictionary<string, COMMON_PROMOTION_MASTER> lstPromotion = new Dictionary<string, COMMON_PROMOTION_MASTER>();


   	public RES_GetPromotionList()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_GetPromotionList";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		nStreamLength += sizeof(Int32);
		// Each entry adds the encoded length of its UTF-8 key plus its value message, on top of
		// the 4-byte count.
		foreach (KeyValuePair<string, COMMON_PROMOTION_MASTER> a in lstPromotion)
		{
			nStreamLength += Serializer.GetStringLength(a.Key, "utf-8");
			nStreamLength += Serializer.GetMessageLength(a.Value);
		}

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		stream.Write(IPAddress.HostToNetworkOrder(lstPromotion.Count));
		// Entries are written in the Dictionary's enumeration order, so the order on the wire is
		// not guaranteed to match insertion order.
		foreach (KeyValuePair<string, COMMON_PROMOTION_MASTER> a in lstPromotion)
		{
			Serializer.SaveString(stream, a.Key, "utf-8");
			Serializer.SaveMessage(stream, a.Value);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("RES_GetPromotionList.Load() - Invalid message identifier");
			}
		}

		// Clearing first keeps a reused instance from keeping entries from an earlier Load.
		lstPromotion.Clear();
		Int32 nLstPromotionLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLstPromotionLength; ++i)
		{
			string Key = Serializer.LoadString(stream, "utf-8");

			COMMON_PROMOTION_MASTER Value = new COMMON_PROMOTION_MASTER();
			Serializer.LoadMessage(stream, Value);

			// A repeated key in the stream makes Dictionary.Add throw ArgumentException, and the
			// pairs already read stay in the map.
			lstPromotion.Add(Key, Value);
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
