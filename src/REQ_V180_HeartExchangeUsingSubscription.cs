/*
 * Encodes a request with no payload. With the sub-message flag clear, the whole stream is the
 * 4-byte identifier in network byte order; with it set, nothing is written or read at all.
 */
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class REQ_V180_HeartExchangeUsingSubscription : IMessage
{
	public const int nMsgID = 79538122;
	private bool bSubMessageFlag;



   	public REQ_V180_HeartExchangeUsingSubscription()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "REQ_V180_HeartExchangeUsingSubscription";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}


		// Returns 0 when the flag is set, because there are no fields to count.
		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

	}

	/// <summary>
	/// Only checks the header; no fields exist, so a successful Load changes no state.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("REQ_V180_HeartExchangeUsingSubscription.Load() - Invalid message identifier");
			}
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
