/*
 * Serializes a response holding a result code, a reward type and an amount as three unsigned ints.
 * A message ID in network byte order precedes them unless the sub-message flag is set. GetLength,
 * Save and Load walk the fields in one shared order.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_StoreReviewFinishReward : IMessage
{
    public uint resultCode;
    public uint rewardType;
    public uint amount;

	public const int nMsgID = 210965354;
	private bool bSubMessageFlag;

	public RES_StoreReviewFinishReward()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_StoreReviewFinishReward";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		// Each uint here pairs with SaveUInt and LoadUInt below. The three fields must stay in the
		// same order in every method, since nothing on the wire names a field.
		nlength += Serializer.GetUIntLength(this.resultCode);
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

		Serializer.SaveUInt(stream, this.resultCode);
		Serializer.SaveUInt(stream, this.rewardType);
		Serializer.SaveUInt(stream, this.amount);
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The exception is thrown before any field is read, so a failed Load leaves
			// resultCode, rewardType and amount at their previous values.
			if (nID != nMsgID) throw new XDRException("RES_StoreReviewFinishReward.Load() - Invalid message identifier");
		}

		this.resultCode = Serializer.LoadUInt(stream);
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
