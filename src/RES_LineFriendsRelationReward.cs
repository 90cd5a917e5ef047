/*
 * Serializes a response carrying an error code, a reward type and an amount, all as unsigned ints.
 * After an optional message ID, the fields travel in the order nErrCode, rewardType, amount, and
 * GetLength, Save and Load each repeat that order.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_LineFriendsRelationReward : IMessage
{
    /// <summary>
    /// All three fields are uint and go through the UInt family of Serializer calls in every
    /// method. A type change has to be made in GetLength, Save and Load together.
    /// </summary>
    public uint nErrCode;
    public uint rewardType;
    public uint amount;

	public const int nMsgID = 229312522;
	private bool bSubMessageFlag;

	public RES_LineFriendsRelationReward()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_LineFriendsRelationReward";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		nlength += Serializer.GetUIntLength(this.nErrCode);
		nlength += Serializer.GetUIntLength(this.rewardType);
		nlength += Serializer.GetUIntLength(this.amount);

		return nlength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (this.bSubMessageFlag == false)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveUInt(stream, this.nErrCode);
		Serializer.SaveUInt(stream, this.rewardType);
		Serializer.SaveUInt(stream, this.amount);
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID) throw new XDRException("RES_LineFriendsRelationReward.Load() - Invalid message identifier");
		}

		// Fields are read back in the exact order Save wrote them. Nothing on the wire names a
		// field, so position alone decides which value lands where.
		this.nErrCode = Serializer.LoadUInt(stream);
		this.rewardType = Serializer.LoadUInt(stream);
		this.amount = Serializer.LoadUInt(stream);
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
