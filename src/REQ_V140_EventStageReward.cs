/*
 * Encodes a request whose only payload is userNo, placed after an optional 4-byte identifier
 * header. GetLength, Save and Load each test the sub-message flag the same way, so lengths and
 * streams stay in step.
 */
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;

public sealed class REQ_V140_EventStageReward : IMessage
{
	public const int nMsgID = 8467802;
	private bool bSubMessageFlag;

	public long userNo;


   	public REQ_V140_EventStageReward()
   	{
   		bSubMessageFlag = false;
   	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string GetName()
    {
        return "REQ_V140_EventStageReward";
    }

	public override int GetLength()
	{
		int nStreamLength = 0;

		if (!bSubMessageFlag)
		{
			nStreamLength += Serializer.GetIntLength(nMsgID);
		}

		nStreamLength += Serializer.GetLongLength(userNo);

		return nStreamLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveLong(stream, userNo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// With the flag clear, the first four bytes, converted from network order, must equal
			// nMsgID; otherwise XDRException is thrown before userNo is read.
			if (IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
			{
				throw new XDRException("REQ_V140_EventStageReward.Load() - Invalid message identifier");
			}
		}

		userNo = Serializer.LoadLong(stream);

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
