/*
 * Encodes a response carrying a single int, resultCode, after an optional 4-byte identifier
 * header. Load checks the header and then reads the one field.
 */
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_V180_HeartExchangeUsingSubscription : IMessage
{
	public const int nMsgID = 181367930;
	private bool bSubMessageFlag;

	public int resultCode;



   	public RES_V180_HeartExchangeUsingSubscription()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_V180_HeartExchangeUsingSubscription";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// The header (when present) plus one int.
		nStreamLength += Serializer.GetIntLength(resultCode);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, resultCode);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				// Throws before resultCode is read, so the field keeps whatever value it held
				// before the call.
				throw new XDRException("RES_V180_HeartExchangeUsingSubscription.Load() - Invalid message identifier");
			}
		}

		resultCode = Serializer.LoadInt(stream);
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
