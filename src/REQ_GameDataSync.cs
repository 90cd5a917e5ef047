/*
 * Sends one user number as a request message. GetLength, Save and Load must agree on the field
 * order. While the sub-message flag is false, each of them also handles a leading message ID: Save
 * writes it in network byte order, Load checks it, and GetLength counts it.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_GameDataSync : IMessage
{
    public long userNo;

	public const int nMsgID = 224382026;
	/// <summary>
	/// True drops the ID header from all three of GetLength, Save and Load. False, the
	/// constructor's default, keeps it.
	/// </summary>
	private bool bSubMessageFlag;

	public REQ_GameDataSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_GameDataSync";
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
			// A mismatched ID stops Load before any field is read, so userNo keeps whatever value
			// it held before.
			if (nID != nMsgID) throw new XDRException("REQ_GameDataSync.Load() - Invalid message identifier");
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
