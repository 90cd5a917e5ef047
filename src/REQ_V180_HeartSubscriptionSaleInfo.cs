/*
 * Encodes an empty request. The message consists only of its 4-byte identifier header, which is
 * omitted entirely when the sub-message flag is set.
 */
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class REQ_V180_HeartSubscriptionSaleInfo : IMessage
{
	public const int nMsgID = 9919450;
	private bool bSubMessageFlag;



   	public REQ_V180_HeartSubscriptionSaleInfo()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "REQ_V180_HeartSubscriptionSaleInfo";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}


		// Either the header length or 0, because the message has no fields.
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
	/// The header check is the whole of Load; with the flag set it reads nothing from the stream.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("REQ_V180_HeartSubscriptionSaleInfo.Load() - Invalid message identifier");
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
