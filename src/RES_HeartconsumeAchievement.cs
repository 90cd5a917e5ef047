/*
 * Serializes a response whose body is one int result code. While the sub-message flag is false,
 * the message ID comes first in network byte order. Save, Load and GetLength must keep the ID and
 * resultCode in that order.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_HeartconsumeAchievement : IMessage
{
    public int resultCode;

	public const int nMsgID = 143077018;
	private bool bSubMessageFlag;

	public RES_HeartconsumeAchievement()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_HeartconsumeAchievement";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		// This int length pairs with SaveInt and LoadInt below. Changing resultCode's type means
		// changing all three calls together.
		nlength += Serializer.GetIntLength(this.resultCode);

		return nlength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (this.bSubMessageFlag == false)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, this.resultCode);
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID) throw new XDRException("RES_HeartconsumeAchievement.Load() - Invalid message identifier");
		}

		this.resultCode = Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
