/*
 * Holds a user number as the whole payload of a request message. All three serialization methods
 * share one layout: a message ID for top-level use only, then userNo. Changing one method without
 * the others would shift every later byte.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_LineFriendsRelationReward : IMessage
{
    public long userNo;

	public const int nMsgID = 253187402;
	private bool bSubMessageFlag;

	public REQ_LineFriendsRelationReward()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_LineFriendsRelationReward";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		nlength += Serializer.GetLongLength(this.userNo);

		return nlength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (this.bSubMessageFlag == false)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveLong(stream, this.userNo);
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Load throws here when the stream holds a different message, so the caller learns of
			// it before userNo is overwritten.
			if (nID != nMsgID) throw new XDRException("REQ_LineFriendsRelationReward.Load() - Invalid message identifier");
		}

		this.userNo = Serializer.LoadLong(stream);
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
