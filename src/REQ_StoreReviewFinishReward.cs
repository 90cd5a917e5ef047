/*
 * Serializes a request carrying a user number, a review event ID and a decline flag. GetLength,
 * Save and Load share the field order userNo, reviewEventId, isReviewDecline. A leading message ID
 * appears only while the sub-message flag is false.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_StoreReviewFinishReward : IMessage
{
    public long userNo;
    public string reviewEventId;
    public bool isReviewDecline;

	public const int nMsgID = 108826346;
	private bool bSubMessageFlag;

	public REQ_StoreReviewFinishReward()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_StoreReviewFinishReward";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		nlength += Serializer.GetLongLength(this.userNo);
		// The same "utf-8" encoding name is passed here, in Save and in Load. Changing it in only
		// one place would break the agreement between the computed length and the bytes actually
		// written or read.
		nlength += Serializer.GetStringLength(this.reviewEventId, "utf-8");
		nlength += Serializer.GetBooleanLength(this.isReviewDecline);

		return nlength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (this.bSubMessageFlag == false)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveLong(stream, this.userNo);
		Serializer.SaveString(stream, this.reviewEventId, "utf-8");
		Serializer.SaveBoolean(stream, this.isReviewDecline);
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The ID is checked first, so a stream carrying another message throws before any of
			// the three fields is touched.
			if (nID != nMsgID) throw new XDRException("REQ_StoreReviewFinishReward.Load() - Invalid message identifier");
		}

		this.userNo = Serializer.LoadLong(stream);
		this.reviewEventId = Serializer.LoadString(stream, "utf-8");
		this.isReviewDecline = Serializer.LoadBoolean(stream);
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
