/*
 * Encodes a response of two ints, resultCode and currentRuby, after an optional 4-byte identifier
 * header. Save and Load process them in the same order, and GetLength adds their encoded lengths.
 */
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_V180_BuyHeartSubscription : IMessage
{
	public const int nMsgID = 151900362;
	private bool bSubMessageFlag;

	public int resultCode;
	public int currentRuby;



   	public RES_V180_BuyHeartSubscription()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_V180_BuyHeartSubscription";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// Two int fields; the total is the header (when present) plus both of their encoded
		// lengths.
		nStreamLength += Serializer.GetIntLength(resultCode);
		nStreamLength += Serializer.GetIntLength(currentRuby);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// resultCode goes first and currentRuby second; Load reads them in this order, and both
		// have the same type, so reversing the order in only one method would swap their values
		// silently.
		Serializer.SaveInt(stream, resultCode);
		Serializer.SaveInt(stream, currentRuby);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("RES_V180_BuyHeartSubscription.Load() - Invalid message identifier");
			}
		}

		resultCode = Serializer.LoadInt(stream);
		currentRuby = Serializer.LoadInt(stream);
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
