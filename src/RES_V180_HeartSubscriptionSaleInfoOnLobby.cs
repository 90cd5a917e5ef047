/*
 * Encodes a response whose only payload is one long, remainTime, after an optional 4-byte
 * identifier header. Save writes the header and then the value, and Load checks the header and
 * then reads the value.
 */
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class RES_V180_HeartSubscriptionSaleInfoOnLobby : IMessage
{
	public const int nMsgID = 250235322;
	private bool bSubMessageFlag;

	/// <summary>
	/// Carried as a raw long; this class does not interpret its units or range.
	/// </summary>
	public long remainTime;



   	public RES_V180_HeartSubscriptionSaleInfoOnLobby()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "RES_V180_HeartSubscriptionSaleInfoOnLobby";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		// The header (when present) plus the encoded length of one long.
		nStreamLength += Serializer.GetLongLength(remainTime);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveLong(stream, remainTime);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("RES_V180_HeartSubscriptionSaleInfoOnLobby.Load() - Invalid message identifier");
			}
		}

		// Reached only after the header check passes or is skipped because the sub-message flag is
		// set.
		remainTime = Serializer.LoadLong(stream);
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
