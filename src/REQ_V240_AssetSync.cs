/*
 * Wraps a user number in a request message for the XDR serializer. GetLength, Save and Load all
 * follow one sequence: an optional message ID, written in network byte order, then userNo.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_V240_AssetSync : IMessage
{
    public long userNo;

	public const int nMsgID = 49368538;
	/// <summary>
	/// The constructor sets this to false, so a new instance writes and expects the ID header until
	/// SetSubMessageFlag(true) is called.
	/// </summary>
	private bool bSubMessageFlag;

	public REQ_V240_AssetSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V240_AssetSync";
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
			if (nID != nMsgID) throw new XDRException("REQ_V240_AssetSync.Load() - Invalid message identifier");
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
