/*
 * Serializes a response made of a review event ID string and two int fields. After the optional
 * message ID, Save writes the string with the "utf-8" encoding name and then rewardType and
 * amount. Load and GetLength follow the same sequence.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_RequestStoreReview : IMessage
{
    public string reviewEventId;
    /// <summary>
    /// These are signed ints here, whereas the finish-reward response in this set carries its
    /// reward type and amount as uint.
    /// </summary>
    public int rewardType;
    public int amount;

	public const int nMsgID = 167425306;
	private bool bSubMessageFlag;

	public RES_RequestStoreReview()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_RequestStoreReview";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		nlength += Serializer.GetStringLength(this.reviewEventId, "utf-8");
		nlength += Serializer.GetIntLength(this.rewardType);
		nlength += Serializer.GetIntLength(this.amount);

		return nlength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (this.bSubMessageFlag == false)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveString(stream, this.reviewEventId, "utf-8");
		Serializer.SaveInt(stream, this.rewardType);
		Serializer.SaveInt(stream, this.amount);
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID) throw new XDRException("RES_RequestStoreReview.Load() - Invalid message identifier");
		}

		// The string comes before the ints in Save, so it must be read first. Where the ints start
		// depends on how many bytes the string took.
		this.reviewEventId = Serializer.LoadString(stream, "utf-8");
		this.rewardType = Serializer.LoadInt(stream);
		this.amount = Serializer.LoadInt(stream);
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
