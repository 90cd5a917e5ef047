/*
 * Serializes a request whose only body field is a user number. Save writes an optional message ID
 * in network byte order and then userNo, and Load reads the same sequence back. GetLength sums the
 * same parts, so a caller can size a buffer before calling Save.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_HeartConsumeAchievement : IMessage
{
    public long userNo;

	public const int nMsgID = 146490730;
	/// <summary>
	/// Setting this to true through SetSubMessageFlag removes the ID header from the computed
	/// length, from the bytes written and from the bytes Load expects.
	/// </summary>
	private bool bSubMessageFlag;

	public REQ_HeartConsumeAchievement()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_HeartConsumeAchievement";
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
			if (nID != nMsgID) throw new XDRException("REQ_HeartConsumeAchievement.Load() - Invalid message identifier");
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
