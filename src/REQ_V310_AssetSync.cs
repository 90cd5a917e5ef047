using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

/// <summary>
/// Serializes a request whose body is a single user number. Its byte layout matches the other
/// single-userNo requests in this set, so only the message ID written first tells them apart. That
/// is why Load rejects any other ID.
/// </summary>
public sealed class REQ_V310_AssetSync : IMessage
{
    public long userNo;

	/// <summary>
	/// Reusing a scalar elsewhere in the program must not collide with this value.
	/// </summary>
	public const int nMsgID = 49421786;
	private bool bSubMessageFlag;

	public REQ_V310_AssetSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V310_AssetSync";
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
			if (nID != nMsgID) throw new XDRException("REQ_V310_AssetSync.Load() - Invalid message identifier");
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
