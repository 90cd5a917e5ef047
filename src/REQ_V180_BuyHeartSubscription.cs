/*
 * Encodes a request that carries one int, heartSubscriptionId, after an optional 4-byte identifier
 * header. Save writes the header and then the field, and Load checks the header and then reads the
 * field back in the same order.
 */
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class REQ_V180_BuyHeartSubscription : IMessage
{
	public const int nMsgID = 211594906;
	private bool bSubMessageFlag;

	public int heartSubscriptionId;


   	public REQ_V180_BuyHeartSubscription()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "REQ_V180_BuyHeartSubscription";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// The only payload, so the total length is the header (when present) plus the encoded
		// length of this one int.
		nStreamLength += Serializer.GetIntLength(heartSubscriptionId);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, heartSubscriptionId);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A mismatched identifier throws before heartSubscriptionId is assigned, so the field
			// keeps its previous value.
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("REQ_V180_BuyHeartSubscription.Load() - Invalid message identifier");
			}
		}

		heartSubscriptionId = Serializer.LoadInt(stream);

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
