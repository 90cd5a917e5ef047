/*
 * Reads and writes a ushort level and a byte order as one binary record. GetLength sums the sizes
 * Serializer reports for those parts. Without the sub-message flag, the record is preceded by the
 * message ID in network byte order. Load rejects any other ID with an XDRException before touching
 * a field.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRCollectEventPieceInfo : XDR.IMessage
{
	public const int nMsgID = 86029674;

	/// <summary>
	/// When true, the ID header is left out of the length, the write and the read, so both ends
	/// must agree on it.
	/// </summary>
	private bool bSubMessageFlag;

	// definition
	public ushort level;
	public byte order;

	public XDRCollectEventPieceInfo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRCollectEventPieceInfo";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// level
		n += Serializer.GetUShortLength(level);
		// order
		n += Serializer.GetByteLength(order);

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// level
		Serializer.SaveUShort(stream, level);
		// order
		Serializer.SaveByte(stream, order);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRCollectEventPieceInfo.Load() - Invalid message identifier");
			}
		}

		// level
		level = Serializer.LoadUShort(stream);
		// order
		order = Serializer.LoadByte(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
